/*
 * Holds game-wide enums, lookup tables and layout constants that other code reads by type or by
 * rarity/attribute index. Campaign types map to a label key and font colour through static
 * dictionaries, and GetPointItemIconName turns a reward type into a sprite name. All data is set
 * during static initialization and nothing here changes afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム全体で使う定数・種別の定義
/// </summary>
public class GameConfig
{
	/// <summary>バトルの種類</summary>
	public enum BattleMode
	{
		Normal = 0,
		Multi,
		PvP,
		League,
		Tower,
	}

	/// <summary>バトルの中身(通常戦・ボス戦)</summary>
	public enum BattleType
	{
		Battle = 0,
		Boss,
	}

	/// <summary>リーグ戦の結果(0 は結果なし)</summary>
	public enum LeagueResultType
	{
		None = 0,
		Win = 1,
		Lose = 2,
		Draw = 3,
	}

	/// <summary>プレゼント・報酬のアイテム種別(サーバーの type 値)</summary>
	public enum PresentItemType
	{
		/// <summary>
		/// Values are written explicitly, so reordering members keeps the numbers that server type
		/// values are compared against.
		/// </summary>
		None = 0,
		Charactor = 1,
		Jewel = 2,
		Gem = 3,
		Gem_Rare = 4,
		Gem_Special = 5,
		Coin = 6,
		FriendPoint = 7,
		GashaTicket = 8,
		Gem_Limited = 9,
	}

	/// <summary>ステージのカテゴリ(ステージデータの category 値、一覧の添字にも使う)</summary>
	public enum StageCategory
	{
		/// <summary>
		/// Members start at 0 and are consecutive, which is what lets them index per-category
		/// lists; inserting a member shifts every later index.
		/// </summary>
		Story = 0,
		Hard,
		Event,
		Trial,
		TimeSale,
		SRoad,
	}

	/// <summary>バナーの区分(banner_division の値)</summary>
	public enum BannerType
	{
		Title = 1,
		Home = 2,
		EventMission = 3,
		GashaBanner = 4,
		GashaTopBanner = 5,
		TowerMission = 6,
		League = 7,
		/// <summary>
		/// HomeBg jumps to 100, so it cannot be reached by counting up from League.
		/// </summary>
		HomeBg = 100,
	}

	/// <summary>ストーリー再生の種類</summary>
	public enum StoryMode
	{
		TYPE1 = 1,
		TYPE2 = 2,
	}

	/// <summary>ホーム画面の左右ボタンの種類</summary>
	public enum HomeReelButtonTypes
	{
		None = 0,
		Title,
		Gasha,
		Evolve,
	}

	/// <summary>ショップの種類</summary>
	public enum JewelShopType
	{
		/// <summary>
		/// Limited is listed first but League resets the count to 1, so Nekobaa is 2 and Trial is
		/// 3.
		/// </summary>
		Limited = 999,
		League = 1,
		Nekobaa,
		Trial,
	}

	/// <summary>サブミッションの達成条件</summary>
	public enum SubMissionConditionType
	{
		None = 0,
		TurnCount,
		CharaDead,
		Continue,
		Damage,
		Disease,
		HealUsed,
		SkillLastAttack,
		AllDestroyEnemy,
	}

	/// <summary>ユニットの属性(1～5 が有効)</summary>
	public enum UNIT_ATTRIBUTE
	{
		/// <summary>
		/// ATTRIBUTE_1 to ATTRIBUTE_5 are 1 to 5, matching mainAttrIconLargeNameList, whose slot 0
		/// is empty for NONE.
		/// </summary>
		NONE = 0,
		ATTRIBUTE_1,
		ATTRIBUTE_2,
		ATTRIBUTE_3,
		ATTRIBUTE_4,
		ATTRIBUTE_5,
	}

	/// <summary>属性フィルターの数</summary>
	public const int UNIT_ATTRIBUTE_MAX = 5;

	/// <summary>ミッションキャンペーンの種類(camp_mission_type)</summary>
	public enum MissionCampaignType
	{
		None = 0,
		StaminaHalfCampaign = 1,
		ExpCampaign = 2,
		CoinCampaign = 3,
		DropCampaign = 4,
		FriendPointCampaign = 5,
	}

	/// <summary>成長キャンペーンの種類(camp_growth_type)</summary>
	public enum GrowthCampaignType
	{
		None = 0,
		GrowthRateUp = 1,
		SuperGrowthRateUp = 2,
	}

	/// <summary>PvP キャンペーンの種類(camp_pvp_type)</summary>
	public enum PvPCampaignType
	{
		None = 0,
		GetPointCampaign = 1,
	}

	/// <summary>リーグ(リアルタイム対戦)キャンペーンの種類(camp_rtpvp_type)</summary>
	public enum RtPvPCampaignType
	{
		None = 0,
		GetTitlePointCampaign = 1,
		GetRankPointCampaign = 2,
		GetSpecialGemCampaign = 3,
		GetPlayerExpCampaign = 4,
	}

	/// <summary>キャンペーン表示の文言と文字色</summary>
	public class CampaignUI
	{
		public string text;
		public Color fontColor;

		/// <summary>
		/// Plain value holder: text is a language key, not display text.
		/// </summary>
		public CampaignUI(string _text, Color _fontColor)
		{
			text = _text;
			fontColor = _fontColor;
		}
	}

	/// <summary>
	/// None has its own entry so a lookup with no active campaign still finds a label; a type
	/// missing from the dictionary makes the indexer throw KeyNotFoundException.
	/// </summary>
	public static readonly Dictionary<GrowthCampaignType, CampaignUI> growthCampaignUIList = new Dictionary<GrowthCampaignType, CampaignUI>
	{
		{ GrowthCampaignType.None,				new CampaignUI("campaign_1", Color.white) },
		{ GrowthCampaignType.GrowthRateUp,		new CampaignUI("campaign_2", Color.yellow) },
		{ GrowthCampaignType.SuperGrowthRateUp,	new CampaignUI("campaign_3", Color.red) },
	};

	/// <summary>
	/// Every RtPvPCampaignType member has an entry, None in white and the rest in yellow.
	/// </summary>
	public static readonly Dictionary<RtPvPCampaignType, CampaignUI> rtpvpCampaignUIList = new Dictionary<RtPvPCampaignType, CampaignUI>
	{
		{ RtPvPCampaignType.None,					new CampaignUI("campaign_30", Color.white) },
		{ RtPvPCampaignType.GetTitlePointCampaign,	new CampaignUI("campaign_31", Color.yellow) },
		{ RtPvPCampaignType.GetRankPointCampaign,	new CampaignUI("campaign_32", Color.yellow) },
		{ RtPvPCampaignType.GetSpecialGemCampaign,	new CampaignUI("campaign_33", Color.yellow) },
		{ RtPvPCampaignType.GetPlayerExpCampaign,	new CampaignUI("campaign_34", Color.yellow) },
	};

	/// <summary>リーグのランキング枠(frame_id)の名前の言語ID。0 は不明な枠の代わり</summary>
	public static readonly Dictionary<uint, string> leagueRankingFrameNameList = new Dictionary<uint, string>
	{
		{ 0, "league_frame_0" },
		{ 1, "league_frame_1" },
		{ 2, "league_frame_2" },
		{ 3, "league_frame_3" },
	};

	// レア度ごとの上限値(添字はレア度)。運命修正値の上限は 99
	public static readonly uint[] rareLuckValues	= { 0, 20, 30, 50, 70, 99, 99, 99 };
	/// <summary>
	/// Each table has eight entries for rarity 0 to 7; rarity 3 reads 50, rarity 5 and above read
	/// 99, and rarity 8 or more is out of range.
	/// </summary>
	public static readonly uint[] rarePlusSValues	= { 0, 20, 30, 50, 70, 99, 99, 99 };
	public static readonly uint[] rarePlusAValues	= { 0, 20, 30, 50, 70, 99, 99, 99 };
	public static readonly uint[] rarePlusDValues	= { 0, 20, 30, 50, 70, 99, 99, 99 };
	public static readonly uint[] rarePlusSPValues	= { 0, 20, 30, 50, 70, 99, 99, 99 };

	/// <summary>ドロップアイコンのスプライト名(添字はレア度)</summary>
	public static readonly string[] dropIconList = { "icon_drop_0", "icon_drop_1", "icon_drop_2", "icon_drop_3", "icon_drop_4", "icon_drop_5", "icon_drop_6", "icon_drop_7" };

	/// <summary>属性アイコン(大)のスプライト名(添字は属性 1～5)</summary>
	public static readonly string[] mainAttrIconLargeNameList = { string.Empty, "icon_attr_l_01", "icon_attr_l_02", "icon_attr_l_03", "icon_attr_l_04", "icon_attr_l_05" };

	/// <summary>編成アイコンの横位置</summary>
	public static readonly float[] LocationPosition = { -240f, -120f, 0f, 120f, 240f };
	/// <summary>
	/// Six slots 100 apart for league layouts, against five slots 120 apart in LocationPosition;
	/// both are symmetric around 0.
	/// </summary>
	public static readonly float[] LocationLeaguePosition = { -250f, -150f, -50f, 50f, 150f, 250f };

	public static readonly Vector3 UNIT_DETAIL_POSITION = new Vector3(0f, 40f, 0f);
	public static readonly Vector3 UNIT_DETAIL_SCALE = Vector3.one;
	public static readonly Color LEAGUE_UNIT_DETAIL_BG_COLOR = new Color(0.6f, 0.7f, 1f);

	/// <summary>
	/// 消費ポイントのアイコン名。限定石は ID ごとにアイコンが分かれる
	/// </summary>
	public static string GetPointItemIconName(PresentItemType _type, uint _limitedId)
	{
		// Only Gem_Limited builds its name from the id: type Gem_Limited with id 12 gives
		// "icon_gem_limited_12"; the id is ignored for every other type.
		switch (_type)
		{
			case PresentItemType.Jewel:			return "icon_jewel";
			case PresentItemType.Gem:			return "icon_gem";
			case PresentItemType.Gem_Rare:		return "icon_gem_rare";
			case PresentItemType.Gem_Special:	return "icon_gem_special";
			case PresentItemType.Coin:			return "icon_coin";
			case PresentItemType.FriendPoint:	return "icon_friend_point";
			case PresentItemType.GashaTicket:	return "icon_gasha_ticket";
			case PresentItemType.Gem_Limited:	return string.Format("icon_gem_limited_{0}", _limitedId);
		}
		// None, Charactor and any unlisted value fall through to an empty name.
		return string.Empty;
	}
}
