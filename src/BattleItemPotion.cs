/*
 * Base class for field potions, set up by SetCallback, Initialize and SetStatus. Each TurnUpdate
 * first counts down to the potion's appearance, then toward level-ups from Normal to Rare to
 * SRare, swapping sprite and particle size. Update runs the phases: Default until a subclass's
 * UseItem reports, Visible until SetActiveCheck(false) succeeds, then Delete until the particle
 * stops. MileStone saves and restores this state.
 */
using UnityEngine;
using System;

using static GameBattle.GameUtility;

public abstract class BattleItemPotion : BattleFieldItem
{
    protected enum PotionPhase
    {
        Default,//アクティブ判定から呼ばれるまで基本状態
        Visible,//使われて表示だけされる状態
        Delete//削除するだけ
    }

    protected abstract string cNormalImage { get; }
    protected abstract string cRareImage { get; }
    protected abstract string cSRareImage { get; }

    const float cNormalEmitSize = 50;
    const float cRareEmitSize = 60;
    const float cSRareEmitSize = 80;

    protected ItemLevelType level;
    protected PotionPhase phase;
    protected BattleItemManager.ItemStatus status;

    Func<BattleItemManager.PotionType, SpriteEffectController> emitCall;
    Func<BattleItemManager.PotionType, SpriteEffectController> levelCall;
    /// <summary>
    /// SetCallback wraps this callback so that the reported x is negated in a mirrored world.
    /// </summary>
    protected Action<BattleItemManager.ItemStatus, ItemLevelType, Vector2> resultCall;

    //出現するまでの終了値　ただのint
    protected int emit;
    //次の成長まで　ただのint
    protected int nextLevelUp;

    float range = 60;//アイテムの判定範囲
    /// <summary>
    /// Stays true until the potion first appears; Wait and Update both read it.
    /// </summary>
    protected bool first = true;
    protected abstract BattleParticle.TextureType getParticleTex { get; }

    protected BattleItemPotion() { }

    public abstract BattleItemManager.PotionType potionType { get; }

    public void SetCallback(Func<BattleItemManager.PotionType, SpriteEffectController> emitCall,
            Func<BattleItemManager.PotionType, SpriteEffectController> levelCall,
            Action<BattleItemManager.ItemStatus, ItemLevelType, Vector2> resultCall)
    {
        this.emitCall = emitCall;
        this.levelCall = levelCall;
        this.resultCall = (s, i, p) =>
        {
            // Matches PlayEmitEffect, which also negates x when mirrorWorld is set.
            if (mirrorWorld) p.x = -p.x;
            resultCall(s, i, p);
        };
    }

    public void Initialize()
    {
        ResetCustomData();
        particle.texType = getParticleTex;
        particle.maxEmit = 10;
        particle.stopEmitNum = 0;
        phase = PotionPhase.Default;
        if (shadow) shadow.SetActive(false);
        // The potion starts hidden; Wait shows it when the emit count runs out.
        SetActive(false);
        SetRiseUp(false);
    }

    public void SetStatus(BattleItemManager.ItemStatus status, Vector2 mapPosition)
    {
        this.status = status;
        this.mapPosition = mapPosition;

        //初回だけ出現順を埋める
        emit = status.initPos ? 1 : Mathf.Max(1, status.turn.Value);
        status.initPos = false;
        nextLevelUp = (status.growth == null) ? int.MaxValue : status.growth.Value;

        switch (status.type)
        {
            case 1:
                level = ItemLevelType.Rare; break;
            case 2:
                level = ItemLevelType.SRare; break;
            default:
                level = ItemLevelType.Normal; break;
        }
        // Applies the sprite and fall-particle size for the chosen level.
        UpdateLevelItem();
        image.depth = 0;
    }

    bool Wait()
    {
        // A waiting status freezes the potion, so it neither appears nor levels up.
        if (status.wait) return true;

        // Trace with emit 1: the first call decrements to 0, shows the potion and returns true.
        // The next call reaches -1 with first now false, so it returns false and level-up counting
        // begins. With emit 3, the potion appears on the third call.
        if (0 <= --emit || first)
        {
            if (emit <= 0)
            {
                SetActive(true);
                PlayEmitEffect();
                first = false;
            }
            return true;
        }
        return false;
    }

    protected void PlayLevelUpEffect()
    {
        SpriteEffectController sec = levelCall(status.potionType);
        // The callback may return no effect, in which case nothing plays.
        if (!sec) return;
        sec.cachedTransform.position = image.cachedTransform.position;
        sec.cachedTransform.localPosition += Vector3.back * 3;
        sec.PlayEffect();
        sec.SetPlayEndDestroy(true);
    }

