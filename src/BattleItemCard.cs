/*
 * Card item: once used, it rises with a flash burst and a sound and stays in view for two seconds.
 * It then flies to the game manager's drop point and is destroyed after its particle ends. Update
 * steps through Default, Visible, Collect and Delete, with Collect() preparing the flight. The
 * SetParam callback fires at most once, either on arrival or in Destroy.
 */
using UnityEngine;

using GameBattle;
using System;

public class BattleItemCard : BattleFieldItem
{
    public enum CollectPhase
    {
        Default,
        Visible,
        Collect,
        Delete
    };

    const float cViewCardTime = 2;
    const float cCollectTime = 0.5f;
    /// <summary>
    /// The inverse lets Update move collectTime from 1 down to 0 in 0.5 s, since each second
    /// removes 2.
    /// </summary>
    const float cCollectTimeInv = 1 / cCollectTime;
    const float cCardScale = 2f / 3f;

    CollectPhase phase = CollectPhase.Default;

    float viewCardTime;
    float collectTime;

    Vector2 collectFrom = Vector2.zero;
    Vector2 collectNow = Vector2.zero;
    Vector2 collectVec = Vector2.zero;

    Func<float, float> easeX;
    Func<float, float> easeY;
    Action collectCall;

    public BattleItemCard()
    {

    }

    /// <summary>
    /// Sets up the flash burst and should run before UseItem. Collect later overrides only the
    /// time, wait and emit type.
    /// </summary>
    public void SetUp()
    {
        particle.texType = BattleParticle.TextureType.Flash;
        particle.maxEmit = 20;
        riseCP.maxDist = 20;
        riseCP.maxWait = 0.5f;
        riseCP.maxTime = 0.5f;
        riseCP.minSize = 30;
        riseCP.maxSize = 60;
        riseCP.maxScalar = 4;
        riseCP.emitType = BattleParticle.ParticleType.Splash;
        fallCP = riseCP;
    }

    /// <summary>
    /// Invokes a pending collect callback, so a card destroyed before arrival still reports;
    /// clearing it prevents a second call.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

        if (collectCall != null) collectCall();
        collectCall = null;
    }

    public void SetParam(Action collectCallback) { collectCall = collectCallback; }

    public override void UseItem()
    {
        SetRiseUp(true);

        SingleObject<AudioManager>.instance.SEPlay("SE_90_card_drop", SingleObject<ExternalData>.instance.getSEVolume, false);
        // Only the first use changes phase; a repeated call only resets the timer and scale.
        if (phase == CollectPhase.Default) phase = CollectPhase.Visible;
        viewCardTime = cViewCardTime;
        image.cachedTransform.localScale = Vector3.one * cCardScale;
    }

    public override bool isUseItem() { return true; }

    public override void TurnUpdate()
    {

    }

    public override bool IsHit(Vector2 point) { return false; }


    void Collect()
    {
        collectFrom = mapViewPosition;
        // Update adds eased fractions of this vector to collectFrom.
        collectVec = gm.GetDropPoint().FlipY() - collectFrom;
        collectTime = 1;
        riseCP.maxTime = fallCP.maxTime = 0.3f;
        riseCP.maxWait = fallCP.maxWait = 0;

        //上に伸ばすのを止める
        riseCP.emitType = fallCP.emitType = BattleParticle.ParticleType.None;

        particle.Play(true);

        //X移動かy移動で、どちらが遅いかを決める
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // Integer Random.Range(0, 2) returns 0 or 1, so either axis gets EaseInBack with even
            // odds while the other moves linearly.
            easeX = t => t;
            easeY = GameUtility.EaseInBack;
        }
        else
        {
            easeX = GameUtility.EaseInBack;
            easeY = t => t;
        }
    }

    public override void Update()
    {
        switch (phase)
        {
            case CollectPhase.Default:
                base.Update();
                break;

            case CollectPhase.Visible:
                base.Update();
                viewCardTime = Mathf.Max(0, viewCardTime - Time.deltaTime);
                // Collection needs both the expired timer and a successful SetActiveCheck(false);
                // otherwise the check is retried every frame.
                if (viewCardTime <= 0 && SetActiveCheck(false))
                {
                    Collect();
                    phase = CollectPhase.Collect;
                }
                break;

            case CollectPhase.Collect:
                collectTime = Mathf.Max(0, collectTime - Time.deltaTime * cCollectTimeInv);
                // Example: at collectTime 0.5, t is 0.5. At t = 1, x reaches collectFrom.x +
                // collectVec.x and y reaches the negation of collectFrom.y + collectVec.y.
                float t = 1 - collectTime;
                collectNow.x = collectFrom.x + collectVec.x * easeX(t);
                collectNow.y = -collectFrom.y - collectVec.y * easeY(t);
                TransUpdate(collectNow);
                particle.emitPoint = collectNow;
                if (collectTime <= 0)
                {
                    particle.Stop();
                    particle.SetPlayEndDestroy(true);
                    particle.customData.emitType = BattleParticle.ParticleType.Splash;
                    phase = CollectPhase.Delete;

                    if (collectCall != null) collectCall();
                    collectCall = null;
                }
                break;

            case CollectPhase.Delete:
                // A destroyed Unity object compares false, so the card is removed only after its
                // particle is gone.
                if (!particle) SetDestroy(true);
                break;
        }
    }

}
