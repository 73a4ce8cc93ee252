/*
 * Fills one season record row with a league icon, a league plate, the title text, the rank, the
 * rank points and up to six unit icons. Awake builds the icon, the plate and MAX_UNIT_ICONS unit
 * icons once, and SetSeasonRecordItem only updates them. Whether the season's ranking is open,
 * taken from ed.IsExistOpenLeagueRanking, chooses the rank point text and which of the on and off
 * roots is shown.
 */
using Net;
using UnityEngine;

public class LeagueSeasonRecordItem : LanguageUtil {

	/// <summary>
	/// リーグアイコンのプレハブ.
	/// </summary>
	public GameObject leagueIconPrefab;

	/// <summary>
	/// リーグアイコンのアンカー.
	/// </summary>
	public Transform leagueIconAnchor;

	/// <summary>
	/// リーグプレートのプレハブ.
	/// </summary>
	public GameObject leaguePlatePrefab;
	
	/// <summary>
	/// リーグプレートのアンカー.
	/// </summary>
	public Transform leaguePlateAnchor;

	/// <summary>
	/// ユニットアイコンのプレハブ.
	/// </summary>
	public GameObject unitIconBasePrefab;

	/// <summary>
	/// ユニットアイコンテクスチャのプレハブ.
	/// </summary>
	public GameObject unitIconTexturePrefab;

	/// <summary>
	/// ユニットアイコンのアンカー.
	/// </summary>
	public Transform unitIconAnchor;

	/// <summary>
	/// 称号ラベル.
	/// </summary>
	public UILabel titleLabel;

	/// <summary>
	/// 順位ラベル.
	/// </summary>
	public UILabel rankLabel;

	/// <summary>
	/// 順位ポイントラベル.
	/// </summary>
	public UILabel rankPointLabel;

	/// <summary>
	/// ランキングスプライト.
	/// </summary>
	public UISprite rankSprite;

	/// <summary>
	/// 対象有効かどうかのルート.
	/// </summary>
	public GameObject onRoot;

	/// <summary>
	/// 対象無効かどうかのルート.
	/// </summary>
	public GameObject offRoot;

	/// <summary>
	/// アイコン表示上限数.
	/// </summary>
	private const int MAX_UNIT_ICONS = 6;

	/// <summary>
	/// リーグアイコンクラス.
	/// </summary>
	private LeagueLeagueIcon leagueIcon;

	/// <summary>
	/// リーグプレートクラス.
	/// </summary>
	private LeagueLeaguePlate leaguePlate;

	/// <summary>
	/// ユニットアイコンのリスト.
	/// </summary>
	private System.Collections.Generic.List<UnitIconBase> unitIconBases = new System.Collections.Generic.List<UnitIconBase>();

	/// <summary>
	/// Everything is created once here, so SetSeasonRecordItem can be called repeatedly and only
	/// changes content.
	/// </summary>
	public void Awake() {
		// リーグアイコンの生成.
		this.leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>(this.leagueIconPrefab, this.leagueIconAnchor);

		// リーグプレートのプレハブ.
		this.leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(this.leaguePlatePrefab, this.leaguePlateAnchor);

		// ユニットアイコンの生成.
		for (int i = 0; i < MAX_UNIT_ICONS; ++i) {
			var iconBase = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, this.unitIconAnchor);
			iconBase.iconTexture = ResourceManager.CreateObject<UITexture> (this.unitIconTexturePrefab, iconBase.transform);
			this.unitIconBases.Add(iconBase);
		}
	}

	public void SetSeasonRecordItem(InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord record) {
		// ランキング情報が有効かランキング決定戦中かどうかのフラグ.
		bool isExistOpenLeagueRanking = ed.IsExistOpenLeagueRanking(record.seasonId);

		// リーグアイコンの設置.
		this.leagueIcon.SetLeagueIcon(record.seasonId, record.leagueId);

		// リーグプレートの設置.
		this.leaguePlate.SetLeaguePlate(record.seasonId, record.titleId);

		// 称号ラベルの設置.
		this.titleLabel.text = record.titleText;

		// 順位ラベルの設置.
		this.rankLabel.text = string.Format(ed.GetLanguageData("common_name_423") ,(record.rank != 0 ? record.rank.ToString() : "-"));
		// A rank of 0 shows "-" inside the common_name_423 format. The colour and the sprite are
		// still chosen from the raw rank, including 0.
		ed.SetRankingTextColors(record.rank, this.rankLabel);

		// 順位ポイントラベルの設置.
		this.rankPointLabel.text = (isExistOpenLeagueRanking) ? string.Format("{0}{1}", ed.GetLanguageData("common_name_679"), record.rankPoint.ToString()) : ed.GetLanguageData("common_name_688");

		// ランクスプライトに設置する.
		this.rankSprite.spriteName = ed.GetRankingSpriteName(record.rank);
		// Resizes the sprite to match the sprite name that was just set.
		this.rankSprite.MakePixelPerfect();

		// 対象有効かどうかをルートに反映させる.
		this.onRoot.SetActive(isExistOpenLeagueRanking);
		// Exactly one of the two roots is active for any record.
		this.offRoot.SetActive(!isExistOpenLeagueRanking);

		// ユニットアイコンの設置.
		for (int i = 0; i < this.unitIconBases.Count; ++i) {
			// Each icon reads charas at its own index, so the record needs at least MAX_UNIT_ICONS
			// entries.
			var charaData = record.charas[i];
			// A chara_id of 0 or less marks an empty slot, which is shown with SetEject(false, -1)
			// instead of a unit.
			if (charaData.chara_id > 0) {
				// These icons use SortType.None and receive charaData.Clone rather than charaData
				// itself.
				this.unitIconBases[i].EditUnitData(
					false, 
					false, 
					false, 
					charaData.Clone, 
					false, 
					false, 
					InfiniteScrollItemBase.SortType.None
				);
			} else {
				this.unitIconBases[i].SetEject(false, -1);
			}
		}
	}
}