    protected void PlayEmitEffect()
    {
        SpriteEffectController sec = emitCall(status.potionType);
        if (!sec) return;

        Vector3 v = new Vector3();
        v.x = mirrorWorld ? -mapPosition.x : mapPosition.x;
        v.y = -mapPosition.y;
        v.z = (v.y * gm.invHeight) * 100 - 3;
        sec.cachedTransform.localPosition = v;
        sec.PlayEffect();
        sec.SetPlayEndDestroy(true);
    }

    void UpdateLevelItem()
    {
        string resourceRoot = string.Empty;

        switch (level)
        {
            case ItemLevelType.Normal:
                image.spriteName = resourceRoot + cNormalImage;
                // Higher levels get larger fall particles: 50, 60 and 80.
                fallCP.minSize = fallCP.maxSize = cNormalEmitSize;
                break;

            case ItemLevelType.Rare:
                image.spriteName = resourceRoot + cRareImage;
                fallCP.minSize = fallCP.maxSize = cRareEmitSize;
                break;

            case ItemLevelType.SRare:
                image.spriteName = resourceRoot + cSRareImage;
                fallCP.minSize = fallCP.maxSize = cSRareEmitSize;
                break;
        }
        image.MakePixelPerfect();
    }

    /// <summary>
    /// Serializable snapshot of a potion's state, storing enums as ints and the position as two
    /// floats. Reflect writes it back, then reapplies visibility and sprite.
    /// </summary>
    [Serializable]
    public class MileStone
    {
        public BattleItemManager.ItemStatus status = new BattleItemManager.ItemStatus();
        public int uniqueId;

        public int level;
        public int phase;
        public bool first = true;
        public int nextEmit;
        public int nextLevelUp;
        public float mapPosition_x;
        public float mapPosition_y;

        public MileStone() { }

        public void Record(BattleItemPotion potion)
        {
            status = potion.status;
            level = (int)potion.level;
            phase = (int)potion.phase;
            first = potion.first;
            nextEmit = potion.emit;
            nextLevelUp = potion.nextLevelUp;
            mapPosition_x = potion.mapPosition.x;
            mapPosition_y = potion.mapPosition.y;
        }

        public void Reflect(BattleItemPotion potion)
        {
            potion.status = status;
            potion.level = (ItemLevelType)level;
            potion.phase = (PotionPhase)phase;
            potion.first = first;
            potion.emit = nextEmit;
            potion.nextLevelUp = nextLevelUp;
            potion.mapPosition.x = mapPosition_x;
            potion.mapPosition.y = mapPosition_y;
            potion.MileStoneSetup();
        }
    }

    void MileStoneSetup()
    {
        // Visible only if the restored emit count has run out.
        SetActive(emit <= 0);
        UpdateLevelItem();
    }

    public override bool isUseItem()
    {
        // Only Default potions can be used; UseItem moves them out of that phase.
        return phase == PotionPhase.Default;
    }

    public override void TurnUpdate()
    {
        if (status == null) return;
        if (Wait()) return;

        // SRare is the cap. Otherwise, with nextLevelUp at 2 the counter goes 1, 0 and then -1, so
        // LevelUp runs on the third counted turn.
        if (level == ItemLevelType.SRare || 0 <= --nextLevelUp) return;

        LevelUp();
    }

    /// <summary>
    /// Levels up at once, regardless of the countdown, which LevelUp then restarts; returns false
    /// at SRare.
    /// </summary>
    public bool ForceLevelUp()
    {
        if (level == ItemLevelType.SRare) return false;
        LevelUp();
        return true;
    }

    void LevelUp()
    {
        switch (level)
        {
            case ItemLevelType.Normal: level = ItemLevelType.Rare; break;
            case ItemLevelType.Rare: level = ItemLevelType.SRare; break;
            default: level = ItemLevelType.Normal; break;
        }
        UpdateLevelItem();
        RankUpMotion();
        PlayLevelUpEffect();
        // Each level-up reads a fresh interval from growth.
        nextLevelUp = (status.growth == null) ? int.MaxValue : status.growth.Value;
    }

    public override bool IsHit(Vector2 point)
    {
        // A potion cannot be hit before it appears.
        if (0 < emit) return false;
        float d = (point - mapPosition).sqrMagnitude;
        // Squared distance avoids a square root: an offset of (30, 40) gives 2500, which is within
        // 60² = 3600.
        return d <= range * range;
    }

    public override void Update()
    {
        switch (phase)
        {
            case PotionPhase.Default:
                if (!first) base.Update();//出現時のみ揺れない
                break;

            case PotionPhase.Visible:
                base.Update();
                if (SetActiveCheck(false))
                {
                    particle.Stop();
                    phase = PotionPhase.Delete;
                }
                break;

            case PotionPhase.Delete:
                // The potion is destroyed only after every particle has stopped.
                if (particle.isAllStop())
                {
                    SetDestroy(true);
                }
                break;
        }
    }
}
