/// <summary>
/// Assigns numeric ids to the game's screens, dialogs and page states, grouped by feature. Most
/// groups begin at an explicit base (100, 200, …, 3800, 90000, 100000), and each member after a
/// base takes the previous value plus one. Code elsewhere gives these values meaning by comparing
/// or switching on them. The three smaller enums at the end are independent of TransitMode and of
/// each other.
/// </summary>
public enum TransitMode
{
    /// <summary>
    /// Transit_NONE takes 0, so it is default(TransitMode), and the common dialog group starts at
    /// Common_None = 1.
    /// </summary>
    Transit_NONE,

    /// <summary>
    /// The Common entries count up from 1 to Common_GenericDialog = 33. The PreCommon and Webview
    /// entries carry on that count to 43, below Boot_Top's explicit 100.
    /// </summary>
    Common_None,
    Common_In,
    Common_Out,
    Common_Connecting,
    Common_NetworkError,
    Common_CustumDialogWindow,
    Common_DialogWindow,
    Common_FriendDialogWindow,
    Common_ConfirmDialogWindow,
    Common_RoomSettingWindow,
    Common_RoomIDInputWindow,
    Common_RoomPasswordInputWindow,
    Common_MixRareConfirm,
    Common_MixFavoriteConfirm,
    Common_CharaListConfirm,
    Common_Agreement,
    Common_PaymentItem,
    Common_OtherMenu_Setting,
    Common_CharaListFullDialogWindow,
    Common_FrameWindow,
    Common_ConfirmFrameWindow,
    Common_AgreementConfirm,
    Common_CommonScrollWindow,
    Common_MultiStamp,
    Common_OtherMenu_HelpDescription,
    Common_RoomGimmickWindow,
    Common_Nested1Window,
    Common_Nested2Window,
    Common_LeagueMatching,
    Common_LeagueResetDialogWindow,
    Common_ChangeFrameInfoWindow,
    Common_SortFilterWindow,
    Common_GenericDialog,

    PreCommon_None,
    PreCommon_NetworkError,

    /// <summary>
    /// Each webview page comes as a pair, plain then _Redraw, with adjacent values: Webview_Webview
    /// = 36 and Webview_Webview_Redraw = 37.
    /// </summary>
    Webview_Webview,
    Webview_Webview_Redraw,
    Webview_GashaWebview,
    Webview_GashaWebview_Redraw,
    Webview_AchievementWebview,
    Webview_AchievementWebview_Redraw,
    Webview_NewsWebview,
    Webview_NewsWebview_Redraw,

    /// <summary>
    /// Inserting a member inside a group shifts every later implicit value up to the next explicit
    /// base. Anything holding the numbers rather than the names would see them move. Boot runs from
    /// 100 to Boot_Retry = 109.
    /// </summary>
    Boot_Top = 100,
    Boot_Connecting,
    Boot_JailBreak,
    Boot_Storage,
    Boot_SelectCountry,
    Boot_SelectServer,
    Boot_SelectLanguage,
    Boot_SelectConfirm,
    Boot_NetworkError,
    Boot_Retry,

    Notes_Top = 200,
    /// <summary>
    /// DownLoader runs to DownLoader_CheckRejoin = 307. The two OnDemand entries have no base of
    /// their own, so they continue the count as 308 and 309.
    /// </summary>
    DownLoader_DownLoader = 300,
    DownLoader_DataLoader,
    DownLoader_Confirm,
    DownLoader_LoginBonus,
    DownLoader_ComebackLoginBonus,
    DownLoader_SpecialLoginBonus,
    DownLoader_BonusFriend,
    DownLoader_CheckRejoin,
    OnDemand_Common,
    OnDemand_Top,

    Connect_Connecting = 400,
    Connect_DateConnecting,
    Connect_PlayerRegist,
    Connect_PlayerConfirmation,

