/*
 * Shows the in-battle remaining-life gauge: a row of life sprites over back sprites, a plate that
 * shakes, and an alert that pulses when one life is left. Initialize must run first, because it
 * hides sprites past the stage maximum and records the plate's sprite name and position.
 * RemoveLife queues a ParticleMode task with GameManager. That task flies a particle from the unit
 * to the lost sprite, then queues a LifeUpdate task that fades the sprite and shakes the plate.
 * currentLife drops as soon as a life is taken, but viewLife drops only when the fade ends, so the
 * alert in BattleUpdate follows what is on screen.
 */
using UnityEngine;
using GameBattle;
using CLerp = GameBattle.GameUtility.CLerp;

/// <summary>
/// バトル中の残りライフを管理するクラス
/// </summary>
public class BattleRemain : MonoBehaviour
{
    [SerializeField]
    private UISprite plate = null;
    [SerializeField]
    private UISprite alert = null;
    [SerializeField]
    private UISprite[] back = new UISprite[0];
    [SerializeField]
    private UISprite[] life = new UISprite[0];

    [SerializeField]
    private BattleParticle.TextureType pTexType = BattleParticle.TextureType.Dark;

    /// <summary>
    /// Sprite name captured in Initialize. The plateEnabled setter writes it back to show the
    /// plate, so setting plateEnabled true before Initialize leaves the plate blank.
    /// </summary>
    private string plateSpriteName = string.Empty;
    private string startSE = string.Empty;
    private string endSE = string.Empty;
    /// <summary>
    /// Rest position of the plate, recorded in Initialize. LifeUpdate places the plate relative to
    /// this point every frame, so the shake never drifts.
    /// </summary>
    private Vector3 plateBasePosition = Vector3.zero;
    private System.Func<BattleParticle> particleCreate;

    /// <summary>
    /// Lives left in the game logic. RemoveLife lowers it at once and uses the new value as the
    /// index of the sprite to animate.
    /// </summary>
    private int currentLife = 0;
    /// <summary>
    /// Lives still shown on screen. Only LifeUpdate.Final lowers it, and BattleUpdate shows the
    /// alert when it equals 1.
    /// </summary>
    private int viewLife = 0;
    private CLerp alertT;

    #region property
    public bool plateEnabled
    {
        // The plate counts as enabled whenever its sprite name is non-empty.
        get
        {
            return !string.IsNullOrEmpty(this.plate.spriteName);
        }

        set
        {
            this.plate.spriteName = value ? plateSpriteName : string.Empty;
        }
    }

    public UISprite[] getLifeSprite
    {
        get { return this.life; }
    }

    public UISprite[] getBackSprite
    {
        get { return this.back; }
    }
    #endregion

    private GameObject _cachedGameObject;
    public GameObject cachedGameObject
    {
        get
        {
            // Unity's bool test treats a destroyed object as false, so the lookup runs again only
            // when the cache is unset or destroyed.
            if (!this._cachedGameObject)
            {
                this._cachedGameObject = this.gameObject;
            }
            return this._cachedGameObject;
        }
    }

    private Transform _cachedTransform;
    public Transform cachedTransform
    {
        get
        {
            if (!this._cachedTransform)
            {
                this._cachedTransform = this.transform;
            }
            return this._cachedTransform;
        }
    }

    public UISprite getPlate
    {
        get
        {
            return this.plate;
        }
    }

    public void Initialize(GameManager.Remain remain)
    {
        // Extra sprites are hidden from the end. For example, 5 life sprites and Max 3 hide
        // indices 4 and 3 and leave currentLife at 3. If Max is above the sprite count, nothing is
        // hidden: currentLife stays at the sprite count while viewLife holds Max.
        this.viewLife = remain.Max;
        this.currentLife = this.life.Length;

        while (this.viewLife < this.currentLife)
        {
            this.life[this.currentLife - 1].enabled = false;
            this.back[this.currentLife - 1].enabled = false;
            this.currentLife--;
        }

        this.alert.enabled = false;
        // The alert lerp runs from 0 to 1 on an ease-out cubic curve, and BattleUpdate reads it
        // each frame.
        this.alertT = 0.7f;
        this.alertT.start = 0f;
        this.alertT.next = 1f;
        this.alertT.easing = GameBattle.GameUtility.EaseOutCubic;

        // These two values must be recorded before plateEnabled or the LifeUpdate shake uses them.
        this.plateSpriteName = this.plate.spriteName;
        this.plateBasePosition = this.plate.cachedTransform.localPosition;
    }

