/*
 * Drives a two-digit countdown label and a clock hand that shows what fraction of the limit has
 * been used. SetLimit stores the reciprocal of the limit, and SetTime updates the label and the
 * hand at once. SetCount instead queues a new value; Update reaches it by sweeping the hand
 * through one full turn and then applies it. Counts at or below warningCount play an alert sound
 * and make the label blink between white and red.
 */
using UnityEngine;

public class BattleNetworkTimer : MonoBehaviour
{
    [SerializeField]
    float clockSpeed = 2.0f;

    [SerializeField]
    UILabel counter;

    [SerializeField]
    UISprite clock;

    [SerializeField]
    UISprite hand;

    int lastCount = 99;
    int nextCount = 99;
    float nextT;
    float warningT;
    float limitInv = 1.0f;
    float handCenterOffset;


    // 警告を発するカウント
    int _warningCount;
    public int warningCount {
        get {
            return _warningCount;
        }
        set {
            _warningCount = value;
        }
    }

    GameObject _cachedGameObject;

    public GameObject cachedGameObject {
        get {
            if( !_cachedGameObject ) {
                _cachedGameObject = gameObject;
            }
            return _cachedGameObject;
        }
    }

    Transform _cachedTransform;

    public Transform cachedTransform {
        get {
            if( !_cachedTransform ) {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    void UpdateCount(int count) {
        //　カウンターを適用.
        count = Mathf.Min( count, 99 );
        // lastCount starts at 99, so a first count of 99 or more changes nothing here. Setting
        // nextCount as well ends any sweep that Update is running.
        if (count == lastCount) return; // 前と同じなら排除.
        lastCount = nextCount = count;

        //　警告通知..
        if(count < 0) {
            counter.text = "--";
            counter.color = Color.white;
        } else {

            if( _warningCount < count ) {
                counter.color = Color.white;
            } else {
                SingleObject<AudioManager>.instance.SEPlay("SE_92_time_alert" , SingleObject<ExternalData>.instance.getSEVolume  );
            }

            // D2 pads the count to two digits, for example 7 is shown as 07.
            counter.text = count.ToString("D2");
        }
    }

    public void ChangeClockLayout() {
        clock.enabled = false;
        hand.spriteName = "06_TurnLimitGageIcon";
        hand.MakePixelPerfect();
        hand.pivot = UIWidget.Pivot.Center;

        // A zero radius keeps the hand at the centre, so HandUpdate only rotates it. Otherwise
        // Awake uses the hand's starting y as the radius of its orbit.
        handCenterOffset = 0.0f;
    }

    public void SetCount( int count ) {
        nextCount = count;
        nextT = 0;
    }

    public void SetTime(float time) {
        // 　カウンターの更新.
        UpdateCount(Mathf.FloorToInt(time));

        //　針を更新.
        HandUpdate(time * limitInv);
    }

    public void SetLimit(float limit) {
        // The 0.1 floor keeps a zero or negative limit from dividing by zero; a limit of 0 gives
        // limitInv 10.
        limitInv = 1.0f / Mathf.Max(0.1f, limit);
    }

    // 初期化.
    void Awake() {
        // カウンター位置調整.
        handCenterOffset = hand.cachedTransform.localPosition.y;

        if ( counter && !counter.targetLanguage && GameManager.instance ) {
            counter.targetLanguage = GameManager.instance.cachedGameObject;
        }
    }

    void HandUpdate(float t) {
        // t is a fraction of one turn. For t = 0.25, theta is π/2, sin is 1 and cos is 0, so the
        // hand sits at (handCenterOffset, 0) and is rotated -90 degrees about z.
        float theta = t * 2.0f * Mathf.PI; // ラジアン.

        float s = Mathf.Sin(theta);
        float c = Mathf.Cos(theta);

        Vector2 vec;
        vec.x = s * handCenterOffset;
        vec.y = c * handCenterOffset;

        hand.cachedTransform.localPosition = vec;
        hand.cachedTransform.localRotation = Quaternion.AngleAxis(-theta * Mathf.Rad2Deg, Vector3.forward);
    }

    // 動作中.
    void Update() {
        // 残り警告文字が点滅する.
        if (0 < lastCount && lastCount <= _warningCount) {
            warningT += Time.deltaTime;
            // Keeps warningT within one second, so the blink repeats once per second.
            while (1.0f < warningT) {
                warningT -= 1.0f;
            }
            counter.color = Color.Lerp(Color.white, Color.red, GameBattle.GameUtility.EaseCircle(warningT));
        }

        // カウンターを更新.
        if (nextCount != lastCount) {
            // With clockSpeed 2 the sweep from 0 to 1 takes half a second. Min holds nextT at
            // exactly 1, so the queued count is applied on that frame.
            nextT = Mathf.Min(1.0f, nextT + Time.deltaTime * clockSpeed);
            HandUpdate(nextT);

            if (1 <= nextT) {
                UpdateCount(nextCount);
            }
        }
    }
}
