/*
 * Holds player-wide game parameters as one Unity-serializable object: timers, gacha costs, battle
 * multipliers, rank tables, colors and names, league matching settings and several menu
 * definitions. Each menu is a private serialized list that a getter filters by
 * SystemConfig.isJapanRom on every access, and the Get*MenuData lookups search that filtered
 * result by menuId. Rank values come from scanning rankRanges, which must be in ascending rank
 * order. MakeFilterMask and MakeFilterText convert between a filter string, bit masks and readable
 * text. Clone makes a copy in which the rank, multiplier and gacha tables are detached from the
 * original.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤー全体で使用するパラメータ情報
/// </summary>
[System.Serializable]
public class PlayerParamInfo
{
	public int secondPerStamina = 60;
	/// <summary>
	/// Written as 60*60, so the default is 3600; the tower ticket field below uses the same
	/// product.
	/// </summary>
	public int secondPerArenaTicket = 60*60;
	public int secondPerTowerTicket = 60*60;
	public int mixRingPerLevel = 100;
	public int ultimateEvoRingCoef = 100;
	public int degDefaultRing = 100;
	public int friendPointPerGacha = 100;
	public int gemPerRareGacha = 5;
	public int gemPerEventGacha = 5;
	public int abilityCostDownRate = 10;
	/// <summary>
	/// Holds eleven entries, all zero until serialized data fills them. Clone copies this array
	/// with Array.Copy, so the clone gets its own array of the same length.
	/// </summary>
	public int[] abiCostDownRate = new int[11];
	
	public float gridSize		= 75.0f;
	public float attrTwice		= 1.5f;	//属性２倍
	public float attrAlleviate	= 0.5f;	//属性半減
	public float criticalRate	= 1.5f;	//クリティカル

	/// <summary>
	/// Reads the endRank of the last rankRanges entry, so that entry must hold the highest rank,
	/// which matches the ascending scan in GetValue. An empty list makes the index -1 and the
	/// access throws.
	/// </summary>
	public int	 maxRank {
		get { return rankRanges[rankRanges.Count-1].endRank; }
	}
	
	public int skillViewBgId = 110101;
	public uint skillViewEnemyId = 11262;
	
	public int ruleVersion = 2;
	public bool usePvPGlobalRankingReward = true;
	/// <summary>
	/// The {0:D5} specifier pads an integer to five digits, so an argument of 42 yields
	/// "img_event_banner_00042"; the two formats below work the same way.
	/// </summary>
	public string useDownLoadBannerFormat = "img_event_banner_{0:D5}";
	public string useDownLoadTowerBannerFormat = "img_tower_banner_{0:D5}";
	public string useDownLoadLeagueBannerFormat = "img_league_banner_{0:D5}";

	public bool isUseDownLoadEventBanner = false;
	
	/// <summary>
	/// GetTrackEventToken scans this list in order and uses the first tag whose name matches, so a
	/// duplicate name later in the list is never reached.
	/// </summary>
	public List<TrackEventTag> trackEventTags = new List<TrackEventTag>();

	public GrowthPushInfo debugJapanPushInfo = new GrowthPushInfo();		//デバッグ時に適応される日本通知IDリスト
	public GrowthPushInfo releaseJapanPushInfo = new GrowthPushInfo();	//リリース時に適応される日本通知IDリスト
	
	public GrowthPushInfo debugGlobalPushInfo = new GrowthPushInfo();		//デバッグ時に適応されるグローバル通知IDリスト
	public GrowthPushInfo releaseGlobalPushInfo = new GrowthPushInfo();	//リリース時に適応されるグローバル通知IDリスト

	public List<string> mailMessageList = new List<string>() { string.Empty ,"system_641" };

	public uint		reviewMissionId			= 100104;						//クチコミミッションID
	public string	sendMailId				= "1";							//ゲーム内メール.jp送付先ID

	public string	agreementURL			= "http://legal.publisher.example/terms";	//ゲーム利用規約URL
	public string	privacyPolicyURL		= "http://legal.publisher.example/privacy";	//プライバシーポリシーURL

	/// <summary>
	/// These maximum fields have no initializer and stay 0 unless the serialized data sets them.
	/// </summary>
	public int		maxMailSolt;											//最大メール保存数
	public int		maxFriendPoint;											//最大フレンドポイント値
	public int		maxGashaTicket;											//最大ガシャ券保持数
	public int		maxMoney;												//藩金最大値
	public int		maxJewel;												//巻物最大値
	public int		maxGem;													//宝石最大値
	public int		TSTlobbyCount			= 1;							//TST各ロビーの数
	public int		STGlobbyCount			= 1;							//STG各ロビーの数
	public int		CHKlobbyCount			= 1;							//CHK各ロビーの数
	public int		BNElobbyCount			= 1;							//BNE各ロビーの数
	public float	gashaBannerTime			= 1.5f;							//ガシャバナーの切り替え時間
	
	/// <summary>
	/// GetValue returns the first entry whose endRank is at least the requested rank, and maxRank
	/// reads the last entry. Entries must therefore be sorted by ascending endRank with no gaps for
	/// lookups to land in the intended range.
	/// </summary>
	public List<RankRange> rankRanges			= new List<RankRange>();	//ランク毎の設定データ
	public List<MultiFloorRange> multiFloorRange = new List<MultiFloorRange>();
	
	//成長素材取得設定データ
	public ExLimitMaterialTable exLimitMatTable = new ExLimitMaterialTable();
	
	public string[] stateTypeAffiliationLanguageId = {
		string.Empty,
		"system_832","system_833","system_834","system_835","system_836",
		"system_837","system_838","system_839","system_840","system_841",
		"system_861","system_881",string.Empty,string.Empty
	};

	/// <summary>
	/// These arrays have no initializer and are null until deserialized. The Get* helpers below
	/// check the index range but read Length directly, so a null array throws. Clone copies
	/// attrColors and both name arrays, but typeColors and aspFrames stay shared with the clone.
	/// </summary>
	public Color[] attrColors;
	public Color[] typeColors;
	public string[] typeNamesJP;
	public string[] attrNamesJP;
	public int[] aspFrames;
	
	//ガシャ演出の様々な最大レア度
	public GashaSpec[] GashaSpecList = new GashaSpec[]
	{
	    new GashaSpec(95.0f, 5.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.0f, 0.0f),
	    new GashaSpec(10.0f, 90.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.0f, 0.0f),
	    new GashaSpec( 0.0f, 50.0f, 30.0f,  0.0f, 20.0f,  0.0f,  0.0f, 0.0f),
	    new GashaSpec( 0.0f,  0.0f, 40.0f, 10.0f, 10.0f, 30.0f, 10.0f, 0.0f),
	    new GashaSpec( 0.0f,  0.0f,  0.0f, 40.0f,  0.0f,  0.0f, 20.0f, 40.0f),
	    new GashaSpec( 0.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.0f, 0.0f),
	    new GashaSpec( 0.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.0f, 0.0f),
	};

	public List<string> GashaCategoryNameLangId = new List<string>()
	{
	    string.Empty,
	    "common_name_754",
	    "common_name_755",
	    "common_name_756",
	    "common_name_757",
	    "common_name_758",
		"common_name_778",
	};
		
	public int maxBuffTurn = 99;	// バフ系上昇量
	
	/// <summary>
	/// Each step adds one sixth: 7/6 = 1.1666666, 8/6 = 1.3333334, up to 12/6 = 2.0.
	/// </summary>
	public float[] AtkUpRanks 	= {1.1666666f, 1.3333334f, 1.50f, 1.6666666f, 1.8333334f, 2.0f};	// 攻撃力上昇ランク.
	/// <summary>
	/// Six ranks in steps of 1000.
	/// </summary>
	public int[] BarrierRanks 	= {1000, 2000, 3000, 4000, 5000, 6000};						// バリア、シールド、ガード、かばう ランク.
	public float[] SlipRanks 	= {0.01f, 0.02f, 0.03f};									// 回避率上昇倍率.
	
	/// <summary>
	/// Each entry is the reciprocal of the AtkUpRanks entry at the same index, i.e. 6/(7+i): 6/7 =
	/// 0.857, 6/8 = 0.75, up to 6/12 = 0.5. A rank-n decrease therefore exactly cancels a rank-n
	/// increase.
	/// </summary>
	public float[] AtkDownRanks = { 
		0.85714287f, 0.75f, 0.6666667f, 0.6f, 0.54545456f, 0.5f};	// 攻撃力減少ランク.
	/// <summary>
	/// Nine ranks in steps of 0.05, from 0.05 up to 0.45; ResistRanks below uses the same values.
	/// </summary>
	public float[] ScapeGoatRanks 	= {0.05f, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.45f};	// かばう確率.
	public float[] ResistRanks 	 	= {0.05f, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.45f};		// 状態異常属性減少率.
	/// <summary>
	/// Twenty ranks in steps of 0.05, so the last rank reaches 1.0.
	/// </summary>
	public float[] ReliefRanks 	 	= { 0.05f, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.45f, 0.5f, 0.55f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 0.95f, 1.0f};	// 受けるダメージ減少率.
	/// <summary>
	/// The up and down speed tables move by 0.1 per rank in opposite directions, from 1.1 to 1.5
	/// and from 0.9 to 0.5.
	/// </summary>
	public float[] SpdUpRanks 		= {1.1f, 1.2f, 1.3f, 1.4f, 1.5f};		// 速さ上昇ランク.
	public float[] SpdDownRanks 	= {0.9f, 0.8f, 0.7f, 0.6f, 0.5f};		// 速さ減少ランク.
	
	public float   BuildUpLimit  = 0.5f;	// 成長素材
	public int 	   TurnHealLimit = 10000;	// 回復量上限
	public int	   ProtectMaxRank		= 6;	// 庇う最大ランク(No.210)

	//コンボチャクラノルマ数
	public int	   comboChakraLine = 10;
	
	public int	   skillMotionBack = 150;	// スキル演出ブレンディング
 	public float   pointMarkerTime = 1.5f;  // アピールポイント表示時間
	public float   stampTime = 2.5f;        // アピ場スタンプ表示時間

	public bool	   isSendMarker = true;		// サーバーに送るかどうか.
	public bool	   isFollowPlayer = true;	// 自身のデモを流すかどうか.
	public bool	   isFollowEnemy = true;	// 相手のデモを流すかどうか.
	
	/// <summary>
	/// 3 * 24 * 60 * 60 = 259200, the number of seconds in three days; the next field uses the same
	/// product.
	/// </summary>
	public int gashaExpireCaution = (3 * 24 * 60 * 60);
	public int gemLimitedExpireCaution = (3 * 24 * 60 * 60);
	
	public int shakePower = 15360;
	public int shakeResist = 102;
	public int shakeSpring = 448;

	public bool	   useStoryStageClearReaward	= true;	// ストーリー報酬リストのリワードを利用するかどうか
	public bool    useEventStageClearReaward	= true;	// イベント報酬リストのリワードを利用するかどうか
	public bool	   useStoryMissionClearReaward	= true;	// ストーリーミッション報酬リストのリワードを利用するかどうか
	public bool    useEventMissionClearReaward	= true;	// イベントミッション報酬リストのリワードを利用するかどうか

	public bool    isNextDayToTitle				= true;	// ホーム左右ボタンの遷移先をトピックスにする
	public  GameConfig.HomeReelButtonTypes
		homeReelButtonType = GameConfig.HomeReelButtonTypes.None;		// ホーム画面で表示する左右ボタンの種類(None=全て表示 ,Title=トピックスのみ表示, Gasha=ガチャ情報のみ表示 , Evolve=広告特域)
	public List<GameConfig.HomeReelButtonTypes> useHomeReelButtonTypeList = new List<GameConfig.HomeReelButtonTypes>();	// ローテーションさせる対象リスト
	
	[System.Serializable]
	public class UnitPlusStatus
	{
		/// <summary>
		/// The parameterless constructor sets all four fields to zero, and the other one copies its
		/// four arguments in the order they are declared.
		/// </summary>
		public UnitPlusStatus() {id = 0; s = 0; a = 0; d = 0;}
		public UnitPlusStatus(uint _id, int _s, int _a, int _d) {id = _id; s = _s; a = _a; d = _d;}
		public uint id;
		public int s;
		public int a;
		public int d;
	}
	
	/// <summary>
	/// The getter keeps this list order when it builds its result. Reordering these lines changes
	/// the order callers receive, while lookups by menuId still find the same item.
	/// </summary>
	[SerializeField]
	private List<MenuListItemData> m_unitMenuList = new List<MenuListItemData>(new MenuListItemData[] {
			new MenuListItemData( 0,  0, MenuListItemData.RomType.All, "common_name_10"	 , "list_icon_team"), 
			new MenuListItemData( 1,  1, MenuListItemData.RomType.All, "common_name_11"	 , "list_icon_strengthen"), 
			new MenuListItemData( 2,  2, MenuListItemData.RomType.All, "common_name_13"	 , "list_icon_awaken"), 
			new MenuListItemData( 3,  3, MenuListItemData.RomType.All, "common_name_539", "list_icon_rebirth"), 
			new MenuListItemData( 4,  4, MenuListItemData.RomType.All, "common_name_14"	 , "list_icon_dismissal"), 
			new MenuListItemData( 5,  5, MenuListItemData.RomType.All, "common_name_15"  , "list_icon_charalist"), 
			new MenuListItemData( 6,  7, MenuListItemData.RomType.All, "common_name_16"  , "list_icon_picturebook"), 
			new MenuListItemData( 7,  6, MenuListItemData.RomType.All, "system_771"		 , "list_icon_material"), 
	});
	
	/// <summary>
	/// Builds a new list on every access, so a caller that edits the result does not change
	/// m_unitMenuList. JapanOnly items are kept only when SystemConfig.isJapanRom is true and
	/// GlobalOnly items only when it is false. All items, and any other romType, are always kept.
	/// </summary>
	public List<MenuListItemData> getUnitMenuDataList
	{
		get
		{
			List<MenuListItemData> list = new List<MenuListItemData>();
			foreach (var d in m_unitMenuList)
			{
				switch (d.romType)
				{
					// In C#, continue inside a switch applies to the enclosing foreach, so it
					// skips list.Add and moves to the next item. The break leaves only the switch,
					// so the item is then added.
					case MenuListItemData.RomType.JapanOnly: { if (!SystemConfig.isJapanRom)  continue; } break;
					case MenuListItemData.RomType.GlobalOnly:{ if (SystemConfig.isJapanRom)   continue; } break;
				}
				list.Add(d);
			}
			return list;
		}
	}
	
	/// <summary>
	/// Searches the filtered list, so an item hidden on the current ROM cannot be found even though
	/// it is stored. With no match, List.Find returns the default value of MenuListItemData. Each
	/// call rebuilds the filtered list.
	/// </summary>
	public MenuListItemData GetUnitMenuData(int _menuId)
	{
		return getUnitMenuDataList.Find(x => x.menuId == _menuId);
	}
	
	public List<TransitMode> descriptionDisablePage = new List<TransitMode>(new TransitMode[] {
		TransitMode.Home_Home,
	});

	/// <summary>
	/// The first numbers here are not in ascending order. The getter returns items in this line
	/// order, and GetShopMenuData matches on menuId, not on position.
	/// </summary>
	[SerializeField]
	private List<MenuListItemData> m_shopMenuList = new List<MenuListItemData>(new MenuListItemData[] {
			new MenuListItemData( 0,  0, MenuListItemData.RomType.All, "common_name_40" , "list_icon_purchase_stone"),
			new MenuListItemData( 8,  1, MenuListItemData.RomType.All, "common_name_624", "list_icon_granny_cat_coin_limited_001"),
			new MenuListItemData( 5,  2, MenuListItemData.RomType.All, "common_name_540", "list_icon_granny_cat_coin_01"),
			new MenuListItemData( 1,  3, MenuListItemData.RomType.All, "common_name_41" , "list_icon_recovery_stamina"),
			new MenuListItemData( 2,  4, MenuListItemData.RomType.All, "common_name_272", "list_icon_recovery_pvp"),
			new MenuListItemData( 3,  5, MenuListItemData.RomType.All, "common_name_268", "list_icon_extension_charalist"),
			new MenuListItemData( 4,  6, MenuListItemData.RomType.All, "common_name_44" , "list_icon_extension_friendlist"),
	});
	
	/// <summary>
	/// Uses the same ROM filter as getUnitMenuDataList and likewise returns a fresh list on each
	/// access.
	/// </summary>
	public List<MenuListItemData> getShopMenuDataList
	{
		get
		{
			List<MenuListItemData> list = new List<MenuListItemData>();
			foreach (var d in m_shopMenuList)
			{
				switch (d.romType)
				{
					case MenuListItemData.RomType.JapanOnly: { if (!SystemConfig.isJapanRom)  continue; } break;
					case MenuListItemData.RomType.GlobalOnly:{ if (SystemConfig.isJapanRom)   continue; } break;
				}
				list.Add(d);
			}
			return list;
		}
	}
	
	/// <summary>
	/// Like GetUnitMenuData, this searches only the items visible on the current ROM.
	/// </summary>
	public MenuListItemData GetShopMenuData(int _menuId)
	{
		return getShopMenuDataList.Find(x => x.menuId == _menuId);
	}

	/// <summary>
	/// The fourth entry is JapanOnly, so outside a Japan ROM getOtherMenuDataList returns eleven of
	/// these twelve entries and GetOtherMenuData can never return that entry.
	/// </summary>
	[SerializeField]
	private List<MenuListItemData> m_otherMenuList = new List<MenuListItemData>(new MenuListItemData[] {
		new MenuListItemData( 0,  0, MenuListItemData.RomType.All,		"common_name_35" , "list_icon_setting"),
		new MenuListItemData( 1,  1, MenuListItemData.RomType.All,		"common_name_280", "list_icon_support"),
		new MenuListItemData( 2,  2, MenuListItemData.RomType.All,		"common_name_281", "list_icon_help"),
		new MenuListItemData( 3,  3, MenuListItemData.RomType.JapanOnly,"common_name_282", "list_icon_possession"),
		new MenuListItemData( 4,  4, MenuListItemData.RomType.All,		"common_name_288", "list_icon_dates"),
		new MenuListItemData( 5,  5, MenuListItemData.RomType.All,		"common_name_283", "list_icon_rename"),
		new MenuListItemData( 6,  6, MenuListItemData.RomType.All,		"common_name_284", "list_icon_backup"),
		new MenuListItemData( 7,  7, MenuListItemData.RomType.All,		"common_name_286", "list_icon_terms"),
		new MenuListItemData( 8,  8, MenuListItemData.RomType.All,		"system_570"	 , "list_icon_privacy"),
		new MenuListItemData( 9,  9, MenuListItemData.RomType.All,		"common_name_285", "list_icon_copyright"),
		new MenuListItemData(10, 10, MenuListItemData.RomType.All,		"system_571"	 , "list_icon_license"),
		new MenuListItemData(11, 11, MenuListItemData.RomType.All,		"common_name_287", "list_icon_return_title"),
	});
	
	/// <summary>
	/// Uses the same ROM filter as the other menu getters.
	/// </summary>
	public List<MenuListItemData> getOtherMenuDataList
	{
		get
		{
			List<MenuListItemData> list = new List<MenuListItemData>();
			foreach (var d in m_otherMenuList)
			{
				switch (d.romType)
				{
					case MenuListItemData.RomType.JapanOnly: { if (!SystemConfig.isJapanRom)  continue; } break;
					case MenuListItemData.RomType.GlobalOnly:{ if (SystemConfig.isJapanRom)   continue; } break;
				}
				list.Add(d);
			}
			return list;
		}
	}
	
	/// <summary>
	/// Returns the default value when no visible item matches, which includes the JapanOnly entry
	/// on a non-Japan ROM.
	/// </summary>
	public MenuListItemData GetOtherMenuData(int _menuId)
	{
		return getOtherMenuDataList.Find(x => x.menuId == _menuId);
	}

	/// <summary>
	/// The label arguments in the debug lists are literal Japanese text, while the player menus
	/// pass language-id strings such as "common_name_10".
	/// </summary>
	[SerializeField]
	private List<MenuListItemData> m_debugSystemList = new List<MenuListItemData>(new MenuListItemData[] {
			new MenuListItemData( 0,  0, MenuListItemData.RomType.All,	"アカウント削除",""),
			new MenuListItemData( 1,  1, MenuListItemData.RomType.All,	"プレゼントボックス追加",""),
			new MenuListItemData( 2,  2, MenuListItemData.RomType.All,	"チュートリアル進行更新",""),
			new MenuListItemData( 3,  3, MenuListItemData.RomType.All,	"ログイン回数更新",""),
			new MenuListItemData( 4,  4, MenuListItemData.RomType.All,	"機能追加説明閲覧データリセット",""),
			new MenuListItemData( 5,  5, MenuListItemData.RomType.All,	"初心者忍トライアル初回閲覧データリセット",""),
			new MenuListItemData( 6,  6, MenuListItemData.RomType.All,	"忍ランク値チェックデータリセット",""),
			new MenuListItemData( 7,  7, MenuListItemData.RomType.All,	"利用規約閲覧データリセット",""),
			new MenuListItemData( 8,  8, MenuListItemData.RomType.All,	"イベントストーリーデモ閲覧データリセット",""),
			new MenuListItemData( 9,  9, MenuListItemData.RomType.All,	"お知らせ訴求閲覧データリセット",""),
			new MenuListItemData( 10, 10, MenuListItemData.RomType.All,	"課金APIデバッグモードON",""),
			new MenuListItemData( 11, 11, MenuListItemData.RomType.All,	"課金APIデバッグモードOFF",""),
	});

	[SerializeField]
	private List<MenuListItemData> m_debugCharaList = new List<MenuListItemData>(new MenuListItemData[] {
			new MenuListItemData( 0,  0, MenuListItemData.RomType.All,	"キャラクター追加",""),
			new MenuListItemData( 1,  1, MenuListItemData.RomType.All,	"キャラクター追加【限界突破】",""),
			new MenuListItemData( 2,  2, MenuListItemData.RomType.All,	"キャラクター追加【一括追加】",""),
			new MenuListItemData( 3,  3, MenuListItemData.RomType.All,	"キャラクター【最大値一括追加】",""),
			new MenuListItemData( 4,  4, MenuListItemData.RomType.All,	"一括削除【キャラリスト内】",""),
			new MenuListItemData( 5,  5, MenuListItemData.RomType.All,	"キャラクター更新",""),
			new MenuListItemData( 6,  6, MenuListItemData.RomType.All,	"キャラクター【図鑑更新】",""),
	});

	[SerializeField]
	private List<MenuListItemData> m_debugAPITopList = new List<MenuListItemData>(new MenuListItemData[] {
			new MenuListItemData( 0,  0, MenuListItemData.RomType.All,	"フレンド関連API",""),
			new MenuListItemData( 1,  1, MenuListItemData.RomType.All,	"プレイヤー関連API",""),
			new MenuListItemData( 2,  2, MenuListItemData.RomType.All,	"キャラクター関連API",""),
			new MenuListItemData( 3,  3, MenuListItemData.RomType.All,	"ミッション関連API",""),
			new MenuListItemData( 4,  4, MenuListItemData.RomType.All,	"PVP関連API",""),
			new MenuListItemData( 5,  5, MenuListItemData.RomType.All,	"忍界武闘場関連API",""),
			new MenuListItemData( 6,  6, MenuListItemData.RomType.All,	"システム関連API",""),
			new MenuListItemData( 7,  7, MenuListItemData.RomType.All,	"ガシャ関連API",""),
	});

	/// <summary>
	/// All debug entries are marked All, so this filter keeps every item. Unlike the player menus,
	/// the three debug lists have no lookup-by-id helper.
	/// </summary>
	public List<MenuListItemData> getdebugSystemDataList
	{
		get
		{
			List<MenuListItemData> list = new List<MenuListItemData>();
			foreach (var d in m_debugSystemList)
			{
				switch (d.romType)
				{
					case MenuListItemData.RomType.JapanOnly: { if (!SystemConfig.isJapanRom)  continue; } break;
					case MenuListItemData.RomType.GlobalOnly:{ if (SystemConfig.isJapanRom)   continue; } break;
				}
				list.Add(d);
			}
			return list;
		}
	}

	/// <summary>
	/// Uses the same ROM filter and returns a new list on each access.
	/// </summary>
	public List<MenuListItemData> getdebugCharaDataList
	{
		get
		{
			List<MenuListItemData> list = new List<MenuListItemData>();
			foreach (var d in m_debugCharaList)
			{
				switch (d.romType)
				{
					case MenuListItemData.RomType.JapanOnly: { if (!SystemConfig.isJapanRom)  continue; } break;
					case MenuListItemData.RomType.GlobalOnly:{ if (SystemConfig.isJapanRom)   continue; } break;
				}
				list.Add(d);
			}
			return list;
		}
	}

	/// <summary>
	/// Uses the same ROM filter and returns a new list on each access.
	/// </summary>
	public List<MenuListItemData> getdebugAPITopDataList
	{
		get
		{
			List<MenuListItemData> list = new List<MenuListItemData>();
			foreach (var d in m_debugAPITopList)
			{
				switch (d.romType)
				{
					case MenuListItemData.RomType.JapanOnly: { if (!SystemConfig.isJapanRom)  continue; } break;
					case MenuListItemData.RomType.GlobalOnly:{ if (SystemConfig.isJapanRom)   continue; } break;
				}
				list.Add(d);
			}
			return list;
		}
	}

	[SerializeField]
	private List<MenuListItemData> m_friendMenuList = new List<MenuListItemData>(new MenuListItemData[] {
			new MenuListItemData( 0,  0, MenuListItemData.RomType.All,	"common_name_444", "list_icon_friendlist"),
			new MenuListItemData( 1,  1, MenuListItemData.RomType.All,	"system_866"		, "list_icon_helper"),
			new MenuListItemData( 2,  2, MenuListItemData.RomType.All,	"common_name_277"	, "list_icon_search_friend"),
			new MenuListItemData( 3,  3, MenuListItemData.RomType.All,	"common_name_146"	, "list_icon_mailbox"),
			new MenuListItemData( 4,  4, MenuListItemData.RomType.All,	"common_name_149"	, "list_icon_approval_friend"),
			new MenuListItemData( 5,  5, MenuListItemData.RomType.All,	"common_name_152"	, "list_icon_applying_friend"),
	});

	/// <summary>
	/// Uses the same ROM filter as the other menus, and its result is what GetFriendMenuData
	/// searches.
	/// </summary>
	public List<MenuListItemData> getFriendMenuDataList
	{
		get
		{
			List<MenuListItemData> list = new List<MenuListItemData>();
			foreach (var d in m_friendMenuList)
			{
				switch (d.romType)
				{
					case MenuListItemData.RomType.JapanOnly: { if (!SystemConfig.isJapanRom)  continue; } break;
					case MenuListItemData.RomType.GlobalOnly:{ if (SystemConfig.isJapanRom)   continue; } break;
				}
				list.Add(d);
			}
			return list;
		}
	}
	
	/// <summary>
	/// With no visible item matching _menuId, returns the default value of MenuListItemData.
	/// </summary>
	public MenuListItemData GetFriendMenuData(int _menuId)
	{
		return getFriendMenuDataList.Find(x => x.menuId == _menuId);
	}
	
	[System.Serializable]
	public class FilterMask
	{
		/// <summary>
		/// Every flag starts true, so a new mask lets everything through: ten rarity flags and
		/// thirteen type flags.
		/// </summary>
		public List<bool> rares = new List<bool>(new bool[] {true,true,true,true,true,true,true,true,true,true});
		public List<bool> types = new List<bool>(new bool[] {true,true,true,true,true,true,true,true,true,true,true,true,true});
		public uint unitTypeFilterVersion = 1;
	}
	
	public List<uint> tutorialSupportCharaTitleId = new List<uint>(new uint[] {47,8});
	public FilterMask filterMask = new FilterMask();

	/// <summary>
	/// Maps each 'A'..'Z' character to bit 1..26 of typeMask and each '1'..'9' character to bit
	/// 1..9 of attrMask, so bit 0 is never set. Any other character, including lowercase letters,
	/// is ignored, and a repeated character sets the same bit again. For example, "B3" gives
	/// typeMask = 1&lt;&lt;2 = 4 and attrMask = 1&lt;&lt;3 = 8. A mask with no bits becomes -1 (all
	/// bits set), so "A" alone gives typeMask 2 and attrMask -1.
	/// </summary>
	public static void	MakeFilterMask(string filter,out int typeMask,out int attrMask)
	{
		typeMask = 0;
		attrMask = 0;
		// A null filter is treated as empty, which leaves both masks at -1.
		if (filter == null)
			filter = string.Empty;
		int idx = 0;
		while (idx < filter.Length)
		{
			char f = filter[idx++];
			if (f >= 'A' && f <= 'Z')
				typeMask |= (1 << (1 + (f - 'A')));
			if (f >= '1' && f <= '9')
				attrMask |= (1 << (1 + (f - '1')));
		}
		if (typeMask == 0)
			typeMask = -1;
		if (attrMask == 0)
			attrMask = -1;
	}

	/// <summary>
	/// Turns masks from MakeFilterMask back into text. A negative mask, such as the -1 from
	/// MakeFilterMask, is left out, and so is a zero mask. Bit i looks up name index i, so 'A' in
	/// the filter string (bit 1) maps to index 1 of typeNamesJP.
	/// </summary>
	public string	MakeFilterText(int typeMask,int attrMask)
	{
		string ret;
		// Both masks negative means no filter at all, which yields an empty string. If one mask is
		// -1 and the other is 0, both parts are skipped and the join below also yields an empty
		// string.
		if (typeMask < 0 && attrMask < 0) {
			ret = string.Empty;
		} else {
			var l = new List<string>();
			if (typeMask > 0) {
				var t = new List<string>();
				// Runs from 1 through 31. Bit 0 is skipped to match MakeFilterMask, which never
				// sets it. Because typeMask is positive here, bit 31 (the sign bit) is never set.
				for (int i = 1; i <= 31; i++) {
				    if ((typeMask & (1 << i)) != 0)
				        t.Add(GetTypeNameJP(i));
				}
				// With typeMask = 4, only bit 2 is set, so this adds typeNamesJP[2] followed by
				// "タイプ". Several names are joined with "と" before the suffix.
				l.Add(string.Join("と", t.ToArray()) + "タイプ");
			}
			if (attrMask > 0) {
				var t = new List<string>();
				// This loop stops at bit 30, one bit lower than the type loop.
				for (int i = 1; i < 31; i++) {
					if ((attrMask & (1 << i)) != 0) {
						var n = GetAttrNameJP(i);
						// Attribute index 7 gets the suffix "属性" and every other index gets "系".
						if (i == 7)
							n += "属性";
						else
							n += "系";
						t.Add(n);
					}
				}
				l.Add(string.Join("と",t.ToArray()));
			}
			// The type part and the attribute part are joined with "と", so a string with both
			// letters and digits yields two clauses.
			ret = string.Join("と", l.ToArray());
		}
		return ret;
	}

	/// <summary>RankRange の添字（0 は経験値、1 はスタミナ、2 はコスト）</summary>
	public enum TypeRange { ExpType, Stamina, Cost }

	/// <summary>
	/// GetExp, GetStamina and GetCost pass the TypeRange value as the table index into each
	/// RankRange.
	/// </summary>
	public int GetExp(uint rank) {
		return GetValue((int)TypeRange.ExpType, rank);
	}
	public int GetStamina(uint rank) {
		return GetValue((int)TypeRange.Stamina, rank);
	}
	public int GetCost(uint rank) {
		return GetValue((int)TypeRange.Cost, rank);
	}
	/// <summary>
	/// Takes the first range whose endRank is at least rank and converts rank into a 1-based offset
	/// within that range. For a range with startRank 11 and endRank 20, rank 15 becomes GetValue(15
	/// - 11 + 1) = GetValue(5). A rank above every endRank, or an empty list, returns 0.
	/// </summary>
	public int GetValue(int type, uint rank)
    {
        for (int i = 0; i < rankRanges.Count; i++) {
            if (rank <= rankRanges[i].endRank)
                return rankRanges[i][type].GetValue((uint)(rank-rankRanges[i].startRank+1));
        }
        return 0;
    }

    /// <summary>
    /// Any index outside the array returns Color.gray instead of throwing; GetTypeColor below does
    /// the same.
    /// </summary>
    public Color GetAttrColor(int attr)
    {
        return (attr < 0 || attr >= attrColors.Length) ? Color.gray : attrColors[attr];
    }
    public Color GetTypeColor(int type)
    {
        return (type < 0 || type >= typeColors.Length) ? Color.gray : typeColors[type];
    }

    /// <summary>
    /// Only forwards to GetTypeNameJP; GetAttrName likewise forwards to GetAttrNameJP.
    /// </summary>
    public string GetTypeName(int index)
    {
        return GetTypeNameJP(index);
    }

    /// <summary>
    /// Any out-of-range index returns "?". Index 0 is valid here, even though the filter masks
    /// never produce it.
    /// </summary>
    public string GetTypeNameJP(int index)
    {
        return (index < 0 || index >= typeNamesJP.Length) ? "?" : typeNamesJP[index];
    }

    public string GetAttrName(int index)
    {
        return GetAttrNameJP(index);
    }

    public string GetAttrNameJP(int index)
    {
        return (index < 0 || index >= attrNamesJP.Length) ? "?" : attrNamesJP[index];
    }

    /// <summary>
    /// Clamps the index instead of rejecting it, so -3 reads the first element and a too-large
    /// index reads the last. The array must not be empty.
    /// </summary>
    public int GetAspFrames(int index)
    {
        return aspFrames[Mathf.Clamp(index, 0, aspFrames.Length-1)];
    }

	/// <summary>
	/// MemberwiseClone copies every field, but reference fields still point to the original
	/// objects. The steps below replace the rank tables, multiplier arrays, gacha specs, material
	/// table and several name and color arrays with copies. Fields not reassigned stay shared with
	/// the original, including typeColors, aspFrames, trackEventTags, the push infos, the menu
	/// lists, filterMask and league.
	/// </summary>
	public PlayerParamInfo Clone()
	{
		var ret = (PlayerParamInfo)this.MemberwiseClone();

		// 追加要素
		ret.attrColors = (UnityEngine.Color[])this.attrColors.Clone();
		ret.typeNamesJP = (string[])this.typeNamesJP.Clone();
		ret.attrNamesJP = (string[])this.attrNamesJP.Clone();
		// A new list is built and filled with RankRange.Clone results. Copying only the reference
		// would let changes to the clone's list reach the original.
		ret.rankRanges = new List<RankRange>();
		for(int i = 0;i < this.rankRanges.Count;i++)
		{
			ret.rankRanges.Add(this.rankRanges[i].Clone());
		}
		ret.multiFloorRange = new List<MultiFloorRange>();
		for(int i = 0;i < this.multiFloorRange.Count;i++)
		{
			ret.multiFloorRange.Add(this.multiFloorRange[i].Clone());
		}
		ret.AtkUpRanks = (float[])this.AtkUpRanks.Clone();
		ret.BarrierRanks = (int[])this.BarrierRanks.Clone();
		ret.SlipRanks = (float[])this.SlipRanks.Clone();
		ret.AtkDownRanks = (float[])this.AtkDownRanks.Clone();
		ret.ScapeGoatRanks = (float[])this.ScapeGoatRanks.Clone();
		ret.ResistRanks = (float[])this.ResistRanks.Clone();
		ret.ReliefRanks = (float[])this.ReliefRanks.Clone();
 
		ret.SpdUpRanks = (float[])this.SpdUpRanks.Clone();
		ret.SpdDownRanks = (float[])this.SpdDownRanks.Clone();

		// Only an empty array of the same length is created here; the loop further down fills each
		// slot with GashaSpec.Clone. Until then every slot is null.
		ret.GashaSpecList = new GashaSpec[this.GashaSpecList.Length];
		
		ret.exLimitMatTable = this.exLimitMatTable.Clone();
		
		// Copies element by element into a new array of the same size, which gives the same result
		// as Clone for this int array.
		var size = this.abiCostDownRate.Length;
		ret.abiCostDownRate = new int[size];
		System.Array.Copy(this.abiCostDownRate, ret.abiCostDownRate, size);
		
		// Runs from the last index down to 0. Each slot is written independently, so the direction
		// does not change the result.
		for (int i = this.GashaSpecList.Length-1; 0 <= i; --i)
		{
			ret.GashaSpecList[i] = this.GashaSpecList[i].Clone();
		}

		return ret;
	}

	/// <summary>
	/// Compares names with string ==, which is ordinal and case-sensitive, and returns the first
	/// matching tag's token. With no match it returns "".
	/// </summary>
	public string GetTrackEventToken(string _eventName)
	{
		foreach(TrackEventTag _tag in trackEventTags)
		{
			if(_eventName==_tag.eventName)
			{
				return _tag.getEventToken;
			}
		}
		return "";
	}

	/// <summary>
	/// Chooses only between the two release push infos, using SystemConfig.isJapanRom; neither
	/// debug field is read here.
	/// </summary>
	public GrowthPushInfo getPushInfo{
		get{
			if(SystemConfig.isJapanRom){
				return releaseJapanPushInfo;
			} else {
				return releaseGlobalPushInfo;
			}
		}
	}

	[System.Serializable]
	public class LeagueMatchingRange
	{
		public LeagueMatchingRange(){}
		/// <summary>
		/// Stores both bounds as given without checking that min is not greater than max.
		/// </summary>
		public LeagueMatchingRange(int min,int max)
		{
			this.min = min;
			this.max = max;
		}
		public int	min = 0;
		public int	max = 0;
	}
	
	[System.Serializable]
	public class League
	{
		public int			leagueMatchingTime = 180000;
		public int			leagueMatchingHostPhaseInterval_min = 5;
		public int			leagueMatchingHostPhaseInterval_max = 5;
		public int			leagueMatchingGuestPhaseInterval_min = 5;
		public int			leagueMatchingGuestPhaseInterval_max = 5;
		public uint[]		preOpenSeasonIds = new uint[]{1,2};
		public uint			maxMatchingPoint = 100;
		/// <summary>
		/// Five groups in steps of 20. The last value equals maxMatchingPoint (100).
		/// </summary>
		public uint[]		matchingGroup = new uint[]{20,40,60,80,100};						// 対戦ポイント
		public int			matchingPtNextSeason	= 20;											// 昇格降格ポイント
		/// <summary>
		/// Holds four ranges that alternate between ±5 and ±10; the next array widens the same
		/// pattern to ±20 and ±30.
		/// </summary>
		public LeagueMatchingRange[] matchingNormal1TitleIdRanges =								//同クラスフロアの対戦相手称号検索範囲
			new LeagueMatchingRange[] {
				new LeagueMatchingRange(-5,5),
				new LeagueMatchingRange(-10,10),
				new LeagueMatchingRange(-5,5),
				new LeagueMatchingRange(-10,10),
			};
		public LeagueMatchingRange[] matchingNormal2TitleIdRanges =								//同クラスフロアの対戦相手称号検索範囲
			new LeagueMatchingRange[] {
				new LeagueMatchingRange(-20,20),
				new LeagueMatchingRange(-30,30),
				new LeagueMatchingRange(-20,20),
				new LeagueMatchingRange(-30,30),
			};
		/// <summary>
		/// Both lost-floor ranges have an upper bound of 0, so they span only zero and negative
		/// offsets.
		/// </summary>
		public LeagueMatchingRange[] matchingLost1TitleIdRanges =								//降格予定フロアの対戦相手称号検索範囲
			new LeagueMatchingRange[] {
				new LeagueMatchingRange(-10,0),
			};
		public LeagueMatchingRange[] matchingLost2TitleIdRanges =								//降格予定フロアの対戦相手称号検索範囲
			new LeagueMatchingRange[] {
				new LeagueMatchingRange(-20,0),
			};

		public uint[]		matchingGroupTST = new uint[]{20,40,60,80,100};						// 対戦ポイント:七星コロシアム
		public uint[]		matchingGroupCHK = new uint[]{20,40,60,80,100};						// 対戦ポイント:忍界武闘場(中忍)
		public uint[]		matchingGroupSTG = new uint[]{20,40,60,80,100};						// 対戦ポイント:中忍選抜試験
		public uint[]		matchingGroupJDG = new uint[]{20,40,60,80,100};						// 対戦ポイント:審判（非推奨)
		public uint[]		matchingGroupBNE = new uint[]{20,40,60,80,100};						// 対戦ポイント:英雄の証
		
		public int			benefitPrescribedPlayCount = 10;	//特典報酬 / 指定回数
		
		/// <summary>
		/// Returns the array itself rather than a copy, so a caller that writes into it changes
		/// this League's data. The other per-mode arrays are not consulted.
		/// </summary>
		public uint[] GetMatchingGroup()
		{
			// デフォルトはBNE
			return matchingGroupBNE;
		}
					
	}
	
	/// <summary>
	/// Clone does not copy this object, so a cloned PlayerParamInfo shares the same League with the
	/// original.
	/// </summary>
	public League league = new League();
	
	public int friendBattleRoomIdKeepMinute = 30;
	public int friendBattleRematchSelectSecond = 30;
	
	/// <summary>
	/// Used as an index into photonRegionsCodes: 0 is the empty entry, 1 is "eu" and 2 selects
	/// "us".
	/// </summary>
	public int photonDefaultRegionGlobal = 2;
	/// <summary>
	/// Thirteen entries with an empty string at index 0, so the region codes occupy indices 1
	/// through 12.
	/// </summary>
	public string[] photonRegionsCodes =                 {
                string.Empty,
                "eu",       // Servers in Europe for Europe
                "us",       // Servers in the USA, unless Canada is in its own Cloud
                "usw",      // US, West Coast (Virginia for Washington, California for Oregon)
                "cae",      // Canada, East (Michigan)
                "asia",     // South East Asia (Singapore) & China (Guangzhou)
                "jp",       // Japan, currently uses the Singapore Cloud as fallback
                "au",       // Australia, no Azure Region available yet, uses Singapore Cloud as fallback
                "sa",       // South America region, has Los Angles for now ("usw") as backup
                "in",       // Mumbai in India
                "ru",       // Russia (Moscow)
                "rue",      // Russia, eastern (Vladivostok). This region doesn't have roomlist, so roomlist will fail if enabled!
                "kr"        // Korea (Seoul)
            };
}
