/*
 * Coordinates the connect skill notice. GetParameta uses CheckNoticeCharaDatas to find team
 * members whose connect skills match another member. With no match it destroys the notice;
 * otherwise it spawns the title, plays the notice sound, records ed.transitParam.to and enables
 * updating. Each frame Processing checks the end conditions and spawns one list entry per match
 * under this object: the first after FastCreateIntervalTime, later ones after
 * AfterCreateIntervalTime. Once every entry exists and DestroyTime_Max has passed, the producer's
 * fade tween is enabled; a change in transitParam.to destroys the whole notice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

/// <summary>
///特定コネクトスキル時に表示するお知らせ制御用クラス
/// </summary>
public class ConnectSkillProducer : MonoBehaviour
{

    //お知らせする特定コネクトスキル時のキャラ名表示用設定群
    public float LeftSpeed_Value;               //文字が左に移動するスピード数値
    public float UpSpeed_Value;                 //文字が上に移動するスピード数値
    public float FastCreateIntervalTime;        //文字の生成最短スピード
    public float AfterCreateIntervalTime;       //文字の生成後スピード
    public float UpMoveIntervalTime;            //文字が上へ移動を開始するまでの停止時間
    public float TweenAlphaActive_RangeError;   //TweenAlpha起動誤差値
    /// <summary>
    /// Adjustments are in virtual units and are multiplied by UniversalResolutionScale, except
    /// ListCreatePositionX_Adjustment, which is added unscaled to the already scaled title goal
    /// when an entry spawns.
    /// </summary>
    public float ListCreatePositionX_Adjustment;//キャラ名生成位置補正
    public float TitleGoalPositionX_Adjustment; //タイトル終着位置補正
    public float ListGoalPositionX_Adjustment;  //キャラ名終着位置補正
    public float CreateNoticeCharaListPositionY_Adjustment; //キャラ名生成時の誤差値
    public float GoalNoticeCharaListPositionY_Adjustment;   //キャラ名移動時の中央位置からの誤差値

    //キャラ名表示から消すまでの時間
    public float DestroyTime_Max;               //最終的に消すまでに待機する時間

    //キャラアイコンの大きさ設定
    public int CharaTextureScale;               //キャラアイコンの画像サイズ

    //フェイドイン・アウト設定
    public TweenAlpha Producer_Alpha;           //プロデューサーのフェイドイン・アウト用

    //プレハブ設定
    public GameObject ConnectSkillNoticeTitle;          //大元のタイトルのプレハブを格納する変数
    public GameObject ConnectSkillNoticeCharaList;      //各キャラ名のプレハブを格納する変数
    public GameObject ConnectSkillNoticeCharaListEffect;//各キャラ名のプレハブを格納する変数

    // スクリーンサイズ用
    private float VirtualWidth;
    /// <summary>
    /// Multiplier that converts virtual positions into the world positions used by titles and
    /// entries.
    /// </summary>
    private float UniversalResolutionScale;

    //生成したキャラ名の数
    private int CreateCount;

    //コネクトスキルお知らせのステータス変数群
    private uint TransitParamTo;            //画面遷移
    private float CreateTime;               //キャラ名生成用タイマー変数
    private float DestroyTime;              //親オブジェクト終了用タイマー変数
    private float TitleGoalPosition_X;      //大元のタイトル終着位置設定用
    /// <summary>
    /// Stays false until GetParameta finds at least one match, so Processing never reads the title
    /// or the list before they exist.
    /// </summary>
    private bool UpdateState;               //アップデート状態設定用
    /// <summary>
    /// Set after the first entry spawns to switch from the fast interval to the regular one; only
    /// Awake clears it, Initialize does not.
    /// </summary>
    private bool AfterCreateState;          //生成後状態設定用
    private float CreateNoticeCharaListPosition_Y;  //キャラ名生成時の誤差値
    private float GoalNoticeCharaListPosition_Y;    //キャラ名移動時の中央位置からの誤差値

    //生成した大元のタイトル格納用
    private ConnectSkillNoticeMove Copy_ConnectSkillNoticeTitle;
    // コネクトスキルお知らせに出すキャラリスト
    private Unit[] TeamUnits;
    //お知らせするデータ
    private List<NoticeCharaSetData> NoticeCharaDatas = new List<NoticeCharaSetData>(); 

    //コネクトスキルお知らせに出るプレハブの中に設定するお知らせ用データ格納用クラス
    [System.Serializable]
    public class NoticeCharaSetData
    {
        public uint charaId;            //キャラID
        public string cSkillDetailText; //コネクトスキルの内容を収めた文字

        /// <summary>
        /// Defaults to id 0 and empty text until CheckNoticeCharaDatas fills both fields.
        /// </summary>
        public NoticeCharaSetData()
        {
            charaId = 0;
            cSkillDetailText = string.Empty;
        }
    }

    // 参照用
    public ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    //コネクトスキル通知用プレハブの初期化
    public void Initialize()
    {
        // Resets the counters and timers and leaves updating off; GetParameta must run afterwards
        // to start the notice.
        CreateCount = 0;                        //生成したキャラ名の数
        CreateTime = 0.0f;                      //キャラ名生成用タイマー変数
        DestroyTime = 0.0f;                     //親オブジェクト終了用タイマー変数
        UpdateState = false;                    //更新を行わない
    }

    // Use this for initialization
    void Awake()
    {
        //非表示しておく
        TweenAlphaState(false);
        //生成後状態を偽にしておく
        AfterCreateState = false;

        //各キャラ名生成用プレハブの初期化
        Initialize();
    }

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        Processing();
    }

    /// <summary>
    /// コネクトスキルお知らせ用プレハブの処理を行うメソッド
    /// </summary>
    public void Processing()
    {
        // The end check runs before spawning, so on the frame the screen changes the notice is
        // torn down before another entry could be created.
        if (UpdateState)
        {
            //お知らせ表示終了処理
            TitleObjectDestroy(TransitParamTo, ed.transitParam.to, NoticeCharaDatas.Count, CreateCount, DestroyTime_Max);

            //各キャラ名作成処理
            CreateConnectSkillCharaList(Copy_ConnectSkillNoticeTitle.transform);


        }
    }

    /// <summary>
    ///チームの中で特定コネクトスキルの種類が被ってるキャラを取得するメソッド
    /// </summary>
    /// <param name="_TeamUnits">取得したいプレイヤーのユニット配列データ</param>
    /// <returns>特定コネクトスキルの種類が被ってたらその文字を返す</returns>
    public static List<NoticeCharaSetData> CheckNoticeCharaDatas(params Unit[] _TeamUnits)
    {
        // For each unit i, datas holds every other team slot and each nonzero skill of unit i is
        // matched against them. Every skill with at least one partner adds one entry, so a unit
        // appears once per matching skill. For example, in a team A, B, C where only A's skill
        // matches B, the result is one entry for A.
        var ed = SingleObject<ExternalData>.instance;

        // 返すデータ
        var returnValue = new List<NoticeCharaSetData>();

        // データチェック用リスト
        var datas = new List<Unit>();

        for (int i = 0; i < _TeamUnits.Length; i++)
        {
            datas.Clear();
            for (int j = 0; j < _TeamUnits.Length; j++)
            {
                // 自分以外のデータを取得する
                if (i != j)
                {
                    datas.Add(_TeamUnits[j]);
                }
            }
            // A null slot produces no entries of its own.
            if (_TeamUnits[i] == null)
            {
                continue;
            }
            for (int j = 0; j < _TeamUnits[i].connectSkills.Length; j++)
            {
                // 何もセットされていないとき次へ
                if (_TeamUnits[i].connectSkills[j] == 0)
                {
                    continue;
                }

                // コネクトスキルの相手ユニットを取得
                Unit[] connectUnits = ed.ConnectSkillMatch(_TeamUnits[i].connectSkills[j], datas.ToArray());

                // 見つかった場合、コネクトスキルの通知用データを作る
                if (connectUnits.Length >= 1)
                {
                    // The description is the effect text followed by the buddy text of the first
                    // script item only, because the loop breaks after one pass.
                    ConnectSkill connectSkillData = ed.GetConnectSkillData(_TeamUnits[i].connectSkills[j]);

                    // スキルの説明を取得
                    StringBuilder sb = TS.Utility.getBuilderInstance();
                    sb.Append(ed.GetLanguageData(connectSkillData.battleEffectLangId));
                    foreach (BattleScript.DetailScript script in new BattleScript.Param(connectSkillData.script))
                    {
                        sb.Append(script.GetText(script.buddyTextIdx));
                        break;
                    }

                    // データを作る
                    NoticeCharaSetData data = new NoticeCharaSetData();
                    data.charaId = _TeamUnits[i].id;
                    data.cSkillDetailText = sb.ToString();
                    returnValue.Add(data);
                }
            }
        }
        return returnValue;
    }

    //各オブジェクトが使用する誤差値などの情報を受け取る
    public void GetParameta(Vector3 _titleposition, float _VirtualWidth, float _UniversalResolutionScale, params Unit[] _TeamUnits)
    {
        //スクリーンサイズ設定
        this.VirtualWidth = _VirtualWidth;
        this.UniversalResolutionScale = _UniversalResolutionScale;

        //必要なチームのリストを取得
        NoticeCharaDatas = CheckNoticeCharaDatas(_TeamUnits);

        //お知らせするデータがなければ破壊する
        if (NoticeCharaDatas.Count != 0)
        {
            //キャラ名生成時の縦位置を取得
            CreateNoticeCharaListPosition_Y = _titleposition.y + CreateNoticeCharaListPositionY_Adjustment * UniversalResolutionScale;

            //キャラ名移動時の縦位置を取得
            GoalNoticeCharaListPosition_Y = _titleposition.y + GoalNoticeCharaListPositionY_Adjustment * UniversalResolutionScale;

            //タイトルの移動終着位置を取得
            TitleGoalPosition_X = (-(VirtualWidth * 0.5f) + TitleGoalPositionX_Adjustment) * UniversalResolutionScale;

            //プラハブで指定した文章を出すタイトルを作る
            Copy_ConnectSkillNoticeTitle = CreateTitle(_titleposition);

            //この時にお知らせSEを流す
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CONNECTSKILL_NOTICE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);

            //プレイ状態の記憶
            TransitParamTo = ed.transitParam.to;

            //更新可能に
            UpdateState = true;
        }
        else
        {
            // With nothing to show, the producer and any notice children are removed without
            // playing the sound.
            ObjDestroy();
        }
    }

    //タイトルを作るメソッド
    ConnectSkillNoticeMove CreateTitle(Vector3 _titlePosition)
    {
        //プレハブを作成
        var ConnectSkillNoticeTitleEffect_ = ResourceManager.CreateObject<ConnectSkillNoticeMove>(ConnectSkillNoticeTitle, this.transform, _titlePosition);

        //移動目標値を設定
        ConnectSkillNoticeTitleEffect_.GoalPosition_X = TitleGoalPosition_X;
        ConnectSkillNoticeTitleEffect_.LeftSpeed_Value = LeftSpeed_Value;
        ConnectSkillNoticeTitleEffect_.UpSpeed_Value = UpSpeed_Value;
        ConnectSkillNoticeTitleEffect_.LeftMoveStopTime = UpMoveIntervalTime;
        ConnectSkillNoticeTitleEffect_.TweenAlphaActive_RangeError = TweenAlphaActive_RangeError;

        return ConnectSkillNoticeTitleEffect_;
    }


    //各キャラ名を作るメソッド
    public void CreateConnectSkillCharaList( Transform _Title_Trans)
    {

        float diff_Title_X;
        diff_Title_X = (_Title_Trans.position.x - TitleGoalPosition_X < 0) ? -(_Title_Trans.position.x - TitleGoalPosition_X) : (_Title_Trans.position.x - TitleGoalPosition_X);
        diff_Title_X = 0.0f;

        const float Threshold = 0.001f;

        //大元のタイトルが中央に寄ったら
        if (diff_Title_X < Threshold)
        {
            // Horizontal goal for every list entry, computed like the title goal but with
            // ListGoalPositionX_Adjustment; every entry shares this x and
            // GoalNoticeCharaListPosition_Y.
            var CopystartX = ( -(VirtualWidth * 0.5f) + ListGoalPositionX_Adjustment) * UniversalResolutionScale;    //移動する後のスタート位置X値
            var CopystartY = GoalNoticeCharaListPosition_Y;                                                         //移動する後のスタート位置Y値

            //表示するキャラの指定されたキャラ数以下なら
            if (CreateCount < NoticeCharaDatas.Count)
            {
                // The timer only runs while entries remain, and it restarts from 0 after each
                // spawn.
                CreateTime += Time.deltaTime; //タイム加算
                
                //（初回表示を早くするため）一匹目は短いインターバルで生成する。
                if (!AfterCreateState)
                {
                    //一定時間経ったら
                    if (CreateTime >= FastCreateIntervalTime)
                    {
                        // Spawned at a world position and then parented; assigning
                        // transform.parent keeps that world position, so the entry begins at the
                        // spawn point.
                        GameObject Effect_ = Instantiate (ConnectSkillNoticeCharaList,
                        new Vector3(TitleGoalPosition_X + ListCreatePositionX_Adjustment, CreateNoticeCharaListPosition_Y, 0),
                        Quaternion.identity);

                        //プレイヤーが使用するプレハブを取る
                        ConnectSkillNoticeMove Effect_ConnectSkillNoticeMove = Effect_.GetComponent<ConnectSkillNoticeMove>();

                        //プレイヤーが使用するプレハブにあらかじめ調べて揃えた文字データを格納する
                        Effect_ConnectSkillNoticeMove.CharaListDataSet(NoticeCharaDatas[CreateCount].charaId, NoticeCharaDatas[CreateCount].cSkillDetailText, CharaTextureScale);


                        //エフェクトの終着位置を変数に格納
                        Vector3 ConnectSkillNoticeCharaListEfftectGoal_;
                        ConnectSkillNoticeCharaListEfftectGoal_.x = CopystartX;
                        ConnectSkillNoticeCharaListEfftectGoal_.y = CopystartY;
                        ConnectSkillNoticeCharaListEfftectGoal_.z = 0.0f;

                        //生成する位置調整用　親子関係にして大元のタイトルの座標を基準に表示する
                        Effect_.transform.parent = this.transform;
                        Effect_.transform.localScale = Vector3.one*1.0f;
                        //移動する目標地点設定
                        Effect_ConnectSkillNoticeMove.GetParameta(ConnectSkillNoticeCharaListEfftectGoal_, LeftSpeed_Value, UpSpeed_Value, UpMoveIntervalTime, TweenAlphaActive_RangeError);

                        // Resetting the timer means the next entry waits a full interval, e.g. an
                        // AfterCreateIntervalTime of 0.8 spaces entries 0.8 seconds apart.
                        CreateTime = 0.0f; //タイマーを０にする
                        CreateCount++;    //カウントをプラスする
                        AfterCreateState = true;    //二匹目以降の生成を遅くするために、フラグを立てる
                    }
                }
                else
                {
                     //一定時間経ったら
                    if (CreateTime >= AfterCreateIntervalTime)
                    {
                        GameObject Effect_ = Instantiate (
                        ConnectSkillNoticeCharaList,
                        new Vector3(TitleGoalPosition_X + ListCreatePositionX_Adjustment, CreateNoticeCharaListPosition_Y, 0),
                        Quaternion.identity); 

                        //プレイヤーが使用するプレハブを取る
                        ConnectSkillNoticeMove Effect_ConnectSkillNoticeMove = Effect_.GetComponent<ConnectSkillNoticeMove>();

                        //プレイヤーが使用するプレハブにあらかじめ調べて揃えた文字データを格納する
                        Effect_ConnectSkillNoticeMove.CharaListDataSet(NoticeCharaDatas[CreateCount].charaId, NoticeCharaDatas[CreateCount].cSkillDetailText, CharaTextureScale);
                        //エフェクトの終着位置を変数に格納
                        Vector3 ConnectSkillNoticeCharaListEfftectGoal_;
                        ConnectSkillNoticeCharaListEfftectGoal_.x = CopystartX;
                        ConnectSkillNoticeCharaListEfftectGoal_.y = CopystartY;
                        ConnectSkillNoticeCharaListEfftectGoal_.z = 0.0f;
                        //移動する目標地点設定
                        Effect_ConnectSkillNoticeMove.GetParameta(ConnectSkillNoticeCharaListEfftectGoal_, LeftSpeed_Value, UpSpeed_Value, UpMoveIntervalTime, TweenAlphaActive_RangeError);


                        //生成する位置調整
                        Effect_.transform.parent = this.transform;
                        Effect_.transform.localScale = Vector3.one * 1.0f;

                        CreateTime = 0.0f; //タイマーを０にする
                        CreateCount++;    //カウントをプラスする
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// タイトルオブジェクトが破壊する前にする処理をするメソッド
    /// </summary>
    /// <param name="TransitParamTo">このスクリプトが有効化したときのTLコンポーネントのTransitParamTo変数の値</param>
    /// <param name="BaseTransitParamTo">このスクリプトが有効化されているときのTLコンポーネントのTransitParamTo変数の値</param>
    /// <param name="UnitsCount">お知らせするキャラの数</param>
    /// <param name="_CreateCount">生成したキャラ名の数</param>
    /// <param name="_DestroyTime_Max">タイトル破壊演出が始まるまでの時間</param>
    public void TitleObjectDestroy(uint TransitParamTo, uint BaseTransitParamTo,  int UnitsCount, int _CreateCount, float _DestroyTime_Max)
    {
        //  画面遷移が変わった時、親オブジェクトを破壊する。
        if(TransitParamTo != BaseTransitParamTo)
        {
            ObjDestroy();
        }


        //生成しなきゃいけないオブジェクトの数と今までに生成したオブジェクトの数が等しくなれば
        if ( UnitsCount == _CreateCount)
        {
            //終了用タイマーを加算する
            DestroyTime += Time.deltaTime;
            //待機指定時間を過ぎたら
            if (DestroyTime >= _DestroyTime_Max)
            {
                //フェイドを起動
                TweenAlphaState(true);
            }
        }
    }

    //このスクリプトを持っているオブジェクトを破壊するメソッド
    public void ObjDestroy()
    {

        //子であるすべてのオブジェクトを削除する
        ConnectSkillNoticeMove[] Child_ConnectSkillNoticeMove = this.GetComponentsInChildren<ConnectSkillNoticeMove>();
        //削除してないコンポーネントがあったら
        for (int i = 0; i < Child_ConnectSkillNoticeMove.Length; i++)
        {
            // Destroyed Unity objects test as false, so entries already removed are passed over.
            if (Child_ConnectSkillNoticeMove[i])
            {
                 DestroyObject(Child_ConnectSkillNoticeMove[i]);
            }
        }

        //自身の親になるオブジェクトを破壊する
         Destroy(this.gameObject);
    }


    //データを表示状態に設定する              
    public void TweenAlphaState(bool State)
    {
        // Does nothing when no producer tween is assigned.
        if (Producer_Alpha)
        {
            Producer_Alpha.enabled = State;
         }
    }

}