    /// <summary>
    /// No member takes a value from 404 to 599. Tutorial starts fresh at 600 and ends at
    /// Tutorial_AchievementRewardConfirm = 607.
    /// </summary>
    Tutorial_None = 600,
    Tutorial_NaviMessageLeft,
    Tutorial_NaviMessageRight,
    Tutorial_DescriptionDisplay,
    Tutorial_BeginnerDescription,
    Tutorial_BeginnerAchievement,
    Tutorial_AchievementTelop,
    Tutorial_AchievementRewardConfirm,

    PageViewTest_Main = 700,
    PageViewTest_UpIn,
    PageViewTest_UpAlphaIn,
    PageViewTest_RightIn,
    PageViewTest_RightAlphaIn,
    PageViewTest_ScaleIn,
    PageViewTest_ScaleAlphaIn,

    SystemText_Top = 800,
    SystemText_Header,
    SystemText_Footer,
    SystemText_None,

    /// <summary>
    /// The Purchase entries have no explicit base and continue the SystemText count:
    /// Purchase_AgeConfirm = 804 and Purchase_None = 812.
    /// </summary>
    Purchase_AgeConfirm,
    Purchase_AgeReconfirm,
    Purchase_AgeError,
    Purchase_AgeRegistryComplete,
    Purchase_JewellPurchase,
    Purchase_JewellPurchaseBattle,
    Purchase_JewellPaymentBonus,
    Purchase_ParentAgreePaymentConfirm,
    Purchase_None,

    /// <summary>
    /// Every member declared above Transit_Page is below 999, and every block declared after it
    /// starts at 1000 or more.
    /// </summary>
    Transit_Page = 999,

    // title
    Title_Title = 1000,
    Title_TitleBase,
    Title_ClearCacheConfirm,
    Title_ClearCaching,

    /// <summary>
    /// The inherit entries continue the Title count as 1004 to 1006, and the Title group ends at
    /// Title_StartAgreementJewelConfirm = 1014.
    /// </summary>
    Title_InheritTop,
    Title_InheritSelect,
    Title_InheritConfirm,

    Title_DownloadAllCacheConfirm,
    Title_DownloadedAllCache,
    Title_DownloadCompleted,

    Title_AgreementCheck,

    Title_InputSecretCode,
    Title_StartAgreementConfirm,
    Title_StartPrivacyPolicyConfirm,
    Title_StartAgreementJewelConfirm,

    // home
    Home_Home = 1100,
    Home_Image,
    Home_ToTitle,
    Home_ToGame,
    Home_MissionPrologue,
    Home_MissionClear,
    Home_OpenBeginner,

    // unit
    UnitMenu_Top = 1200,

    /// <summary>
    /// Unit_Top is 1201, one above UnitMenu_Top. The Unit entries run to Unit_HelperSelect_Location
    /// = 1239.
    /// </summary>
    Unit_Top,

    Unit_ModeSelect,
    Unit_Sort,
    Unit_TypeSort,
    Unit_TypeFilter,

    Unit_LocationNoSelectOne,
    Unit_LocationSelectOne,
    /// <summary>
    /// The _Mission_Solo, _Host, _Guest and _Guest_mode variants always follow their base entry in
    /// that order. Unit_LocationSelectOne = 1207 is followed by 1208 through 1211, and the same
    /// order recurs in the Location block.
    /// </summary>
    Unit_LocationSelectOne_Mission_Solo,
    Unit_LocationSelectOne_Mission_Host,
    Unit_LocationSelectOne_Mission_Guest,
    Unit_LocationSelectOne_Mission_Guest_mode,

    Unit_LocationAddMulti,
    Unit_LocationAddMulti_Mission_Solo,
    Unit_LocationAddMulti_Mission_Host,
    Unit_LocationAddMulti_Mission_Guest,
    Unit_LocationAddMulti_Mission_Guest_mode,

    Unit_MixSelect,
    Unit_MixAddMulti,
    Unit_Album_Top,

    Unit_SortLoad,

    Unit_EvolveSelect,
    Unit_ExceedLimitSelect,

    Unit_SellAddMulti,
    Unit_SellRareConfirm,
    Unit_SellConfirm,

