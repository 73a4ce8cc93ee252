/*
 * Plays the versus result as a small phase machine that Update advances each frame. Start records
 * the result code, puts name and score labels on both teams' remain objects and waits cTeamTime
 * seconds in Team. Next, the victory, defeat or draw effect is created and played, and Effect
 * waits until it stops. Wait then holds cWaitTime seconds before End calls the end callback once.
 * Both teams get BattleUpdate in every phase, including before Start and after End. Destroy
 * removes the effect, drops both teams and goes back to None.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs the versus result (league): it shows both teams' remaining lives with the player names and
/// scores, plays the victory, defeat or draw effect, and calls the end callback once it is over.
/// </summary>
public class BattleVSResultManager
{
    /// <summary>
    /// None means not started; End is final and has no case in Update, so the end callback runs
    /// only once.
    /// </summary>
    public enum ResultPhase
    {
        None,
        Team,
        Effect,
        Wait,
        End,
    }

    /// <summary>Seconds the teams are shown before the result effect.</summary>
    private const float cTeamTime = 1.0f;
    /// <summary>Seconds the result stays after its effect.</summary>
    private const float cWaitTime = 1.5f;
    /// <summary>
    /// Name labels sit 60 units above each remain's origin, and score labels 60 units below it.
    /// </summary>
    private static readonly Vector3 cNameOffset = new Vector3( 0f, 60f, 0f );
    private static readonly Vector3 cScoreOffset = new Vector3( 0f, -60f, 0f );

    private ResultPhase phase = ResultPhase.None;
    private GameManager.ResultCode result;
    private float wait;

    private BattleRemain teamA;
    private BattleRemain teamB;
    private SpriteEffectController effect;

    private Func<SpriteEffectController> victoryEffectCall;
    private Func<SpriteEffectController> defeatEffectCall;
    private Func<SpriteEffectController> drawEffectCall;
    private Func<bool, UILabel> unitNameLabelCall;
    private Func<bool, UILabel> scoreLabelCall;
    private Action endCall;

    public void Initialize()
    {
        phase = ResultPhase.None;
    }

    public void SetCreateVictoryEffectCallBack( Func<SpriteEffectController> callback ) { victoryEffectCall = callback; }
    public void SetCreateDefeatEffectCallBack( Func<SpriteEffectController> callback ) { defeatEffectCall = callback; }
    public void SetCreateDrawEffectCallBack( Func<SpriteEffectController> callback ) { drawEffectCall = callback; }
    public void SetCreateResultUnitNameLabel( Func<bool, UILabel> callback ) { unitNameLabelCall = callback; }
    public void SetCreateResultScoreLabel( Func<bool, UILabel> callback ) { scoreLabelCall = callback; }
    public void SetEndCallBack( Action callback ) { endCall = callback; }

    /// <summary>Team A is the leader (host) side, team B the other one.</summary>
    public void SetTeamA( BattleRemain remain ) { teamA = remain; }
    public void SetTeamB( BattleRemain remain ) { teamB = remain; }

    /// <summary>True once the result has been started.</summary>
    public bool IsUpdate()
    {
        return phase != ResultPhase.None;
    }

    /// <summary>
    /// The label callbacks and teams are read here, so anything set after Start gets no labels; a
    /// missing team or callback only skips its labels.
    /// </summary>
    public void Start( GameManager.ResultCode code )
    {
        result = code;
        phase = ResultPhase.Team;
        wait = cTeamTime;
        AddLabels( teamA, true );
        AddLabels( teamB, false );
    }

    private void AddLabels( BattleRemain remain, bool isHost )
    {
        // A missing team gets no labels, but the result still runs.
        if ( !remain )
        {
            return;
        }
        SetLabel( unitNameLabelCall, isHost, remain, cNameOffset );
        SetLabel( scoreLabelCall, isHost, remain, cScoreOffset );
    }

    private static void SetLabel( Func<bool, UILabel> create, bool isHost, BattleRemain remain, Vector3 offset )
    {
        // The callback is passed isHost: true for team A, false for team B.
        UILabel label = create != null ? create( isHost ) : null;
        if ( !label )
        {
            return;
        }
        // Parented to the remain, so the labels follow it and the offset applies in its local
        // space.
        label.cachedTransform.parent = remain.cachedTransform;
        label.cachedTransform.localScale = Vector3.one;
        label.cachedTransform.localPosition = offset;
        label.cachedGameObject.SetActive( true );
    }

    public void Update()
    {
        if ( teamA ) teamA.BattleUpdate();
        if ( teamB ) teamB.BattleUpdate();

        switch ( phase ) {
        case ResultPhase.Team:
            // With cTeamTime 1.0 at 60 frames per second, about 60 frames pass before the effect
            // is created.
            wait -= Time.deltaTime;
            if ( 0 < wait )
            {
                break;
            }
            effect = CreateResultEffect();
            if ( effect )
            {
                effect.SetActive( true );
                effect.PlayEffect();
            }
            phase = ResultPhase.Effect;
            break;
        case ResultPhase.Effect:
            // If the callback returned no effect, this phase ends on its first frame.
            if ( effect && effect.isPlay() )
            {
                break;
            }
            wait = cWaitTime;
            phase = ResultPhase.Wait;
            break;
        case ResultPhase.Wait:
            wait -= Time.deltaTime;
            if ( 0 < wait )
            {
                break;
            }
            phase = ResultPhase.End;
            if ( endCall != null )
            {
                endCall();
            }
            break;
        }
    }

    private SpriteEffectController CreateResultEffect()
    {
        Func<SpriteEffectController> create = drawEffectCall;
        // Victory is checked before Defeat, so a code with both flags counts as a victory; with
        // neither flag the draw effect is used.
        if ( ( result & GameManager.ResultCode.Victory ) != 0 ) create = victoryEffectCall;
        else if ( ( result & GameManager.ResultCode.Defeat ) != 0 ) create = defeatEffectCall;
        return create != null ? create() : null;
    }

    public void Destroy()
    {
        if ( effect )
        {
            // Only the effect's game object is destroyed; teamA and teamB are released, not
            // destroyed.
            GameObject.Destroy( effect.cachedGameObject );
        }
        effect = null;
        teamA = teamB = null;
        phase = ResultPhase.None;
    }
}
