using System;
using UnityEngine;

/// <summary>
/// Shows the boss-boost banner while the friend side's boss boost is in effect, and steps through
/// the boost texts while it is shown.
/// </summary>
public class BattleBoostManager : RoutineManagerBase
{
    /// <summary>Seconds each boost text stays before the next one.</summary>
    private const float cTextTime = 3.0f;

    private Func<SpriteEffectController> createEffect;
    private Func<UILabel> createLabel;
    private SpriteEffectController effect;
    private UILabel label;
    private BossBoostData boost;
    private bool active = true;
    private float textTime;

    public void SetCreateEffect( Func<SpriteEffectController> callback )
    {
        createEffect = callback;
    }

    /// <summary>The banner's text label, hung on the banner.</summary>
    public void SetCreateLabel( Func<UILabel> callback )
    {
        createLabel = callback;
    }

    public void Initialize()
    {
        Destroy();
        active = true;
    }

    /// <summary>
    /// Takes the boost data and shows or hides the banner to match it. isNext moves to the next
    /// text, as on a new floor.
    /// </summary>
    public void BoostCheck( BossBoostData data, bool isNext = false )
    {
        boost = data;
        if ( isNext && boost != null )
        {
            boost.NextBoostText();
        }
        UpdateReset();
    }

    /// <summary>Hides the banner while the screen is dimmed for a skill.</summary>
    public void SetActive( bool enable )
    {
        active = enable;
        if ( effect )
        {
            effect.SetActive( enable );
        }
    }

    /// <summary>Creates or removes the banner when the boost starts or runs out.</summary>
    public void UpdateReset()
    {
        bool isBoost = boost != null && boost.isBoost;
        if ( isBoost && !effect && createEffect != null )
        {
            effect = createEffect();
            if ( effect )
            {
                effect.PlayEffect( true );
                effect.SetActive( active );
                textTime = cTextTime;
                label = createLabel();
                label.cachedTransform.parent = effect.cachedTransform;
                label.cachedGameObject.SetActive( true );
                label.text = boost.GetBoostText();
            }
        }
        else if ( !isBoost && effect )
        {
            GameObject.Destroy( effect.cachedGameObject );
            effect = null;
        }
    }

    public void Update()
    {
        if ( !effect || !active )
        {
            return;
        }
        textTime -= Time.deltaTime;
        if ( 0 < textTime )
        {
            return;
        }
        textTime = cTextTime;
        boost.NextBoostText();
        label.text = boost.GetBoostText();
    }

    public void Destroy()
    {
        if ( effect )
        {
            GameObject.Destroy( effect.cachedGameObject );
        }
        effect = null;
    }
}
