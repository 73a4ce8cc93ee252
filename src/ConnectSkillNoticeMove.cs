/*
 * Moves one connect skill notice element every frame. A title slides horizontally toward
 * GoalPosition_X and nothing more. A character-list entry also slides horizontally, then waits,
 * then slides vertically to GoalPosition_Y; it starts its fades near that goal and finally
 * destroys DestroyPrefab. Movestate carries a list entry from LeftMove through UpMove to End
 * across frames, starting from LeftMove as the enum default. GetParameta supplies speeds and
 * goals, and CharaListDataSet fills the label and loads the unit icon asynchronously through the
 * UnitIconLoader prepared in Awake.
 */
using UnityEngine;

/// <summary>
///特定コネクトスキル時に表示するお知らせ移動のコンポーネントクラス
/// </summary>
public class ConnectSkillNoticeMove : MonoBehaviour
{

    //特定コネクトスキル時に表示するお知らせ破壊用のプレハブを格納する
    public GameObject DestroyPrefab;

    //フェイドインアウト用
    public TweenAlpha Icon_Alpha;             //アイコンの
    public TweenAlpha Label_Alpha;             //文字の
    public TweenAlpha Bg_Alpha;               //背景

    //特定コネクトスキル時に表示するお知らせに表示するデータを格納する変数群
    public UILabel Label_UILabel;               //文字
    public UITexture Icon_UITexture;
    public UnitIconLoader iconLoader;
    /// <summary>
    /// World-space goals: the horizontal moves change only x toward GoalPosition_X, and
    /// SecondUpMove changes only y toward GoalPosition_Y.
    /// </summary>
    public float GoalPosition_X;                 //目標のx値
    public  float GoalPosition_Y;                 //目標のy値
    public float LeftSpeed_Value;               //文字の内容を左に移動するスピード
    public float LeftMoveStopTime;              //停止する時間   
    /// <summary>
    /// Seconds spent in UpMove so far; the upward slide begins only once this exceeds
    /// LeftMoveStopTime.
    /// </summary>
    public float LeftMoveStopTime_count;              //停止する時間   
    public float UpSpeed_Value;                 //上に移動するスピード
    /// <summary>
    /// Vertical distance below which the fades are enabled, e.g. 0.5 starts the fade while the
    /// entry is still up to 0.5 units short of GoalPosition_Y.
    /// </summary>
    public float TweenAlphaActive_RangeError;    //TweenAlphaを動作させる誤差
    public ObjectType Objecttype;  //特定コネクトスキル時に表示するお知らせに設定するオブジェクト種別

    //移動状態設定用
    private enum MoveState
    {
        LeftMove,//左に移動する状態
        UpMove, //上に移動する状態
        End,    //移動終了　

    }

    //オブジェクトタイプ
    public enum ObjectType
    {
        ConnectSkillNoticeCharaList,    //各キャラ名
        ConnectSkilNoticelTitle,       //大元のタイトル 
    }

    //移動状態変数
    private MoveState Movestate;

    /// <summary>
    /// Forwards to the loader's texture; reads give null and writes are dropped when no loader is
    /// attached.
    /// </summary>
    public UITexture iconTexture
    {
        get
        {
            if (iconLoader) return iconLoader.texture;
            else return null;
        }
        set { if (iconLoader) iconLoader.texture = value; }
    }

    // Use this for initialization
    void Awake()
    {
        // A loader is added only if the prefab lacks one, and it is then pointed at Icon_UITexture
        // so loaded icons draw into that texture.
        if (this.iconLoader == null) this.iconLoader = this.gameObject.AddComponent<UnitIconLoader>();
        this.iconTexture = this.Icon_UITexture;

        //非表示しておく
        TweenAlphaState(false);
        //停止時間をゼロ初期化
        LeftMoveStopTime_count = 0.0f;

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Titles only slide horizontally and never advance Movestate, while list entries run the
        // full LeftMove, UpMove, End sequence.
        switch ( Objecttype )
        {
            case ObjectType.ConnectSkilNoticelTitle:
                {
                    LeftMove(LeftSpeed_Value);
                    break;
                }
            case ObjectType.ConnectSkillNoticeCharaList:
     　　       {

                LeftAndUpMove();

                break;
            }
            default:
                break;
        }
    }

    //データを取得
    public void GetParameta(Vector3 Titleposition, float _LeftSpeed_Value, float _UpSpeed_Value, float _UpMoveIntervalTime, float _TweenAlphaActive_RangeError)
    {
        // _UpMoveIntervalTime becomes the pause before the upward slide; only x and y of
        // Titleposition are kept, since every move target uses z 0.
        LeftSpeed_Value = _LeftSpeed_Value;
        UpSpeed_Value = _UpSpeed_Value;
        LeftMoveStopTime = _UpMoveIntervalTime;
        TweenAlphaActive_RangeError = _TweenAlphaActive_RangeError;
        GoalPosition_X = Titleposition.x;
        GoalPosition_Y = Titleposition.y;
    }


