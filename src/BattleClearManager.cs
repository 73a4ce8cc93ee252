using System;
using UnityEngine;

/// <summary>
/// Runs the battle-clear sequence: it plays the clear effect, shows the "tap" prompt once the effect
/// has finished, and waits for a tap before leaving the battle.
/// </summary>
public class BattleClearManager : RoutineManagerBase
{
    public enum ClearPhase
    {
        Battle,
        Effect,
        TouchWait,
        Exit,
    }

    private ClearPhase phase;

    private SpriteEffectController clearEffect;
    private Func<SpriteEffectController> clearEffectCall;

    private Action touchInputCall;
    private Action loopStartCall;
    private Action exitCall;

    public void SetClearEffectCallBack( Func<SpriteEffectController> callback )
    {
        clearEffectCall = callback;
    }

    public void SetTouchInputCallBack( Action callback )
    {
        touchInputCall = callback;
    }

    public void SetLoopStartCallBack( Action callback )
    {
        loopStartCall = callback;
    }

    public void SetExitCallBack( Action callback )
    {
        exitCall = callback;
    }

    public void Initialize()
    {
        phase = ClearPhase.Battle;
    }

    public bool IsClear()
    {
        return phase != ClearPhase.Battle;
    }

    public void GameClear()
    {
        // Only the first clear request is applied.
        if ( phase != ClearPhase.Battle )
        {
            return;
        }
        phase = ClearPhase.Effect;
        clearEffect = clearEffectCall != null ? clearEffectCall() : null;
        if ( clearEffect )
        {
            clearEffect.SetActive( true );
            clearEffect.PlayEffect();
        }
    }

    public void Update()
    {
        switch ( phase ) {
        case ClearPhase.Effect:
            if ( clearEffect && clearEffect.isPlay() )
            {
                break;
            }
            phase = ClearPhase.TouchWait;
            if ( loopStartCall != null )
            {
                loopStartCall();
            }
            break;
        case ClearPhase.TouchWait:
            // A tap anywhere moves on; the callback decides when the game actually exits.
            if ( Input.GetMouseButtonDown( 0 ) && touchInputCall != null )
            {
                touchInputCall();
            }
            break;
        }
    }

    public void GameExit()
    {
        // Exits once, and only after the clear effect has finished.
        if ( phase != ClearPhase.TouchWait )
        {
            return;
        }
        phase = ClearPhase.Exit;
        if ( exitCall != null )
        {
            exitCall();
        }
    }

    public void Destroy()
    {
        if ( clearEffect )
        {
            GameObject.Destroy( clearEffect.cachedGameObject );
        }
        clearEffect = null;
    }
}
