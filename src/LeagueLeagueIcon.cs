/*
 * Shows a single league icon sprite. Awake hides it, and SetLeagueIcon reveals it, gets the sprite
 * name for the league from ExternalData according to iconType, and then sizes it with
 * MakePixelPerfect.
 */
using UnityEngine;

public class LeagueLeagueIcon : MonoBehaviour
{
	public enum IconType : int
	{
		Large = 0,
		Small = 1,
	}

	public LeagueLeagueIcon.IconType iconType;
	public UISprite leagueIconSprite;

	private ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	private void Awake()
	{
		leagueIconSprite.gameObject.SetActive(false);
	}

	public void SetLeagueIcon(uint seasonId, uint leagueId)
	{
		this.leagueIconSprite.gameObject.SetActive(true);
		switch (this.iconType)
		{
		case LeagueLeagueIcon.IconType.Small:
			this.leagueIconSprite.spriteName = this.ed.GetSmallLeagueIconSpriteName(leagueId);
			break;
		// Large and any value other than Small both use the large sprite name.
		default:
			this.leagueIconSprite.spriteName = this.ed.GetLargeLeagueIconSpriteName(leagueId);
			break;
		}
		this.leagueIconSprite.MakePixelPerfect();
	}

	public void SetDepth(int depth)
	{
		this.leagueIconSprite.depth = depth;
	}
}
