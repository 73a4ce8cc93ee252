/*
 * Shows one side of the VS screen: the player's name, league icon, league and title texts and a
 * CPU marker, followed by its tweens. Initialize fills the widgets and starts the tweens. Update
 * then polls until no tweener is active and enabled, and the phase becomes Finished, which
 * LeagueMatchingVS waits for.
 */
using Net;
using System.Collections.Generic;
using UnityEngine;

public class LeagueMatchingVSPlayer : MonoBehaviour
{
	public enum Phase : int
	{
		None,
		Initialize,
		Update,
		Finished
	}

	public GameObject leagueIconPrefab;

	public Transform leagueIconAnchor;

	public UILabel playerNameLabel;

	public UILabel leagueLabel;

	public UILabel titleLabel;

	public GameObject cpuTexture;

	public Transform anchor;

	public List<UITweener> tweens;

	private LeagueMatchingVSPlayer.Phase phase;

	private LeagueLeagueIcon leagueIcon;

	private const int leagueIconSpriteDepth = 195;

	public LeagueMatchingVSPlayer.Phase getPhase
	{
		get
		{
			return this.phase;
		}
	}

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	private void Awake()
	{
		// The icon is created once and reused. Depth 195 sets where its sprite falls in the draw
		// order.
		this.leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>(this.leagueIconPrefab, this.leagueIconAnchor);
		this.leagueIcon.SetDepth(195);
	}

	private void Start()
	{
		// If Initialize ran before this first Start, this hides the anchor that PlayTweens had
		// shown. LeagueMatchingVS.UpdatePlayers turns it back on.
		this.DisableObject();
	}

	public void Initialize(ExternalData.LeagueTeam leagueTeam)
	{
		this.phase = LeagueMatchingVSPlayer.Phase.Initialize;
		this.DisableObject();
		this.playerNameLabel.text = leagueTeam.playerName;
		// The icon gets the league id derived from the title id, while the labels take the title
		// id directly.
		this.leagueIcon.SetLeagueIcon(leagueTeam.seasonId, this.ed.GetLeagueId(leagueTeam.titleId));
		this.leagueLabel.text = this.ed.GetLeagueLeagueText(leagueTeam.titleId);
		this.titleLabel.text = this.ed.GetLeagueTitleText(leagueTeam.titleId);
		this.cpuTexture.SetActive(this.ed.isTutorialCpuPlayer(leagueTeam.playerID));
		this.NextPhase();
	}

	private void Update()
	{
		this.UpdatePhase();
	}

	public bool IsFinished()
	{
		return this.phase == LeagueMatchingVSPlayer.Phase.Finished;
	}

	private void NextPhase()
	{
		switch (this.phase)
		{
		case LeagueMatchingVSPlayer.Phase.Initialize:
			this.PlayTweens();
			this.phase = LeagueMatchingVSPlayer.Phase.Update;
			break;
		case LeagueMatchingVSPlayer.Phase.Update:
			this.phase = LeagueMatchingVSPlayer.Phase.Finished;
			break;
		}
	}

	private void UpdatePhase()
	{
		LeagueMatchingVSPlayer.Phase phase = this.phase;
		if (phase == LeagueMatchingVSPlayer.Phase.Update)
		{
			this.UpdateTweens();
		}
	}

	private void DisableObject()
	{
		this.anchor.gameObject.SetActive(false);
	}

	private void PlayTweens()
	{
		this.anchor.gameObject.SetActive(true);
		if (this.tweens != null)
		{
			foreach (UITweener current in this.tweens)
			{
				current.ResetToBeginning();
				current.PlayForward();
			}
		}
	}

	/// <summary>
	/// With a null tweens list, or one where every tweener has finished, the panel becomes Finished
	/// on the next Update.
	/// </summary>
	private void UpdateTweens()
	{
		bool flag = true;
		if (this.tweens != null)
		{
			foreach (UITweener current in this.tweens)
			{
				if (current.isActiveAndEnabled)
				{
					flag = false;
				}
			}
		}
		if (flag)
		{
			this.NextPhase();
		}
	}
}
