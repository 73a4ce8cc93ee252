/*
 * Runs the matching VS screen as a per-frame state machine. Both player panels animate in, the
 * screen waits at Ready until PlayVs is called, plays the VS tweens, then holds briefly before
 * Finished. Initialize starts my player and moves to the Player stage. SetOtherPlayer must also be
 * called, because the Player stage ends only when both panels report IsFinished. ChangeBattleWait
 * instead rearranges the players into a waiting layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueMatchingVS : MonoBehaviour
{
	private enum Phase : int
	{
		None,
		Initialize,
		Player,
		Ready,
		VS,
		Wait,
		Finished
	}

	private const float MaxWaitTime = 1f;

	public UISprite bgSprite;

	public LeagueMatchingVSPlayer myPlayer;

	public LeagueMatchingVSPlayer otherPlayer;

	public Transform vsAnchor;

	public List<UITweener> vsTweens;

	private LeagueMatchingVS.Phase phase;

	private float waitTime;

	private bool isStartUp;

	private bool isBattleWait;

	private void Awake()
	{
	}

	private void Start()
	{
		this.StartUp();
	}

	/// <summary>
	/// Returns true only on its first call. When startup has already happened, Initialize hides the
	/// VS anchor itself.
	/// </summary>
	private bool StartUp()
	{
		if (this.isStartUp)
		{
			return false;
		}
		this.DisableObject();
		this.isStartUp = true;
		return true;
	}

	public void Initialize(ExternalData.LeagueTeam leagueTeam)
	{
		this.phase = LeagueMatchingVS.Phase.Initialize;
		if (!this.StartUp())
		{
			this.DisableObject();
		}
		this.myPlayer.Initialize(leagueTeam);
		this.NextPhase();
	}

	public void SetOtherPlayer(ExternalData.LeagueTeam leagueTeam)
	{
		this.otherPlayer.Initialize(leagueTeam);
	}

	/// <summary>
	/// Has an effect only in Ready, so early or repeated calls are ignored.
	/// </summary>
	public void PlayVs()
	{
		if (this.phase == LeagueMatchingVS.Phase.Ready)
		{
			this.NextPhase();
		}
	}

	/// <summary>
	/// Hides the background and the VS anchor, then moves the two panels to mirrored fixed spots:
	/// mine to (40, -440) and the other to (-40, 440). Their z values are kept.
	/// </summary>
	public void ChangeBattleWait()
	{
		this.isBattleWait = true;
		this.bgSprite.enabled = false;
		this.vsAnchor.gameObject.SetActive(false);
		Vector3 localPosition = this.myPlayer.transform.localPosition;
		localPosition.x = 40f;
		localPosition.y = -440f;
		this.myPlayer.transform.localPosition = localPosition;
		Vector3 localPosition2 = this.otherPlayer.transform.localPosition;
		localPosition2.x = -40f;
		localPosition2.y = 440f;
		this.otherPlayer.transform.localPosition = localPosition2;
	}

	private void Update()
	{
		this.UpdatePhase();
	}

	private void OnDestroy()
	{
	}

	public bool IsReady()
	{
		return this.phase == LeagueMatchingVS.Phase.Ready;
	}

	public bool IsFinished()
	{
		return this.phase == LeagueMatchingVS.Phase.Finished;
	}

	public bool IsBattleWait()
	{
		return this.isBattleWait;
	}

	private void NextPhase()
	{
		switch (this.phase)
		{
		case LeagueMatchingVS.Phase.Initialize:
			this.phase = LeagueMatchingVS.Phase.Player;
			break;
		case LeagueMatchingVS.Phase.Player:
			this.phase = LeagueMatchingVS.Phase.Ready;
			break;
		case LeagueMatchingVS.Phase.Ready:
			this.PlayVsTweens();
			this.phase = LeagueMatchingVS.Phase.VS;
			break;
		case LeagueMatchingVS.Phase.VS:
			this.phase = LeagueMatchingVS.Phase.Wait;
			break;
		// waitTime is assigned only when leaving Wait. On the first pass it is still 0, so Wait
		// ends on the first frame with a positive deltaTime; a later pass counts down from 1
		// second.
		case LeagueMatchingVS.Phase.Wait:
			this.waitTime = 1f;
			this.phase = LeagueMatchingVS.Phase.Finished;
			break;
		}
	}

	private void UpdatePhase()
	{
		LeagueMatchingVS.Phase phase = this.phase;
		switch (phase)
		{
		case LeagueMatchingVS.Phase.Player:
			this.UpdatePlayers();
			break;
		case LeagueMatchingVS.Phase.VS:
			this.UpdateVsTweens();
			break;
		case LeagueMatchingVS.Phase.Wait:
			this.waitTime -= Time.deltaTime;
			if (this.waitTime < 0f)
			{
				this.NextPhase();
			}
			break;
		}
	}

	private void DisableObject()
	{
		this.vsAnchor.gameObject.SetActive(false);
	}

	private void UpdatePlayers()
	{
		if (!this.myPlayer.anchor.gameObject.activeSelf)
		{
			this.myPlayer.anchor.gameObject.SetActive(true);
		}
		// This condition re-activates the other anchor when it is inactive.
		if (!this.otherPlayer.anchor.gameObject.activeSelf)
		{
			this.otherPlayer.anchor.gameObject.SetActive(true);
		}
		// Both panels must finish their own tweens. If otherPlayer was never initialized, this
		// stage does not end.
		if (this.myPlayer.IsFinished() && this.otherPlayer.IsFinished())
		{
			this.NextPhase();
		}
	}

	private void PlayVsTweens()
	{
		this.vsAnchor.gameObject.SetActive(true);
		foreach (UITweener current in this.vsTweens)
		{
			current.ResetToBeginning();
			current.PlayForward();
		}
	}

	/// <summary>
	/// Done once no VS tweener is active and enabled, which moves the stage to Wait.
	/// </summary>
	private void UpdateVsTweens()
	{
		bool flag = true;
		foreach (UITweener current in this.vsTweens)
		{
			if (current.isActiveAndEnabled)
			{
				flag = false;
			}
		}
		if (flag)
		{
			this.NextPhase();
		}
	}
}
