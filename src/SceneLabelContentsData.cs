/*
 * Maps each TransitMode screen state to the label data built for it: a text key or literal, an
 * optional LabelColor, the TransitParam scene and mode it points to, and sometimes a
 * TransitParamHelp. getData holds the fixed table as a chain of switch statements, each returning
 * on a match and otherwise letting the mode fall through to the next, with null for a mode listed
 * nowhere. GetData wraps getData and then adjusts the result from state held by the
 * SingleObject<ExternalData> instance: per-mode help settings, the StageType colour and the
 * character-detail labels. The static properties read that same instance each time they are
 * evaluated, so mission, achievement and league ranking labels follow whatever category or title
 * is selected at the moment of the call.
 */
using System;
using UnityEngine;

/// <summary>
/// The class has no instance fields. Every successful getData call builds a new
/// SceneLabelContentsAsset with `new`, so the changes GetData makes to color, transitParamHelp or
/// description_id affect only the object returned by that one call.
/// </summary>
public class SceneLabelContentsData
{
	/// <summary>
	/// Finds the built-in label for a mode through nine top-level switch statements run in order,
	/// plus one nested inside the last one's default. Every case returns at once, so a mode reaches
	/// a later switch only when no earlier switch lists it. A mode listed nowhere ends at the final
	/// return null. Properties such as getMissionPlayModeBackTransit are read while the asset is
	/// being built, so their values are fixed at the time of this call.
	/// </summary>
	protected SceneLabelContentsAsset getData(TransitMode mode)
	{
		// League screens always pass an explicit LabelColor: Normal for most, White for the three
		// selection pages. Targets form chains that lead back to League_Top and then out of the
		// scene. For example, League_RankingTitleTotal leads to League_RankingTitleSelectTitle,
		// then League_RankingTitleSelectLeague, then League_SelectRanking, then League_Top, which
		// finally targets SceneHome with Home_Home.
		switch (mode)
		{
		case TransitMode.League_Top:
			// League_Top targets the home scene, as do the TopNotAchieved, TopAchievementBeginner,
			// TopLocked and TopUnlock entry states further down. Each entry state of the league
			// scene therefore points out of it rather than to another league screen.
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.League_BrigadeTeam:
			return new SceneLabelContentsAsset("common_name_741", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_ChangeTeamPosition:
			// Points one step back to League_BrigadeTeam, which in turn points to League_Top. The
			// two Locked variants at the end of this switch repeat the same two-step chain with
			// the same text key.
			return new SceneLabelContentsAsset("common_name_741", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_BrigadeTeam));
		case TransitMode.League_SelectReward:
			// League_SelectReward is a White selection page that leads back to League_Top. The
			// RewardTitle and RewardRanking pages below point to it and use their own text keys.
			return new SceneLabelContentsAsset("common_name_646", SceneLabelContentsAsset.LabelColor.White, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_RewardLeague:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_RewardTitle:
			return new SceneLabelContentsAsset("common_name_651", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectReward));
		case TransitMode.League_RewardRanking:
			return new SceneLabelContentsAsset("common_name_652", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectReward));
		// The three record lists all share common_name_645 and all point to League_Top. The
		// friend-related detail and confirm pages further down return to one of these lists.
		case TransitMode.League_RecordMatching:
			return new SceneLabelContentsAsset("common_name_645", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_RecordSeason:
			return new SceneLabelContentsAsset("common_name_645", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_FriendBattleRecordMatching:
			return new SceneLabelContentsAsset("common_name_645", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_SelectRanking:
			// The ranking selection page uses a system_ key and White, like the other selection
			// pages. Every ranking list below points either to this page or to a page whose chain
			// reaches it.
			return new SceneLabelContentsAsset("system_848", SceneLabelContentsAsset.LabelColor.White, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_RankingTitleSelectLeague:
			return new SceneLabelContentsAsset("common_name_672", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectRanking));
		case TransitMode.League_RankingTitleSelectTitle:
			return new SceneLabelContentsAsset("common_name_672", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleSelectLeague));
		case TransitMode.League_RankingTitleTotal:
			return new SceneLabelContentsAsset("common_name_672", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleSelectTitle));
		case TransitMode.League_RankingTitleMy:
			return new SceneLabelContentsAsset("common_name_672", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleSelectTitle));
		case TransitMode.League_RankingWorldTotal:
			return new SceneLabelContentsAsset("common_name_671", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectRanking));
		// The Friend and My variants share one return statement, because C# allows several case
		// labels on one section. The Total variant above has its own section, but its arguments
		// are identical.
		case TransitMode.League_RankingWorldFriend:
		case TransitMode.League_RankingWorldMy:
			return new SceneLabelContentsAsset("common_name_671", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectRanking));
		case TransitMode.League_RankingWorldRecordTotal:
			// The text comes from getLeagueRankingWorldRecordTotalLanguage, evaluated while this
			// asset is built. If rankingWorldRecordTitle holds a non-empty string, that string is
			// the label; if it is null or empty, the label falls back to common_name_633, the key
			// the Friend and My variants below use directly. All three point to
			// League_RankingWorldRecord, which leads to League_RankingWorldTotal and then to
			// League_SelectRanking.
			return new SceneLabelContentsAsset(SceneLabelContentsData.getLeagueRankingWorldRecordTotalLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecord));
		case TransitMode.League_RankingWorldRecordFriend:
		case TransitMode.League_RankingWorldRecordMy:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecord));
		case TransitMode.League_RankingWorldRecord:
			return new SceneLabelContentsAsset("common_name_671", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldTotal));
		// Each TeamDetail state points back to the list it is paired with by name. FriendList
		// leads to League_RecordMatching, FriendListFriendBattle to
		// League_FriendBattleRecordMatching, and each Ranking detail to the League_Ranking list
		// with the same suffix. All of them use common_name_633.
		case TransitMode.League_TeamDetailFriendList:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RecordMatching));
		case TransitMode.League_TeamDetailFriendListFriendBattle:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_FriendBattleRecordMatching));
		case TransitMode.League_TeamDetailRankingTitleTotal:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleTotal));
		case TransitMode.League_TeamDetailRankingTitleMy:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleMy));
		case TransitMode.League_TeamDetailRankingWorldTotal:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldTotal));
		case TransitMode.League_TeamDetailRankingWorldFriend:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldFriend));
		case TransitMode.League_TeamDetailRankingWorldMy:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldMy));
		case TransitMode.League_TeamDetailRankingWorldRecordTotal:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecordTotal));
		case TransitMode.League_TeamDetailRankingWorldRecordFriend:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecordFriend));
		case TransitMode.League_TeamDetailRankingWorldRecordMy:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecordMy));
		// FriendDetail and FriendRequestConfirm both return to League_RecordMatching, the same
		// list that League_TeamDetailFriendList points to.
		case TransitMode.League_FriendDetail:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RecordMatching));
		case TransitMode.League_FriendRequestConfirm:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RecordMatching));
		case TransitMode.League_SelectFriendBattle:
			// The friend-battle flow is its own chain. League_TeamDetailFriendBattle leads to
			// League_MatchingFriendBattle, which leads to League_SelectFriendBattle, which leads
			// to League_Top. The two lower steps share the key system_895.
			return new SceneLabelContentsAsset("system_905", SceneLabelContentsAsset.LabelColor.White, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_MatchingFriendBattle:
			return new SceneLabelContentsAsset("system_895", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectFriendBattle));
		case TransitMode.League_TeamDetailFriendBattle:
			return new SceneLabelContentsAsset("system_895", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_MatchingFriendBattle));
		case TransitMode.League_TopNotAchieved:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.League_TopNotAchievedDescription:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_TopNotAchieved));
		case TransitMode.League_TopAchievementBeginner:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.League_TopLocked:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.League_TopUnlock:
			return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.League_BrigadeTeamLocked:
			return new SceneLabelContentsAsset("common_name_741", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.League_ChangeTeamPositionLocked:
			return new SceneLabelContentsAsset("common_name_741", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_BrigadeTeam));
		}
		// Most entries in this switch use the constructor with a text key and a target but no
		// LabelColor. Several also pass a TransitParamHelp built from two integers. The Debug_
		// states pass literal text instead of an identifier-style key and point to pages in
		// SceneDebugAPI; Debug_APITop itself targets the home scene.
		switch (mode)
		{
		case TransitMode.Unit_Top:
			// Unit_Top points to UnitMenu_Top, and UnitMenu_Top points to the home scene. Together
			// they make a two-step chain out of the unit list.
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top));
		// The sort and filter states use the overload with two boolean flags, and pass a
		// TransitParam built with no arguments instead of an explicit scene and mode.
		case TransitMode.Unit_Sort:
		case TransitMode.Unit_TypeSort:
		case TransitMode.Unit_TypeFilter:
			return new SceneLabelContentsAsset("common_name_15", true, false, new TransitParam());
		case TransitMode.Unit_MixSelect:
			// Unit_MixSelect and Unit_MixAddMulti carry the same TransitParamHelp(3, 6) as the
			// three Mix_ states in the last switch, so the whole mix flow starts with one help
			// value. GetData can still replace it if the mode's TransitModeParamData row has
			// pageHelpType 1 or 2.
			return new SceneLabelContentsAsset("system_557", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), new TransitParamHelp(3, 6));
		case TransitMode.Unit_MixAddMulti:
			return new SceneLabelContentsAsset("system_558", new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top), new TransitParamHelp(3, 6));
		case TransitMode.Unit_EvolveSelect:
			// Evolve selection shares TransitParamHelp(4, 1) with Evolve_Top and
			// Evolve_RareConfirm. Exceed-limit selection shares (4, 8) with the two ExceedLimit_
			// states and uses the same text key, common_name_539.
			return new SceneLabelContentsAsset("system_557", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), new TransitParamHelp(4, 1));
		case TransitMode.Unit_ExceedLimitSelect:
			return new SceneLabelContentsAsset("common_name_539", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), new TransitParamHelp(4, 8));
		case TransitMode.Unit_Album_Top:
			return new SceneLabelContentsAsset("common_name_16", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top));
		// Every Unit_LocationSelectOne and Unit_LocationAddMulti variant maps to the Location_Top
		// state with the same suffix. No suffix leads to Location_Top; _Mission_Solo leads to
		// Location_Top_mission_Solo_Setting; Host, Guest and Guest_mode follow the same pattern.
		// All of them use common_name_15.
		case TransitMode.Unit_LocationSelectOne:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top));
		case TransitMode.Unit_LocationSelectOne_Mission_Solo:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting));
		case TransitMode.Unit_LocationSelectOne_Mission_Host:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting));
		case TransitMode.Unit_LocationSelectOne_Mission_Guest:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting));
		case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting));
		case TransitMode.Unit_LocationAddMulti:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top));
		case TransitMode.Unit_LocationAddMulti_Mission_Solo:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting));
		case TransitMode.Unit_LocationAddMulti_Mission_Host:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting));
		case TransitMode.Unit_LocationAddMulti_Mission_Guest:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting));
		case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting));
		// Team selection from other modes returns to that mode's team page: PvP states to
		// Arena_Location, Tower states to Tower_BrigadeTeamTop, and League states to
		// League_BrigadeTeam. Each is listed under four or two labels that share one return.
		case TransitMode.Unit_PvPSelectOne:
		case TransitMode.Unit_PvPAddMulti:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneArena, TransitMode.Arena_Location));
		case TransitMode.Unit_TowerSelectOne:
		case TransitMode.Unit_TowerAddMulti:
		case TransitMode.Unit_TowerConfirmSelectOne:
		case TransitMode.Unit_TowerConfirmAddMulti:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop));
		case TransitMode.Unit_Material:
			return new SceneLabelContentsAsset("system_771", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top));
		case TransitMode.Unit_LeagueSelectOne:
		case TransitMode.Unit_LeagueAddMulti:
		case TransitMode.Unit_LeagueConfirmSelectOne:
		case TransitMode.Unit_LeagueConfirmAddMulti:
			return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLeague, TransitMode.League_BrigadeTeam));
		// The two helper selections lead to the two Friend_HelperSetting states. Those in turn
		// lead to Friend_Menu_Top and Location_Top respectively.
		case TransitMode.Unit_HelperSelect:
			return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_HelperSetting));
		case TransitMode.Unit_HelperSelect_Location:
			return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_HelperSetting_Location));
		case TransitMode.UnitMenu_Top:
			return new SceneLabelContentsAsset("common_name_2", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		// The sell chain runs from the confirm pages to Unit_SellAddMulti in SceneUnit, then to
		// UnitMenu_Top, then to home. The rare and normal confirm pages share one return.
		case TransitMode.Unit_SellAddMulti:
			return new SceneLabelContentsAsset("common_name_14", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top));
		case TransitMode.Unit_SellRareConfirm:
		case TransitMode.Unit_SellConfirm:
			return new SceneLabelContentsAsset("common_name_14", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_SellAddMulti));
		// Debug pages form a tree. Debug_APITop leads home, each category page leads to
		// Debug_APITop, and each input page leads to its category page.
		case TransitMode.Debug_APITop:
			return new SceneLabelContentsAsset("デバックトップページ", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Debug_FriendAPI:
			return new SceneLabelContentsAsset("フレンド関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_PlayerAPI:
			return new SceneLabelContentsAsset("プレイヤー関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_CharaAPI:
			return new SceneLabelContentsAsset("キャラクター関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_MissionAPI:
			return new SceneLabelContentsAsset("ミッション関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_PvPAPI:
			return new SceneLabelContentsAsset("PvP関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_NinkaiAPI:
			return new SceneLabelContentsAsset("忍界武闘場関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_SystemAPI:
			return new SceneLabelContentsAsset("システム関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_StaminaInput:
			return new SceneLabelContentsAsset("スタミナ入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI));
		// Item selection sits one level below the player category, and both item input pages sit
		// below it. From Debug_ModItemInput the chain is Debug_ModItemSelect, then
		// Debug_PlayerAPI, then Debug_APITop, then home.
		case TransitMode.Debug_ModItemSelect:
			return new SceneLabelContentsAsset("所持数変更するアイテム選択", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI));
		case TransitMode.Debug_ModItemInput:
			return new SceneLabelContentsAsset("アイテム所持数入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_ModItemSelect));
		case TransitMode.Debug_PvPEnergyInput:
			return new SceneLabelContentsAsset("無幻城用行動力入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PvPAPI));
		case TransitMode.Debug_ModPvPPointInput:
			return new SceneLabelContentsAsset("無幻城ポイント入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PvPAPI));
		case TransitMode.Debug_ModPvPWinLoseInput:
			return new SceneLabelContentsAsset("無幻城勝敗数入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PvPAPI));
		case TransitMode.Debug_PlayerRankInput:
			return new SceneLabelContentsAsset("忍ランク入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI));
		case TransitMode.Debug_NekoBaaCoinInputWindow:
			return new SceneLabelContentsAsset("ネコバアコイン数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_ModItemSelect));
		case TransitMode.Debug_AddExpInput:
			return new SceneLabelContentsAsset("プレイヤー追加経験値入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI));
		// The select and in-progress list-extension states share one return. Both lead to the
		// player category page.
		case TransitMode.Debug_ListExtendSelect:
		case TransitMode.Debug_ListExtending:
			return new SceneLabelContentsAsset("リスト拡張", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI));
		case TransitMode.Debug_TutorialInput:
			return new SceneLabelContentsAsset("チュートリアル進行入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_SystemAPI));
		case TransitMode.Debug_ModLoginInput:
			return new SceneLabelContentsAsset("ログイン回数入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_SystemAPI));
		case TransitMode.Debug_ModMissionSelect:
			return new SceneLabelContentsAsset("ミッション更新選択", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_MissionAPI));
		case TransitMode.Debug_MissionSupport:
			return new SceneLabelContentsAsset("ミッション助っ人情報追加", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_MissionAPI));
		case TransitMode.Debug_WinLoseInputWindow:
			return new SceneLabelContentsAsset("勝敗数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI));
		case TransitMode.Debug_TitlePointInputWindow:
			return new SceneLabelContentsAsset("称号ポイント数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI));
		case TransitMode.Debug_RankPointInputWindow:
			return new SceneLabelContentsAsset("ランクポイント数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI));
		case TransitMode.Debug_NinkaiLockStateWindow:
			return new SceneLabelContentsAsset("忍界武闘場開放状態変更", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI));
		// The two add-character states pass identical text and an identical target.
		case TransitMode.Debug_AddChara:
			return new SceneLabelContentsAsset("キャラクター追加", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI));
		case TransitMode.Debug_AddExLimitChara:
			return new SceneLabelContentsAsset("キャラクター追加", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI));
		case TransitMode.Debug_ModChara:
			return new SceneLabelContentsAsset("キャラクター更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI));
		case TransitMode.Debug_ModBook:
			return new SceneLabelContentsAsset("図鑑更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI));
		// The gasha category page leads to Debug_APITop, and its two input pages lead to it.
		case TransitMode.Debug_GashaAPI:
			return new SceneLabelContentsAsset("ガシャ関連", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop));
		case TransitMode.Debug_GashaCountResetWindow:
			return new SceneLabelContentsAsset("ガシャを引いた回数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_GashaAPI));
		case TransitMode.Debug_ModStepGashaWindow:
			return new SceneLabelContentsAsset("ステップガシャ回数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_GashaAPI));
		}
		// Friend states use the constructor without a LabelColor. The Shop states starting at
		// Shop_MenuTop pass LabelColor.Normal explicitly. Each group of sort, type-sort and
		// type-filter panels reuses the text key of the list it belongs to and returns to that
		// list.
		switch (mode)
		{
		case TransitMode.Friend_Top:
			return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		case TransitMode.Friend_Top_Support:
			// The support list returns to Mission_PlayMode rather than to the friend menu. Tracing
			// from a solo mission: Location_Top_mission_Solo_Setting leads to Friend_Top_Support,
			// then Mission_PlayMode, then the mission list chosen by
			// getMissionPlayModeBackTransit.
			return new SceneLabelContentsAsset("common_name_377", new TransitParam(SceneList.SceneMission, TransitMode.Mission_PlayMode));
		case TransitMode.Friend_Top_Request:
			return new SceneLabelContentsAsset("common_name_148", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		case TransitMode.Friend_Top_Accept:
			return new SceneLabelContentsAsset("common_name_149", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		case TransitMode.Friend_Top_MailBox:
			return new SceneLabelContentsAsset("common_name_146", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		case TransitMode.Friend_MailDeleteConfirm:
			return new SceneLabelContentsAsset("common_name_146", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		// The invite list returns to MailBox_MailEdit in SceneMailBox. MailBox_MailEdit in turn
		// leads to Location_Top_mission_Host_standby, so this list sits inside the host mission
		// flow.
		case TransitMode.Friend_Top_FriendInviteMailList:
			return new SceneLabelContentsAsset("common_name_508", new TransitParam(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit));
		case TransitMode.Friend_Top_FirstMeeting:
			// This is the only Friend_Top variant in this switch that leads home directly. It
			// shares the common_name_444 key with Friend_Top.
			return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Friend_SortPanel:
		case TransitMode.Friend_TypeSort:
		case TransitMode.Friend_TypeFilter:
			return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top));
		case TransitMode.Friend_Top_Invite_SortPanel:
		case TransitMode.Friend_Top_Invite_TypeSort:
		case TransitMode.Friend_Top_Invite_TypeFilter:
			return new SceneLabelContentsAsset("common_name_508", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList));
		case TransitMode.Friend_Top_Support_SortPanel:
		case TransitMode.Friend_Top_Support_TypeSort:
		case TransitMode.Friend_Top_Support_TypeFilter:
			return new SceneLabelContentsAsset("common_name_377", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_Support));
		case TransitMode.Friend_SearchFriend:
			return new SceneLabelContentsAsset("common_name_277", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		// These link the guest flows in both directions. Location_Top_mission_Guest_standby leads
		// to Friend_MultiTop, which leads to Location_Top_mission_Guest_Setting, whose own target
		// is home. The _mode variants form the same chain but end at Mission_PlayMode.
		case TransitMode.Friend_MultiTop:
			return new SceneLabelContentsAsset("system_401", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting));
		case TransitMode.Friend_MultiTop_mode:
			return new SceneLabelContentsAsset("system_401", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting));
		// Friend detail passes a TransitParam built with no arguments instead of naming a scene
		// and mode.
		case TransitMode.Friend_Detail:
			return new SceneLabelContentsAsset("common_name_457", new TransitParam());
		case TransitMode.Friend_FriendConfirm:
			return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top));
		// Each request or accept confirm and delete-confirm page keeps the text key of its list
		// and returns to that list. Request pages use common_name_148 and return to
		// Friend_Top_Request; accept pages use common_name_149 and return to Friend_Top_Accept.
		case TransitMode.Friend_RequestConfirm:
			return new SceneLabelContentsAsset("common_name_148", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top_Request));
		case TransitMode.Friend_AcceptConfirm:
			return new SceneLabelContentsAsset("common_name_149", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top_Accept));
		case TransitMode.Friend_RequestDeleteConfirm:
			return new SceneLabelContentsAsset("common_name_148", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top_Request));
		case TransitMode.Friend_AcceptDeleteConfirm:
			return new SceneLabelContentsAsset("common_name_149", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top_Accept));
		case TransitMode.Friend_HelperSetting:
			return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		case TransitMode.Friend_HelperSetting_Location:
			return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top));
		case TransitMode.Shop_MenuTop:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		// The age and jewel purchase pages share common_name_40. Shop_AgeReconfirm and
		// Shop_AgeError return to Shop_AgeConfirm, so the age pages come back to that check rather
		// than to the shop top.
		case TransitMode.Shop_AgeConfirm:
			return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_AgeReconfirm:
			return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_AgeConfirm));
		case TransitMode.Shop_AgeRegistryComplete:
			return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_CheckJewellPurchase:
			return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_JewellPurchase:
			return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_StaminaRecovery:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_UnitListExtend:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_FriendListExtend:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_RecoverArenaPoint:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		// Each jewel-error page returns to the page it is paired with by name. For example,
		// Shop_UnitListExtendJewelError leads to Shop_UnitListExtend, which leads to Shop_MenuTop,
		// which leads to home.
		case TransitMode.Shop_StaminaRecoveryJewelError:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_StaminaRecovery));
		case TransitMode.Shop_UnitListExtendJewelError:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_UnitListExtend));
		case TransitMode.Shop_FriendListExtendJewelError:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_FriendListExtend));
		case TransitMode.Shop_RecoverArenaPointJewelError:
			return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_RecoverArenaPoint));
		case TransitMode.Shop_AgeError:
			return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_AgeConfirm));
		// In each coin shop, the top page and its buy confirm share one text key and both return
		// to Shop_MenuTop. The four LimitedCoin pages and their confirm all share common_name_624.
		case TransitMode.Shop_NekobaaTop:
			return new SceneLabelContentsAsset("common_name_540", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_NekobaaBuyConfirm:
			return new SceneLabelContentsAsset("common_name_540", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_TrialCoinTop:
			return new SceneLabelContentsAsset("common_name_617", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_TrialCoinBuyConfirm:
			return new SceneLabelContentsAsset("common_name_617", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_LeagueCoinTop:
			return new SceneLabelContentsAsset("common_name_751", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_LeagueCoinBuyConfirm:
			return new SceneLabelContentsAsset("common_name_751", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_LimitedCoinFirst:
			return new SceneLabelContentsAsset("common_name_624", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_LimitedCoinSecond:
			return new SceneLabelContentsAsset("common_name_624", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_LimitedCoinThird:
			return new SceneLabelContentsAsset("common_name_624", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_LimitedCoinFourth:
			return new SceneLabelContentsAsset("common_name_624", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		case TransitMode.Shop_LimitedCoinConfirm:
			return new SceneLabelContentsAsset("common_name_624", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop));
		}
		// OtherMenu_Top leads home. The pages opened from it lead back to it, and the pages one
		// level deeper lead to their own parent: RenameConfirm to Rename, InheritData to
		// Inherit_Top, HelpSub to HelpMain, BithDayConfirm to Agreement_Top.
		switch (mode)
		{
		case TransitMode.OtherMenu_Top:
			return new SceneLabelContentsAsset("common_name_6", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.OtherMenu_JewelConfirm:
			return new SceneLabelContentsAsset("common_name_282", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_Agreement_Top:
			return new SceneLabelContentsAsset("common_name_286", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_AgreementConfirm:
			return new SceneLabelContentsAsset("common_name_286", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_BithDayConfirm:
			return new SceneLabelContentsAsset("common_name_286", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Agreement_Top));
		case TransitMode.OtherMenu_CopyRight:
			return new SceneLabelContentsAsset("common_name_285", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_GoToTitle:
			return new SceneLabelContentsAsset("common_name_6", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_HelpMain:
			return new SceneLabelContentsAsset("common_name_281", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_Inherit_Top:
			return new SceneLabelContentsAsset("common_name_284", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_LoginConfirm:
			return new SceneLabelContentsAsset("common_name_288", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_Rename:
			return new SceneLabelContentsAsset("common_name_283", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_Setting:
			return new SceneLabelContentsAsset("common_name_35", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_RenameConfirm:
			return new SceneLabelContentsAsset("common_name_283", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Rename));
		case TransitMode.OtherMenu_InheritData:
			return new SceneLabelContentsAsset("common_name_284", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Inherit_Top));
		case TransitMode.OtherMenu_HelpSub:
			return new SceneLabelContentsAsset("common_name_281", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_HelpMain));
		case TransitMode.OtherMenu_PrivacyPolicy:
			return new SceneLabelContentsAsset("system_570", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_RightsExpression:
			return new SceneLabelContentsAsset("system_571", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top));
		case TransitMode.OtherMenu_HelpDescription:
			// This is the only entry whose help parameter uses the five-argument form, naming
			// SceneOtherMenu and OtherMenu_HelpSub, the same scene and mode as its target. The
			// three trailing integers are passed as written. The chain runs HelpDescription, then
			// HelpSub, then HelpMain, then OtherMenu_Top.
			return new SceneLabelContentsAsset("common_name_281", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_HelpSub), new TransitParamHelp(SceneList.SceneOtherMenu, TransitMode.OtherMenu_HelpSub, -1, -1, 0));
		// Location_Top returns to the unit menu rather than to home. The four mission setting
		// states each point somewhere different: Solo to Friend_Top_Support, Host and Guest_mode
		// to Mission_PlayMode, and Guest to home.
		case TransitMode.Location_Top:
			return new SceneLabelContentsAsset("common_name_10", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top));
		case TransitMode.Location_Top_mission_Solo_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_Support));
		case TransitMode.Location_Top_mission_Host_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneMission, TransitMode.Mission_PlayMode));
		case TransitMode.Location_Top_mission_Guest_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Location_Top_mission_Guest_mode_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneMission, TransitMode.Mission_PlayMode));
		// Each standby state sits one step below its setting. Host standby returns to the host
		// setting directly, while both guest standbys go through the Friend_MultiTop pages first.
		case TransitMode.Location_Top_mission_Host_standby:
			return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting));
		case TransitMode.Location_Top_mission_Guest_standby:
			return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_MultiTop));
		case TransitMode.Location_Top_mission_Guest_mode_standby:
			return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_MultiTop_mode));
		// Each ChangePosition variant returns to the Location_Top state with the same suffix. The
		// plain one uses common_name_10; the mission ones use common_name_383.
		case TransitMode.Location_Top_ChangePosition:
			return new SceneLabelContentsAsset("common_name_10", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top));
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting));
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting));
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting));
		case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting));
		// Sub-missions with no suffix or the Solo suffix return to a Location_Top setting and use
		// common_name_383. The Host, Guest and Guest_mode variants return to the matching standby
		// state and use common_name_529.
		case TransitMode.Location_SubMission:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top));
		case TransitMode.Location_SubMission_Mission_Solo:
			return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting));
		case TransitMode.Location_SubMission_Mission_Host:
			return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_standby));
		case TransitMode.Location_SubMission_Mission_Guest:
			return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_standby));
		case TransitMode.Location_SubMission_Mission_Guest_mode:
			return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_standby));
		// These four states use the target-only constructor and pass no text. A host break-up
		// returns to the host setting, a guest break-up or kick-out returns to the guest setting,
		// and a lost connection returns home.
		case TransitMode.Location_HostRoomBreakUp:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting));
		case TransitMode.Location_GuestRoomBreakUp:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting));
		case TransitMode.Location_ConnectOut:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Location_Kickout:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting));
		// Tower_Top leads home. The reward, confirm, submission and help pages lead to Tower_Top.
		// The brigade pages go through Tower_BrigadeTeamExit: Tower_ChangeTeamPosition leads to
		// Tower_BrigadeTeamTop, then Tower_BrigadeTeamExit, then Tower_Top.
		case TransitMode.Tower_Top:
			return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Tower_RewardComplete:
		case TransitMode.Tower_RewardMap:
		case TransitMode.Tower_RewardFirstClear:
			return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top));
		case TransitMode.Tower_BrigadeTeamTop:
			return new SceneLabelContentsAsset("common_name_563", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamExit));
		case TransitMode.Tower_BrigadeTeamExit:
			return new SceneLabelContentsAsset("common_name_563", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top));
		case TransitMode.Tower_ChangeTeamPosition:
			return new SceneLabelContentsAsset("common_name_563", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop));
		case TransitMode.Tower_ConfirmTeam:
			return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top));
		// This uses the overload with a text key and two flags and no TransitParam at all.
		// BattleResult_MainReward, BattleResult_GuestReward and BattleResult_FirstMeeting use the
		// same form.
		case TransitMode.Tower_SelectTeam:
			return new SceneLabelContentsAsset("common_name_561", false, true);
		case TransitMode.Tower_AutoBrigadeConfirm:
			return new SceneLabelContentsAsset("common_name_563", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top));
		// All three warnings lead to the home scene rather than to Tower_Top.
		case TransitMode.Tower_FirstTimeWarning:
		case TransitMode.Tower_ChangeBrigadeWarning:
		case TransitMode.Tower_EmptyBrigadeWarning:
			return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Tower_SubMission:
			return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top));
		// Unlike the shop, both the tower stamina page and its jewel error return to
		// Tower_ConfirmTeam, instead of the error returning to the recovery page.
		case TransitMode.Tower_StaminaRecovery:
		case TransitMode.Tower_StaminaRecoveryJewelError:
			return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_ConfirmTeam));
		case TransitMode.Tower_Help:
			return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top));
		}
		// Battle result pages use the text-and-two-flags overload, or a five-argument form with
		// three flags and a target. Each sub-page points to a root page: most reward pages to
		// BattleResult_MainReward, the friend request to BattleResult_FirstMeeting, and the
		// drop-complete reward to BattleResult_GuestReward.
		switch (mode)
		{
		case TransitMode.BattleResult_MainReward:
			return new SceneLabelContentsAsset("common_name_254", false, true);
		case TransitMode.BattleResult_StaminaRecovery:
		case TransitMode.BattleResult_PaymentItemReward:
		case TransitMode.BattleResult_PaymentItem:
			return new SceneLabelContentsAsset("common_name_254", false, true, true, new TransitParam(SceneList.SceneBattleResult, TransitMode.BattleResult_MainReward));
		case TransitMode.BattleResult_GuestReward:
			return new SceneLabelContentsAsset("common_name_254", false, true);
		case TransitMode.BattleResult_FirstMeeting:
			return new SceneLabelContentsAsset("common_name_256", false, true);
		case TransitMode.BattleResult_Friend_RequestConfirm:
			return new SceneLabelContentsAsset("common_name_256", false, true, true, new TransitParam(SceneList.SceneBattleResult, TransitMode.BattleResult_FirstMeeting));
		case TransitMode.BattleResult_PaymentDropCompleteReward:
			return new SceneLabelContentsAsset("common_name_254", false, true, true, new TransitParam(SceneList.SceneBattleResult, TransitMode.BattleResult_GuestReward));
		case TransitMode.BattleResult_GetCharaExp:
		case TransitMode.BattleResult_TrialReward:
		case TransitMode.BattleResult_TowerFirstClearReward:
		case TransitMode.BattleResult_TowerMapReward:
		case TransitMode.BattleResult_TowerRareBossReward:
		case TransitMode.BattleResult_TowerGetCharaExp:
			return new SceneLabelContentsAsset("common_name_254", false, true, true, new TransitParam(SceneList.SceneBattleResult, TransitMode.BattleResult_MainReward));
		// Every Arena state uses LabelColor.Violet. Most use common_name_55; only the two location
		// pages use common_name_496. The rankings, rewards and confirmations all return to
		// Arena_Top, which leads home.
		case TransitMode.Arena_Top:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Arena_RewardFloor:
		case TransitMode.Arena_RewardRanking:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top));
		case TransitMode.Arena_RankingGeneral:
		case TransitMode.Arena_RankingFriend:
		case TransitMode.Arena_RankingAround:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top));
		case TransitMode.Arena_RankingRecordList:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top));
		case TransitMode.Arena_Confirm:
		case TransitMode.Arena_ConfirmRecoverArenaPoint:
		case TransitMode.Arena_ConfirmRecoverArenaPointJewelError:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top));
		case TransitMode.Arena_Result:
			// The arena result uses the overload that starts with a boolean flag, here false,
			// followed by the same key, colour and target as its neighbours.
			return new SceneLabelContentsAsset(false, "common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top));
		// Arena_Location is the page that Unit_PvPSelectOne and Unit_PvPAddMulti return to. Its
		// ChangePosition page points back to it, and it points to Arena_Top.
		case TransitMode.Arena_Location:
			return new SceneLabelContentsAsset("common_name_496", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top));
		case TransitMode.Arena_Location_Top_ChangePosition:
			return new SceneLabelContentsAsset("common_name_496", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Location));
		// Record pages form a chain: Arena_RecordOpponentTeamConfirm leads to Arena_RankingRecord,
		// then Arena_RankingRecordList, then Arena_Top, then home. Arena_OpponentTeamConfirm
		// instead returns to Arena_RankingGeneral.
		case TransitMode.Arena_RankingRecord:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_RankingRecordList));
		case TransitMode.Arena_OpponentTeamConfirm:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_RankingGeneral));
		case TransitMode.Arena_RecordOpponentTeamConfirm:
			return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_RankingRecord));
		}
		// Each stage list leads home and each mission list leads to its stage list. The key and
		// colour pairs are fixed here: common_name_48 with Blue for Story, common_name_48 with Red
		// for Hard, common_name_49 with Yellow for Event, and system_719 with Yellow for Trial.
		// The getMissionPlayModeBack properties return these same pairs by category, so the
		// stamina pages match the list that was open.
		switch (mode)
		{
		case TransitMode.Mission_Story_Stage_Normal:
			return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Blue, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Mission_Story_Mission_Normal:
			return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Blue, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal));
		case TransitMode.Mission_Story_Stage_Hard:
			return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Red, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Mission_Story_Mission_Hard:
			return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Red, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Hard));
		case TransitMode.Mission_Event_Stage:
			return new SceneLabelContentsAsset("common_name_49", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Mission_Event_Mission:
			return new SceneLabelContentsAsset("common_name_49", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Stage));
		case TransitMode.Mission_Event_Stage_Trial:
			return new SceneLabelContentsAsset("system_719", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Mission_Event_Mission_Trial:
			return new SceneLabelContentsAsset("system_719", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Stage_Trial));
		case TransitMode.Mission_PlayMode:
			// The play-mode label is always White, and its target comes from
			// getMissionPlayModeBackTransit, evaluated now. With a Hard category, for example, the
			// chain is Mission_Story_Mission_Hard, then Mission_Story_Stage_Hard, then home. A
			// category outside the four named ones goes straight home. The last argument is null.
			return new SceneLabelContentsAsset("common_name_458", SceneLabelContentsAsset.LabelColor.White, SceneLabelContentsData.getMissionPlayModeBackTransit, null);
		case TransitMode.Mission_StaminaRecovery:
			// The stamina pages take both the text and the colour from the selected category. An
			// Event category gives common_name_49 with Yellow. The jewel error returns to
			// Mission_StaminaRecovery, which returns to Mission_PlayMode.
			return new SceneLabelContentsAsset(SceneLabelContentsData.getMissionPlayModeBackLanguage, SceneLabelContentsData.getMissionPlayModeBackColor, new TransitParam(SceneList.SceneMission, TransitMode.Mission_PlayMode));
		case TransitMode.Mission_StaminaRecoveryJewelError:
			return new SceneLabelContentsAsset(SceneLabelContentsData.getMissionPlayModeBackLanguage, SceneLabelContentsData.getMissionPlayModeBackColor, new TransitParam(SceneList.SceneMission, TransitMode.Mission_StaminaRecovery));
		}
		switch (mode)
		{
		// The title screen states use the target-only constructor and pass no text. This first
		// group returns to Title_Title.
		case TransitMode.Title_ClearCacheConfirm:
		case TransitMode.Title_ClearCaching:
		case TransitMode.Title_InheritTop:
		case TransitMode.Title_InheritSelect:
		case TransitMode.Title_InheritConfirm:
		case TransitMode.Title_AgreementCheck:
		case TransitMode.Title_InputSecretCode:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneTitle, TransitMode.Title_Title));
		// The start-agreement confirmations return to Title_AgreementCheck, which returns to
		// Title_Title.
		case TransitMode.Title_StartAgreementConfirm:
		case TransitMode.Title_StartAgreementJewelConfirm:
		case TransitMode.Title_StartPrivacyPolicyConfirm:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneTitle, TransitMode.Title_AgreementCheck));
		// Each evolve-style flow has two steps. The Top page returns to its selection page in
		// SceneUnit, and the RareConfirm page returns to that Top page in SceneEvolve, carrying
		// the same help value. BlazingEvolve and RevertEvolve share common_name_752 and
		// Unit_EvolveSelect, and differ only in the help pair, (4, 9) against (4, 10).
		case TransitMode.Evolve_Top:
			return new SceneLabelContentsAsset("common_name_13", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect), new TransitParamHelp(4, 1));
		case TransitMode.Evolve_RareConfirm:
			return new SceneLabelContentsAsset("common_name_13", new TransitParam(SceneList.SceneEvolve, TransitMode.Evolve_Top), new TransitParamHelp(4, 1));
		case TransitMode.ExceedLimit_Top:
			return new SceneLabelContentsAsset("common_name_539", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect), new TransitParamHelp(4, 8));
		case TransitMode.ExceedLimit_RareConfirm:
			return new SceneLabelContentsAsset("common_name_539", new TransitParam(SceneList.SceneEvolve, TransitMode.ExceedLimit_Top), new TransitParamHelp(4, 8));
		case TransitMode.BlazingEvolve_Top:
			return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect), new TransitParamHelp(4, 9));
		case TransitMode.BlazingEvolve_RareConfirm:
			return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneEvolve, TransitMode.BlazingEvolve_Top), new TransitParamHelp(4, 9));
		case TransitMode.RevertEvolve_Top:
			return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect), new TransitParamHelp(4, 10));
		case TransitMode.RevertEvolve_RareConfirm:
			return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneEvolve, TransitMode.RevertEvolve_Top), new TransitParamHelp(4, 10));
		// Character detail labels are built from getDatailCharaData on the ExternalData instance,
		// read when this runs. The first flag is true only here and for UnitDetail_Status in the
		// last switch. GetData then calls SetCharacterLabelData on these modes again. Most calls
		// repeat these same values; Gasha gets SceneGacha with Gasha_Top instead of the
		// argument-free TransitParam, and RevertEvolve, which GetData does not list, keeps
		// Unit_EvolveSelect from here.
		case TransitMode.UnitDetail_StatusPageJump:
			return new SceneLabelContentsAsset(true, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam());
		case TransitMode.UnitDetail_Status_GetFirst:
			return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam());
		case TransitMode.UnitDetail_Status_Mix:
			return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top));
		case TransitMode.UnitDetail_Status_Evolve:
			return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));
		case TransitMode.UnitDetail_Status_ExceedLimit:
			return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect));
		case TransitMode.UnitDetail_Status_Gasha:
			return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam());
		case TransitMode.UnitDetail_Status_BlazingEvolve:
			return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));
		case TransitMode.UnitDetail_Status_RevertEvolve:
			return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));
		// League result pages always use common_name_686 with the three-flag-and-target form. The
		// reward, advice and friend-battle-request pages return to League_Top. The reward detail
		// and friend request return to LeagueResult_Reward. LeagueResult_FriendBattle goes through
		// LeagueResult_FriendBattleFriendRequest.
		case TransitMode.LeagueResult_Reward:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.LeagueResult_RewardDetail:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward));
		case TransitMode.LeagueResult_FriendRequestConfirm:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward));
		case TransitMode.LeagueResult_FriendBattle:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_FriendBattleFriendRequest));
		case TransitMode.LeagueResult_FriendBattleFriendRequest:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.LeagueResult_TutorialBattle:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_TutorialBattle));
		case TransitMode.LeagueResult_ResultAdvice:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top));
		case TransitMode.LeagueResult_PlayerRankExp:
			return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_PlayerRankExp));
		}
		switch (mode)
		{
		// Battle states use the target-only constructor and pass no text. Battle_Main and
		// Battle_Menu name each other, as do Battle_ContinueConfirm and Battle_GiveUp, so
		// following the target from either alternates between the pair.
		case TransitMode.Battle_Main:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_Menu));
		case TransitMode.Battle_Menu:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_Main));
		case TransitMode.Battle_CharaDetail:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_Main));
		case TransitMode.Battle_ContinueConfirm:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_GiveUp));
		case TransitMode.Battle_GiveUp:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_ContinueConfirm));
		case TransitMode.Battle_Continue:
			return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_ContinueConfirm));
		// The two gasha tops lead home. Each confirm page leads to Gasha_Top in SceneGacha and has
		// its own key; the ticket confirm reuses common_name_542 from TicketGasha_Top.
		case TransitMode.Gasha_Top:
			return new SceneLabelContentsAsset("common_name_3", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.TicketGasha_Top:
			return new SceneLabelContentsAsset("common_name_542", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Gasha_FriendGashaConfirm:
			return new SceneLabelContentsAsset("common_name_37", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top));
		case TransitMode.Gasha_TicketGashaConfirm:
			return new SceneLabelContentsAsset("common_name_542", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top));
		case TransitMode.Gasha_RareGashaConfirm:
			return new SceneLabelContentsAsset("common_name_36", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top));
		case TransitMode.Gasha_EventGashaConfirm:
			return new SceneLabelContentsAsset("common_name_36", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top));
		// The gasha result uses the overload with a text key, one flag and an argument-free
		// TransitParam.
		case TransitMode.GashaResult_Result:
			return new SceneLabelContentsAsset("system_426", false, new TransitParam());
		// The achievements top leads home with common_name_615, the same key
		// getAchievementCategoryLanguage falls back to for an unnamed category. The list and
		// confirm pages take their text from that property. The apply confirm returns to the
		// not-achieved list, the reward confirm to the achieved list, and the lock confirm to the
		// top.
		case TransitMode.Achievements_PageTopMenu:
			return new SceneLabelContentsAsset("common_name_615", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		case TransitMode.Achievements_PageListNotAchieved:
			return new SceneLabelContentsAsset(SceneLabelContentsData.getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu));
		case TransitMode.Achievements_PageListAchieved:
			return new SceneLabelContentsAsset(SceneLabelContentsData.getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu));
		case TransitMode.Achievements_PageApplyRewardConfirm:
			return new SceneLabelContentsAsset(SceneLabelContentsData.getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageListNotAchieved));
		case TransitMode.Achievements_PageRewardConfirm:
			return new SceneLabelContentsAsset(SceneLabelContentsData.getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageListAchieved));
		case TransitMode.Achievements_PageLockRewardConfirm:
			return new SceneLabelContentsAsset(SceneLabelContentsData.getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu));
		}
		switch (mode)
		{
		// The mailbox top returns to Friend_Menu_Top. The mail detail returns to
		// Friend_Top_MailBox in SceneFriend. Both edit states return to the host standby.
		case TransitMode.MailBox_Top:
			return new SceneLabelContentsAsset("common_name_146", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top));
		case TransitMode.MailBox_MailDetail:
			return new SceneLabelContentsAsset("common_name_146", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox));
		case TransitMode.MailBox_MailEdit:
		case TransitMode.MailBox_MailEdit_Mission_Host:
			return new SceneLabelContentsAsset("common_name_147", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_standby));
		case TransitMode.PresentBox_Top:
			return new SceneLabelContentsAsset("common_name_7", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
		// The present-box dialogs use the two-flag overload, (true, false), and return to
		// PresentBox_Top, which leads home.
		case TransitMode.PresentBox_AllConfirm:
		case TransitMode.PresentBox_Confirm:
		case TransitMode.PresentBox_Error:
			return new SceneLabelContentsAsset("common_name_7", true, false, new TransitParam(SceneList.ScenePresentBox, TransitMode.PresentBox_Top));
		// The default label sits in the middle of the switch, but C# matches case labels
		// regardless of position, so the Mix_ cases below it still match. The default runs only
		// for a mode with no label in this switch. It tries three more modes in a nested switch,
		// and any other mode breaks out to the return null.
		default:
			switch (mode)
			{
			// This repeats the UnitDetail_StatusPageJump arguments from the earlier switch, with
			// the flag set to true.
			case TransitMode.UnitDetail_Status:
				return new SceneLabelContentsAsset(true, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam());
			// Battle settings return to Battle_Menu, the same target that Battle_Main has.
			case TransitMode.Battle_OtherMenu_Setting:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_Menu));
			// The friend menu leads home. Several friend and mailbox pages return here.
			case TransitMode.Friend_Menu_Top:
				return new SceneLabelContentsAsset("common_name_5", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home));
			}
			break;
		// All three mix states carry TransitParamHelp(3, 6). The chain runs from the confirm pages
		// to Mix_Top, then to Unit_MixSelect in SceneUnit, then to UnitMenu_Top.
		case TransitMode.Mix_Top:
			return new SceneLabelContentsAsset("common_name_11", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_MixSelect), new TransitParamHelp(3, 6));
		case TransitMode.Mix_RareConfirm:
			return new SceneLabelContentsAsset("common_name_11", new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top), new TransitParamHelp(3, 6));
		case TransitMode.Mix_FavoriteConfirm:
			return new SceneLabelContentsAsset("common_name_11", new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top), new TransitParamHelp(3, 6));
		}
		// A mode no switch handles gets null. GetData passes the null through and skips both of
		// its adjustment blocks.
		return null;
	}

	/// <summary>
	/// Reads the selected mission's numeric category on every get and casts it to
	/// GameConfig.StageCategory. Story gives Blue, Hard gives Red, Event and Trial give Yellow. Any
	/// other number, including one with no named member, takes the default and gives White, the
	/// same colour Mission_PlayMode uses.
	/// </summary>
	public static SceneLabelContentsAsset.LabelColor getMissionPlayModeBackColor
	{
		get
		{
			switch ((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
			case GameConfig.StageCategory.Story:
				return SceneLabelContentsAsset.LabelColor.Blue;
			case GameConfig.StageCategory.Hard:
				return SceneLabelContentsAsset.LabelColor.Red;
			case GameConfig.StageCategory.Event:
			case GameConfig.StageCategory.Trial:
				return SceneLabelContentsAsset.LabelColor.Yellow;
			default:
				return SceneLabelContentsAsset.LabelColor.White;
			}
		}
	}

	/// <summary>
	/// Uses the same category read as the colour property. Story, Hard and any unnamed value all
	/// give common_name_48; Event gives common_name_49; Trial gives system_719. Paired with the
	/// colour, Hard gives common_name_48 with Red, which matches the Mission_Story_Stage_Hard
	/// entry.
	/// </summary>
	public static string getMissionPlayModeBackLanguage
	{
		get
		{
			switch ((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
			case GameConfig.StageCategory.Story:
				return "common_name_48";
			case GameConfig.StageCategory.Hard:
				return "common_name_48";
			case GameConfig.StageCategory.Event:
				return "common_name_49";
			case GameConfig.StageCategory.Trial:
				return "system_719";
			default:
				return "common_name_48";
			}
		}
	}

	/// <summary>
	/// Casts the integer achieveCategory on the ExternalData instance to AchievementsCategory and
	/// returns one key per named category. Any other value falls back to common_name_615, the
	/// achievements top label. The value is read on each get, so a category change between two
	/// GetData calls changes the label.
	/// </summary>
	public static string getAchievementCategoryLanguage
	{
		get
		{
			switch ((ShinobiAchievementsAsset.AchievementsCategory)SingleObject<ExternalData>.instance.achieveCategory)
			{
			case ShinobiAchievementsAsset.AchievementsCategory.Tutorial:
				return "common_name_614";
			case ShinobiAchievementsAsset.AchievementsCategory.RankC:
				return "common_name_621";
			case ShinobiAchievementsAsset.AchievementsCategory.RankB:
				return "common_name_622";
			case ShinobiAchievementsAsset.AchievementsCategory.RankA:
				return "common_name_623";
			case ShinobiAchievementsAsset.AchievementsCategory.Daily:
				return "common_name_619";
			case ShinobiAchievementsAsset.AchievementsCategory.Limited:
				return "common_name_620";
			default:
				return "common_name_615";
			}
		}
	}

	/// <summary>
	/// Maps the selected category to the mission list of that category: Story to
	/// Mission_Story_Mission_Normal, Hard to Mission_Story_Mission_Hard, Event to
	/// Mission_Event_Mission, Trial to Mission_Event_Mission_Trial. Any other value gives home. A
	/// new TransitParam is built on each read.
	/// </summary>
	public static TransitParam getMissionPlayModeBackTransit
	{
		get
		{
			switch ((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
			case GameConfig.StageCategory.Story:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Normal);
			case GameConfig.StageCategory.Hard:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Hard);
			case GameConfig.StageCategory.Event:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission);
			case GameConfig.StageCategory.Trial:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission_Trial);
			default:
				return new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
			}
		}
	}

	/// <summary>
	/// Case by case, this gives the same scene and mode as getMissionPlayModeBackTransit for every
	/// category, including the home default, and it also builds a new TransitParam on each read.
	/// </summary>
	public static TransitParam getBattleResultBackTransit
	{
		get
		{
			switch ((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
			case GameConfig.StageCategory.Story:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Normal);
			case GameConfig.StageCategory.Hard:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Hard);
			case GameConfig.StageCategory.Event:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission);
			case GameConfig.StageCategory.Trial:
				return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission_Trial);
			default:
				return new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
			}
		}
	}

	/// <summary>
	/// Public entry point. It takes getData's built-in label and then applies three adjustments in
	/// order: it overlays help settings from the TransitModeParamData row for the mode, resolves a
	/// StageType colour from stageTypeIndex, and resets the character-detail data for the
	/// UnitDetail modes. Each step checks for null, so a mode with no built-in label comes back
	/// null with nothing applied.
	/// </summary>
	public SceneLabelContentsAsset GetData(TransitMode _mode)
	{
		SceneLabelContentsAsset sceneLabelContentsAsset = this.getData(_mode);
		// The row is looked up by the mode's underlying number cast to uint, so a row matches a
		// mode by its numeric value, not by its name.
		TransitModeParamData transitModeParamData = SingleObject<ExternalData>.instance.GetTransitModeDataList((uint)_mode);
		// Both objects must exist. With no row, the help from getData stays as it is; with no
		// asset, there is nothing to write into.
		if (transitModeParamData != null && sceneLabelContentsAsset != null)
		{
			int pageHelpType = transitModeParamData.pageHelpType;
			switch (pageHelpType)
			{
			// For pageHelpType 1, zero counts as a valid id. With mainId 3 and subId 6, the help
			// becomes TransitParamHelp(3, 6). With subId -1, it becomes the argument-free
			// TransitParamHelp, replacing whatever getData set. A pageHelpType other than 1 or 2,
			// such as 0, leaves getData's help alone.
			case 1:
				if (transitModeParamData.mainId >= 0 && transitModeParamData.subId >= 0)
				{
					sceneLabelContentsAsset.transitParamHelp = new TransitParamHelp(transitModeParamData.mainId, transitModeParamData.subId);
				}
				else
				{
					sceneLabelContentsAsset.transitParamHelp = new TransitParamHelp();
				}
				break;
			// For pageHelpType 2, description_id is copied onto the asset, and the help is rebuilt
			// from that same id, so the two always carry equal values.
			case 2:
				sceneLabelContentsAsset.description_id = transitModeParamData.description_id;
				sceneLabelContentsAsset.transitParamHelp = new TransitParamHelp(transitModeParamData.description_id);
				break;
			}
		}
		if (sceneLabelContentsAsset != null)
		{
			// This runs for any non-null asset, whether or not a table row was found. A
			// stageTypeIndex of 0 turns StageType into Blue, 1 or 4 into Yellow, and 2 into Red.
			// Any other index, such as 3, leaves the colour as StageType.
			if (sceneLabelContentsAsset.color == SceneLabelContentsAsset.LabelColor.StageType)
			{
				switch (SingleObject<ExternalData>.instance.stageTypeIndex)
				{
				case 0:
					sceneLabelContentsAsset.color = SceneLabelContentsAsset.LabelColor.Blue;
					break;
				case 1:
				case 4:
					sceneLabelContentsAsset.color = SceneLabelContentsAsset.LabelColor.Yellow;
					break;
				case 2:
					sceneLabelContentsAsset.color = SceneLabelContentsAsset.LabelColor.Red;
					break;
				}
			}
			// The UnitDetail modes are reset through SetCharacterLabelData after the help and
			// colour steps. The flag is true for StatusPageJump and Status and false for the rest.
			// UnitDetail_Status_RevertEvolve has no case here, so its data stays as getData built
			// it.
			switch (_mode)
			{
			case TransitMode.UnitDetail_StatusPageJump:
			case TransitMode.UnitDetail_Status:
				sceneLabelContentsAsset.SetCharacterLabelData(true, new TransitParam());
				break;
			case TransitMode.UnitDetail_Status_GetFirst:
				sceneLabelContentsAsset.SetCharacterLabelData(false, new TransitParam());
				break;
			case TransitMode.UnitDetail_Status_Mix:
				sceneLabelContentsAsset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top));
				break;
			case TransitMode.UnitDetail_Status_Evolve:
				sceneLabelContentsAsset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));
				break;
			case TransitMode.UnitDetail_Status_ExceedLimit:
				sceneLabelContentsAsset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect));
				break;
			case TransitMode.UnitDetail_Status_BlazingEvolve:
				sceneLabelContentsAsset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));
				break;
			// Here the Gasha mode gets SceneGacha with Gasha_Top, whereas getData gave it an
			// argument-free TransitParam.
			case TransitMode.UnitDetail_Status_Gasha:
				sceneLabelContentsAsset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top));
				break;
			}
		}
		// This is either the adjusted asset or null for a mode no switch in getData lists.
		return sceneLabelContentsAsset;
	}

	/// <summary>
	/// Returns the current rankingWorldRecordTitle when it is non-empty. A null or empty title
	/// gives common_name_633. Because getData reads this while it builds the asset, a title set
	/// after the call does not change an asset that has already been returned.
	/// </summary>
	public static string getLeagueRankingWorldRecordTotalLanguage
	{
		get
		{
			return (!string.IsNullOrEmpty(SingleObject<ExternalData>.instance.rankingWorldRecordTitle)) ? SingleObject<ExternalData>.instance.rankingWorldRecordTitle : "common_name_633";
		}
	}

	/// <summary>
	/// Members take implicit values counting up from 0, so Mission is 0 and Other is 9.
	/// </summary>
	public enum SelectHelpMain_ID
	{
		Mission,
		FightMission,
		Battle,
		Character,
		Team,
		Arena,
		Shop,
		Friend,
		Home,
		Other
	}

	/// <summary>
	/// The groups of sub ids overlap numerically. An unassigned member is one more than the member
	/// before it, and several groups restart at 0, so MissionDescription, FightMissionDescription,
	/// MovementMethod, Mix, ArenaDescription, ShopDescription, FriendDescription, ShinobuRank and
	/// LoginBonus all equal 0. Enum.ToString on such a shared value returns only one of the names
	/// that share it.
	/// </summary>
	public enum SelectHelpSub_ID
	{
		MissionDescription,
		SpecialCompensation = 4,
		DropComplete = 6,
		FightMissionDescription = 0,
		FirstMeetingBonus = 3,
		/// <summary>
		/// Follows FirstMeetingBonus = 3, so this is 4, the same value as SpecialCompensation.
		/// </summary>
		HostGuest,
		MovementMethod = 0,
		/// <summary>
		/// Counting on from MovementMethod = 0, these run from NinjutsuDescription = 1 through to
		/// Continue = 9.
		/// </summary>
		NinjutsuDescription,
		OugiDescription,
		BuddyDescription,
		AttributeCompatibility,
		AutoFunction,
		FieldSkill,
		BuddySkill,
		Collaboration,
		Continue,
		/// <summary>
		/// Explicit values that reuse numbers from the run above: Raiseluck = 6 equals FieldSkill,
		/// and Attribute = 9 equals Continue.
		/// </summary>
		Raiseluck = 6,
		Attribute = 9,
		AbilityExpressionMethod = 14,
		AbilityCostReduction = 18,
		/// <summary>
		/// From Mix = 0 the next two are Evolve = 1 and Dismiss = 2. Counting on from TeamFormation
		/// = 3 gives AllCost 4, Captain 5, CharaList 6, Bookmark 7, LimitBreaking 8, BlazingEvolve
		/// 9 and RevertEvolve 10.
		/// </summary>
		Mix = 0,
		Evolve,
		Dismiss,
		TeamFormation = 3,
		AllCost,
		Captain,
		CharaList,
		Bookmark,
		LimitBreaking,
		BlazingEvolve,
		RevertEvolve,
		/// <summary>
		/// These run 0 to 3, from ArenaDescription to ArennaCorrectionStatus.
		/// </summary>
		ArenaDescription = 0,
		ArenaBattleDescription,
		ArenaWinningOrLosing,
		ArennaCorrectionStatus,
		ShopDescription = 0,
		/// <summary>
		/// FriendRegistration is 1. FriendApplication restarts the count at 3, so Helper is 4 and
		/// FriendPoint is 5.
		/// </summary>
		FriendDescription = 0,
		FriendRegistration,
		FriendApplication = 3,
		Helper,
		FriendPoint,
		/// <summary>
		/// PresentBox is set to 5 between two zero-valued members, and CheatingAndNuisances follows
		/// LoginBonus = 0, so it is 1.
		/// </summary>
		ShinobuRank = 0,
		PresentBox = 5,
		LoginBonus = 0,
		CheatingAndNuisances
	}
}