    public void SetSE(string startSE, string endSE)
    {
        this.startSE = startSE;
        this.endSE = endSE;
    }

    public void BattleUpdate()
    {
        // 残り1のALERT
        if (viewLife == 1)
        {
            // While exactly one life is shown, the alert fades from alpha 1 to 0 as it grows from
            // scale 1 to 3. For example, t = 0.5 gives alpha 0.5 and scale 2.
            alertT.repeat = 1f;
            var t = (float)alertT;
            alert.alpha = 1f - t;
            alert.cachedTransform.localScale = Vector3.one * (1f + t * 2f);
            alert.enabled = true;
        }
        else
        {
            alert.enabled = false;
        }
    }

    /// <summary>
    /// Must be set before any queued ParticleMode reaches Setup, which invokes this callback to get
    /// its particle.
    /// </summary>
    public void SetParticleCreate(System.Func<BattleParticle> callback)
    {
        this.particleCreate = callback;
    }

    /// <summary>
    /// 残りを減らす演出を再生する
    /// </summary>
    /// <param name="unit"></param>
    public void RemoveLife(CharacterUnit unit)
    {
        // With no life left, nothing is queued. Otherwise currentLife is lowered first and the
        // sprite at the new value is animated, so 3 lives animate life[2].
        if (currentLife == 0) return;

        var mode = new ParticleMode(this, this.life[this.currentLife = this.currentLife - 1], unit);
        GameManager.instance.AddTask(mode);
    }

    /// <summary>
    /// 指定のライフ数まで減らす
    /// 演出はなし
    /// </summary>
    /// <param name="nextLife"></param>
    public void RemoveLifeImmediate(int nextLife)
    {
        if (this.currentLife == 0) return;

        // A negative target clamps to 0. Sprites from currentLife-1 down to nextLife are hidden:
        // currentLife 4 and nextLife 2 hide indices 3 and 2. If nextLife is at or above
        // currentLife, nothing is hidden but currentLife is still set to nextLife. viewLife is
        // left as it is.
        nextLife = Mathf.Max(0, nextLife);
        for(int i = this.currentLife - 1; nextLife <= i; i--)
        {
            this.life[i].enabled = false;
        }
        this.currentLife = nextLife;
    }

    /// <summary>
    /// ライフゲージが消えていく演出部分
    /// </summary>
    class LifeUpdate : GameManager.ITask
    {
        BattleRemain owner;
        UISprite life;
        CLerp lerp = 0.5f;

        public LifeUpdate(BattleRemain owner, UISprite life)
        {
            this.owner = owner;
            this.life = life;
        }

        public bool isEnd
        {
            get
            {
                return this.lerp.isEnd;
            }
        }

        public void Setup()
        {
            this.lerp.start = 0f;
            this.lerp.next = 1f;
            this.lerp.easing = GameBattle.GameUtility.EaseOutQuad;
        }

        public void UpdateReset()
        {
            // 無効
        }

        /// <summary>
        /// Each frame the eased value q rises from 0 to 1. The sprite fades (alpha 1-q) and grows
        /// to twice its size. The plate sits at its base position plus a random offset of up to
        /// half a unit per axis, scaled by alpha, so the shake dies out as the sprite vanishes. At
        /// q = 0.5: alpha 0.5, scale 1.5, offset within ±0.25.
        /// </summary>
        public void Update()
        {
            lerp.time = 1f;
            var q = (float)lerp;
            var alpha = 1f - q;
            var scale = new Vector3(1f + q, 1f + q, 1f);
            life.alpha = alpha;
            life.cachedTransform.localScale = scale;

            Vector3 v;
            v.x = ((float)Random.value - 0.5f) * alpha + owner.plateBasePosition.x;
            v.y = ((float)Random.value - 0.5f) * alpha + owner.plateBasePosition.y;
            v.z = owner.plateBasePosition.z;
            owner.plate.cachedTransform.localPosition = v;
        }