    Unit_PvPNoSelectOne,
    Unit_PvPSelectOne,
    Unit_PvPAddMulti,

    Unit_TowerSelectOne,
    Unit_TowerAddMulti,
    Unit_TowerConfirmSelectOne,
    Unit_TowerConfirmAddMulti,
    
    Unit_Material,

    Unit_LeagueSelectOne,
    Unit_LeagueAddMulti,
    Unit_LeagueConfirmSelectOne,
    Unit_LeagueConfirmAddMulti,

    Unit_HelperSelect,
    Unit_HelperSelect_Location,

    // unit detail

    UnitDetail_Status = 1300,
    /// <summary>
    /// The UXView variants take 1301 to 1305 and the Status_ variants take 1306 to 1312. The block
    /// ends at UnitDetail_ChangeTeam_Support = 1315.
    /// </summary>
    UnitDetail_Mix_UXView,
    UnitDetail_Evolve_UXView,
    UnitDetail_ExceedLimit_UXView,
    UnitDetail_BlazingEvolve_UXView,
    UnitDetail_RevertEvolve_UXView,

    UnitDetail_Status_GetFirst,
    UnitDetail_Status_Mix,
    UnitDetail_Status_Evolve,
    UnitDetail_Status_ExceedLimit,
    UnitDetail_Status_Gasha,
    UnitDetail_Status_BlazingEvolve,
    UnitDetail_Status_RevertEvolve,
    UnitDetail_StatusPageJump,
    UnitDetail_ChangeTeam_Main,
    UnitDetail_ChangeTeam_Support,

    // mission
    Mission_Story_Top = 1400,
    /// <summary>
    /// Story normal and hard stage/mission entries take 1401 to 1404, event entries take 1405 to
    /// 1408, and the _Trial copies take 1409 to 1412.
    /// </summary>
    Mission_Story_Stage_Normal,
    Mission_Story_Mission_Normal,
    Mission_Story_Stage_Hard,
    Mission_Story_Mission_Hard,
    Mission_Event_Top,
    Mission_Event_Stage,
    Mission_Event_StageReload,
    Mission_Event_Mission,

    Mission_Event_Top_Trial,
    Mission_Event_Stage_Trial,
    Mission_Event_StageReload_Trial,
    Mission_Event_Mission_Trial,

    Mission_PlayMode,

    Mission_StaminaRecovery,
    Mission_StaminaRecoveryJewelError,


    // Location
    Location_Top = 1500,

    /// <summary>
    /// Counting from Location_Top = 1500, the Setting entries are 1501 to 1504. Location_Kickout
    /// ends the implicit run at 1523.
    /// </summary>
    Location_Top_mission_Solo_Setting,
    Location_Top_mission_Host_Setting,
    Location_Top_mission_Guest_Setting,
    Location_Top_mission_Guest_mode_Setting,

    Location_Top_mission_Host_standby,
    Location_Top_mission_Guest_standby,
    Location_Top_mission_Guest_mode_standby,

    Location_Top_ChangePosition,
    Location_Top_ChangePosition_mission_Solo_Setting,
    Location_Top_ChangePosition_mission_Host_Setting,
    Location_Top_ChangePosition_mission_Guest_Setting,
    Location_Top_ChangePosition_mission_Guest_mode_Setting,

    Location_TopReload,
    Location_CostOver,

    Location_SubMission,
    Location_SubMission_Mission_Solo,
    Location_SubMission_Mission_Host,
    Location_SubMission_Mission_Guest,
    Location_SubMission_Mission_Guest_mode,

    Location_HostRoomBreakUp,
    Location_GuestRoomBreakUp,
    Location_ConnectOut,
    Location_Kickout,
    /// <summary>
    /// Map1502 and Map1503 are set explicitly to the same values that
    /// Location_Top_mission_Host_Setting (1502) and Location_Top_mission_Guest_Setting (1503) get
    /// implicitly. Each pair compares equal, and one switch cannot hold case labels for both names
    /// of a value. Declaring them last leaves the later Location values unchanged.
    /// </summary>
    Map1502 = 1502,
    Map1503 = 1503,

