/*
 * Shows one selectable plate in the ranking plate list and opens the next ranking page when it is
 * tapped. Both the plate style and the follow-up page depend on ed.selectedRankingPlateType.
 */
using UnityEngine;

public class LeagueRankingPlateItem : LanguageUtil {

	/// <summary>
	/// リーグプレートのプレハブ.
	/// </summary>
	public GameObject leaguePlatePrefab;

	/// <summary>
	/// リーグプレートのアンカー.
	/// </summary>
	public Transform leaguePlateAnchor;
	
	/// <summary>
	/// 選択枠.
	/// </summary>
	public GameObject selectSprite;

	/// <summary>
	/// リーグプレートクラス.
	/// </summary>
	private LeagueLeaguePlate leaguePlate;

	/// <summary>
	/// 設置したリーグプレート情報.
	/// </summary>
	private InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate;

	/// <summary>
	/// The plate is created once here, and SetRankingPlateItem only restyles it after that.
	/// </summary>
	public void Awake() {
		// リーグプレートのプレハブ.
		this.leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(this.leaguePlatePrefab, this.leaguePlateAnchor);
	}

	/// <summary>
	/// リーグプレートランキングアイテムの設置.
	/// </summary>
	/// <param name="rankingPlate">リーグプレート情報.</param>
	public void SetRankingPlateItem(InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate) {
		// LargeLeague is also the fallback for any plate type other than League or Title.
		LeagueLeaguePlate.PlateType plateType = LeagueLeaguePlate.PlateType.LargeLeague;
		switch (this.ed.selectedRankingPlateType) {
			case ExternalData.LeagueRankingPlateType.League:
				plateType = LeagueLeaguePlate.PlateType.LargeLeague;
				break;
			case ExternalData.LeagueRankingPlateType.Title:
				plateType = LeagueLeaguePlate.PlateType.LargeTitle;
				break;
		}

		// リーグプレートの設置.
		this.leaguePlate.SetLeaguePlate(plateType, rankingPlate.seasonId, rankingPlate.titleId);

		// 選択枠の設置.
		this.selectSprite.SetActive(rankingPlate.isSelected);
		// Kept for OnClickRankingPlate, which reads either its leagueId or its titleId.
		this.rankingPlate = rankingPlate;
	}

	/// <summary>
	/// プレートのタップ: リーグならその称号の一覧へ、称号ならその称号のランキングへ.
	/// </summary>
	public void OnClickRankingPlate() {
		SE();
		LeaguePageManager leaguePageManager = this.sm.GetNowSceneCache().leaguePageManager;
		// League plates store their league id and open title selection. Every other type stores
		// the title id and opens that title's total ranking.
		if (this.ed.selectedRankingPlateType == ExternalData.LeagueRankingPlateType.League) {
			this.ed.selectedTitleRankingLeagueId = this.rankingPlate.leagueId;
			leaguePageManager.OpenLeagueRankingTitleSelectTitle();
		} else {
			this.ed.selectedTitleRankingTitleId = this.rankingPlate.titleId;
			leaguePageManager.OpenLeagueRankingTitleTotal();
		}
	}
}