        /// <summary>
        /// Hides the sprite and lowers viewLife; this is the step that lets BattleUpdate switch the
        /// alert.
        /// </summary>
        public void Final()
        {
            life.enabled = false;
            owner.viewLife--;
        }
    }

    /// <summary>
    /// Task that moves a particle emitter along a curved path from the unit to the life sprite
    /// being removed.
    /// </summary>
    class ParticleMode : GameManager.ITask
    {
        const float CURVE_RANGE = 500f;
        BattleRemain owner;
        UISprite life;
        BattleParticle.CustomParticle custom;
        BattleParticle particle;
        bool nextEmit = false;
        CLerp lerp = 0.5f;
        Vector3
            from = Vector2.zero,
            to = Vector2.zero,
            normal = Vector2.zero;

        public ParticleMode(BattleRemain owner, UISprite life, CharacterUnit unit)
        {
            this.owner = owner;
            this.life = life;
            // 解像度に依存してしまうので座標を変換する
            var h = GameManager.instance.ScreenHeight * 0.5f;
            // Both ends are scaled by the same factor, half the screen height, which also sets the
            // units that CURVE_RANGE is measured in.
            this.from = unit.cacheTrans.position * h;
            this.to = life.cachedTransform.position * h;

            this.custom = new BattleParticle.CustomParticle();
            this.custom.minDist = 5f;
            this.custom.maxDist = 30f;
            this.custom.minSize = 80;
            this.custom.maxSize = 100;
            this.custom.minWait = 0f;
            this.custom.maxWait = 0.01f;
            this.custom.minTime = 0.1f;
            this.custom.maxTime = 0.35f;
            this.custom.maxScalar = this.custom.minScalar = 10f;
            // The particle starts as Splash; Update switches it to Emit from its second frame on.
            this.custom.emitType = BattleParticle.ParticleType.Splash;
        }

        public bool isEnd
        {
            get
            {
                return this.lerp.isEnd;
            }
        }

        /// <summary>
        /// normal is the unit direction from start to end, turned a quarter turn; the path bows
        /// along it. The particle comes from the owner's particleCreate callback. lerp is replaced
        /// here, so from Setup on isEnd follows this new lerp.
        /// </summary>
        public void Setup()
        {
            // 方向ベクトル
            this.normal = GameUtility.VectorRotateRad((to - from).normalized, Mathf.PI * 0.5f);
            if (!string.IsNullOrEmpty(owner.startSE))
            {
                SingleObject<AudioManager>.instance.SEPlay(owner.startSE, SingleObject<ExternalData>.instance.getSEVolume, false);
            }
            this.particle = owner.particleCreate.Invoke();
            this.particle.customData = custom;
            this.particle.texType = owner.pTexType;
            this.particle.Play(true);

            this.lerp = 1.5f;
            this.lerp.start = 0f;
            this.lerp.next = 1f;
        }

        public void UpdateReset()
        {
            // 無効
        }

        public void Update()
        {
            this.lerp.time = 1f;
            var ratio = (float)this.lerp;

            // The point on the straight line at ratio is pushed along normal by
            // EaseQuadRoundTrip(ratio) times 500, which makes the path arc sideways.
            this.particle.emitPoint = this.from + (to - from) * ratio + normal * (GameUtility.EaseQuadRoundTrip(ratio) * CURVE_RANGE);
            // The first Update keeps the Splash type; every later frame sets customData to Emit.
            if (!nextEmit)
            {
                nextEmit = true;
            }
            else
            {
                // 出現粒子に切り替え
                particle.customData.emitType = BattleParticle.ParticleType.Emit;
            }
        }

        /// <summary>
        /// Queues the fade of the same sprite, so the life disappears only after the particle
        /// arrives. If the particle still exists, it is stopped and set to destroy itself when
        /// playback ends.
        /// </summary>
        public void Final()
        {
            GameManager.instance.AddTask(new LifeUpdate(owner, life));
            if (!string.IsNullOrEmpty(owner.endSE))
            {
                SingleObject<AudioManager>.instance.SEPlay(owner.endSE, SingleObject<ExternalData>.instance.getSEVolume, false);
            }
            if (particle)
            {
                particle.Stop();
                particle.SetPlayEndDestroy(true);
            }
        }
    }
}