    // Arena
    Arena_Top = 1600,
    /// <summary>
    /// Arena counts up from 1600 to Arena_Top_Header = 1619.
    /// </summary>
    Arena_TopNavi,

    Arena_RewardFloor,
    Arena_RewardRanking,

    Arena_RankingGeneral,
    Arena_RankingFriend,
    Arena_RankingAround,

    Arena_OpponentTeamConfirm,
    Arena_RecordOpponentTeamConfirm,
    Arena_RankingRecordList,
    Arena_RankingRecord,

    Arena_Confirm,
    Arena_ConfirmRecoverArenaPoint,
    Arena_ConfirmRecoverArenaPointJewelError,

    Arena_ResultPrepare,
    Arena_Result,

    Arena_Location,
    Arena_Location_Top_ChangePosition,
    Arena_OpponentFriendTeamConfirm,
    Arena_Top_Header,

    // mix
    Mix_Top = 1700,
    Mix_RareConfirm,
    Mix_FavoriteConfirm,

    // Gasha
    Gasha_Top = 1800,

    /// <summary>
    /// The gasha confirm entries are 1801 to 1805. TicketGasha_Top and the result entries continue
    /// the same block up to Gasha_Event_Result_FreeResult = 1809.
    /// </summary>
    Gasha_FriendGashaConfirm,
    Gasha_RareGashaConfirm,
    Gasha_EventGashaConfirm,
    Gasha_TutorialGashaConfirm,
    Gasha_TicketGashaConfirm,

    Gasha_Production,

    TicketGasha_Top,

    GashaResult_Result,
    Gasha_Event_Result_FreeResult,

    // friend
    Friend_Menu_Top = 1900,
    /// <summary>
    /// The friend menu entries take 1901 and 1902.
    /// </summary>
    FriendMenu_BonusFriend_Top,
    FriendMenu_Friend_ConfirmDelete,

    /// <summary>
    /// The friend screens get their own 2000 base, apart from the friend menu's 1900 range.
    /// </summary>
    Friend_Top = 2000,
    Friend_Top_Support,
    Friend_Top_Request,
    Friend_Top_Accept,
    Friend_Top_MailBox,
    Friend_Top_FriendInviteMailList,
    Friend_Top_FirstMeeting,
    Friend_Detail,

    Friend_RequestConfirm,
    Friend_AcceptConfirm,
    Friend_FriendConfirm,
    Friend_MailDeleteConfirm,

    Friend_AcceptDeleteConfirm,
    Friend_RequestDeleteConfirm,

    Friend_SortPanel,
    Friend_TypeSort,
    Friend_TypeFilter,

    Friend_Top_Support_SortPanel,
    Friend_Top_Support_TypeSort,
    Friend_Top_Support_TypeFilter,

    Friend_Top_Invite_SortPanel,
    Friend_Top_Invite_TypeSort,
    Friend_Top_Invite_TypeFilter,

    Friend_Reload,

    /// <summary>
    /// The multi, search and helper entries close the friend block, ending at
    /// Friend_HelperSetting_Location = 2028.
    /// </summary>
    Friend_MultiTop,
    Friend_MultiTop_mode,

    Friend_SearchFriend,

    Friend_HelperSetting,
    Friend_HelperSetting_Location,

    // battle
    Battle_Main = 2100,
    Battle_Menu,
    Battle_Continue,
    Battle_ContinueConfirm,

    Battle_GiveUpConfirm,
    Battle_GiveUp,

    Battle_CharaDetail,

    /// <summary>
    /// These purchase entries reuse the Purchase and Shop names under a Battle_ prefix but get
    /// their own values, 2107 to 2113. Each context is therefore a separate member.
    /// </summary>
    Battle_Shop_AgeConfirm,
    Battle_Shop_AgeReconfirm,
    Battle_Shop_AgeError,
    Battle_Shop_AgeRegistryComplete,
    Battle_Shop_JewellPurchase,
    Battle_Shop_JewellPaymentBonus,
    Battle_Shop_ParentAgreePaymentConfirm,