    public void LeftAndUpMove()
    {
        switch (Movestate)
        {
            case MoveState.LeftMove:
                FastLeftMove(LeftSpeed_Value);
                break;

            case MoveState.UpMove:
                LeftMoveStopTime_count += Time.deltaTime;       //停止時間数える
                // Strict comparison: with LeftMoveStopTime 0.5 the slide starts on the first frame
                // where the accumulated time passes 0.5.
                if(LeftMoveStopTime < LeftMoveStopTime_count)   //停止時間を一定時間超えたら
                {
                    SecondUpMove(UpSpeed_Value);  //上に移動する
                }
                break;

            case MoveState.End:
                // Removes the object held in DestroyPrefab; this entry's own GameObject goes too
                // only if that reference is it or one of its ancestors.
                Destroy(DestroyPrefab); //破壊用のプレハブを破壊する
                break;

            default:
                break;
        }

    }

    //左移動
    public void LeftMove(float SpeedValue)
    {

        float SpeedValue_ = SpeedValue;
        // Scaling by frame time makes the speed per second, and MoveTowards never steps past its
        // target.
        SpeedValue_ = Time.deltaTime * SpeedValue_;

        //左移動
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(GoalPosition_X, transform.position.y, 0), SpeedValue_);
    }

    public void FastLeftMove(float SpeedValue)
    {


        float SpeedValue_ = SpeedValue;
        SpeedValue_ = Time.deltaTime * SpeedValue_;

        //左移動
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(GoalPosition_X, transform.position.y, 0), SpeedValue_);


        float diff_X;
        // Absolute horizontal distance, e.g. x 3.2 against goal 5.0 gives 1.8.
        diff_X = (transform.position.x - GoalPosition_X < 0) ? -(transform.position.x - GoalPosition_X) : (transform.position.x - GoalPosition_X);

        const float Threshold = 0.001f;
        // Because MoveTowards lands exactly on the goal once the step covers the remaining
        // distance, arrival gives 0 and switches to UpMove on that frame.
        Movestate = (diff_X < Threshold) ? MoveState.UpMove : MoveState.LeftMove;

    }


    //上移動
    public void SecondUpMove(float SpeedValue)
    {
        float SpeedValue_ = SpeedValue;
        SpeedValue_ = Time.deltaTime * SpeedValue_;

        //下から中央に移動
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, GoalPosition_Y, 0), SpeedValue_);


        float diff_Y;

        diff_Y = (transform.position.y - GoalPosition_Y < 0) ? -(transform.position.y - GoalPosition_Y): (transform.position.y - GoalPosition_Y);
        // Checked each frame, so once within range the fades are enabled again on every later
        // frame until End.
        if (diff_Y < TweenAlphaActive_RangeError )
        {
            //フェイドインを開始
            TweenAlphaState(true);
        }

        const float Threshold = 0.001f;
        // End is only reached on arrival; the destruction itself happens in the next frame's
        // LeftAndUpMove.
        Movestate = (diff_Y < Threshold) ? MoveState.End : MoveState.UpMove;
    }

    //データを表示状態に設定する              
    public void TweenAlphaState(bool State)
    {
        // All three tweens must be assigned; if any is missing, none of them is toggled.
        if (Icon_Alpha && Label_Alpha && Bg_Alpha)
        {
            Icon_Alpha.enabled = State;
            Label_Alpha.enabled = State;
            Bg_Alpha.enabled = State;
        }
    }

    //表示したいキャラの情報を設定
    public void CharaListDataSet( uint _Id, string _ConnectskillText, int _CharaTextureScale)
    {
        var ed = SingleObject<ExternalData>.instance;
        
        Label_UILabel.text = _ConnectskillText;

        var unit = ed.GetUnit(_Id, GameConfig.BattleMode.Normal);
        // The icon is requested for whatever unit GetUnit returns; the callback then hides the
        // texture for id 0 and stops, and also stops for an id with no entry in ed.units.
        iconLoader.LoadIconTexture(unit.iconImageId, () =>
        {
            this.iconTexture.enabled = _Id != (uint)0;

            if (_Id < 1)
                return;

            if (!ed.units.ContainsKey(_Id))
                return;

            // Depth 175 and the square size are applied only after loading, e.g. a
            // _CharaTextureScale of 96 gives a 96×96 icon at unit scale.
            this.iconTexture.depth = 175;

            var transform = this.iconTexture.transform;

            this.iconTexture.width = _CharaTextureScale;
            this.iconTexture.height = _CharaTextureScale;
            transform.localScale = Vector3.one * 1.0f;
            transform.localPosition = this.Icon_UITexture.transform.localPosition;
        });

    }
}
