/*
 * Holds the nested data classes and text helpers that the ExternalData singleton uses for
 * character selection, mix results, achievements, campaigns, boss boosts and league battle
 * records. Several nested classes read the singleton back through
 * SingleObject<ExternalData>.instance: achievement entries look up master data in
 * achievementsDataList, sprite lists load their text through rm, and league records take the
 * selected season and a league id from it. The campaign classes turn server campaign records into
 * a shared base holding a type, a correction multiplier and a date range. GetBossBoostText builds
 * localized boss boost descriptions, using GetTurnString for the turn count and
 * GetImmuneDebuffString for each immunity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
    /// <summary>
    /// Each constructor fills only its own fields and leaves the rest at zero: one takes id, type
    /// and count, one takes chara_no and location, and one takes all five.
    /// </summary>
    [System.Serializable]
	public class SelectUICharaData
	{
		public uint chara_id = 0;
		public uint chara_type = 0;
		public uint num = 0;
		public ulong chara_no = 0;
		public int location_id;

		public SelectUICharaData(uint _chara_id, uint _chara_type, uint _num)
		{
			chara_id = _chara_id;
			chara_type = _chara_type;
			num = _num;
		}

		public SelectUICharaData(ulong _chara_no, int _location_id)
		{
			chara_no = _chara_no;
			location_id = _location_id;
		}

		public SelectUICharaData(uint _chara_id, uint _chara_type, uint _num, ulong _chara_no, int _location_id)
		{
			chara_id = _chara_id;
			chara_type = _chara_type;
			num = _num;
			chara_no = _chara_no;
			location_id = _location_id;
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, but every field is a value type, so the clone can
		/// be changed without touching the original.
		/// </summary>
		public SelectUICharaData Clone()
		{
			return this.MemberwiseClone() as SelectUICharaData;
		}
	}
	
	public class EventDemoInfo
	{
		public uint demoId;
		public TransitParam param;
	}
	
	/// <summary>
	/// Holds the before and after character data of a mix so the UI can show how much each stat
	/// went up.
	/// </summary>
	public class MixResultData 
	{
		public Net.CharaData oldCharaData { get; private set; }
		public Net.CharaData newCharaData { get; private set; }
		
		/// <summary>
		/// Starts both sides as empty CharaData so the diff getters can run before SetCharaData is
		/// called.
		/// </summary>
		public MixResultData()
		{
			oldCharaData = new Net.CharaData();
			newCharaData = new Net.CharaData();
		}

		public void SetCharaData(Net.CharaData _oldCharaData, Net.CharaData _newCharaData)
		{
			oldCharaData = _oldCharaData;
			newCharaData = _newCharaData;
		}

		/// <summary>
		/// Rebuilds the old side from the new one, so later diffs are measured from the current
		/// state.
		/// </summary>
		public void UpdateStatusData()
		{
			oldCharaData = new Net.CharaData(newCharaData);
		}

		/// <summary>
		/// The guard keeps the uint subtraction from wrapping. Old 3, new 5 returns 2; old 5, new 3
		/// returns 0 instead of a huge number.
		/// </summary>
		public uint GetAbilityDiff()
		{
			if(newCharaData.ability_count > oldCharaData.ability_count)
			{
				return newCharaData.ability_count - oldCharaData.ability_count;
			}
			return 0;
		}

		public uint GetLevelDiff()
		{
			if(newCharaData.chara_level > oldCharaData.chara_level)
			{
				return newCharaData.chara_level - oldCharaData.chara_level;
			}
			return 0;
		}

		public uint GetLuckDiff()
		{
			if(newCharaData.luck > oldCharaData.luck)
			{
				return newCharaData.luck - oldCharaData.luck;
			}
			return 0;
		}

		// 運命修正値が上限に達したかどうか
		public bool GetMaxLuckAchievement() 
		{
			// Only true on the change that reaches the cap. Old 98 and new 99 gives true; old 99
			// and new 99 gives false because luck did not change.
			return oldCharaData.luck != newCharaData.luck && newCharaData.luck >= 99;
		}
	}
	
	/// <summary>
	/// 実績通知の取得情報のデータ
	/// </summary>
	public class AchievementMasterOpenData
	{
		/// <summary>
		/// openData is the server record and settingData is the master entry whose id matches its
		/// achievement_id. When no entry matches, settingData stays null and the getters below
		/// return 0, false or a default DateTime.
		/// </summary>
		private Net.AchievementOpenData openData;
		private ShinobiAchievementsData settingData;
		public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

		public AchievementMasterOpenData(Net.AchievementOpenData _openData)
		{
			this.openData = _openData;
			// Find returns the first entry with a matching id, or null when there is none.
			ShinobiAchievementsData findData = ed.achievementsDataList.Find(p => p.id == openData.achievement_id);
			if(findData != null){
				this.settingData = findData;
			}else{
				this.settingData = null;
			}
		}
		
		/// <summary>
		/// マスタのデータから達成済み or 挑戦中の実績ID
		/// </summary>
		public int id { get{if(settingData != null){return settingData.id;}return 0;}}
		/// <summary>
		/// ユーザが最終的に解放する実績ID
		/// </summary>
		public uint openId { get{if(settingData != null){return (uint)settingData.openId;}return 0;}}
		/// <summary>
		/// 公開している実績か
		/// </summary>
		public uint achievementOpenId { get{if(openData != null){return openData.achievement_open_id;}return 0;}}
		/// <summary>
		/// 開始時間
		/// </summary>
		public System.DateTime opDate { get{if(openData != null){return openData.op_date;}return new System.DateTime();}}
		/// <summary>
		/// 完了時間
		/// </summary>
		public System.DateTime edDate { get{if(openData != null){return openData.ed_date;}return new System.DateTime();}}
		/// <summary>
		/// このフラグの実績は段階表示しない
		/// </summary>
		public bool isOverRank { get { if(settingData != null){return settingData.isOverRank;} return false; } }
		/// <summary>
		/// カテゴリ
		/// </summary>
		public int category { get{if(settingData != null){return settingData.category;}return 0;}}
		/// <summary>
		/// 取得情報のData
		/// </summary>
		/// <value>The new data.</value>
		public ShinobiAchievementsData getSettingData{get{return this.settingData;}}

		/// <summary>
		/// マスタ情報のデータ持ってるか
		/// </summary>
		/// <value><c>true</c> if this instance is setting data; otherwise, <c>false</c>.
		public bool isSettingData{get{if(settingData != null && settingData.enabled > 0){return true;} return false;}}
		/// <summary>
		/// 開催中
		/// </summary>
		public bool isRelease { get { return ed.IsOpenDateTime(openData.op_date, openData.ed_date); } }
	}

	/// <summary>
	/// 実績の進捗状況
	/// </summary>
	public class AchievementProgress
	{
		/// <summary>
		/// The state field stores these values cast to int, so compare with (int)progressState
		/// values.
		/// </summary>
		public enum progressState
		{
			none = 0,
			before,         // 開始日時になってないやつ
			ongoing,        // 挑戦中
			complete,       // 終了
		}

		public int category;		// 実績のカテゴリ
		public int max;				// 目標
		public int now;				// 今
		public uint id;				// 実績のid
		public int state;           // 進捗状況

		/// <summary>
		/// Sets max to 0 and state to none; now and id keep their default of 0.
		/// </summary>
		public AchievementProgress(int _ctegory)
		{
			this.category = _ctegory;
			this.max = 0;
			this.state = (int)progressState.none;
		}

		/// <summary>
		/// Both parts must hold. now 5, max 5 and state ongoing gives false; the same counts with
		/// state complete gives true.
		/// </summary>
		public bool isAllcomplete
		{
			get
			{
				return this.now == max && this.state == (int)progressState.complete;
			}
		}
	}

	/// <summary>
	/// Loads the sprite text for one type through the singleton's rm on the first GetList call,
	/// then keeps the split lines until CacheClear runs.
	/// </summary>
	public class SpriteFileList
	{
		private ResourceManager.SpriteTextType type;
		private List<string> cacheList;
			
		public SpriteFileList(ResourceManager.SpriteTextType type)
		{
			this.type = type;
		}
		
		public List<string> GetList()
		{
			if(cacheList == null)
			{
				// Splitting on both '\n' and '\r' leaves an empty string between the two
				// characters of each CRLF, so the list can hold empty entries.
				cacheList = new List<string>(SingleObject<ExternalData>.instance.rm.LoadSpriteText(type).Split(new char[]{'\n', '\r'}));
			}
			return cacheList;
		}
		
		public void CacheClear()
		{
			// The next GetList call loads and splits the text again.
			cacheList = null;
		}
	}

	/// <summary>
	/// 使用済みのタワーチームの番号をカンマ区切りで返す
	/// </summary>
	public string GetUsedTowerTeam()
	{
		// When no used team is recorded yet, UpdateUsedTowerTeam is called with the first valid
		// team's number before the list is read. The loop then joins entries up to the first zero,
		// so {3, 1, 0, 2} gives "3,1".
		List<string> teamNoList = new List<string>();
		if(userInfo.towerUsedTeams.Length == 0)
		{
			foreach(TowerTeamData team in userInfo.towerTeams)
			{
				if(team.ValidTeam())
				{
					UpdateUsedTowerTeam(team.teamNo);
					break;
				}
			}
		}
		foreach(uint teamNo in userInfo.towerUsedTeams)
		{
			// A zero ends the list, and any entries after it are ignored.
			if(teamNo == 0)
			{
				break;
			}
			teamNoList.Add(teamNo.ToString());
		}
		// No entries gives an empty string.
		return string.Join(",", teamNoList.ToArray());
	}

	public string GetTowerAnalysis()
	{
		// Always returns an empty string.
		return string.Empty;
	}

	/// <summary>
	/// ボスブーストの説明文
	/// </summary>
	public string GetBossBoostText(BossBoost _bossBoost, bool isReturn)
	{
		// Stays empty when the boost is null or its type has no case below.
		string text = string.Empty;
		if(_bossBoost != null)
		{
			switch(_bossBoost.boostType)
			{
				case BossBoost.BoostType.NoUseChakra:
					// isReturn chooses which of the two language keys is used for each type.
					// GetTurnString fills the turn slot and may give an empty string.
					text = string.Format(GetLanguageData(isReturn ? "common_name_579" : "common_name_594"), GetTurnString(_bossBoost));
					break;
				case BossBoost.BoostType.HealHp:
					text = string.Format(GetLanguageData(isReturn ? "common_name_580" : "common_name_595"), GetTurnString(_bossBoost), _bossBoost.boostParam1);
					break;
				case BossBoost.BoostType.ImmuneDebuff:
					{
						List<string> immuneList = new List<string>();
						// Immunity names are collected in enum order and only when set, so the
						// names are packed at the front of the list.
						foreach(BossBoost.ImmuneType immuneType in Enum.GetValues(typeof(BossBoost.ImmuneType)))
						{
							string immuneText = GetImmuneDebuffString(_bossBoost, immuneType);
							if(!string.IsNullOrEmpty(immuneText))
							{
								immuneList.Add(immuneText);
							}
						}
						// Pads the list with blanks up to the number of ImmuneType values, because
						// the format call below reads indices 0 to 6. With only SlipDamage and
						// NotSkill set, the list becomes those two names followed by blanks.
						while(immuneList.Count < Enum.GetValues(typeof(BossBoost.ImmuneType)).Length)
						{
							immuneList.Add(string.Empty);
						}
						text = string.Format(GetLanguageData(isReturn ? "common_name_581" : "common_name_596"), new object[]{GetTurnString(_bossBoost), immuneList[0], immuneList[1], immuneList[2], immuneList[3], immuneList[4], immuneList[5], immuneList[6]});
					}
					break;
				case BossBoost.BoostType.DoubleHealChakra:
					text = string.Format(GetLanguageData(isReturn ? "common_name_582" : "common_name_597"), GetTurnString(_bossBoost));
					break;
				case BossBoost.BoostType.MultiplyDamage:
					// boostParam1 is read as a percentage added to 1, so 50 formats as 1.5.
					text = string.Format(GetLanguageData(isReturn ? "common_name_583" : "common_name_598"), GetTurnString(_bossBoost), 1f + _bossBoost.boostParam1 / 100f);
					break;
				case BossBoost.BoostType.Barrier:
					text = string.Format(GetLanguageData(isReturn ? "common_name_584" : "common_name_599"), _bossBoost.boostParam1);
					break;
				case BossBoost.BoostType.FullHeal:
					// No arguments are passed, so the template is formatted as it stands.
					text = string.Format(GetLanguageData(isReturn ? "common_name_585" : "common_name_600"), new object[0]);
					break;
				case BossBoost.BoostType.FullChakra:
					text = string.Format(GetLanguageData(isReturn ? "common_name_586" : "common_name_601"), new object[0]);
					break;
			}
		}
		return text;
	}

	/// <summary>
	/// Returns an empty string for boost types that are not turn-based. A negative turn count uses
	/// the common_name_553 text; otherwise the count is shown as a number.
	/// </summary>
	private string GetTurnString(BossBoost _bossBoost)
	{
		string text = string.Empty;
		if(_bossBoost.IsBoostTypeAtTurn())
		{
			if(_bossBoost.boostTurn < 0)
			{
				text = GetLanguageData("common_name_553");
			}
			else
			{
				text = _bossBoost.boostTurn.ToString();
			}
		}
		return text;
	}

	private string GetImmuneDebuffString(BossBoost _bossBoost, BossBoost.ImmuneType _immuneType)
	{
		string text = string.Empty;
		// The text is produced only for an ImmuneDebuff boost whose boostParam1 has this type's
		// mask bit set. For other boosts or unset bits it returns an empty string, which the
		// caller filters out.
		if(_bossBoost != null && _bossBoost.boostType == BossBoost.BoostType.ImmuneDebuff && (_bossBoost.boostParam1 & BossBoost.GetImmuneMask(new BossBoost.ImmuneType[]{_immuneType})) > 0)
		{
			switch(_immuneType)
			{
				case BossBoost.ImmuneType.DownAtk:
					text = GetLanguageData("common_name_587");
					break;
				case BossBoost.ImmuneType.SlipDamage:
					text = GetLanguageData("common_name_588");
					break;
				case BossBoost.ImmuneType.NotHealHp:
					text = GetLanguageData("common_name_589");
					break;
				case BossBoost.ImmuneType.NotAction:
					text = GetLanguageData("common_name_590");
					break;
				case BossBoost.ImmuneType.NotSkill:
					text = GetLanguageData("common_name_591");
					break;
				case BossBoost.ImmuneType.NotChange:
					text = GetLanguageData("common_name_592");
					break;
				case BossBoost.ImmuneType.NotHealChakra:
					text = GetLanguageData("common_name_593");
					break;
			}
		}
		return text;
	}

	/// <summary>
	/// The cast reinterprets the bits in the default unchecked context, so 4294967295 becomes -1.
	/// </summary>
	private static int cms(uint val)
	{
		return (int)val;
	}

    /// <summary>
    /// The base shared by the campaign variants. correction is the multiplier each constructor
    /// derives from its server record.
    /// </summary>
    public class CampaignDataBase
    {
		public UInt16 campaignType;
		public float correction;
		public DateTime op_date;
		public DateTime ed_date;
    }

    public class MissionCampaignData : CampaignDataBase
    {
		public string[] missionList;
		public string[] subcategory_list;

		/// <summary>
		/// Builds the stage-list form. missionList comes from the comma-separated stage ids, and
		/// the subcategory list gets a single "0" placeholder.
		/// </summary>
		public MissionCampaignData(MissionCampData _missionCampData)
		{
			campaignType = _missionCampData.camp_mission_type;
			missionList = _missionCampData.mission_stage_id_list.Split(',');
			subcategory_list = new string[] { "0" };
			op_date = _missionCampData.op_date;
			ed_date = _missionCampData.ed_date;
			// Stamina-half campaigns always use 0.5. Other types read the server value as
			// thousandths, so 1500 becomes 1.5.
			switch ((GameConfig.MissionCampaignType)campaignType)
			{
				case GameConfig.MissionCampaignType.StaminaHalfCampaign:
					correction = 0.5f;
					break;
				default:
					correction = _missionCampData.correction / 1000f;
					break;
			}
		}

		/// <summary>
		/// Mirrors the stage-list constructor: here the subcategories come from the comma list and
		/// missionList holds the "0" placeholder.
		/// </summary>
		public MissionCampaignData(MissionCampSubCategoryData _missionCampSubCategoryData)
		{
			campaignType = _missionCampSubCategoryData.camp_mission_type;
			missionList = new string[] { "0" };
			subcategory_list = _missionCampSubCategoryData.subcategory_list.Split(',');
			op_date = _missionCampSubCategoryData.op_date;
			ed_date = _missionCampSubCategoryData.ed_date;
			switch ((GameConfig.MissionCampaignType)campaignType)
			{
				case GameConfig.MissionCampaignType.StaminaHalfCampaign:
					correction = 0.5f;
					break;
				default:
					correction = _missionCampSubCategoryData.correction / 1000f;
					break;
			}
		}
    }

	public class GrowthCampaignData:CampaignDataBase
	{
		public GrowthCampaignData(GrowthCampData _growthCampData)
		{
			campaignType = _growthCampData.camp_growth_type;
			// Unlike the other campaign types, the growth correction is copied without dividing by
			// 1000.
			correction = _growthCampData.correction;
			op_date = _growthCampData.op_date;
			ed_date = _growthCampData.ed_date;
		}
	}

	public class PvPCampaignData:CampaignDataBase
	{
		public PvPCampaignData(PvPCampData _pvpCampData)
		{
			campaignType = _pvpCampData.camp_pvp_type;
			op_date = _pvpCampData.op_date;
			ed_date = _pvpCampData.ed_date;
			// Only GetPointCampaign sets correction, scaled from thousandths; other types leave it
			// at 0.
			switch ((GameConfig.PvPCampaignType)campaignType)
			{
				case GameConfig.PvPCampaignType.GetPointCampaign:
					correction = _pvpCampData.correction / 1000f;
					break;
			}
		}
	}
	
	public class RtPvPCampaignData:CampaignDataBase
	{
		public string weeks;
		public string hours;
		public RtPvPCampaignData(RtPvPCampData _rtpvpCampData)
		{
			campaignType = _rtpvpCampData.camp_rtpvp_type;
			op_date = _rtpvpCampData.op_date;
			ed_date = _rtpvpCampData.ed_date;
			weeks = _rtpvpCampData.weeks;
			hours = _rtpvpCampData.hours;
			// These four types scale correction from thousandths; any other type leaves it at 0.
			// weeks and hours are kept as the raw strings.
			switch ((GameConfig.RtPvPCampaignType)campaignType)
			{
				case GameConfig.RtPvPCampaignType.GetTitlePointCampaign:
				case GameConfig.RtPvPCampaignType.GetRankPointCampaign:
				case GameConfig.RtPvPCampaignType.GetSpecialGemCampaign:
				case GameConfig.RtPvPCampaignType.GetPlayerExpCampaign:
					correction = _rtpvpCampData.correction / 1000f;
					break;
			}
		}
	}
	
	public class GrowthCampaignObject
	{
		public UnityEngine.Color color;
		public string label = null;
	}
	
	[System.Serializable]
	public class DropResultData
	{
		public Net.CharaData charaData;
		public Unit unit;
		public bool isNew = false;
		public bool isFirst = false;       // 回覧板入りの初期所持だった場合、抜いてあげる
		public bool isExpress = false;
	}

	[Serializable]
	public class LeagueBattleReport
	{
		/// <summary>
		/// Starts as true, so a report counts as the host's until it is changed.
		/// </summary>
		public bool isHost = true;
		public int deadUnit_Player;
		public int deadUnit_Opponent;
		public int maxDamage;
		public bool isDamagePlayer;
		public uint charaId;
	}

	public class LeagueResultData
	{
		public GameConfig.LeagueResultType result;
		public LeagueBattleKind battleKind;
		public bool isOpenRanking;
		public bool isDisconect;
		public uint preRankPoint;
		public uint preLeagueCoin;
		public uint preTitlePoint;
		public uint preRanking;
		public uint preTitleId;
		public uint preRank;
		public uint nowRank;
		public uint getExp;
		public uint preTotalExp;

		/// <summary>
		/// Only the pre-battle values are set here. preRank, nowRank, getExp and preTotalExp stay 0
		/// until they are assigned separately.
		/// </summary>
		public LeagueResultData(GameConfig.LeagueResultType _result, LeagueBattleKind _openKind, bool _isOpenRanking, bool _isDisconect, uint _preRankPoint, uint _preLeagueCoin, uint _preTitlePoint, uint _preRanking, uint _preTitleId)
		{
			result = _result;
			battleKind = _openKind;
			isOpenRanking = _isOpenRanking;
			isDisconect = _isDisconect;
			preRankPoint = _preRankPoint;
			preLeagueCoin = _preLeagueCoin;
			preTitlePoint = _preTitlePoint;
			preRanking = _preRanking;
			preTitleId = _preTitleId;
		}
	}

	public class LeagueRewardInfo
	{
		// 報酬表示のタイプ
		public enum RewardType
		{
			League,
			Title,
			Ranking,
		}

		public RewardType rewardType;
		public string rewardName;
		public LeagueReward reward;
		public uint titlePoint;
		public uint frameId;

		public LeagueRewardInfo(RewardType rewardType, string rewardName, LeagueReward reward, uint titlePoint, uint _frameId)
		{
			this.rewardType = rewardType;
			this.rewardName = rewardName;
			this.reward = reward;
			this.titlePoint = titlePoint;
			frameId = _frameId;
		}

		/// <summary>
		/// Reports empty when the reward has no parameters set. reward must be non-null when this
		/// is called.
		/// </summary>
		public bool IsEmpty()
		{
			return !reward.isSetParam();
		}

	}

	/// <summary>
	/// リーグ戦の戦歴表示のために必要なキャラ情報
	/// </summary>
	public class LeagueRecordCharaInfo
	{
		public uint charaId;
		public uint charaLevel;

		/// <summary>
		/// Uses Initialize so that construction and reset give the same id 0 and level 1.
		/// </summary>
		public LeagueRecordCharaInfo()
		{
			Initialize();
		}

		public void Initialize()
		{
			charaId = 0;
			charaLevel = 1;
		}

		/// <summary>
		/// A shallow copy; both fields are value types, so the copy is independent.
		/// </summary>
		public LeagueRecordCharaInfo Clone()
		{
			LeagueRecordCharaInfo ret = this.MemberwiseClone() as LeagueRecordCharaInfo;
			return ret;
		}
	}
	
	/// <summary>
	/// リーグ戦の戦歴表示のために必要なマッチング相手の情報
	/// </summary>
	public class LeagueRecordMatchingInfo
	{
		/// <summary>
		/// logCurrentData.result is cast to this enum, so any number outside 1 to 3 becomes an
		/// unnamed Result value.
		/// </summary>
		public enum Result
		{
			Win = 1,
			Lose = 2,
			Draw = 3,
		}

		public ulong playerId;
		public uint playerRank;
		public string playerName;
		public ulong public_id;						// AIの場合はここが0なので注意
		public uint seasonId;
		public uint leagueId;						// ランキングリクエストの引数以下のレスポンスには入っていないので、ターミナルから解析する必要がある
		public uint titleId;						// 称号ID（タイトルではない。）
		public uint titlePoint;						// 称号ポイント
		public uint rank;							// ランキング順位
		public uint rankPoint;						// ランキングポイント
		public uint rankFrame;                      // 順位帯
		public Result result;
		public DateTime lastAccessDate;
		public Net.CharaData[] charas;

		public LeagueRecordMatchingInfo()
		{
			Initialize();
		}

		/// <summary>
		/// Builds the entry from a battle log: the opponent's stats come from getOpponentInfo, and
		/// the player id and name come from the log itself. seasonId is the season currently
		/// selected, not one read from the log. leagueId is derived from the title id, public_id is
		/// forced to 0, and lastAccessDate is set to the local time of construction.
		/// </summary>
		public LeagueRecordMatchingInfo(RtPvPLogCurrentData logCurrentData)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			RtPvPPlayerInfoData playerData = logCurrentData.getOpponentInfo;
			playerId = logCurrentData.player_id;
			playerRank = playerData.rank;
			playerName = logCurrentData.player_name;
			public_id = 0;
			seasonId = ed.selectedSeasonId;
			leagueId = ed.GetLeagueId(playerData.title_id);
			titleId = playerData.title_id;
			titlePoint = playerData.title_pt;
			rank = playerData.ranking;
			rankPoint = playerData.ranking_pt;
			rankFrame = logCurrentData.frame_id;
			result = (Result)logCurrentData.result;
			lastAccessDate = DateTime.Now;
			List<Net.CharaData> charaList = new List<Net.CharaData>();
			// Copies the opponent's characters into a new array, so charas does not share the
			// source collection.
			foreach(var chara in playerData.charas_list)
			{
				charaList.Add(chara);
			}
			charas = charaList.ToArray();
		}

		/// <summary>
		/// rankFrame and lastAccessDate are not reset here and keep their current values.
		/// </summary>
		public void Initialize()
		{
			playerId = 0;
			playerRank = 1;
			playerName = string.Empty;
			public_id = 0;
			seasonId = 0;
			leagueId = 0;
			titleId = 0;
			titlePoint = 0;
			rank = 0;
			rankPoint = 0;
			result = Result.Win;
			charas = new Net.CharaData[0];
		}
    }

	/// <summary>
	/// リーグ戦（対人戦）の戦歴表示のために必要なマッチング相手の情報
	/// </summary>
	public partial class LeagueFriendBattleRecordMatchingInfo
	{
		public ulong playerId;
		public uint playerRank;
		public string playerName;
		public ulong public_id;						// AIの場合はここが0なので注意
		public uint seasonId;
		public uint leagueId;						// ランキングリクエストの引数以下のレスポンスには入っていないので、ターミナルから解析する必要がある
		public uint titleId;						// 称号ID（タイトルではない。）
		public uint titlePoint;						// 称号ポイント
		public uint rank;							// ランキング順位
		public uint rankPoint;						// ランキングポイント
		public uint rankFrame;                      // 順位帯
		public Result result;
		public DateTime lastAccessDate;
		public Net.CharaData[] charas;

		public LeagueFriendBattleRecordMatchingInfo()
		{
			Initialize();
		}

		public enum Result
		{
			Win = 1,
			Lose = 2,
			Draw = 3,
		}

		/// <summary>
		/// Filled the same way as LeagueRecordMatchingInfo, taking the season from the singleton's
		/// selection and the league from the title id. ToArray gives the same independent array as
		/// the copy loop there.
		/// </summary>
		public LeagueFriendBattleRecordMatchingInfo(RtPvPLogCurrentData logCurrentData)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			RtPvPPlayerInfoData playerData = logCurrentData.getOpponentInfo;
			playerId = logCurrentData.player_id;
			playerRank = playerData.rank;
			playerName = logCurrentData.player_name;
			public_id = 0;
			seasonId = ed.selectedSeasonId;
			leagueId = ed.GetLeagueId(playerData.title_id);
			titleId = playerData.title_id;
			titlePoint = playerData.title_pt;
			rank = playerData.ranking;
			rankPoint = playerData.ranking_pt;
			rankFrame = logCurrentData.frame_id;
			result = (Result)logCurrentData.result;
			lastAccessDate = DateTime.Now;
			charas = playerData.charas_list.ToArray();
		}

		/// <summary>
		/// As in the other record class, rankFrame and lastAccessDate keep their current values.
		/// </summary>
		public void Initialize()
		{
			playerId = 0;
			playerRank = 1;
			playerName = string.Empty;
			public_id = 0;
			seasonId = 0;
			leagueId = 0;
			titleId = 0;
			titlePoint = 0;
			rank = 0;
			rankPoint = 0;
			result = Result.Win;
			charas = new Net.CharaData[0];
		}
	}
}