    Battle_OtherMenu_Setting,

    Battle_BossBoost,

    Battle_DefeatAllTeamsConfirm,
    Battle_Multi,

    // battle result
    BattleResult_MainRewardPrepare = 2200,
    BattleResult_MainReward,
    BattleResult_GuestReward,
    BattleResult_TrialReward,
    BattleResult_GetCharaExp,
    BattleResult_FirstMeeting,

    BattleResult_PaymentItemReward,
    BattleResult_PaymentItem,
    BattleResult_Friend_RequestConfirm,

    // money rank
    BattleResult_PaymentDropCompleteReward,

    // tower
    BattleResult_TowerFirstClearReward,
    BattleResult_TowerMapReward,
    BattleResult_TowerRareBossReward,
    BattleResult_TowerGetCharaExp,

    /// <summary>
    /// BattleResult ends at BattleResult_StaminaRecoveryJewelError = 2215, below Shop_MenuTop's
    /// 2300.
    /// </summary>
    BattleResult_StaminaRecovery,
    BattleResult_StaminaRecoveryJewelError,

    // shop
    Shop_MenuTop = 2300,

    Shop_AgeConfirm,
    Shop_AgeReconfirm,
    Shop_AgeError,
    Shop_AgeRegistryComplete,
    Shop_CheckJewellPurchase,
    Shop_JewellPurchase,
    Shop_JewellPaymentBonus,
    Shop_ParentAgreePaymentConfirm,

    Shop_StaminaRecovery,
    Shop_StaminaRecoveryJewelError,

    Shop_UnitListExtend,
    Shop_UnitListExtendJewelError,

    Shop_FriendListExtend,
    Shop_FriendListExtendJewelError,

    Shop_RecoverArenaPoint,
    Shop_RecoverArenaPointJewelError,

    Shop_NekobaaTop,
    Shop_NekobaaBuyConfirm,

    Shop_TrialCoinTop,
    Shop_TrialCoinBuyConfirm,

    Shop_LeagueCoinTop,
    Shop_LeagueCoinBuyConfirm,

    /// <summary>
    /// The limited coin pages are consecutive, 2323 to 2326, so Shop_LimitedCoinFirst + 3 equals
    /// Shop_LimitedCoinFourth.
    /// </summary>
    Shop_LimitedCoinFirst,
    Shop_LimitedCoinSecond,
    Shop_LimitedCoinThird,
    Shop_LimitedCoinFourth,
    Shop_LimitedCoinConfirm,

    Shop_MenuTopReload,

    // others
    OtherMenu_Top = 2400,

    OtherMenu_JewelConfirm,

    OtherMenu_LoginConfirm,

    OtherMenu_Rename,
    OtherMenu_RenameConfirm,
    OtherMenu_Setting,

    OtherMenu_HelpMain,

    OtherMenu_Inherit_Top,
    OtherMenu_InheritData,

    OtherMenu_CopyRight,

    OtherMenu_Agreement_Top,
    OtherMenu_PrivacyPolicy,
    OtherMenu_RightsExpression,

    OtherMenu_GoToTitle,

    OtherMenu_HelpSub,
    OtherMenu_HelpDescription,

    OtherMenu_AgreementConfirm,

    OtherMenu_BithDayConfirm,

    OtherMenu_ClipBoardCopy,

    /// <summary>
    /// MailBox takes 2500 to 2504 and PresentBox takes 2600 to 2604.
    /// </summary>
    MailBox_Top = 2500,
    MailBox_MailEdit,
    MailBox_MailEdit_Mission_Host,
    MailBox_MailEditTop,
    MailBox_MailDetail,

    PresentBox_Common = 2600,
    PresentBox_Top,
    PresentBox_Confirm,
    PresentBox_AllConfirm,
    PresentBox_Error,

    // login bonus

    LoginBonus_Top = 2700,
    LoginBonus_Friend,

