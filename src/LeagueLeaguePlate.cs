/*
 * Renders a league plate from one title id: a plate sprite, a league label tinted with a gradient,
 * a title label and an optional tween effect. Every SetLeaguePlate overload ends in the
 * titleId-only one. That overload asks ExternalData for the league id, takes gradient colours from
 * leagueColors, picks the sprite name by plateType, and fills both label texts by title id. Awake
 * hides the sprite and both labels, so nothing shows before the first call.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueLeaguePlate : MonoBehaviour
{
	public enum PlateType : int
	{
		Large = 0,
		Small = 1,
		LargeLeague = 2,
		LargeTitle = 3,
	}

	public LeagueLeaguePlate.PlateType plateType;
	public GameObject leaguePlateRoot;
	public UISprite leaguePlateSprite;
	public UILabel leagueLabel;
	public UILabel titleLabel;
	public GameObject tweenRoot;
	public TweenColor tweenColor;

	/// <summary>
	/// Gradient pairs keyed by league id 0 to 7. Key 0 is the fallback for any league id outside 1
	/// to 7.
	/// </summary>
	private readonly Dictionary<uint, LeagueLeaguePlate.LeagueColor> leagueColors = new Dictionary<uint, LeagueLeaguePlate.LeagueColor>
	{
		{
			0u,
			new LeagueLeaguePlate.LeagueColor(new Color(1f, 1f, 1f), new Color(1f, 1f, 1f))
		},
		{
			1u,
			new LeagueLeaguePlate.LeagueColor(new Color(0.76f, 0.76f, 0.76f), new Color(1f, 1f, 1f))
		},
		{
			2u,
			new LeagueLeaguePlate.LeagueColor(new Color(0.74f, 0.43f, 0.31f), new Color(1f, 1f, 1f))
		},
		{
			3u,
			new LeagueLeaguePlate.LeagueColor(new Color(0.74f, 0.43f, 0.31f), new Color(1f, 0.99f, 0.73f))
		},
		{
			4u,
			new LeagueLeaguePlate.LeagueColor(new Color(0.56f, 0.84f, 1f), new Color(1f, 1f, 1f))
		},
		{
			5u,
			new LeagueLeaguePlate.LeagueColor(new Color(0.56f, 0.84f, 1f), new Color(1f, 0.98f, 0.67f))
		},
		{
			6u,
			new LeagueLeaguePlate.LeagueColor(new Color(1f, 0.71f, 0f), new Color(1f, 0.98f, 0.41f))
		},
		{
			7u,
			new LeagueLeaguePlate.LeagueColor(new Color(1f, 0.72f, 0.65f), new Color(0.9f, 0.58f, 1f))
		}
	};

	private ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	private void Awake()
	{
		leaguePlateSprite.gameObject.SetActive(false);
		leagueLabel.gameObject.SetActive(false);
		titleLabel.gameObject.SetActive(false);
	}

	public void SetLeaguePlate(uint seasonId, uint titleId)
	{
		this.SetLeaguePlate(titleId);
	}

	public void SetLeaguePlate(uint titleId)
	{
		this.leaguePlateSprite.gameObject.SetActive(true);
		this.leagueLabel.applyGradient = true;
		// A title id of 0 is treated as title 1 for every lookup below, including the label texts.
		if (titleId == 0u)
		{
			titleId = 1u;
		}
		uint leagueId = this.ed.GetLeagueId(titleId);
		switch (leagueId)
		{
		case 1u:
		case 2u:
		case 3u:
		case 4u:
		case 5u:
		case 6u:
		case 7u:
			// The first constructor argument is stored in to, which sets the bottom; the second is
			// stored in from, which sets the top. League 3 gives a top of (1, 0.99, 0.73) and a
			// bottom of (0.74, 0.43, 0.31).
			this.leagueLabel.gradientTop = this.leagueColors[leagueId].from;
			this.leagueLabel.gradientBottom = this.leagueColors[leagueId].to;
			break;
		default:
			this.leagueLabel.gradientTop = this.leagueColors[0u].from;
			this.leagueLabel.gradientBottom = this.leagueColors[0u].to;
			break;
		}
		switch (leagueId)
		{
		case 6u:
		case 7u:
			this.tweenRoot.SetActive(true);
			break;
		default:
			this.tweenRoot.SetActive(false);
			break;
		}
		// titleId has already been raised to at least 1, so the plate root is hidden only when
		// GetLeagueId returns 0.
		this.leaguePlateRoot.SetActive(leagueId != 0u && titleId != 0u);
		// Large shows both labels, Small and LargeTitle show only the title, and LargeLeague shows
		// only the league label. Only Small uses the small sprite name.
		switch (this.plateType)
		{
		case LeagueLeaguePlate.PlateType.Large:
			this.leagueLabel.gameObject.SetActive(true);
			this.titleLabel.gameObject.SetActive(true);
			this.leaguePlateSprite.spriteName = this.ed.GetLargeLeaguePlateSpriteName(leagueId);
			break;
		case LeagueLeaguePlate.PlateType.Small:
			this.leagueLabel.gameObject.SetActive(false);
			this.titleLabel.gameObject.SetActive(true);
			this.leaguePlateSprite.spriteName = this.ed.GetSmallLeaguePlateSpriteName(leagueId);
			break;
		case LeagueLeaguePlate.PlateType.LargeLeague:
			this.leagueLabel.gameObject.SetActive(true);
			this.titleLabel.gameObject.SetActive(false);
			this.leaguePlateSprite.spriteName = this.ed.GetLargeLeaguePlateSpriteName(leagueId);
			break;
		case LeagueLeaguePlate.PlateType.LargeTitle:
			this.leagueLabel.gameObject.SetActive(false);
			this.titleLabel.gameObject.SetActive(true);
			this.leaguePlateSprite.spriteName = this.ed.GetLargeLeaguePlateSpriteName(leagueId);
			break;
		}
		this.leagueLabel.text = this.ed.GetLeagueLeagueText(titleId);
		this.titleLabel.text = this.ed.GetLeagueTitleText(titleId);
	}

	/// <summary>
	/// Stores plateType on the component, so later titleId-only calls keep this layout.
	/// </summary>
	public void SetLeaguePlate(LeagueLeaguePlate.PlateType plateType, uint seasonId, uint titleId)
	{
		this.plateType = plateType;
		this.SetLeaguePlate(titleId);
	}

	private class LeagueColor
	{
		public Color to;

		public Color from;

		public LeagueColor(Color to, Color from)
		{
			this.to = to;
			this.from = from;
		}
	}
}
