/*
 * Runs the end-of-battle sequence for a failure, a give-up or a defeat. GameFailed, GameGiveUp or
 * GameDefeat leaves the Battle phase once, plays the effect supplied by the registered factory and
 * pauses BGM. Update then waits for the effect to finish, calls the failed or give-up callback
 * once and settles in End. Continue returns to Battle, resumes BGM and destroys the effect. The
 * factory and callbacks must be set before an end is triggered.
 */
using System;
using UnityEngine;

public class BattleFailedManager : RoutineManagerBase
{
    public enum FailedPhase
    {
        Battle,
        Failed,
        GiveUp,
        Defeat,
        End,
    }

    /// <summary>
    /// Battle until an end is triggered; Update does nothing in Battle or End.
    /// </summary>
    private FailedPhase phase;

    private SpriteEffectController FailedEffect;
    private Func<SpriteEffectController> FailedEffectCall;

    private Action giveupCall;
    private Action failedCall;
    /// <summary>
    /// Input to the Defeat fade, counting down from 1 to 0; Continue sets it back to 1.
    /// </summary>
    private float defeatBlend=1.0f;

    public void SetFailedEffectCallBack( Func<SpriteEffectController> callback )
    {
        FailedEffectCall = callback;
    }

    public void SetFailedCallBack( Action callback )
    {
        failedCall = callback;
    }

    public void SetGiveUpCallBack( Action callback )
    {
        giveupCall = callback;
    }

    public void Initialize()
    {
        phase = FailedPhase.Battle;
    }

    public void Update()
    {
        switch ( phase ) {
        case FailedPhase.Failed:
            // 終了
            if ( FailedEffect.isPlay() )
            {
                break;
            }
            phase = FailedPhase.End;
            // The phase is set to End before the callback, so later Update calls do not run the
            // callback again.
            failedCall();
            break;
        case FailedPhase.GiveUp:
            // 終了
            if ( FailedEffect.isPlay() )
            {
                break;
            }
            phase = FailedPhase.End;
            giveupCall();
            break;
        case FailedPhase.Defeat:
            if ( FailedEffect.isPlay() )
            {
                break;
            }
            // Falls by 0.5 per second once the effect stops, so the fade runs for about two
            // seconds; the eased value becomes the alpha of the effect's colour multiplier.
            defeatBlend = Mathf.Max( 0, defeatBlend - Time.deltaTime * 0.5f );
            Color col = Color.white;
            col.a = GameBattle.GameUtility.EaseInCubic( defeatBlend );
            FailedEffect.mulColor = col;
            if ( 0 < defeatBlend )
            {
                break;
            }
            phase = FailedPhase.End;
            failedCall();
            break;
        case FailedPhase.End:
            break;
        }
    }

    /// <summary>
    /// True in every phase except Battle, End included.
    /// </summary>
    public bool IsFailed()
    {
        return !( phase == FailedPhase.Battle );
    }

    public void GameFailed()
    {
        SetEnd( FailedPhase.Failed );
    }

    public void GameGiveUp()
    {
        SetEnd( FailedPhase.GiveUp );
    }

    public void GameDefeat()
    {
        SetEnd( FailedPhase.Defeat );
    }

    /// <summary>
    /// Only the first request made in Battle is taken; later ones are ignored until Continue. If
    /// the factory returns no effect, the phase stays Battle and BGM keeps playing, so a later
    /// request can try again.
    /// </summary>
    private void SetEnd( FailedPhase nextPhase )
    {
        if ( phase != FailedPhase.Battle )
        {
            return;
        }
        FailedEffect = FailedEffectCall();
        if ( !FailedEffect )
        {
            return;
        }
        phase = nextPhase;
        FailedEffect.SetActive( true );
        FailedEffect.PlayEffect();

        SingleObject<AudioManager>.instance.SetPause( CriAudioManager.AudioCategory.BGM, true );
    }

    /// <summary>
    /// Works from any phase, so a finished or still-playing end sequence can be dropped back to
    /// Battle.
    /// </summary>
    public void Continue()
    {
        phase = FailedPhase.Battle;
        defeatBlend = 1.0f;
        SingleObject<AudioManager>.instance.SetPause( CriAudioManager.AudioCategory.BGM, false );
        if ( FailedEffect )
        {
            GameObject.Destroy( FailedEffect.cachedGameObject );
        }
    }

    /// <summary>
    /// シーン破棄関係の処理
    /// </summary>
    public void Destroy()
    {
        if ( FailedEffect )
        {
            GameObject.Destroy( FailedEffect.cachedGameObject );
        }
    }
}