    // evolve
    Evolve_Top = 2800,
    Evolve_RareConfirm,

    /// <summary>
    /// The evolve block holds four top/confirm pairs: Evolve 2800/2801, ExceedLimit 2802/2803,
    /// BlazingEvolve 2804/2805 and RevertEvolve 2806/2807.
    /// </summary>
    ExceedLimit_Top,
    ExceedLimit_RareConfirm,

    BlazingEvolve_Top,
    BlazingEvolve_RareConfirm,

    RevertEvolve_Top,
    RevertEvolve_RareConfirm,

    // story
    StoryPlayer_Top = 3000,

    // event demo
    EventDemo,

    /// <summary>
    /// EventDemo, declared just above without a base, is 3001, one past StoryPlayer_Top.
    /// </summary>
    GashaView_Top = 3100,

    // game launcher
    Launcher_Top = 3200,

    // battle loader
    BattleLoader_PageTop = 3300,

    // skill viewer
    SkillViewer_PageSkillView = 3400,	//!< スキルビューワー通常スキル
    /// <summary>
    /// The super-awakening skill view follows the normal view as 3401.
    /// </summary>
    SkillViewer_PageSSkillView,	//!< スキルビューワー超覚醒スキル

    // tower
    Tower_Top = 3500,

    /// <summary>
    /// Tower counts from 3500 up to Tower_Help = 3516.
    /// </summary>
    Tower_RewardComplete,
    Tower_RewardMap,
    Tower_RewardFirstClear,
    Tower_FirstTimeWarning,
    Tower_BrigadeTeamTop,

    Tower_BrigadeTeamExit,
    Tower_ChangeTeamPosition,
    Tower_ConfirmTeam,
    Tower_SelectTeam,
    Tower_AutoBrigadeConfirm,
    Tower_ChangeBrigadeWarning,
    Tower_EmptyBrigadeWarning,

    Tower_SubMission,

    Tower_StaminaRecovery,
    Tower_StaminaRecoveryJewelError,

    Tower_Help,

    // Achievements
    Achievements_PageTopMenu = 3600,
    Achievements_PageListHeader,
    Achievements_PageListNotAchieved,
    Achievements_PageListAchieved,
    Achievements_PageApplyRewardConfirm,
    Achievements_PageRewardConfirm,
    Achievements_PageLockRewardConfirm,
    Achievements_BeginnerAchievement,
    Achievements_AchievementConfirm,
    Achievements_ReloadPage,

    // League
    League_Top = 3700,
    /// <summary>
    /// Fifty members follow League_Top, so the League block ends at
    /// League_OtherSelectLeagueTeamFormationSetting = 3750.
    /// </summary>
    League_BrigadeTeam,
    League_ChangeTeamPosition,
    League_Matching,
    League_SelectReward,
    League_RewardLeague,
    League_RewardTitle,
    League_RewardRanking,
    League_RecordMatching,
    League_FriendBattleRecordMatching,
    League_RecordSeason,
    League_RankingTitleSelectLeague,
    League_RankingTitleSelectTitle,
    League_RankingTitleTotal,
    League_RankingTitleMy,
    League_RankingWorldTotal,
    League_RankingWorldFriend,
    League_RankingWorldMy,
    League_RankingWorldRecordTotal,
    League_RankingWorldRecordFriend,
    League_RankingWorldRecordMy,
    League_RankingWorldRecord,
    League_TeamDetailFriendList,
    League_TeamDetailFriendListFriendBattle,
    League_TeamDetailRankingTitleTotal,
    League_TeamDetailRankingTitleMy,
    League_TeamDetailRankingWorldTotal,
    League_TeamDetailRankingWorldFriend,
    League_TeamDetailRankingWorldMy,
    League_TeamDetailRankingWorldRecordTotal,
    League_TeamDetailRankingWorldRecordFriend,
    League_TeamDetailRankingWorldRecordMy,
    League_FriendDetail,
    League_FriendRequestConfirm,
    League_SelectRanking,
    League_SelectFriendBattle,
    League_MatchingFriendBattle,
    League_TeamDetailFriendBattle,
    League_TopNotAchieved,
    League_TopNotAchievedDescription,
    League_TopAchievementBeginner,
    League_TopLocked,
    League_TopUnlock,
    League_BrigadeTeamLocked,
    League_ChangeTeamPositionLocked,
    League_PrepareResult,
    League_FromBattleWinResultTeamInfo,
    League_MySelectLeagueTeamFormationSetting,
    League_MySelectLeagueTeamFormationSetting_Matching,
    League_MySelectLeagueTeamFormationSetting_Authentication,
    League_OtherSelectLeagueTeamFormationSetting,

