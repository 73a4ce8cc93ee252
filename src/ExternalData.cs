/*
 * Singleton client-side store that screens read and write between one another. It holds server
 * player data (userInfo), master data tables, the current selections, snapshots of teams being
 * edited, league and arena state, and cached textures. Most getters read through
 * userInfo.playerData or nm.startUpData. When that data is missing they return zero, an empty
 * collection, null or a shared placeholder object, so callers can use them before loading
 * finishes. Team screens snapshot a team with a CacheCharaTeam…Data call, then compare it with the
 * live teams using the matching ModifiedCharaTeam…Data call. DestroyExternalDataInfo and
 * RestartExternalDataInfo wipe the shared state; Destroy also clears campaign data, resource info
 * and sprite list caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// Backing field of the friendListType property; public too, so it can be set either way.
	/// </summary>
	public FriendListType _friendListType;
	public PresentIconType _presentIconType;
	public ArenaDeckType _arenaDeckType;
	public TabItemTypeLocation _tabItemTypeLocation;
	public TabItemTypePvPLocation _tabItemTypePvPLocation;
	public bool _isFirstOpenWebview;

	// 各Serverから送られるPlayerデータを引き渡す為に用意
	public PlayerParamInfo playerParamInfo;
	/// <summary>
	/// Central source of player data; nearly every getter null-checks it and its playerData before
	/// reading, and the methods that change it call userInfo.Save() themselves.
	/// </summary>
	public UserInfo userInfo;

	/// <summary>
	/// Reset to 0 together with searchFriend by ClearPlayerExternalData.
	/// </summary>
	public ulong searchId;
	public Net.FriendData searchFriend;
	public bool isAllCache;

	public int unitCount;

	private UInt64 _helperCharaNo;

	public SelectGashaData selectGashaData;

	public EventDemoInfo eventDemoInfo;

	/// <summary>
	/// Created on first use by GetSkill and then returned for every unknown skill id, so all misses
	/// share one object.
	/// </summary>
	Skill _DummySkill;

	/// <summary>
	/// No lookup method in this class reads this table, unlike buddySkills and fieldSkills below.
	/// </summary>
	[UnityEngine.HideInInspector]
	public Dictionary<uint, PassiveSkill> passiveSkills;

	/// <summary>
	/// Read by GetBuddySkill; a null table or unknown id gives null rather than a placeholder.
	/// </summary>
	[UnityEngine.HideInInspector]
	public Dictionary<uint, PassiveSkill> buddySkills;

	/// <summary>
	/// Read by GetFieldSkills with the same null-on-miss rule as buddySkills.
	/// </summary>
	[UnityEngine.HideInInspector]
	public Dictionary<uint, PassiveSkill> fieldSkills;

	/// <summary>
	/// Read by GetAbilitySkill; a missing id gives null.
	/// </summary>
	[UnityEngine.HideInInspector]
	public Dictionary<uint, AbilitySkill> abilitySkills;

	/// <summary>
	/// Static, so these lists are shared by every instance; spriteListCacheClear calls CacheClear
	/// only on the ones that are non-null and keeps the list objects.
	/// </summary>
	static SpriteFileList ssUnitSpriteList = null;
	static SpriteFileList ssUnitMotionList = null;
	static SpriteFileList ssUnitTextureList = null;
	static SpriteFileList ssEffectList = null;
	static SpriteFileList ssCutInTextureList = null;
	static SpriteFileList ssBgSpriteList = null;
	static SpriteFileList ssGimmickSpriteList = null;

	/// <summary>
	/// Excluded from serialization and built on first use by the DummyUnit property.
	/// </summary>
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
	/// -1 means no help page is chosen; SetSelectHelpPage overwrites all three indexes at once.
	/// </summary>
	public int selectHelpMainIndex = -1;
	public int selectHelpSubIndex = -1;
	public int selectDescriptionIndex = -1;

	/// <summary>
	/// Replaced by SetSelectHelpPage; a null argument there stores a new default TransitParamHelp,
	/// so this field is not set to null by that path.
	/// </summary>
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

	[UnityEngine.HideInInspector] public Dictionary<uint, Unit> units = new Dictionary<uint, Unit>();		//プレイヤーの全ユニット
	[UnityEngine.HideInInspector] public Dictionary<uint, Unit> gameUnits = new Dictionary<uint, Unit>();	//クエスト用ユニット
	[UnityEngine.HideInInspector] public Dictionary<uint, Unit> teamUnits = new Dictionary<uint, Unit>();	//編成中ユニット
	public Dictionary<uint, Unit> albumUnits = new Dictionary<uint, Unit>();									//アルバム画面リストアップユニット
	[UnityEngine.HideInInspector] public List<UInt32> abilityUpUnits = new List<uint>();					//アビリティアップ判定ユニットリスト
	[UnityEngine.HideInInspector] public List<UnitLeagueData> unitLeagueDataList = new List<UnitLeagueData>();	//リーグ用ユニットデータリスト
	[UnityEngine.HideInInspector] public List<AssistantCharacter> assistantCharacters = new List<AssistantCharacter>();	//お助けキャラリスト

	/// <summary>
	/// Searched linearly by GetTransitModeDataList; if two entries share a transitMode, the first
	/// one wins.
	/// </summary>
	List<TransitModeParamData> transitModeDataList = new List<TransitModeParamData>();

	List<SRoadMapClearReward> sroadMapClearRewardDataList = new List<SRoadMapClearReward>();
	[UnityEngine.HideInInspector] public Dictionary<int, BossList> bosses = new Dictionary<int, BossList>();
	[UnityEngine.HideInInspector] public Dictionary<UInt32, Skill> skills = new Dictionary<uint, Skill>();
	[UnityEngine.HideInInspector] public List<UInt32> skillIds = new List<uint>();
	/// <summary>
	/// Handed out by reference through getUnitTypeList, so callers that change the returned list
	/// change this one.
	/// </summary>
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
	/// <summary>
	/// With restDayText above and the grayout strings below, these hold cached remaining-time text.
	/// DestroyExternalDataInfo blanks all eight; RestartExternalDataInfo leaves them alone.
	/// </summary>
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

	private float campaignFPValue = 1.0f;

	//育成用に使用（強化・進化・合成）
	private List<SelectUICharaData> _selectMixMaterialCharaList = new List<SelectUICharaData>();

	/// <summary>
	/// Passed to GetUnit when GetVanguards builds vanguard units, so changing it changes which unit
	/// parameters the team previews show.
	/// </summary>
	public GameConfig.BattleMode paramMode = GameConfig.BattleMode.Normal;
	/// <summary>
	/// Cleared, not replaced, by ClearPlayerExternalData, so references held elsewhere see the
	/// emptied list.
	/// </summary>
	public System.Collections.Generic.List<UnitIconBase> _unitIconBases = new System.Collections.Generic.List<UnitIconBase>();

	/// <summary>
	/// Starts true; SetCurrentPvPTeam sets it to true again whenever the arena team actually
	/// changes.
	/// </summary>
	public bool _isMemberChangeConnectSkillAnimFlag = true;

	/// <summary>
	/// Shared by the synthesis getters. An entry with chara_no &gt; 0 is an owned character and
	/// counts as one. An entry with chara_no 0 is a material item identified by chara_id and counts
	/// num times.
	/// </summary>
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

	/// <summary>
	/// Snapshots for the Modified… checks. Null means no snapshot: the mission and tower checks
	/// then fall back to isMemberChange, while the PvP and league checks return false.
	/// </summary>
	private Dictionary<string, Net.CharaTeamMissionData> charaTeamMissionTemp;
	private Dictionary<string, Net.CharaTeamPvPData> charaTeamPvPTemp;
	private List<TowerTeamData> charaTeamTowerTemp;
	private Dictionary<string, Net.CharaTeamLeagueData> charaTeamLeagueTemp;

	private int _gashaTartgetId;

	/// <summary>
	/// Searched linearly by GetConnectSkillData, which compares ids after casting the requested
	/// uint to int.
	/// </summary>
	private List<ConnectSkill> connectSkillDataList = new List<ConnectSkill>();

	/// <summary>
	/// Indexed directly by a range type number, so valid indexes are 0 to 8; index 0 and 5 to 7
	/// hold empty strings.
	/// </summary>
	public readonly string[] stateTypeRangeLanguegeIds = { string.Empty, "system_828", "system_829", "system_830", "system_831", string.Empty, string.Empty, string.Empty, "system_831" };
	/// <summary>
	/// Indexed by attribute number 0 to 5, with index 0 empty.
	/// </summary>
	public readonly string[] stateTypeAttributeLanguageId = { string.Empty, "system_823", "system_824", "system_825", "system_826", "system_827" };

	private static readonly List<string> bootStringTextureParams;
	private static readonly List<string> downloadStringTextureParams;
	private List<string> bootLanguageStrings = new List<string>();
	private List<string> downloadLanguageStrings = new List<string>();

	public LeagueResultData leagueResultData = null;

	public Net.FriendData resultOpponentFriendData;

	/// <summary>
	/// Exposed through isMatched and reset to false by ClearPlayerExternalData.
	/// </summary>
	private bool _isMatched = false;
	[UnityEngine.HideInInspector]
	public bool demoted_flag = false;	// リーグにて降格したかどうか判定用

	/// <summary>
	/// Built on first read by the leagueParamData getter; assigning null just makes the next read
	/// create a new one.
	/// </summary>
	LeagueParamData _leagueParamData;
	public uint selectedLeagueStageId;
	public uint selectedSeasonId = 0;

	public LeagueTeam myLeagueTeam = null;
	public LeagueTeam otherLeagueTeam = null;

	public uint selectedTitleRankingLeagueId;
	public uint selectedTitleRankingTitleId = 0;
	public LeagueRankingPlateType selectedRankingPlateType;
	public LeagueRankingRecordType selectedRankingRecordType;
	public const int ROOM_ID_LENGTH_MAX = 7;

	public LeagueLockState leagueLockState;
	public LeagueLockState? leagueLockStateDebug = null;

	/// <summary>
	/// Written by SetMissionPlayMode and ResetMissionPlayMode.
	/// </summary>
	public bool isFriendBattle = false;		// 通常のリーグ戦ではない用フラグ

	/// <summary>
	/// Exposed through isLeagueMatchingMask; ResetLeagueMatchingMask and ClearPlayerExternalData
	/// set it back to false.
	/// </summary>
	bool _isLeagueMatchingMask = false;

	/// <summary>
	/// Replaced with a new report by ClearLeagueExternalDataEveryTime for each league battle.
	/// </summary>
	public LeagueBattleReport leagueBattleReport = new LeagueBattleReport();

	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPOpenData> m_rtpvp_open = new Dictionary<string, Net.RtPvPOpenData>();
	/// <summary>
	/// ClearPlayerExternalData swaps in a new empty dictionary, along with a new u_rtpvpPractice,
	/// instead of clearing this one in place.
	/// </summary>
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPData> u_rtpvp = new Dictionary<string, Net.RtPvPData>();
	[UnityEngine.HideInInspector] public Net.RtPvPPracticeData u_rtpvpPractice = new Net.RtPvPPracticeData();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPLogCurrentData> logListCurrent = new Dictionary<string, Net.RtPvPLogCurrentData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPLogCurrentData> logListFriendBattle = new Dictionary<string, Net.RtPvPLogCurrentData>();
	[UnityEngine.HideInInspector] public Dictionary<string, Net.RtPvPLogPastData> logListPast = new Dictionary<string, Net.RtPvPLogPastData>();
	/// <summary>
	/// GetLeagueRankingInfos picks one of these r… and t… dictionaries, plus rRankigLog, according
	/// to the LeagueRankingType it is given.
	/// </summary>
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
	/// <summary>
	/// Keyed by season id; GetLeagueTitleRewardDatas returns a new empty list for an unknown
	/// season, and that list is not stored here.
	/// </summary>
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

	/// <summary>
	/// UpdatePlayerMissionData updates clear_flag only on entries already present here; it never
	/// adds entries.
	/// </summary>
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

	/// <summary>
	/// stageInfo.stages is scanned in order by GetStageData and openTowerStage, so the first
	/// matching stage group wins.
	/// </summary>
	public StageInfo stageInfo = new StageInfo( );

	/// <summary>
	/// GetMissionInfo returns null for ids not present here.
	/// </summary>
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

	/// <summary>
	/// Index into currentTutorialList; LoadCurrentTutorialList and ClearPlayerExternalData both
	/// reset it to 0.
	/// </summary>
	public int tutorialIndex;

	//付与フレンドポイント　常に最大値
	public const uint FriendPointMaxCap	= 20000;
	//ガシャチケ所持上限
	public const uint GashaTicektMaxCap = 999;

	//送られたboxから1つ分の格納用データ
	public Net.BoxData getPresentBoxData;
	//送られたboxから全てのアイテム格納用データ
	public GetAllPresentBoxData allPresentBoxListData;

	/// <summary>
	/// Replaced, not cleared, by LoadCurrentTutorialList, so references taken from
	/// getCurrentTutorialList before a reload keep the old entries.
	/// </summary>
	private List<TutorialData> currentTutorialList = new List<TutorialData>();

	/// <summary>
	/// Index 0 is a placeholder so months can be used as indexes 1 to 12; February is given 29.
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

	/// <summary>
	/// Running totals behind damageTo and damageFrom. Assigning to those properties adds to the
	/// totals, so only DamageReset and ReflectTotalDamage replace them.
	/// </summary>
	private int _damageTo, _damageFrom;

	//ガシャ画面演出用追加
	private Dictionary< String, Net.EventInfoData > gacha_addtion_event_info = new Dictionary<string, Net.EventInfoData >();

	const int alertExpire_h = 0;
	const int alertExpire_m = 0;

	/// <summary>
	/// Keyed by arena id, like the other PvP tables below.
	/// </summary>
	public Dictionary<uint, ArenaList> PvPListDatas = new Dictionary<uint, ArenaList>();
	public Dictionary<uint, Dictionary<int, int>> PvPPointDatas = new Dictionary<uint, Dictionary<int, int>>();
	/// <summary>
	/// Outer key is the arena id; IsExistTargetPvPFloorReward looks up only the entry for
	/// getOpenPvPId.
	/// </summary>
	public System.Collections.Generic.Dictionary<uint, System.Collections.Generic.Dictionary<int, ArenaFloorReward>> PvPFloorRewards = new System.Collections.Generic.Dictionary<uint, System.Collections.Generic.Dictionary<int, ArenaFloorReward>>();
	/// <summary>
	/// Same layout as PvPFloorRewards; IsExistTargetPvPRankingReward reads the entry for the open
	/// arena.
	/// </summary>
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

	/// <summary>修練場のバトルから戻った時に開く画面(修練場の画面がバトルの前に決める)</summary>
	public TowerReturnTransitMode towerReturnTransitMode { get { return _towerReturnTransitMode; } set { _towerReturnTransitMode = value; } }

	/// <summary>
	/// Set to true by DefeatUsedTowerTeam.
	/// </summary>
	public bool isDefeatTowerTeam;

	/// <summary>
	/// Full reset: general, player, mission and campaign data, ResourceManager resource info,
	/// sprite list caches and the remaining-time strings.
	/// </summary>
	public void DestroyExternalDataInfo()
	{
		ClearExternalData();
		ClearPlayerExternalData();
		ClearMissionExternalData();
		ClearCampaignExternalData();
		rm.DestroyResourceDataInfo();
		spriteListCacheClear();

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
	/// Lighter reset than DestroyExternalDataInfo: it keeps campaign data, ResourceManager data,
	/// sprite caches and the remaining-time strings.
	/// </summary>
	public void RestartExternalDataInfo()
	{
		ClearExternalData();
		ClearPlayerExternalData();
		ClearMissionExternalData();
	}

	/// <summary>
	/// Removes every occurrence and compares lengths; for "a{b{c" and '{' this is 5 - 3 = 2. A null
	/// s throws.
	/// </summary>
	public static int CountChar(string s, char c)
	{
		return s.Length - s.Replace(c.ToString(), string.Empty).Length;
	}

	/// <summary>
	/// Counts characters, not matched pairs, and returns the smaller count. "{0} and {1" gives
	/// min(2, 1) = 1, and "}{" also gives 1.
	/// </summary>
	public int GetReplaceTagCount(string _text)
	{
		int openCount = CountChar(_text, '{');
		int closeCount = CountChar(_text, '}');
		return openCount > closeCount ? closeCount : openCount;
	}

	#region 各マネージャーへの近道

	/// <summary>
	/// Each access goes through SingleObject&lt;T&gt;.instance again; nothing is cached here.
	/// </summary>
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
		// Returns the id itself when it is null or empty, when the language table is not loaded,
		// or when the key is missing. A lookup like GetLanguageData("STAGE") therefore returns
		// "STAGE" when no entry exists.
		string text = null;
		if (!string.IsNullOrEmpty(_languageId) && rm.getLanguageString != null && rm.getLanguageString.TryGetValue(_languageId, out text))
		{
			return text;
		}
		return _languageId;
	}

	#endregion

	#region プレイヤー情報

	/// <summary>
	/// 0 when no user data is loaded, which is also the value used as a dictionary key by
	/// GetCurrentTeamLucks in that case.
	/// </summary>
	public ulong getPlayerId { get { return (userInfo != null) ? userInfo.playerId : 0; } }

	public string getPlayerName { get { return (userInfo != null && userInfo.playerData != null) ? userInfo.playerData.player_name : string.Empty; } }

	/// <summary>
	/// Null when either userInfo or playerData is missing. The status getters below then give 0,
	/// except getPlayerRank, which gives 1.
	/// </summary>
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
		// A non-null status means userInfo and playerData were present, which is what lets the
		// Gem_Limited branch read userInfo.playerData directly. Limited stones are keyed by the
		// limited id as a decimal string. Types not listed return 0.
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
		// When data is missing, a new empty dictionary is returned and thrown away, so anything
		// added to it is lost; otherwise the live u_chara dictionary is returned.
		get
		{
			if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara == null)
			{
				return new Dictionary<string, Net.CharaData>();
			}
			return userInfo.playerData.u_chara;
		}
	}

	/// <summary>
	/// Character numbers are stored under their decimal string, so 12345 is looked up as "12345";
	/// an unowned number gives null.
	/// </summary>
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
		// nextId 0 means the unit has no evolution target, so the input id comes back unchanged.
		Unit unit = GetUnit(_chara_id);
		return (unit.nextId > 0) ? unit.nextId : _chara_id;
	}

	/// <summary>データが無いユニットの代わり</summary>
	public Unit DummyUnit
	{
		get
		{
			// Created once and then shared by every caller that gets no real unit data.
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

	/// <summary>
	/// 0 when there is no player data, so isTutorialOpen is true before login (0 &lt; 7) and
	/// getPlayerNextTutorialProgress is 1.
	/// </summary>
	public int getPlayerTutorialProgress { get { return (userInfo != null && userInfo.playerData != null) ? userInfo.playerData.tutorial_id : 0; } }
	public int getPlayerNextTutorialProgress { get { return getPlayerTutorialProgress + 1; } }

	public void SetPlayerTutorialProgress(int _progress)
	{
		// Does nothing without player data; otherwise it writes the progress and saves at once.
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
		// Keeps only tutorial entries whose progress equals the player's current progress, in
		// their original order; a missing table gives an empty list.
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

	/// <summary>
	/// Read-only view of userInfo.stageId, 0 before data loads.
	/// </summary>
	public int stageId { get { return (userInfo != null) ? userInfo.stageId : 0; } }

	#endregion

	#region ユニット選択

	/// <summary>
	/// Appends without checking for duplicates, so the same character can be selected twice.
	/// </summary>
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
		// Teams are checked in dictionary order, and the first one whose base cost is over
		// userInfo.GetDeckCost() is returned. Members are summed with GetUnit(...).cost, not
		// GetCostWithAbility as in GetCurrentTeamCost, and unowned slots add nothing. Example: cap
		// 100 and costs 30+30+25+20 = 105 returns that team's key, such as 2. A key that does not
		// parse also returns 0, the same as "no team over the cap".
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
		// Searches every category in stage group order; if two groups hold the same id, the
		// earlier group's stage is returned.
		foreach (StageInfo.Stage stage in stageInfo.stages)
		{
			StageData data = stage.stageList.Find(p => p.id == _stageId);
			if (data != null) { return data; }
		}
		return null;
	}

	/// <summary>
	/// Same search as above, but the stage must match both the id and the category.
	/// </summary>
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
		// Casts the uint id to int and searches every category.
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
		// Scans every open-data entry and matches on mission_stage_open_id, not on the dictionary
		// key.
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
		// Returns null when start-up data or its stage-open table is not loaded.
		if (nm.startUpData == null || nm.startUpData.m_mission_stage_open == null) { return null; }
		DateTime now = TimeUtility.GetNow();
		Net.StageOpenData nearest = null;
		foreach (Net.StageOpenData data in nm.startUpData.m_mission_stage_open.Values)
		{
			// Skips entries for other stages and entries that have already ended.
			if (data.mission_stage_id != _stageId || data.ed_date < now) { continue; }
			// The first entry that is open now wins at once, even if an earlier-starting one comes
			// later in the table.
			if (IsOpenStageConditions(data)) { return data; }
			// If none is open, keeps the entry whose GetAgainDate is earliest; on a tie the one
			// enumerated first stays, and null is returned if every entry has ended.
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

	/// <summary>
	/// Never returns null, because reading it creates a default LeagueParamData when the field is
	/// empty.
	/// </summary>
	public LeagueParamData leagueParamData
	{
		get
		{
			if (_leagueParamData == null) { _leagueParamData = new LeagueParamData(); }
			return _leagueParamData;
		}
		set { _leagueParamData = value; }
	}

	/// <summary>
	/// The null fallback returns a new list that is not stored, so adding to it does not change
	/// leagueLeagueDatas.
	/// </summary>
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

	/// <summary>
	/// PlayerPrefs keys under which the damage totals are kept so an interrupted battle can restore
	/// them. Assigning damageTo = 50 and then damageTo = 30 leaves a total of 80.
	/// </summary>
	private const string DamageToKey = "LeagueTotalDamageTo";
	private const string DamageFromKey = "LeagueTotalDamageFrom";

	/// <summary>相手に与えたダメージの合計(代入すると足し込む)</summary>
	public int damageTo { get { return _damageTo; } set { _damageTo += value; } }
	/// <summary>相手から受けたダメージの合計(代入すると足し込む)</summary>
	public int damageFrom { get { return _damageFrom; } set { _damageFrom += value; } }

	/// <summary>
	/// Writes the zeros to PlayerPrefs too, so a later ReflectTotalDamage cannot bring back an old
	/// total.
	/// </summary>
	public void DamageReset()
	{
		_damageTo = 0;
		_damageFrom = 0;
		RecordTotalDamage();
	}

	/// <summary>中断に備えてダメージの合計を残す</summary>
	public void RecordTotalDamage()
	{
		// Saves whatever the running totals hold now; ReflectTotalDamage reads these same keys
		// back.
		PlayerPrefs.SetInt(DamageToKey, _damageTo);
		PlayerPrefs.SetInt(DamageFromKey, _damageFrom);
	}

	/// <summary>残しておいたダメージの合計を戻す</summary>
	public void ReflectTotalDamage()
	{
		// Keys that were never written read as 0, so the totals start from zero.
		_damageTo = PlayerPrefs.GetInt(DamageToKey, 0);
		_damageFrom = PlayerPrefs.GetInt(DamageFromKey, 0);
	}

	#endregion

	#region 後片付け

	private void ClearPlayerExternalData()
	{
		// Clears per-player selections, search results and team snapshots. Nulling the snapshots
		// makes the Modified… checks use their no-snapshot fallbacks until a Cache… call runs
		// again.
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
		// Builds a temporary array of the static lists so null entries can be skipped in one loop.
		foreach (SpriteFileList list in new SpriteFileList[] { ssUnitSpriteList, ssUnitMotionList, ssUnitTextureList, ssEffectList, ssCutInTextureList, ssBgSpriteList, ssGimmickSpriteList })
		{
			if (list != null) { list.CacheClear(); }
		}
	}

	/// <summary>使った修練場チームを記録する(0 の所が空き)</summary>
	public void UpdateUsedTowerTeam(uint _teamNo)
	{
		// Works on a copy of towerUsedTeams, drops the 0 entries, adds the team if it is absent,
		// and writes back a possibly shorter array. Example: [2, 0, 0] with team 3 becomes [2, 3],
		// and with team 2 becomes [2].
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
	/// <summary>
	/// Opaque gray at 40% brightness, used for abilities that are not learned.
	/// </summary>
	public static readonly Color COLOR_ABILITY_NOT_LEARN = new Color(0.4f, 0.4f, 0.4f, 1.0f);

	/// <summary>画面で分けるときの TransitParam.to の値</summary>
	public static class SCREEN_TYPE
	{
		/// <summary>
		/// Compared with TransitParam.to, a uint, so the TransitMode value is cast here.
		/// </summary>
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
		// A null skills table is treated the same as an unknown id.
		Skill skill;
		if (skills != null && skills.TryGetValue(_skillId, out skill)) { return skill; }
		// Unknown ids share one lazily created Skill, so callers never receive null from this
		// method.
		if (_DummySkill == null) { _DummySkill = new Skill(); }
		return _DummySkill;
	}

	public AbilitySkill GetAbilitySkill(uint _abilityId)
	{
		AbilitySkill skill;
		// Unlike GetSkill, a miss here returns null.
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
		// The uint id is cast to int before comparing; ids above int.MaxValue become negative.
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
		// Returns the first entry whose id matches, or the default when none does.
		return unitTypeDataList.Find(data => data.id == _typeId);
	}

	public TransitModeParamData GetTransitModeDataList(uint _transitMode)
	{
		// Returns the first entry whose transitMode matches.
		return transitModeDataList.Find(data => data.transitMode == _transitMode);
	}

	/// <summary>術の説明文</summary>
	public string GetSkillInfoText(Skill _skill)
	{
		// A null skill gives an empty string rather than throwing.
		return (_skill != null) ? _skill.explanation : string.Empty;
	}

	public string GetSkillInfoText(uint _skillId)
	{
		// GetSkill never returns null, so an unknown id yields the placeholder skill's
		// explanation.
		return GetSkillInfoText(GetSkill(_skillId));
	}

	/// <summary>パッシブスキルの説明文（翻訳があればそちら）</summary>
	string GetPassiveSkillInfoText(PassiveSkill _skill)
	{
		if (_skill == null) { return string.Empty; }
		// A language id, when present, wins over the plain explanation text, and it goes through
		// GetLanguageData's return-the-id fallback.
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
		// D2 pads to two digits: 3 gives "icon_ability_03", 12 gives "icon_ability_12", and -1
		// gives "icon_ability_-01".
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
		// A null or empty script yields an empty array, not null.
		List<string> ret = new List<string>();
		if (string.IsNullOrEmpty(_script)) { return ret.ToArray(); }
		foreach (string command in _script.Split('&'))
		{
			// A command with no '(' adds nothing.
			int open = command.IndexOf('(');
			if (open < 0) { continue; }
			// LastIndexOf allows nested or trailing text, since everything between the first '('
			// and the last ')' is taken.
			int close = command.LastIndexOf(')');
			// A missing ')', or one before '(', takes the rest of the command. "Buff(1,,2" gives
			// "1,,2", which splits into "1", "" and "2", so empty values are kept.
			if (close < open) { close = command.Length; }
			string args = command.Substring(open + 1, close - open - 1);
			// Empty or blank parentheses such as "Stun()" add nothing.
			if (args.Trim().Length == 0) { continue; }
			foreach (string value in args.Split(',')) { ret.Add(value.Trim()); }
		}
		return ret.ToArray();
	}

	/// <summary>アビリティ込みのコストを表示する</summary>
	public void SetUnitCost(UILabel _label, Unit _unit, Net.CharaUnitData _charaData)
	{
		// A null label is ignored, but _unit is used without a check.
		if (_label == null) { return; }
		_label.text = _unit.GetCostWithAbility(_charaData).ToString();
	}

	/// <summary>編成できる総コスト</summary>
	public int getMaxTeamCost { get { return (userInfo != null) ? userInfo.GetDeckCost() : 0; } }

	/// <summary>そのキャラ番号のキャラを持っている</summary>
	public bool IsExsistCharaData(ulong _chara_no)
	{
		// Same decimal-string key as GetPlayerCharaData.
		return userCharas.ContainsKey(_chara_no.ToString());
	}

	/// <summary>ガシャチケットの名前</summary>
	public string GetGashaTicketName(uint _ticketId)
	{
		// Unknown ticket ids give an empty name.
		GashaTicketData ticket = rm.gashaTicketList.Find((int)_ticketId);
		return (ticket != null) ? GetLanguageData(ticket.GetNameLangId()) : string.Empty;
	}

	#endregion

	#region 編成

	/// <summary>今のクエスト編成(main_team_flag の立った組、無ければ最初の組)。無ければ null</summary>
	Net.CharaTeamMissionData currentMissionTeam
	{
		get
		{
			// Null when there is no data or no mission teams.
			if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara_team_mission == null) { return null; }
			Net.CharaTeamMissionData first = null;
			// Returns the first team with main_team_flag set; otherwise it returns the first team
			// the dictionary enumerates.
			foreach (Net.CharaTeamMissionData team in userInfo.playerData.u_chara_team_mission.Values)
			{
				if (team.main_team_flag != 0) { return team; }
				if (first == null) { first = team; }
			}
			return first;
		}
	}

	/// <summary>キャラ番号の並びを所持キャラにする(持っていない番号は null)</summary>
	List<Net.CharaData> ToCharaDatas(params ulong[] _charaNos)
	{
		List<Net.CharaData> ret = new List<Net.CharaData>();
		// Output keeps the input positions and length: number 0 and unowned numbers both become
		// null, so the team slot layout is preserved.
		foreach (ulong charaNo in _charaNos) { ret.Add(charaNo > 0 ? GetPlayerCharaData(charaNo) : null); }
		return ret;
	}

	/// <summary>今のクエスト編成のキャラ 5 体(空き枠は null)</summary>
	List<Net.CharaData> currentMissionTeamCharaDatas
	{
		get
		{
			Net.CharaTeamMissionData team = currentMissionTeam;
			// No team gives an empty list; otherwise there are exactly five entries.
			if (team == null) { return new List<Net.CharaData>(); }
			return ToCharaDatas(team.member1_chara_no, team.member2_chara_no, team.member3_chara_no, team.member4_chara_no, team.member5_chara_no);
		}
	}

	/// <summary>先鋒(0, 2, 4 番目の枠)のユニット。空き枠は空のユニット</summary>
	Unit[] GetVanguards(List<Net.CharaData> _charaDatas)
	{
		// Always returns three units, taken from list indexes 0, 2 and 4.
		Unit[] units = new Unit[3];
		for (int i = 0; i < units.Length; i++)
		{
			// A short list leaves the missing slots empty. [A, B, C] gives A, C and an empty Unit.
			Net.CharaData charaData = (i * 2 < _charaDatas.Count) ? _charaDatas[i * 2] : null;
			units[i] = (charaData != null && charaData.chara_id > 0) ? GetUnit(charaData.chara_id, paramMode) : new Unit();
		}
		return units;
	}

	/// <summary>選んだ支援キャラ(選んでいなければ null)</summary>
	Net.CharaData selectFriendCharaData
	{
		// Builds a new CharaData from the support player's data on each read; chara_id 0 counts as
		// no support character.
		get { return (selectFriendData != null && selectFriendData.chara_id > 0) ? new Net.CharaData(selectFriendData) : null; }
	}

	/// <summary>
	/// Three vanguard units from the current mission team, using paramMode for their parameters.
	/// </summary>
	public Unit[] getCurrentMissionTeamVanguards { get { return GetVanguards(currentMissionTeamCharaDatas); } }

	/// <summary>クエスト用デッキ: 編成の 5 体と支援キャラ(偶数が前衛、奇数が後衛)</summary>
	public Net.CharaData[] getCurrentTeamAddFriendCharaDatas
	{
		get
		{
			// Pads to five entries first, so the support character is always at index 5. With no
			// team the result is five nulls and then the support character.
			List<Net.CharaData> deck = currentMissionTeamCharaDatas;
			while (deck.Count < 5) { deck.Add(null); }
			deck.Add(selectFriendCharaData);
			return deck.ToArray();
		}
	}

	/// <summary>今のクエスト編成の総コスト(アビリティ込み)</summary>
	public int GetCurrentTeamCost()
	{
		int cost = 0;
		foreach (Net.CharaData charaData in currentMissionTeamCharaDatas)
		{
			// Uses GetCostWithAbility per member, unlike GetTeamCostOverDeckIndex, which sums base
			// costs.
			if (charaData != null && charaData.chara_id > 0) { cost += GetUnit(charaData.chara_id).GetCostWithAbility(charaData); }
		}
		return cost;
	}

	/// <summary>ランク表のコスト上限</summary>
	public int currentCost { get { return GetRankTable((int)getPlayerRank).cost; } }

	/// <summary>プレイヤー設定のコスト上限</summary>
	public int getPlayerTeamCost { get { return getMaxTeamCost; } }

	/// <summary>そのキャラがどれかの編成(クエスト・アリーナ・リーグ・修練場)に入っている</summary>
	public bool IsExsistAllTeamMember(ulong _chara_no)
	{
		// Number 0, used for empty slots, is never reported as a member.
		if (_chara_no == 0 || userInfo == null || userInfo.playerData == null) { return false; }
		List<ulong> members = new List<ulong>();
		if (userInfo.playerData.u_chara_team_mission != null)
		{
			foreach (Net.CharaTeamMissionData team in userInfo.playerData.u_chara_team_mission.Values)
			{
				members.AddRange(new ulong[] { team.member1_chara_no, team.member2_chara_no, team.member3_chara_no, team.member4_chara_no, team.member5_chara_no });
			}
		}
		if (userInfo.playerData.u_chara_team_pvp != null)
		{
			foreach (Net.CharaTeamPvPData team in userInfo.playerData.u_chara_team_pvp.Values)
			{
				members.AddRange(new ulong[] { team.member1_chara_no, team.member2_chara_no, team.member3_chara_no });
			}
		}
		if (userInfo.playerData.u_chara_team_rtpvp != null)
		{
			foreach (Net.CharaTeamLeagueData team in userInfo.playerData.u_chara_team_rtpvp.Values)
			{
				members.AddRange(new ulong[] { team.member1_chara_no, team.member2_chara_no, team.member3_chara_no, team.member4_chara_no, team.member5_chara_no, team.member6_chara_no });
			}
		}
		if (userInfo.towerTeams != null)
		{
			foreach (TowerTeamData team in userInfo.towerTeams) { members.AddRange(TowerTeamCharaNos(team)); }
		}
		// Gathers every slot of every team type first, then checks once; a character in any
		// mission, arena, league or tower team counts.
		return members.Contains(_chara_no);
	}

	/// <summary>マルチの部屋の全員のキャラ(プレイヤーごとに前衛・後衛の 2 体)</summary>
	public List<Net.CharaData> getMultiTeamCharaData
	{
		get
		{
			// Each player contributes exactly two entries, padded with null, in player list order.
			// Three players give six entries.
			List<Net.CharaData> ret = new List<Net.CharaData>();
			if (multi_player_list == null || multi_player_list.player_list == null) { return ret; }
			foreach (Net.MultiJoinPlayerData player in multi_player_list.player_list.Values)
			{
				for (int i = 0; i < 2; i++)
				{
					ret.Add((player.u_chara_multi != null && i < player.u_chara_multi.Length) ? player.u_chara_multi[i] : null);
				}
			}
			return ret;
		}
	}

	public void ResetMultiPlayerListData()
	{
		// Replaces the whole list object, so references taken earlier keep the old data.
		multi_player_list = new Net.MultiPlayerListData();
	}

	/// <summary>リーグ(忍界)の今の編成番号</summary>
	public int getCurrentNinkaiTeamNo { get { return currentLeagueTeamNo; } }

	// 編成を画面に入った時の形と比べる(覚えていなければ変更フラグで決める)
	public bool ModifiedCharaTeamMissionData()
	{
		// With no snapshot, falls back to the isMemberChange flag.
		if (charaTeamMissionTemp == null) { return isMemberChange; }
		Dictionary<string, Net.CharaTeamMissionData> teams = userInfo.playerData.u_chara_team_mission ?? new Dictionary<string, Net.CharaTeamMissionData>();
		// A different team count, or a key missing from the snapshot, counts as a change.
		if (teams.Count != charaTeamMissionTemp.Count) { return true; }
		foreach (KeyValuePair<string, Net.CharaTeamMissionData> pair in teams)
		{
			Net.CharaTeamMissionData temp;
			if (!charaTeamMissionTemp.TryGetValue(pair.Key, out temp)) { return true; }
			Net.CharaTeamMissionData team = pair.Value;
			// Compares the five member numbers and the main team flag; other team fields are not
			// compared.
			if (team.member1_chara_no != temp.member1_chara_no || team.member2_chara_no != temp.member2_chara_no || team.member3_chara_no != temp.member3_chara_no ||
				team.member4_chara_no != temp.member4_chara_no || team.member5_chara_no != temp.member5_chara_no || team.main_team_flag != temp.main_team_flag)
			{
				return true;
			}
		}
		return false;
	}

	public bool ModifiedCharaTeamPvPData()
	{
		// With no snapshot, returns false, unlike the mission and tower checks.
		if (charaTeamPvPTemp == null) { return false; }
		Dictionary<string, Net.CharaTeamPvPData> teams = userInfo.playerData.u_chara_team_pvp ?? new Dictionary<string, Net.CharaTeamPvPData>();
		if (teams.Count != charaTeamPvPTemp.Count) { return true; }
		foreach (KeyValuePair<string, Net.CharaTeamPvPData> pair in teams)
		{
			Net.CharaTeamPvPData temp;
			if (!charaTeamPvPTemp.TryGetValue(pair.Key, out temp)) { return true; }
			Net.CharaTeamPvPData team = pair.Value;
			if (team.member1_chara_no != temp.member1_chara_no || team.member2_chara_no != temp.member2_chara_no || team.member3_chara_no != temp.member3_chara_no ||
				team.main_team_flag != temp.main_team_flag)
			{
				return true;
			}
		}
		return false;
	}

	//ゲームが終了した時にこのディクショナリをクリアしておく必要がある
	public void CacheCharaTeamLeagueData()
	{
		// Reuses the snapshot dictionary when it exists and clears it, so the previous snapshot is
		// discarded.
		if (charaTeamLeagueTemp == null) { charaTeamLeagueTemp = new Dictionary<string, Net.CharaTeamLeagueData>(); }
		charaTeamLeagueTemp.Clear();
		// With no league teams, the snapshot stays an empty dictionary, not null. A later check
		// then reports a change as soon as any team exists.
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara_team_rtpvp == null) { return; }
		foreach (KeyValuePair<string, Net.CharaTeamLeagueData> element in userInfo.playerData.u_chara_team_rtpvp)
		{
			// Copies each field into a new object, so later edits to the live team objects do not
			// change the snapshot.
			Net.CharaTeamLeagueData newElement = new Net.CharaTeamLeagueData();
			newElement.team_no = element.Value.team_no;
			newElement.member1_chara_no = element.Value.member1_chara_no;
			newElement.member2_chara_no = element.Value.member2_chara_no;
			newElement.member3_chara_no = element.Value.member3_chara_no;
			newElement.member4_chara_no = element.Value.member4_chara_no;
			newElement.member5_chara_no = element.Value.member5_chara_no;
			newElement.member6_chara_no = element.Value.member6_chara_no;
			newElement.main_team_flag = element.Value.main_team_flag;
			charaTeamLeagueTemp.Add(element.Key, newElement);
		}
	}

	public bool ModifiedCharaTeamLeagueData()
	{
		// Compares six member numbers and the main team flag.
		if (charaTeamLeagueTemp == null) { return false; }
		Dictionary<string, Net.CharaTeamLeagueData> teams = userInfo.playerData.u_chara_team_rtpvp ?? new Dictionary<string, Net.CharaTeamLeagueData>();
		if (teams.Count != charaTeamLeagueTemp.Count) { return true; }
		foreach (KeyValuePair<string, Net.CharaTeamLeagueData> pair in teams)
		{
			Net.CharaTeamLeagueData temp;
			if (!charaTeamLeagueTemp.TryGetValue(pair.Key, out temp)) { return true; }
			Net.CharaTeamLeagueData team = pair.Value;
			if (team.member1_chara_no != temp.member1_chara_no || team.member2_chara_no != temp.member2_chara_no || team.member3_chara_no != temp.member3_chara_no ||
				team.member4_chara_no != temp.member4_chara_no || team.member5_chara_no != temp.member5_chara_no || team.member6_chara_no != temp.member6_chara_no ||
				team.main_team_flag != temp.main_team_flag)
			{
				return true;
			}
		}
		return false;
	}

	//ゲームが終了した時にこのリストをクリアしておく必要がある
	public void CacheCharaTeamTowerData()
	{
		// A new list on each call; it stays empty when there are no tower teams.
		charaTeamTowerTemp = new List<TowerTeamData>();
		if (userInfo == null || userInfo.towerTeams == null) { return; }
		foreach (TowerTeamData team in userInfo.towerTeams)
		{
			TowerTeamData newTeam = new TowerTeamData();
			newTeam.teamNo = team.teamNo;
			newTeam.member1CharaNo = team.member1CharaNo;
			newTeam.member2CharaNo = team.member2CharaNo;
			newTeam.member3CharaNo = team.member3CharaNo;
			newTeam.member4CharaNo = team.member4CharaNo;
			newTeam.member5CharaNo = team.member5CharaNo;
			newTeam.member6CharaNo = team.member6CharaNo;
			charaTeamTowerTemp.Add(newTeam);
		}
	}

	public bool ModifiedCharaTeamTowerData()
	{
		// Like the mission check, falls back to isMemberChange when no snapshot exists.
		if (charaTeamTowerTemp == null) { return isMemberChange; }
		List<TowerTeamData> teams = userInfo.towerTeams ?? new List<TowerTeamData>();
		if (teams.Count != charaTeamTowerTemp.Count) { return true; }
		// Compares by list position, so the same teams in a different order count as a change.
		for (int i = 0; i < teams.Count; i++)
		{
			if (teams[i].teamNo != charaTeamTowerTemp[i].teamNo) { return true; }
			ulong[] now = TowerTeamCharaNos(teams[i]);
			ulong[] temp = TowerTeamCharaNos(charaTeamTowerTemp[i]);
			for (int j = 0; j < now.Length; j++)
			{
				if (now[j] != temp[j]) { return true; }
			}
		}
		return false;
	}

	#endregion

	#region アリーナ(PvP)

	/// <summary>開催中のアリーナの ID。開催していなければ 0</summary>
	public uint getOpenPvPId
	{
		get
		{
			// Recomputed on every read by scanning start-up data.
			if (nm.startUpData == null || nm.startUpData.m_pvp == null) { return 0; }
			foreach (Net.PvPData data in nm.startUpData.m_pvp.Values)
			{
				// Returns the first arena the table enumerates whose dates are open now.
				if (IsOpenDateTime(data.op_date, data.ed_date)) { return data.pvp_id; }
			}
			return 0;
		}
	}

	public bool isExsistOpenPvP { get { return getOpenPvPId > 0; } }

	/// <summary>開催中のアリーナでのプレイヤーの成績(無ければ空)</summary>
	Net.PlayerPvPData playerPvPData
	{
		get
		{
			// Looks up the open arena id as a decimal string.
			Net.PlayerPvPData data;
			if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_pvp != null && userInfo.playerData.u_pvp.TryGetValue(getOpenPvPId.ToString(), out data))
			{
				return data;
			}
			// With no record, a new PlayerPvPData is returned, so the getters below read its
			// defaults.
			return new Net.PlayerPvPData();
		}
	}

	/// <summary>
	/// Each of these getters goes through playerPvPData and so scans the arena table again.
	/// </summary>
	public uint getPlayerPvPPoint { get { return playerPvPData.pvp_point; } }
	public uint getPlayerPvPFloorCount { get { return playerPvPData.floor; } }
	public uint getPvPWinCount { get { return playerPvPData.win_count; } }
	public uint getPvPLoseCount { get { return playerPvPData.lose_count; } }

	public uint getStamina { get { return (playerStatus != null) ? playerStatus.stamina : 0; } }
	public uint getPvPStamina { get { return (playerStatus != null) ? playerStatus.pvp_energy : 0; } }

	/// <summary>報酬の中にその種類(ユニットなら ID も一致)の物がある</summary>
	static bool IsExistTargetReward(RewardCommon _reward, GameConfig.PresentItemType _presentItemType, uint _value)
	{
		// Only items of the requested type are considered.
		foreach (RewardCommon.RewardItemType item in _reward.GetRewardItemTypes())
		{
			if (item.itemType != (uint)_presentItemType) { continue; }
			// A character reward must match the given id; other types only need a non-zero value.
			// A Coin item worth 500 matches whatever _value is passed.
			if (_presentItemType == GameConfig.PresentItemType.Charactor ? item.value == _value : item.value != 0) { return true; }
		}
		return false;
	}

	/// <summary>開催中のアリーナの階層報酬に対象がある</summary>
	public bool IsExistTargetPvPFloorReward(GameConfig.PresentItemType _presentItemType, uint _value = 0)
	{
		Dictionary<int, ArenaFloorReward> rewards;
		// With no open arena, the id is 0 and the lookup for key 0 normally fails, giving false.
		if (!PvPFloorRewards.TryGetValue(getOpenPvPId, out rewards)) { return false; }
		foreach (ArenaFloorReward reward in rewards.Values)
		{
			if (IsExistTargetReward(reward, _presentItemType, _value)) { return true; }
		}
		return false;
	}

	/// <summary>開催中のアリーナのランキング報酬に対象がある</summary>
	public bool IsExistTargetPvPRankingReward(GameConfig.PresentItemType _presentItemType, uint _value = 0)
	{
		Dictionary<int, ArenaRankingReward> rewards;
		// Same rule as the floor check, over the open arena's ranking rewards.
		if (!PvPRankingRewards.TryGetValue(getOpenPvPId, out rewards)) { return false; }
		foreach (ArenaRankingReward reward in rewards.Values)
		{
			if (IsExistTargetReward(reward, _presentItemType, _value)) { return true; }
		}
		return false;
	}

	public int getPvPTeamCount { get { return (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_team_pvp != null) ? userInfo.playerData.u_chara_team_pvp.Count : 0; } }

	/// <summary>今のアリーナ編成の番号(1 から。main_team_flag の立った組、無ければ 1)</summary>
	public int getCurrentPvPTeamNo
	{
		get
		{
			// Defaults to team 1 when no data exists.
			if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara_team_pvp == null) { return 1; }
			foreach (KeyValuePair<string, Net.CharaTeamPvPData> pair in userInfo.playerData.u_chara_team_pvp)
			{
				int teamNo;
				// The first flagged team whose key parses as a number wins; otherwise the result
				// is 1.
				if (pair.Value.main_team_flag != 0 && int.TryParse(pair.Key, out teamNo)) { return teamNo; }
			}
			return 1;
		}
	}

	/// <summary>アリーナ編成の名前(キー)。番号は 1 から編成数までに収める</summary>
	public string GetPvPTeamName(uint _teamNo)
	{
		// Clamps to 1 through the team count, treating a count of 0 as 1. With 3 teams, 5 gives
		// "3" and 0 gives "1". Numbers above int.MaxValue turn negative on the cast and also give
		// "1".
		return Mathf.Clamp((int)_teamNo, 1, Mathf.Max(1, getPvPTeamCount)).ToString();
	}

	/// <summary>アリーナ編成のキャラ番号 3 つ(空き枠は 0)</summary>
	public List<ulong> GetPvPTeamCharaNos(uint _teamNo)
	{
		Net.CharaTeamPvPData team;
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara_team_pvp == null ||
			!userInfo.playerData.u_chara_team_pvp.TryGetValue(GetPvPTeamName(_teamNo), out team))
		{
			// Always three entries; a missing team gives three zeros, which later turn into nulls.
			return new List<ulong> { 0, 0, 0 };
		}
		return new List<ulong> { team.member1_chara_no, team.member2_chara_no, team.member3_chara_no };
	}

	/// <summary>キャラの総 HP(空き枠と ID 0 は数えない)</summary>
	int GetTotalHp(IEnumerable<Net.CharaData> _charaDatas)
	{
		int hp = 0;
		foreach (Net.CharaData charaData in _charaDatas)
		{
			// Empty slots and id 0 are skipped; HP is taken at each character's level.
			if (charaData == null || charaData.chara_id == 0) { continue; }
			hp += GetUnit(charaData.chara_id).GetHp(charaData.chara_level);
		}
		return hp;
	}

	public int GetPvPTeamTotalHp(uint _teamNo)
	{
		// Clamped team name, then three character numbers, then owned data, then the HP sum.
		return GetTotalHp(ToCharaDatas(GetPvPTeamCharaNos(_teamNo).ToArray()));
	}

	public int GetPvPOpponentTeamTotalHp(List<Net.CharaData> _charas)
	{
		return GetTotalHp(_charas);
	}

	/// <summary>今のアリーナ編成を変える(変わったらメンバー変更フラグを立てる)</summary>
	public void SetCurrentPvPTeam(int _teamNo)
	{
		// Does nothing when there are no arena teams.
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_chara_team_pvp == null) { return; }
		// Both sides go through the same clamp, so an out-of-range number that clamps to the
		// current team changes nothing.
		string current = GetPvPTeamName((uint)getCurrentPvPTeamNo);
		string next = GetPvPTeamName((uint)_teamNo);
		if (current == next) { return; }
		// Clears every flag before setting the new one, so at most one team is flagged.
		foreach (Net.CharaTeamPvPData team in userInfo.playerData.u_chara_team_pvp.Values) { team.main_team_flag = 0; }
		Net.CharaTeamPvPData nextTeam;
		if (userInfo.playerData.u_chara_team_pvp.TryGetValue(next, out nextTeam)) { nextTeam.main_team_flag = 1; }
		// Both flags are raised even when the target key is missing and no team ends up flagged.
		isMemberChangeConnectSkillAnimFlag = isMemberChange = true;
	}

	List<Net.CharaData> currentPvPTeamCharaDatas { get { return ToCharaDatas(GetPvPTeamCharaNos((uint)getCurrentPvPTeamNo).ToArray()); } }

	public Unit[] getCurrentPvPTeamVanguards
	{
		get
		{
			// アリーナは 3 体とも前衛
			List<Net.CharaData> charaDatas = currentPvPTeamCharaDatas;
			// Nulls are inserted so the three arena members land at indexes 0, 2 and 4, which
			// makes all three vanguards.
			return GetVanguards(new List<Net.CharaData> { charaDatas[0], null, charaDatas[1], null, charaDatas[2] });
		}
	}

	/// <summary>アリーナ用デッキ: 編成の 3 体を前衛に、支援キャラを最後の後衛に置く</summary>
	public Net.CharaData[] getCurrentPvPTeamAddFriendCharaDatas
	{
		get
		{
			List<Net.CharaData> charaDatas = currentPvPTeamCharaDatas;
			// Same six-slot layout as the mission deck: members at 0, 2 and 4, empty back slots,
			// and the support character at 5.
			return new Net.CharaData[] { charaDatas[0], null, charaDatas[1], null, charaDatas[2], selectFriendCharaData };
		}
	}

	/// <summary>アリーナのバトルの補正(HP・攻撃は % 、チャクラは負なら初期値 + 値 + 1)</summary>
	public PvPParam PvPParamData = new PvPParam();

	#endregion

	#region 修練場

	static ulong[] TowerTeamCharaNos(TowerTeamData _team)
	{
		// Fixed six-slot order that the tower snapshot comparison and the vanguard lookup both
		// rely on.
		return new ulong[] { _team.member1CharaNo, _team.member2CharaNo, _team.member3CharaNo, _team.member4CharaNo, _team.member5CharaNo, _team.member6CharaNo };
	}

	/// <summary>修練場の 3 編成 × 6 体(空き枠は null)。編成 i の k 体目は i * 6 + k 番目</summary>
	public List<Net.CharaData> GetTowerTeamAllCharaDatas()
	{
		// Always 18 entries. Teams are taken by list position, not teamNo; team 1, slot 3 is index
		// 1 * 6 + 2 = 8.
		List<Net.CharaData> ret = new List<Net.CharaData>();
		for (int i = 0; i < 3; i++)
		{
			// A missing team becomes a default TowerTeamData, which keeps the six-per-team
			// spacing.
			TowerTeamData team = (userInfo != null && userInfo.towerTeams != null && i < userInfo.towerTeams.Count) ? userInfo.towerTeams[i] : new TowerTeamData();
			ret.AddRange(ToCharaDatas(TowerTeamCharaNos(team)));
		}
		return ret;
	}

	public Unit[] getCurrentTowerTeamVanguards
	{
		get
		{
			// Matches teamNo against currentTowerTeamNo; from the six slots, 0, 2 and 4 become
			// vanguards.
			TowerTeamData team = (userInfo != null && userInfo.towerTeams != null) ? userInfo.towerTeams.Find(t => t.teamNo == currentTowerTeamNo) : null;
			return GetVanguards(ToCharaDatas(TowerTeamCharaNos(team ?? new TowerTeamData())));
		}
	}

	/// <summary>出撃中の編成が倒された</summary>
	public void DefeatUsedTowerTeam()
	{
		// Raises the flag, increments the stored defeat count and saves immediately.
		isDefeatTowerTeam = true;
		userInfo.towerDefeat++;
		userInfo.Save();
	}

	/// <summary>開いている修練場(忍の道)のステージ。無ければ null</summary>
	StageData openTowerStage
	{
		get
		{
			foreach (StageInfo.Stage stage in stageInfo.stages)
			{
				// Takes the first S-Road stage that IsOpenStage reports open, in stage group
				// order.
				StageData data = stage.stageList.Find(p => p.category == GameConfig.StageCategory.SRoad && IsOpenStage((uint)p.id));
				if (data != null) { return data; }
			}
			return null;
		}
	}

	public bool isExistOpenTower { get { return openTowerStage != null; } }

	/// <summary>開いている修練場の終了日時</summary>
	public DateTime openTowerEdDate
	{
		get
		{
			StageData stage = openTowerStage;
			Net.StageOpenData openData = (stage != null) ? GetOpenDataStageNearest((uint)stage.id) : null;
			// DateTime.MinValue stands for no open tower or no open-data entry.
			return (openData != null) ? openData.ed_date : DateTime.MinValue;
		}
	}

	/// <summary>
	/// 0 means no tower is selected.
	/// </summary>
	public bool isExistSelectedTower { get { return selectedTowerStageId > 0 && IsOpenStage(selectedTowerStageId); } }

	public DateTime selectedTowerEdDate
	{
		get
		{
			Net.StageOpenData openData = GetOpenDataStageNearest(selectedTowerStageId);
			return (openData != null) ? openData.ed_date : DateTime.MinValue;
		}
	}

	/// <summary>選んだ修練場のミッション(ステージの最初のミッション)</summary>
	public uint selectedTowerMissionId
	{
		get
		{
			StageData stage = GetStageData((int)selectedTowerStageId);
			// 0 when the stage is unknown or has no missions.
			return (stage != null && stage.missionList.Count > 0) ? stage.missionList[0] : 0;
		}
	}

	public int selectedTowerStamina
	{
		get
		{
			MissionInfo info = GetMissionInfo(selectedTowerMissionId);
			// 0 when the mission is unknown.
			return (info != null) ? info.stamina : 0;
		}
	}

	/// <summary>そのミッションで踏破した階層数(マップ順に続けてクリアした数)</summary>
	public int GetSRoadProgressMax(uint _missionId)
	{
		MissionInfo info = GetMissionInfo(_missionId);
		// 0 when the mission or the player's S-Road records are missing.
		if (info == null || userInfo == null || userInfo.playerData == null || userInfo.playerData.u_sroad == null) { return 0; }
		int progress = 0;
		// Walks the maps in mapList order.
		foreach (uint mapId in info.mapList)
		{
			bool clear = false;
			foreach (Net.SRoadData data in userInfo.playerData.u_sroad.Values)
			{
				if (data.sroad_id == _missionId && data.map_id == mapId && data.clear_flag != 0) { clear = true; break; }
			}
			// Stops at the first uncleared map, so later cleared maps are not counted. With maps
			// [10, 11, 12] and only 10 and 12 cleared, the result is 1.
			if (!clear) { break; }
			progress++;
		}
		return progress;
	}

	/// <summary>選んだ修練場を踏破した(踏破報酬をもらった)</summary>
	public bool isGetSelectedTowerCompleteRewards
	{
		get
		{
			MissionInfo info = GetMissionInfo(selectedTowerMissionId);
			// True only when every map in the list is cleared in order; an empty map list gives
			// false.
			return info != null && info.mapList.Count > 0 && GetSRoadProgressMax(selectedTowerMissionId) >= info.mapList.Count;
		}
	}

	/// <summary>修練場に入る時の画面(初めてなら注意から)</summary>
	public TransitMode towerStartTransitMode { get { return (userInfo != null && userInfo.isTowerFirstTime) ? TransitMode.Tower_FirstTimeWarning : TransitMode.Tower_Top; } }

	/// <summary>開いている修練場を選ぶ。開いていなければ false</summary>
	public bool SetTowerMissionData()
	{
		// Returns false without touching any state when no tower is open.
		StageData stage = openTowerStage;
		if (stage == null) { return false; }
		// Must be set first, because selectedTowerMissionId is derived from it. It stays set even
		// if the mission info check then fails.
		selectedTowerStageId = (uint)stage.id;
		uint missionId = selectedTowerMissionId;
		MissionInfo info = GetMissionInfo(missionId);
		// A missing mission info returns false after the stage id has already changed.
		if (info == null) { return false; }
		userInfo.stageTypeIndex = (int)stage.category;
		userInfo.stageIndex = 0;
		userInfo.stageId = stage.id;
		userInfo.stagePublicId = stage.publicID;
		userInfo.selectMissionData.SetStageData(stage.id, stage.publicID, GetLanguageData("STAGE") + stage.publicID, GetLanguageData(stage.langStageNameId), stage.category);
		userInfo.missionId = missionId;
		userInfo.selectMissionData.SetMissionData((int)missionId, IsMissionClear(missionId), info.publicID, GetLanguageData(info.langMissionTitleId), GetSubMissionProgress(missionId), false);
		userInfo.Save();
		return true;
	}

	#endregion

	#region クエスト

	/// <summary>今のミッション(保存データの選択と同じ)</summary>
	public uint missionId
	{
		get { return (userInfo != null) ? userInfo.missionId : 0; }
		// Writes are ignored when no user data is loaded.
		set { if (userInfo != null) { userInfo.missionId = value; } }
	}

	/// <summary>ステージ種別の番号(GameConfig.StageCategory の値)</summary>
	public int stageTypeIndex { get { return (userInfo != null) ? userInfo.stageTypeIndex : 0; } }

	/// <summary>今のミッションのドロップ(マップごとの敵)</summary>
	public List<Net.DropUnitData> missionDrops
	{
		get
		{
			// Creates and stores an empty list on userInfo when none exists; userInfo itself is
			// not checked.
			if (userInfo.dropUnitsData == null) { userInfo.dropUnitsData = new List<Net.DropUnitData>(); }
			return userInfo.dropUnitsData;
		}
	}

	/// <summary>中断したバトルから再開する</summary>
	public bool isInterrupted;

	/// <summary>フレンド対戦の中断データがある</summary>
	public bool isExistFriendBattleInterruptData;

	/// <summary>バトル中のキャラ詳細を開いている</summary>
	public bool isBattleCharaDetail;

	/// <summary>始めるバトルの種類 (フレンド対戦なら isFriendBattle)</summary>
	public void SetMissionPlayMode(MissionPlayMode _mode)
	{
		// Only FriendBattle sets the flag; None and League both clear it.
		isFriendBattle = _mode == MissionPlayMode.FriendBattle;
	}

	public void ResetMissionPlayMode()
	{
		isFriendBattle = false;
	}

	/// <summary>選んでいたステージ・ミッションを忘れる</summary>
	public void ResetStageData()
	{
		// Clears the stage and mission selection and installs a new SelectMissionData; userInfo is
		// not saved here.
		if (userInfo == null) { return; }
		userInfo.stageIndex = 0;
		userInfo.stageTypeIndex = 0;
		userInfo.stageId = 0;
		userInfo.stagePublicId = 0;
		userInfo.missionId = 0;
		userInfo.missionIds = new uint[0];
		userInfo.selectMissionData = new SelectMissionData();
	}

	/// <summary>配信中のステージの配信情報(開いていなければ null)</summary>
	public Net.StageOpenData GetOpenStage(uint _stageId)
	{
		if (nm.startUpData == null || nm.startUpData.m_mission_stage_open == null) { return null; }
		foreach (Net.StageOpenData data in nm.startUpData.m_mission_stage_open.Values)
		{
			// Unlike GetOpenDataStageNearest, there is no fallback to the next opening: the result
			// is null unless an entry is open now.
			if (data.mission_stage_id == _stageId && IsOpenStageConditions(data)) { return data; }
		}
		return null;
	}

	public bool IsMissionClear(uint _missionId)
	{
		Net.MissionData data;
		// True only when the player has a record for this mission with a non-zero clear_flag.
		return userInfo != null && userInfo.playerData != null && userInfo.playerData.u_mission != null &&
			userInfo.playerData.u_mission.TryGetValue(_missionId.ToString(), out data) && data.clear_flag != 0;
	}

	/// <summary>サブミッションごとの達成(sub_mission_id は 1 から、ミッション情報の並び順)</summary>
	public bool[] GetSubMissionProgress(uint _missionId)
	{
		MissionInfo info = GetMissionInfo(_missionId);
		// The length comes from the mission's sub-mission list, so an unknown mission gives an
		// empty array.
		bool[] ret = new bool[(info != null) ? info.subMission.Count : 0];
		Dictionary<string, Net.MissionSubData> subs;
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_mission_sub == null ||
			!userInfo.playerData.u_mission_sub.TryGetValue(_missionId.ToString(), out subs) || subs == null)
		{
			return ret;
		}
		foreach (Net.MissionSubData sub in subs.Values)
		{
			// sub_mission_id is 1-based. With 3 sub-missions and ids 1 and 3 cleared, the result
			// is [true, false, true]; id 4 or 0 is ignored.
			int index = (int)sub.sub_mission_id - 1;
			if (index >= 0 && index < ret.Length) { ret[index] = sub.clear_flag != 0; }
		}
		return ret;
	}

	/// <summary>プレイヤーのミッションのクリア状況(サーバーへそのまま送れる形)</summary>
	public Dictionary<string, Net.MissionData> getPlayerMissionClearData
	{
		get
		{
			// Creates and stores an empty table when missing, so later writes reach the player
			// data.
			if (userInfo.playerData.u_mission == null) { userInfo.playerData.u_mission = new Dictionary<string, Net.MissionData>(); }
			return userInfo.playerData.u_mission;
		}
	}

	/// <summary>ミッションのクリアフラグを書き換える</summary>
	public void UpdatePlayerMissionData(uint _missionId, byte _clearFlag)
	{
		Net.MissionData data;
		// A missing record is created with the mission id and stored before its flag is set.
		if (!getPlayerMissionClearData.TryGetValue(_missionId.ToString(), out data))
		{
			data = new Net.MissionData();
			data.mission_id = _missionId;
			getPlayerMissionClearData[_missionId.ToString()] = data;
		}
		data.clear_flag = _clearFlag;
		MissionClearData clearData;
		// The local mirror in playerMissions is updated only if it already has this mission.
		if (playerMissions.TryGetValue(_missionId, out clearData)) { clearData.clear_flag = _clearFlag; }
	}

	/// <summary>
	/// ミッションのストーリー(ID はミッション ID × 10 + 種類)を用意する。そのストーリー(同じ ID の StoryDataList)が
	/// 読めたら _succeeded、無ければ(空の資産でも) _failed
	/// </summary>
	public void SetMissionStoryMode(uint _missionId, GameConfig.StoryMode _storyMode, Action _succeeded, Action _failed)
	{
		// Mission 1203 with a story mode value of 2 gives id 12032.
		uint storyId = _missionId * 10 + (uint)_storyMode;
		StartCoroutine(abrm.LoadAssetBundleCoroutine(StoryList.GetBundlePath(storyId), StoryList.GetBundleName(storyId), true, true, false, asset =>
		{
			// Anything that is not a GameObject, or has no StoryDataList component, is treated as
			// not found.
			StoryDataList story = (asset is GameObject) ? ((GameObject)asset).GetComponent<StoryDataList>() : null;
			// The loaded list must carry the same id. Only on success is missionStoryData.story_id
			// set; on failure with a null _failed, nothing happens.
			if (story != null && story.id == storyId)
			{
				missionStoryData.story_id = storyId;
				if (_succeeded != null) { _succeeded(); }
			}
			else if (_failed != null)
			{
				_failed();
			}
		}));
	}

	/// <summary>今のチーム(マルチなら部屋の全員)の運の合計。キーはプレイヤー ID</summary>
	public Dictionary<string, uint> GetCurrentTeamLucks(TransitMode _transitMode)
	{
		// Your own entry sums luck over the current mission team, skipping empty slots. Lucks 10,
		// 20, empty and 5 give 35.
		Dictionary<string, uint> lucks = new Dictionary<string, uint>();
		uint luck = 0;
		foreach (Net.CharaData charaData in currentMissionTeamCharaDatas)
		{
			if (charaData != null) { luck += charaData.luck; }
		}
		// Keyed by player id as a decimal string; with no data loaded, this key is "0".
		lucks[getPlayerId.ToString()] = luck;
		switch (_transitMode)
		{
		case TransitMode.Location_Top_mission_Host_Setting:
		case TransitMode.Location_Top_mission_Guest_Setting:
		case TransitMode.Location_Top_mission_Guest_mode_Setting:
		case TransitMode.Location_Top_mission_Host_standby:
		case TransitMode.Location_Top_mission_Guest_standby:
		case TransitMode.Location_Top_mission_Guest_mode_standby:
		case TransitMode.Battle_Multi:
			foreach (Net.MultiJoinPlayerData player in multi_player_list.player_list.Values)
			{
				// Your own id is skipped so the room data does not overwrite the value computed
				// from your team.
				if (player.player_id == getPlayerId) { continue; }
				uint playerLuck = 0;
				if (player.u_chara_multi != null)
				{
					foreach (Net.CharaData charaData in player.u_chara_multi) { if (charaData != null) { playerLuck += charaData.luck; } }
				}
				lucks[player.player_id.ToString()] = playerLuck;
			}
			break;
		}
		return lucks;
	}

	/// <summary>運 1 につきドロップ率 1 (運の上限 99 まで)</summary>
	public static int GetLuckDropRate(uint _luck)
	{
		// Clamps luck to the last value of rareLuckValues; the cast to int follows the clamp.
		return (int)Math.Min(_luck, GameConfig.rareLuckValues[GameConfig.rareLuckValues.Length - 1]);
	}

	#endregion

	#region 育成(合成)

	/// <summary>選んだ素材のうち所持キャラの番号</summary>
	public List<ulong> selectCharaNoList
	{
		get
		{
			// Material-item entries (chara_no 0) are left out.
			List<ulong> ret = new List<ulong>();
			foreach (SelectUICharaData select in selectCharaList)
			{
				if (select.chara_no > 0) { ret.Add(select.chara_no); }
			}
			return ret;
		}
	}

	/// <summary>選んだ素材のうち素材アイテム(キーはキャラ ID)</summary>
	public Dictionary<string, Net.CharaMaterialData> selectMaterialNoList
	{
		get
		{
			// Owned characters are left out, and material entries with the same chara_id are
			// merged.
			Dictionary<string, Net.CharaMaterialData> ret = new Dictionary<string, Net.CharaMaterialData>();
			foreach (SelectUICharaData select in selectCharaList)
			{
				if (select.chara_no > 0) { continue; }
				Net.CharaMaterialData material;
				// Two entries for id 5 with num 2 and 3 become one entry with num 5.
				if (ret.TryGetValue(select.chara_id.ToString(), out material)) { material.num += select.num; }
				else { ret.Add(select.chara_id.ToString(), new Net.CharaMaterialData(select.chara_id, select.num)); }
			}
			return ret;
		}
	}

	/// <summary>素材の数(素材アイテムは個数分)</summary>
	uint selectMaterialCount
	{
		get
		{
			uint count = 0;
			// Owned characters count 1 and material items count num; two owned characters plus one
			// material with num 3 give 5. getMixCost multiplies this by the base level and the
			// per-level price: level 10, a price of 100 and 5 materials cost 5000.
			foreach (SelectUICharaData select in selectCharaList) { count += (select.chara_no > 0) ? 1 : select.num; }
			return count;
		}
	}

	/// <summary>合成の費用: ベースのレベル × レベルごとの藩金 × 素材の数</summary>
	public uint getMixCost { get { return selectCharaData.chara_level * (uint)playerParamInfo.mixRingPerLevel * selectMaterialCount; } }

	/// <summary>合成で入る経験値: 素材それぞれの今のレベルの経験値の合計</summary>
	public int getMixAddExp
	{
		get
		{
			// Owned materials give the experience for their current level; selected numbers the
			// player does not own add nothing.
			int exp = 0;
			foreach (SelectUICharaData select in selectCharaList)
			{
				if (select.chara_no > 0)
				{
					Net.CharaData charaData = GetPlayerCharaData(select.chara_no);
					if (charaData != null) { exp += GetUnit(charaData.chara_id).GetExp(charaData.chara_level); }
				}
				else
				{
					// Material items give the level-1 experience times their count.
					exp += GetUnit(select.chara_id).GetExp(1) * (int)select.num;
				}
			}
			return exp;
		}
	}

	/// <summary>所持している素材アイテム(無ければ 0 個)</summary>
	public Net.CharaMaterialData GetPlayerMaterialCharaData(uint _chara_id)
	{
		// The material table is keyed by chara_id as a decimal string.
		Net.CharaMaterialData material;
		if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_material != null &&
			userInfo.playerData.u_chara_material.TryGetValue(_chara_id.ToString(), out material))
		{
			return material;
		}
		// A new zero-count object that is not stored in player data.
		return new Net.CharaMaterialData(_chara_id, 0);
	}

	/// <summary>選んだ素材のうちお気に入りのキャラの番号</summary>
	public List<ulong> GetSelectFavoriteCharas()
	{
		List<ulong> ret = new List<ulong>();
		// Only owned selections can be favorites; material items are never returned.
		foreach (ulong charaNo in selectCharaNoList)
		{
			Net.CharaData charaData = GetPlayerCharaData(charaNo);
			if (charaData != null && charaData.favorite_flag != 0) { ret.Add(charaNo); }
		}
		return ret;
	}

	/// <summary>選んだ素材のうちレア度 _rare 以上のもの(キャラは 1 体ずつ)</summary>
	public List<Net.CharaMaterialData> GetSelectRareMaterials(uint _rare)
	{
		List<Net.CharaMaterialData> ret = new List<Net.CharaMaterialData>();
		foreach (SelectUICharaData select in selectCharaList)
		{
			// Owned selections are resolved to their real chara_id, and unowned numbers are
			// skipped.
			uint charaId = select.chara_id;
			if (select.chara_no > 0)
			{
				Net.CharaData charaData = GetPlayerCharaData(select.chara_no);
				if (charaData == null) { continue; }
				charaId = charaData.chara_id;
			}
			// Owned characters are added one entry at a time and are not merged by id.
			if (GetUnit(charaId).rare >= (int)_rare) { ret.Add(new Net.CharaMaterialData(charaId, (select.chara_no > 0) ? 1 : select.num)); }
		}
		return ret;
	}

	/// <summary>選んだ素材のキャラ(素材アイテムは個数分同じキャラ)</summary>
	List<Net.CharaUnitData> selectMaterialCharaDatas
	{
		get
		{
			// Material items are expanded into num separate placeholder CharaData built from the
			// id, so num 3 adds three entries.
			List<Net.CharaUnitData> ret = new List<Net.CharaUnitData>();
			foreach (SelectUICharaData select in selectCharaList)
			{
				if (select.chara_no > 0)
				{
					Net.CharaData charaData = GetPlayerCharaData(select.chara_no);
					if (charaData != null) { ret.Add(charaData); }
				}
				else
				{
					// Loops num times; num 0 adds nothing.
					for (uint i = 0; i < select.num; i++) { ret.Add(new Net.CharaData(select.chara_id)); }
				}
			}
			return ret;
		}
	}

	/// <summary>素材にベースと同じキャラがある(アビリティ・運が上がる)</summary>
	bool IsSelectSameChara(ulong _chara_no)
	{
		// Compares chara_id only, so any copy of the same character, owned or material item,
		// counts.
		Net.CharaData baseData = GetPlayerCharaData(_chara_no);
		return baseData != null && selectMaterialCharaDatas.Exists(p => p.chara_id == baseData.chara_id);
	}

	static int RareIndex(Unit _unit)
	{
		// Keeps the rarity inside the bounds of the rarity tables. With a 6-entry table, rare 9
		// gives 5 and -1 gives 0.
		return Mathf.Clamp(_unit.rare, 0, GameConfig.rareLuckValues.Length - 1);
	}

	public bool IsLevelMax(ulong _chara_no)
	{
		Net.CharaData charaData = GetPlayerCharaData(_chara_no);
		// False when the character is not owned.
		return charaData != null && charaData.chara_level >= GetUnit(charaData.chara_id).GetMaxLevel(charaData);
	}

	public bool IsAbilityMax(ulong _chara_no)
	{
		Net.CharaData charaData = GetPlayerCharaData(_chara_no);
		// Compares ability_count with the unit's abilityCount; unowned gives false.
		return charaData != null && charaData.ability_count >= GetUnit(charaData.chara_id).abilityCount;
	}

	/// <summary>合成でアビリティが上がる(上限なら無駄になる)</summary>
	public bool IsOverAbilityValue(ulong _chara_no)
	{
		return IsSelectSameChara(_chara_no);
	}

	public bool IsLuckMax(ulong _chara_no)
	{
		Net.CharaData charaData = GetPlayerCharaData(_chara_no);
		// The luck cap is the rareLuckValues entry for the unit's clamped rarity.
		return charaData != null && charaData.luck >= GameConfig.rareLuckValues[RareIndex(GetUnit(charaData.chara_id))];
	}

	/// <summary>合成で運が上がる(上限なら無駄になる)</summary>
	public bool IsOverLuck(ulong _chara_no)
	{
		return IsSelectSameChara(_chara_no);
	}

	/// <summary>合成でプラス値(HP・攻撃・防御・速さ)が上限を超える</summary>
	public void IsOverPlusValue(ulong _chara_no, out bool _isOverS, out bool _isOverA, out bool _isOverD, out bool _isOverSP)
	{
		// All four outputs start false, so an unowned base leaves them false.
		_isOverS = _isOverA = _isOverD = _isOverSP = false;
		Net.CharaData baseData = GetPlayerCharaData(_chara_no);
		if (baseData == null) { return; }
		// The sums are held in long before they are compared with the caps.
		long addS = 0, addA = 0, addD = 0, addSP = 0;
		foreach (Net.CharaUnitData material in selectMaterialCharaDatas)
		{
			Unit unit = GetUnit(material.chara_id);
			addS += material.plus_s + unit.dropPlus_s;
			addA += material.plus_a + unit.dropPlus_a;
			// Defense adds only the material's own plus value; there is no drop bonus term as for
			// the other three stats.
			addD += material.plus_d;
			addSP += material.plus_sp + unit.dropPlus_sp;
		}
		// A flag is raised only when something is added and the total passes the rarity cap. Base
		// plus_s 90, an added 15 and a cap of 100 give 105 > 100, so true.
		int rare = RareIndex(GetUnit(baseData.chara_id));
		_isOverS = addS > 0 && baseData.plus_s + addS > GameConfig.rarePlusSValues[rare];
		_isOverA = addA > 0 && baseData.plus_a + addA > GameConfig.rarePlusAValues[rare];
		_isOverD = addD > 0 && baseData.plus_d + addD > GameConfig.rarePlusDValues[rare];
		_isOverSP = addSP > 0 && baseData.plus_sp + addSP > GameConfig.rarePlusSPValues[rare];
	}

	#endregion

	#region フレンド

	public ulong selectPlayerId;
	/// <summary>
	/// Source of selectFriendCharaData; a chara_id of 0 means no support character is chosen.
	/// </summary>
	public Net.FriendData selectFriendData;

	/// <summary>フレンド一覧にいるプレイヤー(いなければ player_id 0 の空のデータ)</summary>
	public Net.FriendData GetFriendData(ulong _player_id)
	{
		// Linear scan of the friend list values by player_id.
		if (nm.friendListData != null && nm.friendListData.friend_list != null)
		{
			foreach (Net.FriendData friend in nm.friendListData.friend_list.Values)
			{
				if (friend != null && friend.player_id == _player_id) { return friend; }
			}
		}
		// The fallback object is new each time, so callers can tell "not found" only by checking
		// its player_id.
		return new Net.FriendData();
	}

	public bool IsExsistFriendData(ulong _player_id)
	{
		// Id 0 is never a friend. A player counts if they are in the friend list, or in
		// request_list keyed by their id as a string.
		return _player_id != 0 && (GetFriendData(_player_id).player_id == _player_id || (nm.requestListData != null && nm.requestListData.request_list != null && nm.requestListData.request_list.ContainsKey(_player_id.ToString())));
	}

	/// <summary>届いているフレンド申請の数</summary>
	public int getAcceptListCount { get { return (nm.requestListData != null && nm.requestListData.accept_list != null) ? nm.requestListData.accept_list.Count : 0; } }

	/// <summary>キャラ枠の数</summary>
	public int getCharaListMax { get { return (playerStatus != null) ? (int)playerStatus.chara_list_cap : 0; } }

	/// <summary>キャラ枠をあといくつ広げられるか</summary>
	public uint getCharaListAddLimit { get { return (nm.startUpData != null && playerStatus != null) ? (uint)Mathf.Max(0, nm.startUpData.chara_list_max_cap - (int)playerStatus.chara_list_cap) : 0; } }

	/// <summary>フレンド枠をあといくつ広げられるか</summary>
	public uint getFriendListAddLimit { get { return (nm.startUpData != null && playerStatus != null) ? (uint)Mathf.Max(0, nm.startUpData.friend_list_max_cap - (int)playerStatus.friend_list_cap) : 0; } }

	/// <summary>ヘルプ画面で開く項目を選ぶ</summary>
	public void SetSelectHelpPage(TransitParamHelp _help)
	{
		// A null argument is replaced by defaults rather than stored as null.
		_transitParamHelp = _help ?? new TransitParamHelp();
		selectHelpMainIndex = _transitParamHelp.helpMaineId;
		selectHelpSubIndex = _transitParamHelp.helpSubId;
		// A description id of 0 or less becomes -1, meaning none.
		selectDescriptionIndex = (_transitParamHelp.descriptionId > 0) ? _transitParamHelp.descriptionId : -1;
	}

	#endregion

	#region リーグ(結果・ランキング)

	/// <summary>リーグの称号枠</summary>
	public uint getPlayerFrame { get { return (userInfo != null && userInfo.playerData != null) ? userInfo.playerData.rtpvp_frame_id : 0; } }

	public bool isExistOtherLeagueTeam { get { return otherLeagueTeam != null; } }

	/// <summary>リーグ戦 1 回ごとの結果のデータを捨てる</summary>
	public void ClearLeagueExternalDataEveryTime()
	{
		// Run before each league battle. It also calls DamageReset, which writes zero damage
		// totals to PlayerPrefs.
		resultOpponentFriendData = null;
		demoted_flag = false;
		leagueBattleReport = new LeagueBattleReport();
		DamageReset();
	}

	/// <summary>ランキングの種類ごとの一覧(順位の順)</summary>
	public List<LeagueRankingInfo> GetLeagueRankingInfos(LeagueRankingType _rankingType)
	{
		// Picks the source dictionary by ranking type; WorldRecordTotal reads rRankigLog.
		Dictionary<string, Net.RtPvPRankingData> list;
		switch (_rankingType)
		{
		case LeagueRankingType.TitleTotal:			list = tRankingTotalList; break;
		case LeagueRankingType.TitleMy:				list = tRankingAroundList; break;
		case LeagueRankingType.WorldTotal:			list = rRankingTotalList; break;
		case LeagueRankingType.WorldMy:				list = rRankingAroundList; break;
		case LeagueRankingType.WorldFriend:			list = rRankingFriendList; break;
		case LeagueRankingType.WorldRecordTotal:	list = rRankigLog; break;
		// Unlisted ranking types give an empty list.
		default:									list = null; break;
		}
		List<LeagueRankingInfo> ret = new List<LeagueRankingInfo>();
		if (list == null) { return ret; }
		foreach (Net.RtPvPRankingData data in list.Values)
		{
			LeagueRankingInfo info = new LeagueRankingInfo();
			info.playerId = data.player_id;
			info.playerRank = data.player_rank;
			info.playerName = data.player_name;
			// The season comes from selectedSeasonId, not from the ranking data; public_id,
			// winCount, loseCount and charas keep their defaults.
			info.seasonId = selectedSeasonId;
			info.leagueId = GetLeagueId(data.title_id);
			info.titleId = data.title_id;
			info.titlePoint = data.title_pt;
			info.rank = data.ranking;
			info.rankPoint = data.ranking_pt;
			info.rankFrame = data.frame_id;
			ret.Add(info);
		}
		// Sorts by rank ascending; List.Sort is not stable, so players with equal ranks may appear
		// in any order.
		ret.Sort((a, b) => a.rank.CompareTo(b.rank));
		return ret;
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
	public enum LeagueLockState { NotAchieved = 0, Achievement, Locked, Unlock, Open }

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

	/// <summary>
	/// Value type of loadGameDataPhase, which starts at Start.
	/// </summary>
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
		/// <summary>
		/// Starts as an empty array, not null.
		/// </summary>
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
			// Uses the ExternalData singleton for GetLeagueId, so it must exist before these
			// records are built.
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
			// Copies the season id, dates and news id from the open data.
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
		/// <summary>
		/// Starts empty; UpdatePlayerMissionData changes only clear_flag, not this list.
		/// </summary>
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
		/// <summary>
		/// Condition types that were never set read as 0.
		/// </summary>
		private readonly Dictionary<GameConfig.SubMissionConditionType, int> values = new Dictionary<GameConfig.SubMissionConditionType, int>();
		public List<MissionInfo.SubMission> subMissions = new List<MissionInfo.SubMission>();

		public SubMissionAchievementInfo() { }

		public SubMissionAchievementInfo(List<MissionInfo.SubMission> _subMissions)
		{
			// A null argument keeps the empty list; otherwise the caller's list is used as is, not
			// copied.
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

		public void AddAchievementValue(GameConfig.SubMissionConditionType _type, int _value)
		{
			// Starts from 0 for a new type; adding 3 twice gives 6.
			values[_type] = GetAchievementValue(_type) + _value;
		}
	}


	/// <summary>アリーナのバトルの補正(表の値は %。属性の表は属性 1 から 5 の順)</summary>
	[Serializable]
	public class PvPParam
	{
		public int arenaHp = 100;
		public int arenaTurn = 30;
		public int arenaSP = -1;			// 負なら初期チャクラ + 値 + 1 (-1 で初期チャクラのまま)
		/// <summary>
		/// Enemy-side counterpart of arenaSP, with the same rule for negative values.
		/// </summary>
		public int arenaEnemySP = -1;
		/// <summary>
		/// One entry per attribute 1 to 5, at indexes 0 to 4; 100 leaves HP unchanged.
		/// </summary>
		public int[] attributeHPs = { 100, 100, 100, 100, 100 };
		public int[] attributeEnemyHPs = { 100, 100, 100, 100, 100 };
		public int[] attributeAtks = { 100, 100, 100, 100, 100 };
		public int[] attributeEnemyAtks = { 100, 100, 100, 100, 100 };
	}

	/// <summary>リーグランキングの 1 人分</summary>
	public class LeagueRankingInfo
	{
		public ulong playerId;
		public uint playerRank;
		public string playerName = string.Empty;
		/// <summary>
		/// Not filled by GetLeagueRankingInfos, so it stays 0 there.
		/// </summary>
		public ulong public_id;
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public uint titlePoint;
		public uint rank;
		public uint rankPoint;
		public uint rankFrame;
		/// <summary>
		/// GetLeagueRankingInfos leaves winCount and loseCount at 0.
		/// </summary>
		public uint winCount;
		public uint loseCount;
		public Net.CharaData[] charas = new Net.CharaData[0];
	}

	/// <summary>リーグランキングのプレート(リーグ・称号)1 枚分</summary>
	public class LeagueRankingPlateInfo
	{
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public bool isSelected;
	}

	/// <summary>修練場の報酬</summary>
	public class TowerRewardInfo
	{
		/// <summary>報酬の種類(踏破・階層・初回クリア)</summary>
		public enum RewardType { Complete, Map, FirstClear }
	}

	#endregion
}
