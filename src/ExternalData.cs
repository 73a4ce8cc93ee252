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

	#region 各マネージャーへの近道

	public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
	public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	public AssetBundleResource.ABRManager abrm { get { return SingleObject<AssetBundleResource.ABRManager>.instance; } }

	#endregion

	#region 設定・言語

	/// <summary>効果音の音量(オプション設定)。設定がまだ無ければ 1</summary>
	public float getSEVolume { get { return (userInfo != null) ? userInfo.se : 1.0f; } }

	/// <summary>BGM の音量(オプション設定)。設定がまだ無ければ 1</summary>
	public float getBgmVolume { get { return (userInfo != null) ? userInfo.bgm : 1.0f; } }

	/// <summary>
	/// 言語 ID から表示文字列を引く。読み込まれていない ID はそのまま返すので、書式文字列を直に渡してもよい
	/// </summary>
	public string GetLanguageData(string _languageId)
	{
		string text = null;
		if (!string.IsNullOrEmpty(_languageId) && rm.getLanguageString != null && rm.getLanguageString.TryGetValue(_languageId, out text))
		{
			return text;
		}
		return _languageId;
	}

	#endregion

	#region プレイヤー情報

	public ulong getPlayerId { get { return (userInfo != null) ? userInfo.playerId : 0; } }

	public string getPlayerName { get { return (userInfo != null && userInfo.playerData != null) ? userInfo.playerData.player_name : string.Empty; } }

	private Net.PlayerStatusData playerStatus { get { return (userInfo != null && userInfo.playerData != null) ? userInfo.playerData.u_status : null; } }

	public uint getPlayerRank { get { return (playerStatus != null) ? playerStatus.player_rank : 1; } }
	public uint getPlayerJewel { get { return (playerStatus != null) ? playerStatus.jewel : 0; } }
	public uint getPlayerCoin { get { return (playerStatus != null) ? playerStatus.coin : 0; } }
	public uint getFriendPoint { get { return (playerStatus != null) ? playerStatus.friend_point : 0; } }

	/// <summary>
	/// 消費に使うポイントの所持数。限定石は ID ごとの所持数
	/// </summary>
	public uint getPlayerConsumePointMaxCap(GameConfig.PresentItemType _type, uint _limitedId = 0)
	{
		Net.PlayerStatusData status = playerStatus;
		if (status == null) { return 0; }
		switch (_type)
		{
			case GameConfig.PresentItemType.Jewel:			return status.jewel;
			case GameConfig.PresentItemType.Gem:			return status.jewel_normal;
			case GameConfig.PresentItemType.Gem_Rare:		return status.jewel_rare;
			case GameConfig.PresentItemType.Gem_Special:	return status.jewel_special;
			case GameConfig.PresentItemType.Coin:			return status.coin;
			case GameConfig.PresentItemType.FriendPoint:	return status.friend_point;
			case GameConfig.PresentItemType.Gem_Limited:
			{
				Net.JewelLimitedData limited;
				if (userInfo.playerData.u_jewel_limited != null && userInfo.playerData.u_jewel_limited.TryGetValue(_limitedId.ToString(), out limited))
				{
					return limited.num;
				}
				return 0;
			}
		}
		return 0;
	}

	/// <summary>所持キャラ(キーはキャラ番号)</summary>
	public Dictionary<string, Net.CharaData> userCharas
	{
		get
		{
			if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara == null)
			{
				return new Dictionary<string, Net.CharaData>();
			}
			return userInfo.playerData.u_chara;
		}
	}

	public Net.CharaData GetPlayerCharaData(ulong _chara_no)
	{
		Net.CharaData charaData;
		if (userCharas.TryGetValue(_chara_no.ToString(), out charaData))
		{
			return charaData;
		}
		return null;
	}

	/// <summary>素材キャラの進化先(無ければ元の ID)</summary>
	public uint GetMaterialNextCharaId(uint _chara_id)
	{
		Unit unit = GetUnit(_chara_id);
		return (unit.nextId > 0) ? unit.nextId : _chara_id;
	}

	/// <summary>データが無いユニットの代わり</summary>
	public Unit DummyUnit
	{
		get
		{
			if (_DummyUnit == null) { _DummyUnit = new Unit(); }
			return _DummyUnit;
		}
	}

	public List<UnitTypeData> getUnitTypeList { get { return unitTypeDataList; } }

	/// <summary>復帰ユーザーかどうか(サーバーの復帰フラグ)</summary>
	public bool isComebackUser { get { return userInfo != null && userInfo.playerData != null && userInfo.playerData.comeback_flag != 0; } }

	#endregion

	#region チュートリアル

	/// <summary>この進行度に達するとチュートリアルは終わり</summary>
	public const int TutorialEndProgress = 7;

	public int getPlayerTutorialProgress { get { return (userInfo != null && userInfo.playerData != null) ? userInfo.playerData.tutorial_id : 0; } }
	public int getPlayerNextTutorialProgress { get { return getPlayerTutorialProgress + 1; } }

	public void SetPlayerTutorialProgress(int _progress)
	{
		if (userInfo == null || userInfo.playerData == null) { return; }
		userInfo.playerData.tutorial_id = _progress;
		userInfo.Save();
	}

	/// <summary>チュートリアルを終えていない</summary>
	public bool isTutorialOpen { get { return getPlayerTutorialProgress < TutorialEndProgress; } }

	/// <summary>チュートリアルを遊んでいる最中</summary>
	public bool isNowTutorialPlay { get { return SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.isTutorialPlay; } }

	/// <summary>初心者アチーブメントが始まっている</summary>
	public bool IsBeginnerAchievement { get { return userInfo != null && userInfo.isBeginnerAchievement; } }

	public List<TutorialData> getCurrentTutorialList { get { return currentTutorialList; } }

	/// <summary>
	/// 読み込んだチュートリアルデータのうち、今の進行度のものを並べ直す
	/// </summary>
	public void LoadCurrentTutorialList()
	{
		int progress = getPlayerTutorialProgress;
		currentTutorialList = (rm.tutorialDataList == null) ? new List<TutorialData>() : rm.tutorialDataList.FindAll(data => data.progress == progress);
		tutorialIndex = 0;
	}

	#endregion

	#region 画面間フラグ

	public bool isMatched { get { return _isMatched; } set { _isMatched = value; } }
	public bool isLeagueMatchingMask { get { return _isLeagueMatchingMask; } set { _isLeagueMatchingMask = value; } }
	public void ResetLeagueMatchingMask() { _isLeagueMatchingMask = false; }

	/// <summary>編成を変えた(サーバーへ送る必要がある)</summary>
	public bool isMemberChange;

	public bool isMemberChangeConnectSkillAnimFlag { get { return _isMemberChangeConnectSkillAnimFlag; } set { _isMemberChangeConnectSkillAnimFlag = value; } }

	public int stageId { get { return (userInfo != null) ? userInfo.stageId : 0; } }

	#endregion

	#region ユニット選択

	public void AddSelectCharaData(uint _chara_id, uint _chara_type, ulong _chara_no, int _location_id)
	{
		selectCharaList.Add(new SelectUICharaData(_chara_id, _chara_type, 1, _chara_no, _location_id));
	}

	public void ClearAllSelectCharaData()
	{
		selectCharaList.Clear();
	}

	/// <summary>
	/// コストが上限を超えているミッション用編成の番号(1 から)。超えていなければ 0
	/// </summary>
	public int GetTeamCostOverDeckIndex()
	{
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara_team_mission == null) { return 0; }
		int maxCost = userInfo.GetDeckCost();
		foreach (KeyValuePair<string, Net.CharaTeamMissionData> pair in userInfo.playerData.u_chara_team_mission)
		{
			Net.CharaTeamMissionData team = pair.Value;
			int cost = 0;
			foreach (ulong charaNo in new ulong[] { team.member1_chara_no, team.member2_chara_no, team.member3_chara_no, team.member4_chara_no, team.member5_chara_no })
			{
				Net.CharaData charaData = GetPlayerCharaData(charaNo);
				if (charaData != null) { cost += GetUnit(charaData.chara_id).cost; }
			}
			if (cost > maxCost)
			{
				int teamNo;
				return int.TryParse(pair.Key, out teamNo) ? teamNo : 0;
			}
		}
		return 0;
	}

	#endregion

	#region ステージ・ミッション

	/// <summary>ステージ ID からステージデータを探す(カテゴリを問わない)</summary>
	public StageData GetStageData(int _stageId)
	{
		foreach (StageInfo.Stage stage in stageInfo.stages)
		{
			StageData data = stage.stageList.Find(p => p.id == _stageId);
			if (data != null) { return data; }
		}
		return null;
	}

	public StageData GetStageData(GameConfig.StageCategory _category, int _stageId)
	{
		foreach (StageInfo.Stage stage in stageInfo.stages)
		{
			StageData data = stage.stageList.Find(p => p.id == _stageId && p.category == _category);
			if (data != null) { return data; }
		}
		return null;
	}

	/// <summary>リーグ戦のステージ</summary>
	public StageData GetLeagueStageData(uint _stageId)
	{
		return GetStageData((int)_stageId);
	}

	public MissionInfo GetMissionInfo(uint _missionId)
	{
		MissionInfo info;
		return missionInfoList.TryGetValue(_missionId, out info) ? info : null;
	}

	/// <summary>配信情報 ID から配信情報を探す</summary>
	public Net.StageOpenData GetOpenStageIdData(uint _stageOpenId)
	{
		if (nm.startUpData == null || nm.startUpData.m_mission_stage_open == null) { return null; }
		foreach (Net.StageOpenData data in nm.startUpData.m_mission_stage_open.Values)
		{
			if (data.mission_stage_open_id == _stageOpenId) { return data; }
		}
		return null;
	}

	/// <summary>
	/// ステージの配信情報のうち、今開いているもの、無ければ次に開くものを返す
	/// </summary>
	public Net.StageOpenData GetOpenDataStageNearest(uint _stageId)
	{
		if (nm.startUpData == null || nm.startUpData.m_mission_stage_open == null) { return null; }
		DateTime now = TimeUtility.GetNow();
		Net.StageOpenData nearest = null;
		foreach (Net.StageOpenData data in nm.startUpData.m_mission_stage_open.Values)
		{
			if (data.mission_stage_id != _stageId || data.ed_date < now) { continue; }
			if (IsOpenStageConditions(data)) { return data; }
			if (nearest == null || GetAgainDate(data, now) < GetAgainDate(nearest, now)) { nearest = data; }
		}
		return nearest;
	}

	/// <summary>リーグ戦ステージの配信情報</summary>
	public Net.StageOpenData GetLeagueStageOpenData(uint _stageId)
	{
		return GetOpenDataStageNearest(_stageId);
	}

	#endregion

	#region リーグ

	public LeagueParamData leagueParamData
	{
		get
		{
			if (_leagueParamData == null) { _leagueParamData = new LeagueParamData(); }
			return _leagueParamData;
		}
		set { _leagueParamData = value; }
	}

	public List<LeagueLeagueData> GetLeagueLeagueDatas() { return leagueLeagueDatas ?? new List<LeagueLeagueData>(); }
	public List<LeagueTitleData> GetLeagueTitleDatas() { return leagueTitleDatas ?? new List<LeagueTitleData>(); }

	public List<LeagueTitleRewardData> GetLeagueTitleRewardDatas(uint _seasonId)
	{
		List<LeagueTitleRewardData> datas;
		return (leagueTitleRewardDatas != null && leagueTitleRewardDatas.TryGetValue(_seasonId, out datas)) ? datas : new List<LeagueTitleRewardData>();
	}

	public List<LeagueRankingData> GetLeagueRankingDatas(uint _seasonId)
	{
		List<LeagueRankingData> datas;
		return (leagueRankingDatas != null && leagueRankingDatas.TryGetValue(_seasonId, out datas)) ? datas : new List<LeagueRankingData>();
	}

	private const string DamageToKey = "LeagueTotalDamageTo";
	private const string DamageFromKey = "LeagueTotalDamageFrom";

	/// <summary>相手に与えたダメージの合計(代入すると足し込む)</summary>
	public int damageTo { get { return _damageTo; } set { _damageTo += value; } }
	/// <summary>相手から受けたダメージの合計(代入すると足し込む)</summary>
	public int damageFrom { get { return _damageFrom; } set { _damageFrom += value; } }

	public void DamageReset()
	{
		_damageTo = 0;
		_damageFrom = 0;
		RecordTotalDamage();
	}

	/// <summary>中断に備えてダメージの合計を残す</summary>
	public void RecordTotalDamage()
	{
		PlayerPrefs.SetInt(DamageToKey, _damageTo);
		PlayerPrefs.SetInt(DamageFromKey, _damageFrom);
	}

	/// <summary>残しておいたダメージの合計を戻す</summary>
	public void ReflectTotalDamage()
	{
		_damageTo = PlayerPrefs.GetInt(DamageToKey, 0);
		_damageFrom = PlayerPrefs.GetInt(DamageFromKey, 0);
	}

	#endregion

	#region 後片付け

	private void ClearPlayerExternalData()
	{
		searchId = 0;
		searchFriend = null;
		selectCharaList.Clear();
		_selectMixMaterialCharaList.Clear();
		_unitIconBases.Clear();
		_selectCharaData = null;
		_beforeAwakeCharaData = null;
		_longPressCharaDataDetail = null;
		charaTeamMissionTemp = null;
		charaTeamPvPTemp = null;
		charaTeamTowerTemp = null;
		charaTeamLeagueTemp = null;
		_isMatched = false;
		_isLeagueMatchingMask = false;
		isMemberChange = false;
		myLeagueTeam = null;
		otherLeagueTeam = null;
		_selectMailData = null;
		u_rtpvp = new Dictionary<string, Net.RtPvPData>();
		u_rtpvpPractice = new Net.RtPvPPracticeData();
		currentTutorialList = new List<TutorialData>();
		tutorialIndex = 0;
	}

	/// <summary>スプライト一覧のキャッシュを捨てる</summary>
	private static void spriteListCacheClear()
	{
		foreach (SpriteFileList list in new SpriteFileList[] { ssUnitSpriteList, ssUnitMotionList, ssUnitTextureList, ssEffectList, ssCutInTextureList, ssBgSpriteList, ssGimmickSpriteList })
		{
			if (list != null) { list.CacheClear(); }
		}
	}

	/// <summary>使った修練場チームを記録する(0 の所が空き)</summary>
	public void UpdateUsedTowerTeam(uint _teamNo)
	{
		List<uint> used = new List<uint>(userInfo.towerUsedTeams);
		used.RemoveAll(no => no == 0);
		if (!used.Contains(_teamNo)) { used.Add(_teamNo); }
		userInfo.towerUsedTeams = used.ToArray();
		userInfo.Save();
	}

	#endregion

	#region マスターデータの参照

	/// <summary>アビリティアイコンの色（習得済み・未習得）</summary>
	public static readonly Color COLOR_ABILITY_LEARN = Color.white;
	public static readonly Color COLOR_ABILITY_NOT_LEARN = new Color(0.4f, 0.4f, 0.4f, 1.0f);

	/// <summary>画面で分けるときの TransitParam.to の値</summary>
	public static class SCREEN_TYPE
	{
		public const uint EXLIMIT3_MATERIAL = (uint)TransitMode.Debug_AddExLimitChara;	// 限界突破素材キャラ追加
	}

	/// <summary>Unit.type3 のうち、ステータスを持たない設置物</summary>
	public static class UNIT_TYPE_3_ID
	{
		public const int barricade = 90;
		public const int gun = 91;
		public const int bow = 92;
		public const int rocket = 93;
		public const int drone = 94;
	}

	public FriendListType friendListType { get { return _friendListType; } set { _friendListType = value; } }
	public ArenaDeckType arenaDeckType { get { return _arenaDeckType; } set { _arenaDeckType = value; } }
	public TabItemTypePvPLocation tabItemTypePvPLocation { get { return _tabItemTypePvPLocation; } set { _tabItemTypePvPLocation = value; } }

	/// <summary>術。無ければ空の術。</summary>
	public Skill GetSkill(uint _skillId)
	{
		Skill skill;
		if (skills != null && skills.TryGetValue(_skillId, out skill)) { return skill; }
		if (_DummySkill == null) { _DummySkill = new Skill(); }
		return _DummySkill;
	}

	public AbilitySkill GetAbilitySkill(uint _abilityId)
	{
		AbilitySkill skill;
		return (abilitySkills != null && abilitySkills.TryGetValue(_abilityId, out skill)) ? skill : null;
	}

	public PassiveSkill GetBuddySkill(uint _skillId)
	{
		PassiveSkill skill;
		return (buddySkills != null && buddySkills.TryGetValue(_skillId, out skill)) ? skill : null;
	}

	public PassiveSkill GetFieldSkills(uint _skillId)
	{
		PassiveSkill skill;
		return (fieldSkills != null && fieldSkills.TryGetValue(_skillId, out skill)) ? skill : null;
	}

	public ConnectSkill GetConnectSkillData(uint _connectSkillId)
	{
		return connectSkillDataList.Find(data => data.id == (int)_connectSkillId);
	}

	public CircleData GetCircleData(uint _circleId)
	{
		CircleData circle;
		return rm.circleDatas.TryGetValue(_circleId, out circle) ? circle : null;
	}

	public AIPattern.AIPatternList GetAIData(int _aiId)
	{
		AIPattern.AIPatternList data;
		return rm.aiDatas.TryGetValue(_aiId, out data) ? data : null;
	}

	public UnitTypeData GetUnitTypeDataList(uint _typeId)
	{
		return unitTypeDataList.Find(data => data.id == _typeId);
	}

	public TransitModeParamData GetTransitModeDataList(uint _transitMode)
	{
		return transitModeDataList.Find(data => data.transitMode == _transitMode);
	}

	/// <summary>術の説明文</summary>
	public string GetSkillInfoText(Skill _skill)
	{
		return (_skill != null) ? _skill.explanation : string.Empty;
	}

	public string GetSkillInfoText(uint _skillId)
	{
		return GetSkillInfoText(GetSkill(_skillId));
	}

	/// <summary>パッシブスキルの説明文（翻訳があればそちら）</summary>
	string GetPassiveSkillInfoText(PassiveSkill _skill)
	{
		if (_skill == null) { return string.Empty; }
		return string.IsNullOrEmpty(_skill.explanationLangId) ? _skill.explanation : GetLanguageData(_skill.explanationLangId);
	}

	public string GetBuddySkillInfoText(uint _skillId)
	{
		return GetPassiveSkillInfoText(GetBuddySkill(_skillId));
	}

	public string GetFieldSkillInfoText(uint _skillId)
	{
		return GetPassiveSkillInfoText(GetFieldSkills(_skillId));
	}

	/// <summary>アビリティの名前</summary>
	public string GetAbilitySkillInfoText(AbilitySkill _ability)
	{
		return (_ability != null) ? GetLanguageData(_ability.nameLangId) : string.Empty;
	}

	/// <summary>アビリティの種類ごとのアイコン画像名</summary>
	public string GetAbilityIconName(int _iconType)
	{
		return string.Format("icon_ability_{0:D2}", _iconType);
	}

	public string GetFavoriteIconName(bool _isFavorite)
	{
		return _isFavorite ? "icon_favorite_on" : "icon_favorite_off";
	}

	/// <summary>
	/// 効果スクリプトの値を順に並べる（説明文の {0}, {1}… に入れる）。
	/// 例 "Heal(300)&amp;AtkUp(2,3)" は { "300", "2", "3" }。
	/// </summary>
	public string[] GetScriptParams(string _script)
	{
		List<string> ret = new List<string>();
		if (string.IsNullOrEmpty(_script)) { return ret.ToArray(); }
		foreach (string command in _script.Split('&'))
		{
			int open = command.IndexOf('(');
			if (open < 0) { continue; }
			int close = command.LastIndexOf(')');
			if (close < open) { close = command.Length; }
			string args = command.Substring(open + 1, close - open - 1);
			if (args.Trim().Length == 0) { continue; }
			foreach (string value in args.Split(',')) { ret.Add(value.Trim()); }
		}
		return ret.ToArray();
	}

	/// <summary>アビリティ込みのコストを表示する</summary>
	public void SetUnitCost(UILabel _label, Unit _unit, Net.CharaUnitData _charaData)
	{
		if (_label == null) { return; }
		_label.text = _unit.GetCostWithAbility(_charaData).ToString();
	}

	/// <summary>編成できる総コスト</summary>
	public int getMaxTeamCost { get { return (userInfo != null) ? userInfo.GetDeckCost() : 0; } }

	/// <summary>そのキャラ番号のキャラを持っている</summary>
	public bool IsExsistCharaData(ulong _chara_no)
	{
		return userCharas.ContainsKey(_chara_no.ToString());
	}

	/// <summary>ガシャチケットの名前</summary>
	public string GetGashaTicketName(uint _ticketId)
	{
		GashaTicketData ticket = rm.gashaTicketList.Find((int)_ticketId);
		return (ticket != null) ? GetLanguageData(ticket.GetNameLangId()) : string.Empty;
	}

	#endregion

	#region 種別

	public enum FriendListType
	{
		List, Accept, Request, MailBox, FriendSelect, FriendInviteMailList, ChangeFrame,
		ResultFriendRequest, LeagueResultRequest, LeagueTeamDetail, LeagueRecordMatching,
		LeagueFriendBattleMatcing, LeagueFriendBattleResult, LeagueFriendBattleResultFriendRequest,
	}

	public enum PresentIconType { Unit, Item }

	public enum ArenaDeckType { Location, Ohter }

	public enum TabItemTypeLocation { Parameter, FieldSkill }

	public enum TabItemTypePvPLocation { Parameter, FieldSkill }

	/// <summary>リーグ解放の段階(数が大きいほど進んでいる)</summary>
	public enum LeagueLockState { NotAchieved = 0, Locked, Achievement, Unlock, Open }

	public enum LeagueBattleKind { Normal, TutorialBattle, TitlePromotion, LeaguePromotion, FriendBattle }

	public enum LeagueRankingPlateType { League, Title }

	public enum LeagueRankingType { TitleTotal, TitleMy, WorldTotal, WorldMy, WorldFriend, WorldRecordTotal }

	public enum LeagueWorldRankingType { Title, World, Record }

	public enum LeagueRankingRecordType { Off, On }

	public enum MissionPlayMode { None, League, FriendBattle }

	public enum PaymentItemType { GashaAdditionEvent }

	public enum AchievementPopupState { before, opening, opened, closing, closed }

	/// <summary>ランクオーバー実績の判定結果</summary>
	enum SpecialRuleHitIsOverRankType { None, OK, NG, PAS, Error }

	enum LoadGameDataPhase { Start, Master, Player, End }

	/// <summary>リーグ戦に出る 1 チーム</summary>
	public class LeagueTeam
	{
		public ulong playerID;
		public string playerName = string.Empty;
		public uint playerRank;
		public uint titleId;
		public uint titlePoint;
		public uint frameId;
		public int winningStreak;
		public bool isTitlePromotedBattle;
		public uint seasonId;
		public uint totalLevel;
		public Net.CharaData[] teamCharacters = new Net.CharaData[0];
	}

	/// <summary>過去シーズンの戦歴</summary>
	public class LeagueRecordSeasonInfo
	{
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public uint titlePoint;
		public uint rank;
		public uint rankPoint;
		public uint rankFrame;
		public uint winCount;
		public uint loseCount;
		public uint drawCount;
		public DateTime opDate;
		public DateTime edDate;

		public LeagueRecordSeasonInfo(Net.RtPvPLogPastData _data)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			seasonId = _data.rtpvp_id;
			leagueId = ed.GetLeagueId(_data.title_id);
			titleId = _data.title_id;
			titlePoint = _data.title_pt;
			rank = _data.ranking;
			rankPoint = _data.ranking_pt;
			rankFrame = _data.frame_id;
			winCount = _data.win_count;
			loseCount = _data.lose_count;
			drawCount = _data.draw_count;
			opDate = _data.op_date;
			edDate = _data.ed_date;
		}
	}

	/// <summary>シーズンごとの世界ランキング</summary>
	public class LeagueRankingWorldRecordInfo
	{
		public uint seasonId;
		public DateTime opDate;
		public DateTime edDate;
		public int newsId;

		public LeagueRankingWorldRecordInfo(Net.RtPvPOpenData _data)
		{
			seasonId = _data.rtpvp_id;
			opDate = _data.op_date;
			edDate = _data.ed_date;
			newsId = _data.news_id;
		}
	}

	/// <summary>ステージのクリア状況</summary>
	public class MissionClearData
	{
		public uint mission_id;
		public byte clear_flag;
		public List<Net.MissionSubData> mission_sub = new List<Net.MissionSubData>();
	}

	/// <summary>ミッション結果画面の情報</summary>
	public class MissionResultData
	{
		public uint missionId;
		public uint getExp;
		public uint getCoin;
		public uint getFriendPoint;
		public bool isClear;
	}

	/// <summary>サブミッションの条件ごとの達成値</summary>
	public class SubMissionAchievementInfo
	{
		private readonly Dictionary<GameConfig.SubMissionConditionType, int> values = new Dictionary<GameConfig.SubMissionConditionType, int>();
		public List<MissionInfo.SubMission> subMissions = new List<MissionInfo.SubMission>();

		public SubMissionAchievementInfo() { }

		public SubMissionAchievementInfo(List<MissionInfo.SubMission> _subMissions)
		{
			if (_subMissions != null) { subMissions = _subMissions; }
		}

		public int GetAchievementValue(GameConfig.SubMissionConditionType _type)
		{
			int value;
			return values.TryGetValue(_type, out value) ? value : 0;
		}

		public void SetAchievementValue(GameConfig.SubMissionConditionType _type, int _value)
		{
			values[_type] = _value;
		}
	}

	#endregion
}