    // LeagueResult
    LeagueResult_Reward = 3800,
    /// <summary>
    /// LeagueResult runs from 3800 to LeagueResult_Main = 3808.
    /// </summary>
    LeagueResult_RewardDetail,
    LeagueResult_FriendRequestConfirm,
    LeagueResult_FriendBattle,
    LeagueResult_FriendBattleFriendRequest,
    LeagueResult_TutorialBattle,
    LeagueResult_ResultAdvice,
    LeagueResult_PlayerRankExp,
    LeagueResult_Main,

    //--- デバッグ
    Debug_APITop = 90000,
    /// <summary>
    /// The debug API entries take 90001 to 90007. The input and window entries that follow continue
    /// from 90008 to Debug_BonusCharaSelect = 90040.
    /// </summary>
    Debug_FriendAPI,
    Debug_PlayerAPI,
    Debug_CharaAPI,
    Debug_MissionAPI,
    Debug_PvPAPI,
    Debug_SystemAPI,
    Debug_NinkaiAPI,

    Debug_StaminaInput,
    Debug_ModItemSelect,
    Debug_ModItemInput,
    Debug_PvPEnergyInput,
    Debug_PlayerRankInput,
    Debug_AddExpInput,
    Debug_TutorialInput,
    Debug_ModLoginInput,
    Debug_AddChara,
    Debug_AddExLimitChara,
    Debug_ModMissionSelect,
    Debug_MissionSupport,
    Debug_ModPvPPointInput,
    Debug_ModPvPWinLoseInput,
    Debug_ConfirmDialogWindow,
    Debug_AddPresentBox,
    Debug_ModChara,
    Debug_ModBook,
    Debug_ListExtending,
    Debug_ListExtendSelect,
    Debug_WinLoseInputWindow,
    Debug_NinkaiRankTitleWinInputWindow,
    Debug_TitlePointInputWindow,
    Debug_RankPointInputWindow,
    Debug_NekoBaaCoinInputWindow,
    Debug_NinkaiMatchingGroupWindow,
    Debug_GashaAPI,
    Debug_GashaCountResetWindow,
    Debug_ModStepGashaWindow,
    Debug_NinkaiLockStateWindow,
    Debug_CharacterStatus,
    Debug_CharacterEnhanced,
    Debug_BonusCharaSelect,

    //---Transit_Page最大値
    Transit_Page_Max = 90038,

    // Transits from here on block the back key.
    PrepareResult_FightingStyle_Normal = 100000
}

/// <summary>
/// Info, GashaDetail, Achievement and News take 0 to 3 implicitly.
/// </summary>
public enum WebviewType
{
    Info,               //!< お知らせ
    GashaDetail,        //!< ガチャ詳細
    Achievement,        //!< 簡単実績
    News,               //!< 毎日キャットフード
    /// <summary>
    /// None is -1, not 0, so default(WebviewType) and any unassigned field of this type are Info.
    /// None must be set explicitly.
    /// </summary>
    None = -1
}

public enum UserInfoPopupId
{
    /// <summary>
    /// none is 0 and so is the default; left and right are 1 and 2.
    /// </summary>
    none = 0,
    left = 1,
    right = 2
}
public enum TrimmingCardType
{
    HomeTop,
    Gasha,
    CharaDetail,
    /// <summary>
    /// Max takes 3, the count of the members declared before it.
    /// </summary>
    Max
}
