using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ExternalData : SingleObject<ExternalData>
{
	public FriendListType _friendListType;
	public PresentIconType _presentIconType;
	public ArenaDeckType _arenaDeckType;
	public TabItemTypeLocation _tabItemTypeLocation;
	public TabItemTypePvPLocation _tabItemTypePvPLocation;
	public bool _isFirstOpenWebview;

	// 各Serverから送られるPlayerデータを引き渡す為に用意
	public PlayerParamInfo playerParamInfo;
	public UserInfo userInfo;

	public ulong searchId;
	public Net.FriendData searchFriend;
	public bool isAllCache;

	public int unitCount;

	private UInt64 _helperCharaNo;

	public SelectGashaData selectGashaData;

	public EventDemoInfo eventDemoInfo;

	Skill _DummySkill;

	[UnityEngine.HideInInspector]
	public Dictionary<uint, PassiveSkill> passiveSkills;

	[UnityEngine.HideInInspector]
	public Dictionary<uint, PassiveSkill> buddySkills;

	[UnityEngine.HideInInspector]
	public Dictionary<uint, PassiveSkill> fieldSkills;

	[UnityEngine.HideInInspector]
	public Dictionary<uint, AbilitySkill> abilitySkills;

	static SpriteFileList ssUnitSpriteList = null;
	static SpriteFileList ssUnitMotionList = null;
	static SpriteFileList ssUnitTextureList = null;
	static SpriteFileList ssEffectList = null;
	static SpriteFileList ssCutInTextureList = null;
	static SpriteFileList ssBgSpriteList = null;
	static SpriteFileList ssGimmickSpriteList = null;

	[NonSerialized]
	Unit _DummyUnit;

	[UnityEngine.HideInInspector]
	public List<RankTableData> rankTable;

	private MixResultData _mixResultData;
	private int _achieveCategory;
	private int _achieveSelect;

	//----共通/親子情報----------
	public System.Collections.Generic.List<Net.BoxData> getPresentList = new System.Collections.Generic.List<Net.BoxData>();
	/// <summary>
	/// A value of -1 means no help or description entry is selected.
	/// </summary>
	public int selectHelpMainIndex = -1;
	/// <summary>
	/// A value of -1 means no help sub entry is selected.
	/// </summary>
	public int selectHelpSubIndex = -1;
	/// <summary>
	/// A value of -1 means no description entry is selected.
	/// </summary>
	public int selectDescriptionIndex = -1;

	public TransitParamHelp _transitParamHelp = new TransitParamHelp();

	public TransitParam transitParam = new TransitParam();

	//-------------切り替え用処理-------------
	private LoadGameDataPhase loadGameDataPhase = LoadGameDataPhase.Start;

	private const int dropCompTrialState = 47;

	public bool isDisableTelop;

	//初心者アチーブメントに関するパラメータ
	public bool isDisableBeginnerAchievement;

	public AchievementPopupState beginnerPopupState;
	public uint beginnerPopupId = 0;

	//---------3dResourcesから参照--------
	[System.NonSerialized] public int[] totalExps = new int[0];

	/// <summary>
	/// Keyed by uint. The same unit may also appear in gameUnits or teamUnits, so clearing one of
	/// these dictionaries does not clear the others.
	/// </summary>
	[UnityEngine.HideInInspector] public Dictionary<uint, Unit> units = new Dictionary<uint, Unit>();		//プレイヤーの全ユニット
	[UnityEngine.HideInInspector] public Dictionary<uint, Unit> gameUnits = new Dictionary<uint, Unit>();	//クエスト用ユニット
	[UnityEngine.HideInInspector] public Dictionary<uint, Unit> teamUnits = new Dictionary<uint, Unit>();	//編成中ユニット
	public Dictionary<uint, Unit> albumUnits = new Dictionary<uint, Unit>();									//アルバム画面リストアップユニット
	[UnityEngine.HideInInspector] public List<UInt32> abilityUpUnits = new List<uint>();					//アビリティアップ判定ユニットリスト
	[UnityEngine.HideInInspector] public List<UnitLeagueData> unitLeagueDataList = new List<UnitLeagueData>();	//リーグ用ユニットデータリスト
	[UnityEngine.HideInInspector] public List<AssistantCharacter> assistantCharacters = new List<AssistantCharacter>();	//お助けキャラリスト

	List<TransitModeParamData> transitModeDataList = new List<TransitModeParamData>();

	List<SRoadMapClearReward> sroadMapClearRewardDataList = new List<SRoadMapClearReward>();
	[UnityEngine.HideInInspector] public Dictionary<int, BossList> bosses = new Dictionary<int, BossList>();
	[UnityEngine.HideInInspector] public Dictionary<UInt32, Skill> skills = new Dictionary<uint, Skill>();
	[UnityEngine.HideInInspector] public List<UInt32> skillIds = new List<uint>();
	List<UnitTypeData> unitTypeDataList = new List<UnitTypeData>();

	public Dictionary<uint, Texture2D> banners = new Dictionary<uint, Texture2D>();
	public Dictionary<uint, Texture2D> homeBgs = new Dictionary<uint, Texture2D>();
	//イベントミッション バナー用テクスチャ辞書
	public Dictionary<string, Texture2D> eventMissionBanners		= new Dictionary<string, Texture2D>();
	//修練場 バナー用テクスチャ辞書
	public Dictionary<string, Texture2D> towerMissionBanners		= new Dictionary<string, Texture2D>();
	//リーグ用バナー用テクスチャ辞書
	public Dictionary<string, Texture2D> leagueBanners		= new Dictionary<string, Texture2D>();

	private List<Net.DescriptionData> descriptionDataList = new List<Net.DescriptionData>();
	private List<Net.DescriptionOpenData> descriptionOpenDataList = new List<Net.DescriptionOpenData>();
	private List<Net.NewsData> newsDataList = new List<Net.NewsData>();

	//残り時間表示用の文字列
	string restDayText = string.Empty;
	string restHourText = string.Empty;
	string restMiniteText = string.Empty;
	string restScondText = string.Empty;

	string restGrayoutDayText = string.Empty;
	string restGrayoutHourText = string.Empty;
	string restGrayoutMiniteText = string.Empty;
	string restGrayoutScondText = string.Empty;

	//--------INサーバから持ってきたasset側情報-------

	//アチーブメント情報配列
	public List<ShinobiAchievementsData> achievementsDataList = new List<ShinobiAchievementsData>();
	public List<AchievementsCategoryRankData> achievementsCategoryDataList = new List<AchievementsCategoryRankData>();

	public Dictionary<uint, MissionCampaignData> missionCampaignListData = new Dictionary<uint, MissionCampaignData>();
	public Dictionary<uint, MissionCampaignData> missionSubCategoryCampaignListData = new Dictionary<uint, MissionCampaignData>();
	public Dictionary<uint, GrowthCampaignData> growthCampaignListData = new Dictionary<uint, GrowthCampaignData>();
	public Dictionary<uint, PvPCampaignData> pvpCampaignListData = new Dictionary<uint, PvPCampaignData>();
	public Dictionary<uint, RtPvPCampaignData> rtpvpCampaignListData = new Dictionary<uint, RtPvPCampaignData>();

	/// <summary>
	/// The campaign multiplier starts at 1.0 so that values stay unchanged until a campaign sets a
	/// different rate.
	/// </summary>
	private float campaignFPValue = 1.0f;

	//育成用に使用（強化・進化・合成）
	private List<SelectUICharaData> _selectMixMaterialCharaList = new List<SelectUICharaData>();

	public GameConfig.BattleMode paramMode = GameConfig.BattleMode.Normal;
	public System.Collections.Generic.List<UnitIconBase> _unitIconBases = new System.Collections.Generic.List<UnitIconBase>();

	public bool _isMemberChangeConnectSkillAnimFlag = true;

	public System.Collections.Generic.List<SelectUICharaData> selectCharaList = new System.Collections.Generic.List<SelectUICharaData>();

	public UnitListCategory unitListCategory = UnitListCategory.Chara;

	public ulong selectBaseCharaNo;

	private Net.CharaData _longPressCharaDataDetail;
	private bool selectCharaExpress = false;
	//ユニット詳細画面のユニットデータ
	public Net.CharaData _selectCharaData;
	private UnityEngine.Texture2D _selectCharaTexture;

	public uint selectDetailCharaId;
	public UInt64 selectDetailCharaNo;

	private Net.CharaData _beforeAwakeCharaData;

	private System.Action _charaDetailNextCallback;

	private System.Action _charaDetailNextUnderCallback;

	public TransitMode skillViewerMode;
	public Unit skillViewerUnitData;
	public bool isViewSSkillAfterEvo;

	private Dictionary<string, Net.CharaTeamMissionData> charaTeamMissionTemp;
	private Dictionary<string, Net.CharaTeamPvPData> charaTeamPvPTemp;
	private List<TowerTeamData> charaTeamTowerTemp;
	private Dictionary<string, Net.CharaTeamLeagueData> charaTeamLeagueTemp;

	private int _gashaTartgetId;

	private List<ConnectSkill> connectSkillDataList = new List<ConnectSkill>();

	/// <summary>
	/// Indexed by state type value. Empty entries mark types with no range label, and index 8
	/// reuses the label at index 4. The array length must stay above the highest index that is
	/// looked up.
	/// </summary>
	public readonly string[] stateTypeRangeLanguegeIds = { string.Empty, "system_828", "system_829", "system_830", "system_831", string.Empty, string.Empty, string.Empty, "system_831" };
	/// <summary>
	/// Indexed by attribute value. Index 0 has no label, and indexes 1 to 5 each map to a language
	/// id.
	/// </summary>
	public readonly string[] stateTypeAttributeLanguageId = { string.Empty, "system_823", "system_824", "system_825", "system_826", "system_827" };

	private static readonly List<string> bootStringTextureParams;
	private static readonly List<string> downloadStringTextureParams;
	private List<string> bootLanguageStrings = new List<string>();
	private List<string> downloadLanguageStrings = new List<string>();

	public LeagueResultData leagueResultData = null;

	public Net.FriendData resultOpponentFriendData;

	private bool _isMatched = false;
	[UnityEngine.HideInInspector]
	public bool demoted_flag = false;	// リーグにて降格したかどうか判定用

	LeagueParamData _leagueParamData;
	public uint selectedLeagueStageId;
	public uint selectedSeasonId = 0;

	public LeagueTeam myLeagueTeam = null;
	public LeagueTeam otherLeagueTeam = null;

	public uint selectedTitleRankingLeagueId;
	public uint selectedTitleRankingTitleId = 0;
	public LeagueRankingPlateType selectedRankingPlateType;
	public LeagueRankingRecordType selectedRankingRecordType;
	/// <summary>
	/// Upper limit on the number of characters in a room id.
	/// </summary>
	public const int ROOM_ID_LENGTH_MAX = 7;

	public LeagueLockState leagueLockState;
	/// <summary>
	/// A nullable value; when it is null, no debug override of the league lock state has been set.
	/// </summary>
	public LeagueLockState? leagueLockStateDebug = null;

	public bool isFriendBattle = false;		// 通常のリーグ戦ではない用フラグ

	bool _isLeagueMatchingMask = false;
	Net.MailData _selectMailData;

	public LeagueBattleReport leagueBattleReport = new LeagueBattleReport();

	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPOpenData> m_rtpvp_open = new Dictionary<string, Net.RtPvPOpenData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPData> u_rtpvp = new Dictionary<string, Net.RtPvPData>();
	[UnityEngine.HideInInspector] public Net.RtPvPPracticeData u_rtpvpPractice = new Net.RtPvPPracticeData();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPLogCurrentData> logListCurrent = new Dictionary<string, Net.RtPvPLogCurrentData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPLogCurrentData> logListFriendBattle = new Dictionary<string, Net.RtPvPLogCurrentData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPLogPastData> logListPast = new Dictionary<string, Net.RtPvPLogPastData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPRankingData> rRankingTotalList = new Dictionary<string, Net.RtPvPRankingData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPRankingData> rRankingAroundList = new Dictionary<string, Net.RtPvPRankingData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPRankingData> rRankingFriendList = new Dictionary<string, Net.RtPvPRankingData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPRankingData> tRankingTotalList = new Dictionary<string, Net.RtPvPRankingData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPRankingData> tRankingAroundList = new Dictionary<string, Net.RtPvPRankingData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPOpenData> rRankigLogList = new Dictionary<string, Net.RtPvPOpenData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPRankingData> rRankigLog = new Dictionary<string, Net.RtPvPRankingData>();
	[UnityEngine.HideInInspector] public Net.WinResultInfoData win_result_info = new Net.WinResultInfoData();
	[UnityEngine.HideInInspector] public Net.DrawResultInfoData draw_result_info = new Net.DrawResultInfoData();
	[UnityEngine.HideInInspector] public Net.LoseResultInfoData lose_result_info = new Net.LoseResultInfoData();

	[UnityEngine.HideInInspector] public List<LeagueSeasonData> leagueSeasonDatas = new List<LeagueSeasonData>();
	[UnityEngine.HideInInspector] public List<LeagueLeagueData> leagueLeagueDatas = new List<LeagueLeagueData>();
	[UnityEngine.HideInInspector] public List<LeagueTitleData> leagueTitleDatas = new List<LeagueTitleData>();
	[UnityEngine.HideInInspector] public LeagueCPUAsset.LeagueCPUList leagueCPUDataList = new LeagueCPUAsset.LeagueCPUList();
	[UnityEngine.HideInInspector] public Dictionary<uint, List<LeagueTitleRewardData>> leagueTitleRewardDatas = new Dictionary<uint, List<LeagueTitleRewardData>>();
	[UnityEngine.HideInInspector] public Dictionary<uint, List<LeagueRankingData>> leagueRankingDatas = new Dictionary<uint, List<LeagueRankingData>>();
	[UnityEngine.HideInInspector] public List<LeagueRecordMatchingInfo> leagueRecordMatchingInfos = new List<LeagueRecordMatchingInfo>();
	[UnityEngine.HideInInspector] public List<LeagueFriendBattleRecordMatchingInfo> leagueFriendBattleRecordMatchingInfos = new List<LeagueFriendBattleRecordMatchingInfo>();
	[UnityEngine.HideInInspector] public List<LeagueRecordSeasonInfo> leagueRecordSeasonInfos = new List<LeagueRecordSeasonInfo>();
	[UnityEngine.HideInInspector] public List<LeagueRankingWorldRecordInfo> leagueRankingWorldRecordInfos = new List<LeagueRankingWorldRecordInfo>();
	[UnityEngine.HideInInspector] public List<LeagueResultBonusData> leagueResultBonusDatas = new List<LeagueResultBonusData>();
	[UnityEngine.HideInInspector] public Dictionary<uint, List<uint>> leagueLeagueTitles = new Dictionary<uint, List<uint>>();
	[UnityEngine.HideInInspector] public Dictionary<uint, uint> leagueTitleLeagues = new Dictionary<uint, uint>();

	public string lastFriendBattleRoomName = string.Empty;
	public string friendBattleInputId = string.Empty;
	public string friendBattleDisplayRoomId = string.Empty;
	public string rankingWorldRecordTitle = string.Empty;

	public GameConfig.BattleMode battleMode = GameConfig.BattleMode.Normal;

	public Dictionary<uint, ExternalData.MissionClearData> playerMissions = new Dictionary<uint, ExternalData.MissionClearData>();

	public MissionResultData missionResultData = null;

	public SubMissionAchievementInfo subMissionAchievementInfo = null;

	public SRoadResultData sroadResultData;
	public uint[] interruptedEnemySets;

	//各クエストの進行状況
	public Dictionary<int, bool> progressStoryStages = new Dictionary<int, bool>();
	public Dictionary<int, Dictionary<int, bool>> progressStoryMissions = new Dictionary<int, Dictionary<int, bool>>();
	public Dictionary<int, bool> progressHardStages = new Dictionary<int, bool>();
	public Dictionary<int, Dictionary<int, bool>> progressHardMissions = new Dictionary<int, Dictionary<int, bool>>();
	public Dictionary<int, bool> progressEventStages = new Dictionary<int, bool>();
	public Dictionary<int, Dictionary<int, bool>> progressEventMissions = new Dictionary<int, Dictionary<int, bool>>();
	public Dictionary<int, bool> progressTrialStages = new Dictionary<int, bool>();
	public Dictionary<int, Dictionary<int, bool>> progressTrialMissions = new Dictionary<int, Dictionary<int, bool>>();
	public Dictionary<int, bool> progressSRoadStages = new Dictionary<int, bool>();
	public Dictionary<int, Dictionary<int, bool>> progressSRoadMissions = new Dictionary<int, Dictionary<int, bool>>();

	public Dictionary<uint, DroppedCompleteData> currentDroppedCompleteDatas = new Dictionary<uint, DroppedCompleteData>();
	public List<DropCompleteEventData> currentDropLuckRewards = new List<DropCompleteEventData>();
	public List<DropCompleteEventData> currentDropCompleteRewards = new List<DropCompleteEventData>();

	private static TimeSpan resetTimeSpan;

	[NonSerialized]
	public UnityEngine.AssetBundle missionAssetBundle = null;

	[UnityEngine.HideInInspector]
	public int newDungeonListUpdateTime = 0;

	public StageInfo stageInfo = new StageInfo( );

	public Dictionary<uint, MissionInfo> missionInfoList = new Dictionary<uint, MissionInfo>();

	// ミッションチェック判定用リスト
	public MissionStoryData missionStoryData = new MissionStoryData();

	//ドロップ情報の保存用
	public List<ExternalData.DropResultData> dropResultDataList = new List<ExternalData.DropResultData>();

	private List<MultiStampData> _multiStampDataList = new List<MultiStampData>();
	private List<GimmickData> _gimmickDataList = new List<GimmickData>();

	public List<DescriptionDisplayData> descriptionDisplayDataList = new List<DescriptionDisplayData>();

	public UnitDropMissionData unitDropMissionData = new UnitDropMissionData();
	public Dictionary< uint, CombinedOnDemandMissionData > onDemandMissionDataList = new Dictionary< uint, CombinedOnDemandMissionData >();

	// アセットバンドルのダウンロード情報

	public int main_revision = 0;

	public int assetbundle_revision = 0;

	/// <summary>ランダムゲットしたマップギミック取得</summary>
	public Dictionary<uint, List<int>> mapGimmickListData = new Dictionary<uint, List<int>>();

	public RewardJewelDataList rewardJewelDataList = new RewardJewelDataList();

	[UnityEngine.HideInInspector]
	public TransitMode reloadTransitNextPage = TransitMode.Friend_Top;
	[UnityEngine.HideInInspector]
	public TransitMode reloadLocationTransitNextPage = TransitMode.Location_Top;

	//マルチ部屋作成後に必要な情報を格納しておく
	public Net.MultiPlayerListData multi_player_list = new Net.MultiPlayerListData();

	//メール本文格納用
	public string mailText = string.Empty;

	public int tutorialIndex;

	//付与フレンドポイント　常に最大値
	public const uint FriendPointMaxCap	= 20000;
	//ガシャチケ所持上限
	public const uint GashaTicektMaxCap = 999;

	//送られたboxから1つ分の格納用データ
	public Net.BoxData getPresentBoxData;
	//送られたboxから全てのアイテム格納用データ
	public GetAllPresentBoxData allPresentBoxListData;

	private List<TutorialData> currentTutorialList = new List<TutorialData>();

	/// <summary>
	/// Days per month, indexed 1 to 12 with index 0 unused. February is given 29 days so that a
	/// leap-year date still fits.
	/// </summary>
	private readonly int[] lastDays = {0,31,29,31,30,31,30,31,31,30,31,30,31};

	//ﾌﾟﾚｲﾔｰ情報ページ用
	private const int alert_g_ticket_expire_h = 0;
	private const int alert_g_ticket_expire_m = 0;
	private DateTime alert_g_ticket_date;
	public bool isOneTimeGasha;

	public PvPResultData pvpResultData;

	// PLAYER RANKINGS
	[NonSerialized]
	public int currentRankingArenaId;

	private int _damageTo, _damageFrom;

	//ガシャ画面演出用追加
	private Dictionary< String, Net.EventInfoData > gacha_addtion_event_info = new Dictionary<string, Net.EventInfoData >();

	const int alertExpire_h = 0;
	const int alertExpire_m = 0;

	public Dictionary<uint, ArenaList> PvPListDatas = new Dictionary<uint, ArenaList>();
	public Dictionary<uint, Dictionary<int, int>> PvPPointDatas = new Dictionary<uint, Dictionary<int, int>>();
	public System.Collections.Generic.Dictionary<uint, System.Collections.Generic.Dictionary<int, ArenaFloorReward>> PvPFloorRewards = new System.Collections.Generic.Dictionary<uint, System.Collections.Generic.Dictionary<int, ArenaFloorReward>>();
	public System.Collections.Generic.Dictionary<uint, System.Collections.Generic.Dictionary<int, ArenaRankingReward>> PvPRankingRewards = new System.Collections.Generic.Dictionary<uint, System.Collections.Generic.Dictionary<int, ArenaRankingReward>>();
	public Dictionary<uint, Dictionary<int, RankingTableData>> PvPRankingTable = new Dictionary<uint, Dictionary<int, RankingTableData>>();

	//-------GetAllPannel-関連------------

	public static readonly Dictionary<InfiniteScrollItemBase.SortOrder, String> sortOrderStrings;

	public static readonly Dictionary<InfiniteScrollItemBase.SortType, String> sortTypeStrings;

	#region Sortフィルター(並び替えウィンドウのボタンのリスト)
	//並び替えの順でボタンの配置が設定されます
	public static readonly List<InfiniteScrollItemBase.SortType> sortButtonOrderOfMissionUnit;
	public static readonly List<InfiniteScrollItemBase.SortType> sortButtonOrderOfLeagueUnit;
	public static readonly List<InfiniteScrollItemBase.SortType> sortButtonOrderOfFriend;

	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtCharaList;
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtMaterial;
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtMission;
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtLeague;
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtAlbum;
	#endregion フィルター(並び替えウィンドウのボタンのリスト)
	//---------------------

	public InfiniteScrollItemBase.SFState sortFilterState = new InfiniteScrollItemBase.SFState();

	public static readonly List<GameConfig.UNIT_ATTRIBUTE> filterAttributeButtonTypes;

	/// <summary>フィルターのレアリティチェック</summary>
	public static readonly List<RareButtonInfo> filterRareButtonInfos;

	/// <summary>現在使用中のユニットリスト</summary>
	private List<UInt64> currentUseUnits = new List<UInt64>();

	/// <summary>選択階層</summary>
	public uint selectedTowerStageId;

	public TowerResultType towerResultType;

	/// <summary>現在の修練場編成組番号</summary>
	public uint currentTowerTeamNo = 1;

	private TowerReturnTransitMode _towerReturnTransitMode;

	public bool isDefeatTowerTeam;

	/// <summary>
	/// Full teardown used on logout. It runs the same three clears as a restart, then also clears
	/// campaign data, resource data and the cached sprite lists, and finally resets the
	/// remaining-time strings.
	/// </summary>
	public void DestroyExternalDataInfo()
	{
		ClearExternalData();
		ClearPlayerExternalData();
		ClearMissionExternalData();
		ClearCampaignExternalData();
		// Resource data is only released here, not in RestartExternalDataInfo, so a restart keeps
		// whatever rm holds.
		rm.DestroyResourceDataInfo();
		// The sprite file lists are static, so they outlive this instance; without this call they
		// would keep their contents into the next session.
		spriteListCacheClear();

		// The remaining-time labels are not reset by any of the clear calls above. They go back to
		// empty here so no text from the old session is shown.
		restDayText = string.Empty;
		restHourText = string.Empty;
		restMiniteText = string.Empty;
		restScondText = string.Empty;
		restGrayoutDayText = string.Empty;
		restGrayoutHourText = string.Empty;
		restGrayoutMiniteText = string.Empty;
		restGrayoutScondText = string.Empty;
	}

	/// <summary>
	/// Lighter reset than DestroyExternalDataInfo. Campaign data, resources, sprite lists and the
	/// remaining-time strings are all left in place.
	/// </summary>
	public void RestartExternalDataInfo()
	{
		ClearExternalData();
		ClearPlayerExternalData();
		ClearMissionExternalData();
	}

	/// <summary>
	/// Counts occurrences by deleting every c and comparing lengths, so "{a}{b}" with '{' gives 6 -
	/// 4 = 2. Throws if s is null; an empty string gives 0.
	/// </summary>
	public static int CountChar(string s, char c)
	{
		return s.Length - s.Replace(c.ToString(), string.Empty).Length;
	}

	/// <summary>
	/// Returns the number of brace pairs the text can hold, taken as the smaller of the '{' and '}'
	/// counts. For "{0} and {1" this is min(2, 1) = 1. Only counts are compared, so "}{" also
	/// reports 1 even though the braces are not in matching order.
	/// </summary>
	public int GetReplaceTagCount(string _text)
	{
		int openCount = CountChar(_text, '{');
		int closeCount = CountChar(_text, '}');
		// Taking the minimum keeps a stray unmatched brace from raising the count above the pairs
		// that could actually be filled.
		return openCount > closeCount ? closeCount : openCount;
	}
}
