/*
 * Gathers the league-mode helpers of the ExternalData singleton. They cover reward lists for
 * titles and ranking bands, medal styling for ranks, rebuilding record lists from raw match logs,
 * editing the player's six-slot league teams, and stepping through the ordered title ladder.
 * SetLeagueData builds the league-to-titles and title-to-league maps from the title table. The
 * title reward lookup, GetTitleId, GetTitleIds and GetFirstTitleId all read those maps, so
 * SetLeagueData has to run after title data is loaded. Team editing works on u_chara_team_rtpvp,
 * which is keyed by team number as text; the team whose main_team_flag is set counts as current,
 * and each slot edit reaches it through currentLeagueTeamName. CreateLeagueCPUOtherTeamData fills
 * otherLeagueTeam, which the host and guest accessors then hand out alongside myLeagueTeam.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.MultiplayCode;
using static GameConfig;

/** <summary>
  * 外部との通資に使用するデータまとめ.
  * シングルトンデータである.
  */
public partial class ExternalData : SingleObject<ExternalData>
{
	///////////////////////////////////////// リーグ報酬
#region リーグ報酬
	// リーグ報酬
	/** <summary>リーグの称号の報酬を取得する</summary> */
	public Dictionary<uint,LeagueRewardInfo> GetLeagueTitleRewards(uint seasonId, uint leagueId)
	{
		// Keyed by titleId. It stays empty when the league has no entry in leagueLeagueTitles, so
		// callers get an empty map rather than null.
		Dictionary<uint,LeagueRewardInfo> dict = new Dictionary<uint, LeagueRewardInfo>();
	
		// リーグの称号グループデータを取得
		if(this.leagueLeagueTitles.Count > 0 && this.leagueLeagueTitles.ContainsKey(leagueId))
		{
			// 称号報酬グループを取得
			List<LeagueTitleRewardData> datas = GetLeagueTitleRewardDatas(seasonId);
	
			// 称号のデータをループする
			List<uint> titleIds = leagueLeagueTitles[leagueId];
			// Titles are visited in the order SetLeagueData stored them for this league. A title
			// is skipped if it is missing from title data, already added, or has no season reward
			// entry with at least one reward. Only the first reward of an entry is shown, with
			// frame id 0.
			foreach(uint titleId in titleIds)
			{
				// 称号データ取得
				LeagueTitleData titleData = GetLeagueTitleData(titleId);
	
				// 既に称号が存在しているかチェック
				if(titleData != null && !dict.ContainsKey(titleData.titleId) && datas != null)
				{
					// リーグタイトルデータの称号報酬を取得
					LeagueTitleRewardData data = datas.FirstOrDefault(x => x.titleId == titleData.titleId);
	
					// 報酬が存在するかチェック
					if(data != null && data.reward.Count > 0)
					{
						// 称号に該当する言語データを取得
						string rewardTitle = GetLanguageData(titleData.titleLangId);
	
						// 報酬情報クラスに追加
						dict.Add(titleData.titleId, new LeagueRewardInfo(LeagueRewardInfo.RewardType.Title, 
																		rewardTitle, 
																		data.reward[0], 
																		titleData.titlePoint, 
																		0));
					}
				}
			}
		}
		return dict;
	}
	
	/** <summary>リーグランキングの報酬を取得する</summary> */
	public Dictionary<uint, LeagueRewardInfo> GetLeagueRankingRewards(uint seasonId)
	{
		// リーグランキング報酬グループ取得
		List<LeagueRankingData> datas = GetLeagueRankingDatas(seasonId);
	
		// リーグ報酬情報クラスを作成する
		Dictionary<uint,LeagueRewardInfo> dict = new Dictionary<uint,LeagueRewardInfo>();
	
		// リーグランキングデータが存在するかチェック
		if(datas != null)
		{
			// リーグランキングデータ分ループ
			foreach(LeagueRankingData rankingData in datas)
			{
				// リーグのランキング報酬情報が存在するかチェック
				if(!dict.ContainsKey(rankingData.rankingId) && rankingData.rewards.Count > 0)
				{
					// 単独順位か範囲かで文字列を格納
					string rewardTitle;
					// Only the first band per rankingId is kept, and only its first reward. A band
					// covering one place, such as start 1 and end 1, gets a one-value label, while
					// a band such as 4 to 10 uses the two-slot range text.
					if(rankingData.rankingStartGlobal == rankingData.rankingEndGlobal)
					{
						rewardTitle = string.Format(GetLanguageData("{0}"), rankingData.rankingStartGlobal);
					}
					else
					{
						rewardTitle = string.Format(GetLanguageData("system_842"), rankingData.rankingStartGlobal, rankingData.rankingEndGlobal);
					}
	
					// 報酬情報クラスに追加
					dict.Add(rankingData.rankingId, new LeagueRewardInfo(LeagueRewardInfo.RewardType.Ranking, 
																		 rewardTitle,
																		 rankingData.rewards[0],
																		 0,
																		 rankingData.frameId
																		 ));
				}
			}
		}
		return dict;
	}
	
	/** <summary>ターゲットの名誉の殿堂に登録の報酬が存在するかどうか</summary> */
	public bool IsExistTargetLeagueRankingReward(PresentItemType _presentItemType, uint _value = 0)
	{
		// Only the season currently open is checked. An id below 1 means none is open, so nothing
		// can match.
		uint seasonId = this.getOpenLeagueSeasonId;
		if(seasonId < 1) return false;
	
		List<LeagueRankingData> chrList = this.GetLeagueRankingDatas(seasonId);
		// Every reward of every ranking band in the season is scanned, and the first match returns
		// true.
		foreach(LeagueRankingData rd in chrList){
			foreach(LeagueReward lr in rd.rewards){
				// Each reward is split into its item entries, which are then narrowed to those
				// whose itemType equals the requested type.
				List<RewardCommon.RewardItemType> dataList = lr.GetRewardItemTypes();
				List<RewardCommon.RewardItemType> dataList_part = dataList.FindAll((RewardCommon.RewardItemType data)=>{ return (data.itemType == (uint)_presentItemType); });
	
				// Characters must match the exact id in _value, so 1234 only matches a character
				// reward with value 1234. Any other type only needs a non-zero value, so _value
				// plays no part for it.
				switch(_presentItemType){
				case PresentItemType.Charactor:
					if(dataList_part.Exists((RewardCommon.RewardItemType data)=>{ return (data.value == _value); })) return true;
					break;
				default:
					if(dataList_part.Exists((RewardCommon.RewardItemType data)=>{ return (data.value != 0); })) return true;
					break;
				}
			}
		}
	
		return false;
	}
#endregion
	

	///////////////////////////////////////// リーグフレンド対戦記録
#region リーグフレンド対戦記録
	// 勝利
	public uint selectedLeagueFriendBattleWinCount { get{ return (this.u_rtpvpPractice != null)? this.u_rtpvpPractice.win_count: 0; } }
	// 敗北
	public uint selectedLeagueFriendBattleLoseCount { get{ return (this.u_rtpvpPractice != null)? this.u_rtpvpPractice.lose_count: 0; } }
	// 引き分け
	public uint selectedLeagueFriendBattleDrawCount { get{ return (this.u_rtpvpPractice != null)? this.u_rtpvpPractice.draw_count: 0; } }
	// 合計試合数
	public uint selectedLeagueFriendBattleTotalMatchCount { get{ return this.selectedLeagueFriendBattleWinCount + this.selectedLeagueFriendBattleLoseCount + this.selectedLeagueFriendBattleDrawCount; } }
#endregion
	

	///////////////////////////////////////// リーグ
#region リーグ
	// リーグの名誉の殿堂の順位スプライト名
	public string GetRankingSpriteName(System.UInt64 rank)
	{
		// Only ranks 1 to 3 get a medal background; rank 0 and every rank above 3 fall through to
		// the plain one.
		if(rank >= 1 && rank <= 3){
			switch(rank - 1){
			case 0:
				return "pvp_ranking_number_1st_bg";
			case 1:
				return "pvp_ranking_number_2nd_bg";
			case 2:
				return "pvp_ranking_number_3rd_bg";
			}
		}
	
		return "pvp_ranking_number_bg";
	}
	
	// リーグの名誉の殿堂の順位テキストの色設定
	public void SetRankingTextColors(System.UInt64 rank, UILabel label)
	{
		// Ranks 1 to 3 get a gradient from white to gold, silver or bronze in that order, with a
		// black outline.
		if(rank >= 1 && rank <= 3){
			switch(rank - 1){
			case 0: // 金色
				label.color = Color.white;
				label.applyGradient = true;
				label.gradientTop = Color.white;
				label.gradientBottom = new Color(1f, 0.85f, 0f);
				label.effectColor = Color.black;
				return;
			case 1: // 銀色
				label.color = Color.white;
				label.applyGradient = true;
				label.gradientTop = Color.white;
				label.gradientBottom = new Color(0.75f, 0.75f, 0.75f);
				label.effectColor = Color.black;
				return;
			case 2: // 銅色
				label.color = Color.white;
				label.applyGradient = true;
				label.gradientTop = Color.white;
				label.gradientBottom = new Color(0.65f, 0.16f, 0.16f);
				label.effectColor = Color.black;
				return;
			}
		}
	
		// 無色
		label.color = Color.black;
		// Other ranks switch the gradient off and swap to black text with a white outline, but
		// gradientTop and gradientBottom keep whatever was last set.
		label.applyGradient = false;
		label.effectColor = Color.white;
	}
	
	// シーズンの期間テキストを取得する
	public string GetLeagueRecordSeasonString(DateTime opDate, DateTime edDate)
	{
		// Uses the same two-slot text key as the ranking range label, filled with the start and
		// end dates in year/month/day form.
		return string.Format(GetLanguageData("system_842"), opDate.ToString("yyyy/MM/dd"), edDate.ToString("yyyy/MM/dd"));
	}
	
	// 直近のマッチング一覧を変換する
	public void ConvertLeagueRecordMatchingInfos()
	{
		// Clearing first makes this a full rebuild from logListCurrent, so repeated calls never
		// duplicate entries. Order follows the dictionary's enumeration.
		leagueRecordMatchingInfos.Clear();
	
		foreach(Net.RtPvPLogCurrentData logListCurrentData in logListCurrent.Values)
		{
			leagueRecordMatchingInfos.Add(new LeagueRecordMatchingInfo(logListCurrentData));
		}
	}
	
	// 直近の自分の練習リーグ対戦記録一覧を変換する
	public void ConvertLeagueFriendBattleRecordMatchingInfos()
	{
		// Same full rebuild as the other conversions, here from the friend battle log.
		leagueFriendBattleRecordMatchingInfos.Clear();
	
		foreach(Net.RtPvPLogCurrentData logListCurrentData in logListFriendBattle.Values)
		{
			leagueFriendBattleRecordMatchingInfos.Add(new LeagueFriendBattleRecordMatchingInfo(logListCurrentData));
		}
	}

	// 過去のマッチング一覧を変換する
	public void ConvertLeagueRecordSeasonInfos()
	{
		// Same full rebuild, one season info per past log entry.
		leagueRecordSeasonInfos.Clear();

		foreach(Net.RtPvPLogPastData logListPastData in logListPast.Values)
		{
			leagueRecordSeasonInfos.Add(new LeagueRecordSeasonInfo(logListPastData));
		}
	}

	// シーズンランキングを変換する
	public void ConvertLeagueRankingWorldRecordInfos()
	{
		// Same full rebuild, one world record info per entry of rRankigLogList.
		leagueRankingWorldRecordInfos.Clear();
	
		foreach(Net.RtPvPOpenData roLogData in this.rRankigLogList.Values)
		{
			leagueRankingWorldRecordInfos.Add(new LeagueRankingWorldRecordInfo(roLogData));
		}
	}
#endregion


	///////////////////////////////////////// リーグ編成
#region リーグ編成
	public int leagueTeamCount{ get{ return (this.userInfo != null && this.userInfo.playerData != null)? this.userInfo.playerData.u_chara_team_rtpvp.Count: 0; } }
	/// <summary>
	/// Teams are scanned in dictionary order, and the number parsed from the key of the first team
	/// with a non-zero main_team_flag is returned. When no team is flagged, the result is 1.
	/// </summary>
	public int currentLeagueTeamNo
	{
		get
		{
			int teamNo = 1;
			foreach(KeyValuePair<string, Net.CharaTeamLeagueData> cd in this.userInfo.playerData.u_chara_team_rtpvp)
			{
				if(cd.Value.main_team_flag != 0)
				{
					// A key that does not parse leaves teamNo at 0, which GetLeagueTeamName later
					// clamps up to team 1.
					if(int.TryParse(cd.Key, out teamNo) == false){}
					return teamNo;
				}
			}
			return teamNo;
		}
	}
	/// <summary>
	/// The name is the clamped team number as text, which is the key into u_chara_team_rtpvp.
	/// </summary>
	public string currentLeagueTeamName{ get{ return GetLeagueTeamName(this.currentLeagueTeamNo); } }
	public List<Net.CharaData> currentLeagueTeamCharaDatas{ get { return GetLeagueTeamCharaDatas(this.currentLeagueTeamNo); } }
	public List<ulong> currentLeagueTeamCharaNos{ get{ return GetLeagueTeamCharaNos(this.currentLeagueTeamNo); } }
	
	public void SetCurrentLeagueTeamNo(int _teamNo)
	{
		// Clamped names are compared rather than raw numbers, so a number outside the range that
		// clamps onto the current team changes nothing.
		if(this.userInfo != null && this.userInfo.playerData != null && this.userInfo.playerData.u_chara_team_rtpvp != null){
			if(this.currentLeagueTeamName != GetLeagueTeamName(_teamNo)){
				// currentLeagueTeamName is read while the old flag is still set, because once the
				// flag is cleared that lookup would fall back to team 1. The old flag is then
				// cleared before the new one is set, so one team stays flagged.
				this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].main_team_flag = 0;
				this.userInfo.playerData.u_chara_team_rtpvp[GetLeagueTeamName(_teamNo)].main_team_flag = 1;
	
				// メンバー変更フラグを立てる
				isMemberChangeConnectSkillAnimFlag = isMemberChange = (true);
			}
		}
	}
	
	// リーグ先鋒チーム
	public Unit[] getCurrentRtPvPTeamVanguards
	{
		get
		{
			// Vanguards are members 1, 3 and 5 (list indices 0, 2 and 4), placed into array slots
			// 0 to 2. An empty or unknown slot gets a blank Unit.
			Unit[] unit = new Unit[3];
			try
			{
				List<Net.CharaData> charaDatas = GetLeagueTeamCharaDatas(this.currentLeagueTeamNo);
	
				// u only advances on the three vanguard indices, so it stays within the array. If
				// the team list has fewer than five entries, the remaining array slots stay null.
				for(int i = 0, u = 0; i < charaDatas.Count; i++)
				{
					switch(i)
					{
					case 0:
					case 2:
					case 4:
						if(charaDatas[i] != null && charaDatas[i].chara_id > 0)
						{
							// Units here use the current paramMode, whereas the HP total below
							// always uses BattleMode.Normal.
							unit[u] = GetUnit(charaDatas[i].chara_id, paramMode);
						}else
						{
							unit[u] = new Unit();
						}
						++u;
						break;
					}
				}
			}catch(UnityException){}
	
			return unit;
		}
	}
	
	/** <summary>リーグチーム名を取得する</summary> */
	public string GetLeagueTeamName(int _teamNo) { return GetLeagueTeamName((uint)_teamNo); }
	/// <summary>
	/// Clamps the number to the range 1 to leagueTeamCount before turning it into the dictionary
	/// key. With three teams, 5 gives 3 and 0 gives 1.
	/// </summary>
	public string GetLeagueTeamName(uint _teamNo)
	{
		return Mathf.Clamp((float)_teamNo, 1f, (float)this.leagueTeamCount).ToString();
	}
	/** <summary>リーグチーム情報をリストで取得する</summary> */
	public List<Net.CharaData> GetLeagueTeamCharaDatas(int _teamNo)
	{
		// Returns the members in slot order, with null for any chara number not found in
		// userCharas. Callers rely on index i being slot i + 1.
		List<Net.CharaData> ret = new List<Net.CharaData>();
		// If the team lookup throws, the list holds only the slots added before the failure,
		// possibly none, so its length can be under six.
		try
		{
			Net.CharaTeamLeagueData chara_team = this.userInfo.playerData.u_chara_team_rtpvp[GetLeagueTeamName(_teamNo)];
	
			if(this.userCharas.ContainsKey(chara_team.member1_chara_no.ToString()))	ret.Add(this.userCharas[chara_team.member1_chara_no.ToString()]);
			else																		ret.Add(null);
	
			if(this.userCharas.ContainsKey(chara_team.member2_chara_no.ToString()))	ret.Add(this.userCharas[chara_team.member2_chara_no.ToString()]);
			else																		ret.Add(null);
	
			if(this.userCharas.ContainsKey(chara_team.member3_chara_no.ToString()))	ret.Add(this.userCharas[chara_team.member3_chara_no.ToString()]);
			else																		ret.Add(null);
	
			if(this.userCharas.ContainsKey(chara_team.member4_chara_no.ToString()))	ret.Add(this.userCharas[chara_team.member4_chara_no.ToString()]);
			else																		ret.Add(null);
	
			if(this.userCharas.ContainsKey(chara_team.member5_chara_no.ToString()))	ret.Add(this.userCharas[chara_team.member5_chara_no.ToString()]);
			else																		ret.Add(null);
	
			if(this.userCharas.ContainsKey(chara_team.member6_chara_no.ToString()))	ret.Add(this.userCharas[chara_team.member6_chara_no.ToString()]);
			else																		ret.Add(null);
			
		}catch(Exception){}
		return ret;
	}
	
	/** <summary>リーグチームのキャラナンバーをリストで取得する</summary> */
	public List<ulong> GetLeagueTeamCharaNos(int _teamNo)
	{
		// Same order as GetLeagueTeamCharaDatas, with 0 standing for an unfilled slot.
		List<ulong> ret = new List<ulong>();
		List<Net.CharaData> charaDatas = GetLeagueTeamCharaDatas(_teamNo);
		foreach(Net.CharaData charaData in charaDatas){
			ret.Add(charaData == null ? 0 : charaData.chara_no);
		}
		return ret;
	}
	
	/** <summary>リーグチームの総HPを取得する</summary> */
	public int GetLeagueTeamHP(int _teamNo)
	{
		// Adds each filled member's HP at its own level, skipping null slots and chara_id 0. A
		// UnityException from a unit lookup discards the partial sum and returns 0.
		try
		{
			List<Net.CharaData> charaDatas = GetLeagueTeamCharaDatas(_teamNo);
			int ret = 0;
			foreach(Net.CharaData charaData in charaDatas){
				if(charaData == null || charaData.chara_id == 0){ continue; }
				Unit unit = GetUnit(charaData.chara_id, BattleMode.Normal);
				ret += unit.GetHp(charaData.chara_level);
			}
			return ret;
		}catch(UnityException){}
		return 0;
	}
	
	/** <summary>リーグ向けUIのキャラクターデータを取得する</summary> */
	private SelectUICharaData GetLeagueSelectCharaData(SelectUICharaData _selectCharaData)
	{
		// If the character is in the current team, returns a copy carrying its real slot (index 0
		// gives location 1). Otherwise, or on any exception, the input comes back unchanged.
		try
		{
			if(_selectCharaData.chara_no > 0)
			{
				List<ulong> charaNos = this.currentLeagueTeamCharaNos;
				for(int i = 0; i < 6; ++i)
				{
					if(charaNos[i] == _selectCharaData.chara_no)
					{
						return new SelectUICharaData(_selectCharaData.chara_no, i + 1);
					}
				}
			}
			return _selectCharaData;
		}catch(Exception){ return _selectCharaData; }
	}
	
	/** <summary>リーグUIのキャラクターを全選択</summary> */
	public void SelectLeagueTeamAllCharacterDatas()
	{
		// Replaces any existing selection with the current team's members, each tagged with its
		// location 1 to 6 and its unit's type3.
		ClearAllSelectCharaData();
	
		List<Net.CharaData> charaDatas = this.currentLeagueTeamCharaDatas;
		for(int i = 0; i < 6; ++i)
		{
			int id = i + 1;
			if(charaDatas[i] != null){
				Net.CharaData cd = charaDatas[i];
				Unit unit = GetUnit(cd.chara_id, BattleMode.Normal);
				AddSelectCharaData(cd.chara_id, (System.UInt32)unit.type3, cd.chara_no, id);
			}
		}
	}
	
	/** <summary>リーグ編成データを消去する</summary> */
	public void DeleteLeagueTeamCharaData(ulong _charaNo)
	{
		// Chara number 0 marks an unfilled slot, so it is never matched. Only the first slot
		// holding the number is cleared.
		if(_charaNo < 1){ return; }
		if(_charaNo == this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member1_chara_no){
			this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member1_chara_no = 0;
		}else
		if(_charaNo == this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member2_chara_no){
			this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member2_chara_no = 0;
		}else
		if(_charaNo == this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member3_chara_no){
			this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member3_chara_no = 0;
		}else
		if(_charaNo == this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member4_chara_no){
			this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member4_chara_no = 0;
		}else
		if(_charaNo == this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member5_chara_no){
			this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member5_chara_no = 0;
		}else
		if(_charaNo == this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member6_chara_no){
			this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member6_chara_no = 0;
		}
	}
	
	/** <summary>リーグ編成に配置する</summary> */
	public void SetLeagueTeamLocation(ulong _charaNo, int _locationId)
	{
		// Location ids outside 1 to 6 are ignored. The slot's previous occupant is overwritten
		// rather than moved.
		switch(_locationId)
		{
		case 1:	this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member1_chara_no = _charaNo;	break;
		case 2:	this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member2_chara_no = _charaNo;	break;
		case 3:	this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member3_chara_no = _charaNo;	break;
		case 4:	this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member4_chara_no = _charaNo;	break;
		case 5:	this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member5_chara_no = _charaNo;	break;
		case 6:	this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName].member6_chara_no = _charaNo;	break;
		}
	}
	
	/** <summary>リーグ編成を交換する</summary> */
	public void ChangeLeagueTeamLocation()
	{
		// Runs only with exactly two selected characters. The second one's slot is re-read from
		// the current team when it is a member, so the team data decides where the first one goes.
		if(this.selectCharaList.Count == 2){
			SelectUICharaData self = this.selectCharaList[0];
			SelectUICharaData swap = selectCharaList[1];
			swap = GetLeagueSelectCharaData(swap);
	
			// For example, self chara 10 in slot 2 and swap chara 20 in slot 5 become 20 in slot 2
			// and 10 in slot 5.
			SelectUICharaData selfToSwapData = new SelectUICharaData(swap.chara_no, self.location_id);
			SelectUICharaData swapToSelfData = new SelectUICharaData(self.chara_no, swap.location_id);
			// Both numbers are removed before placing, so neither character is left in its old
			// slot as well as its new one.
			this.DeleteLeagueTeamCharaData(self.chara_no);
			this.DeleteLeagueTeamCharaData(swap.chara_no);
	
			// リーグ用編成データに追加する
			SetLeagueTeamLocation(selfToSwapData.chara_no, selfToSwapData.location_id);
			SetLeagueTeamLocation(swapToSelfData.chara_no, swapToSelfData.location_id);
		}
	}

	/** <summary>リーグ編成を解除する</summary> */
	public void DeleteLeagueTeamLocation()
	{
		// Only the first selected character is taken out of the team.
		if(selectCharaList.Count > 0)
		{
			SelectUICharaData self = selectCharaList[0];
			DeleteLeagueTeamCharaData(self.chara_no);
		}
	}
	
	/** <summary>リーグ編成を全て削除する</summary> */
	public void RemoveAllCurrentLeagueTeamCharaNos()
	{
		try
		{
			// Empties all six slots of the current team in place; only a UnityException is caught.
			Net.CharaTeamLeagueData league = this.userInfo.playerData.u_chara_team_rtpvp[this.currentLeagueTeamName];
			league.member1_chara_no = 0;
			league.member2_chara_no = 0;
			league.member3_chara_no = 0;
			league.member4_chara_no = 0;
			league.member5_chara_no = 0;
			league.member6_chara_no = 0;
		}catch(UnityException){}
	}
	
	/** <summary> ホストのチーム情報を取得します。</summary>*/
	public LeagueTeam GetLeagueHostTeam() { return (SingleObject<MultiplayManager>.instance.IsHost)? this.myLeagueTeam: this.otherLeagueTeam; }
	/** <summary> ゲストのチーム情報を取得します。</summary>*/
	public LeagueTeam GetLeagueGuestTeam() { return (SingleObject<MultiplayManager>.instance.IsHost)? this.otherLeagueTeam: this.myLeagueTeam; }
	
	/** <summary>CPU向けデータを作成する</summary> */
	public Net.CharaData[] CreateLeagueCPUOtherTeamData()
	{
		// Without CPU parameters nothing is rebuilt, and the characters already held by
		// otherLeagueTeam are returned.
		LeagueCPUData cpuParam = this.getLeagueCPUData;
		if(cpuParam != null)
		{
			// A fresh LeagueTeam is used, so totalLevel starts from its initial value and sums
			// only this CPU's six levels.
			this.otherLeagueTeam = new LeagueTeam();
			this.otherLeagueTeam.playerID   = cpuParam.id;
			this.otherLeagueTeam.playerName = cpuParam.userName;
			this.otherLeagueTeam.playerRank = cpuParam.rank;
			this.otherLeagueTeam.titleId    = cpuParam.titleId;
			this.otherLeagueTeam.frameId    = 0;
			this.otherLeagueTeam.titlePoint = cpuParam.titlePoint;
			this.otherLeagueTeam.winningStreak = 0;
			this.otherLeagueTeam.isTitlePromotedBattle = false;
			this.otherLeagueTeam.seasonId = this.getOpenLeagueSeasonId;
	
			Net.CharaData[] charaDatas = new Net.CharaData[6];
			// The CPU arrays are read in parallel by index, so chara_id, chara_level and
			// chara_luck each need at least six entries.
			for(int i = 0; i < 6; ++i)
			{
				charaDatas[i] = new Net.CharaData(cpuParam.chara_id[i]);
				charaDatas[i].chara_level = cpuParam.chara_level[i];
				charaDatas[i].luck        = cpuParam.chara_luck[i];
				this.otherLeagueTeam.totalLevel += cpuParam.chara_level[i];
			}
			this.otherLeagueTeam.teamCharacters = charaDatas;
		}
	
		return this.otherLeagueTeam.teamCharacters;
	}
#endregion

	/** <summary>リーグ対戦相手を選定するグループIDを取得する</summary> */
	public uint selectedLeagueMatchingGroup
	{
		get
		{
			// Picks the first group whose threshold is at least the matching point, and a point
			// above every threshold lands in the last group. With thresholds 100, 200 and 300, a
			// point of 150 gives group 1 and 400 gives group 2.
			uint[] matchingGroup = this.playerParamInfo.league.GetMatchingGroup();
			uint group = (uint)Mathf.Max(0, matchingGroup.Length - 1);
			uint point = this.selectedLeagueMatchingPoint;
			for(int i = 0; i < matchingGroup.Length; ++i){
				if(point <= matchingGroup[i]){
					group = (uint)i;
					break;
				}
			}
			// The offset is added after the search, so it shifts every group id by the same
			// amount.
			return group + this.getMatcingIdOffset;
		}
	}

	/** <summary>リーグマッチンググループをインクリメントするための補正値</summary> */
	public uint getMatcingIdOffset
	{
		get
		{
			// Always zero here, so group ids equal threshold indices.
			return 0;
		}
	}
	
	// リーグシーズン情報
	public LeagueSeasonData GetSeasonData(uint _seasonId)
	{
		// Returns the first season with this id, or null.
		LeagueSeasonData seasonData = this.leagueSeasonDatas.FirstOrDefault(x => x.seasonId == _seasonId);
		return (seasonData == null)? null : seasonData;
	}
	
	public uint GetSeasonId(uint stageId)
	{
		// Matches by stage id and falls back to LeagueSeasonData.InvalidSeasonId when no season
		// uses the stage.
		LeagueSeasonData seasonData = this.leagueSeasonDatas.FirstOrDefault(x => x.stageId == stageId);
		return (seasonData == null)? LeagueSeasonData.InvalidSeasonId : seasonData.seasonId;
	}
	
	// 開催中かどうか
	public bool IsExistOpenLeagueRanking(uint seasonId)
	{
		LeagueSeasonData data = this.GetSeasonData(seasonId);
		// An unknown season counts as not open.
		return (data != null && data.seasonType == LeagueSeasonData.SeasonType.On);
	}
	
	/** <summary>称号IDを取得する</summary> */
	public uint GetTitleId(uint seasonId, uint titleId, int offset, bool inLeague = false)
	{
		// Offset 0 returns the input without touching the title maps.
		if(offset == 0)
		{
			return titleId;
		}
		else
		{
			uint targetTitleId = titleId;
			int remainingOffset = offset;
			uint leagueId = 0;
			bool isExistCurrentTitleId = false;
			// Titles are walked in the order GetLeagueTitleIds returns them, reversed for negative
			// offsets. Each title's league comes from the map built by SetLeagueData.
			List<uint> titleIds = this.GetLeagueTitleIds();
			Dictionary<uint, uint> titleIdWithLeagueIds = this.GetLeagueTitleLeagues();
	
			// offsetが負数なら逆順にする
			if(offset < 0) titleIds.Reverse();
	
			for(int i = 0; i < titleIds.Count; ++i)
			{
				uint nextTitleId = titleIds[i];
				uint nextLeagueId = titleIdWithLeagueIds[nextTitleId];
	
				// Steps are counted only after the starting title is found; if it never appears,
				// the input id is returned.
				if(isExistCurrentTitleId == false)
				{
					if(nextTitleId == titleId)
					{
						isExistCurrentTitleId = true;
						leagueId = nextLeagueId;
					}
				}else
				{
					// リーグを跨ぐかチェック
					if(inLeague == true && nextLeagueId != leagueId) break;
	
					// A positive offset n lands n titles further on. A negative offset starts
					// remainingOffset at or below zero, so it always moves exactly one step. With
					// titles 101, 102, 103 and 201, offset 2 from 101 gives 103, offset -1 from
					// 201 gives 103, and running off the end returns the input id.
					if(--remainingOffset <= 0)
					{
						targetTitleId = nextTitleId;
						break;
					}
				}
			}
	
			return targetTitleId;
		}
	}
	
	public List<uint> GetTitleIds(uint seasonId, uint titleId, int minusTitleRange, int plusTitleRange, bool inLeague)
	{
		// Only a negative minusTitleRange searches downward, and only a positive plusTitleRange
		// searches upward. Any other sign becomes offset 0, for which GetTitleId returns the same
		// id and the loop stops at once.
		int minus = Math.Abs(minusTitleRange);
		int plus = Math.Abs(plusTitleRange);
	
		int minusSign = (minusTitleRange >= 0) ? 0 : -1;
		int plusSign = (plusTitleRange <= 0) ? 0 : 1;
	
		List<uint> titleIds = new List<uint>();
		titleIds.Add(titleId);
	
		// マイナス方向に検索
		uint s = titleId;
		// Moves one title at a time, so each step can stop at a league boundary or at the ladder's
		// end, where the id stops changing.
		for(; minus > 0; --minus)
		{
			uint targetTitleId = this.GetTitleId(seasonId, s, minusSign, inLeague);
			if(!titleIds.Contains(targetTitleId))titleIds.Add(targetTitleId);
	
			// 変化がなければ終了
			if(s == targetTitleId) break;
			s = targetTitleId;
		}
	
		// プラス方向に検索
		uint t = titleId;
		for(; plus > 0; --plus)
		{
			uint targetTitleId = this.GetTitleId(seasonId, t, plusSign, inLeague);
			if(!titleIds.Contains(targetTitleId)) titleIds.Add(targetTitleId);
	
			// 変化がなければ終了
			if(t == targetTitleId) break;
			t = targetTitleId;
		}
	
		// The result is ascending. For example, title 102 with ranges -1 and 2 on a ladder of 101
		// to 104 gives 101, 102, 103 and 104. The comparator casts the uint difference to int,
		// which orders ids correctly while they differ by less than 2^31.
		titleIds.Sort((a, b) => (int)(a - b));
	
		return titleIds;
	}
	
	public LeagueLeagueData GetLeagueLeagueDataFromLeagueId(uint leagueId)
	{
		return this.GetLeagueLeagueDatas()
			.FirstOrDefault(x => x.leagueId == leagueId);
	}
	
	public int GetLeagueTitleIndex(uint titleId)
	{
		// Position in the title ladder, or -1 when the title is not in it.
		return this.GetLeagueTitleIds().IndexOf(titleId);
	}
	
	public LeagueLeagueData GetLeagueLeagueDataFromTitleId(uint titleId)
	{
		// Resolves the title to its league id and then to league data; null when either lookup
		// fails.
		LeagueTitleData titleData = GetLeagueTitleData(titleId);
	
		if(titleData != null)
		{
			return this.GetLeagueLeagueDataFromLeagueId(titleData.leagueId);
		}
		return null;
	}
	
	public LeagueTitleData GetLeagueTitleData(uint titleId)
	{
		// First title entry with this id, or null when the table is missing or has no match.
		List<LeagueTitleData> titleDatas = GetLeagueTitleDatas();
		if(titleDatas != null){
			return titleDatas.Find(x=>x.titleId == titleId);
		}
		return null;
	}
	
	public uint GetLeagueId(uint titleId)
	{
		// 0 means the title is unknown, and SetLeagueData skips such titles.
		LeagueTitleData titleData = GetLeagueTitleData(titleId);
		
		if(titleData != null)
		{
			return titleData.leagueId;
		}
		return 0;
	}
	
	public string GetLeagueLeagueText(uint titleId)
	{
		LeagueLeagueData leagueData = this.GetLeagueLeagueDataFromTitleId(titleId);
	
		// Empty string when the title or its league is unknown.
		if(leagueData != null) return this.GetLanguageData(leagueData.leagueNameLangId);
		return string.Empty;
	}
	
	public string GetLeagueTitleText(uint titleId)
	{
		LeagueTitleData titleData = this.GetLeagueTitleData(titleId);
	
		// Empty string when the title is unknown.
		if(titleData != null) return this.GetLanguageData(titleData.titleLangId);
		return string.Empty;
	}
	
	public uint GetLeagueNecessaryTitlePoint(uint titleId)
	{
		LeagueTitleData titleData = this.GetLeagueTitleData(titleId);
	
		// Points needed for the title, or 0 when it is unknown.
		if(titleData != null) return titleData.titlePoint;
	
		return 0;
	}
	
	public string GetLargeLeaguePlateSpriteName(uint leagueId)
	{
		switch(leagueId)
		{
			// League ids 1 to 7 have their own banner; any other id gets an empty name.
			case 1:	return "banner_l_league_01";
			case 2:	return "banner_l_league_02";
			case 3:	return "banner_l_league_03";
			case 4:	return "banner_l_league_04";
			case 5:	return "banner_l_league_05";
			case 6:	return "banner_l_league_06";
			case 7:	return "banner_l_league_07";
		}
	
		return string.Empty;
	}
	
	public string GetSmallLeaguePlateSpriteName(uint leagueId)
	{
		switch(leagueId)
		{
			// Unknown league ids fall back to the league 1 banner rather than an empty name.
			case 1:	return "banner_s_league_01";
			case 2:	return "banner_s_league_02";
			case 3:	return "banner_s_league_03";
			case 4:	return "banner_s_league_04";
			case 5:	return "banner_s_league_05";
			case 6:	return "banner_s_league_06";
			case 7:	return "banner_s_league_07";
		}
	
		return "banner_s_league_01";
	}
	
	public string GetLargeLeagueIconSpriteName(uint leagueId)
	{
		switch(leagueId)
		{
			// Unknown league ids fall back to the league 1 icon.
			case 1:	return "icon_l_league_01";
			case 2:	return "icon_l_league_02";
			case 3:	return "icon_l_league_03";
			case 4:	return "icon_l_league_04";
			case 5:	return "icon_l_league_05";
			case 6:	return "icon_l_league_06";
			case 7:	return "icon_l_league_07";
		}
	
		return "icon_l_league_01";
	}
	
	public string GetSmallLeagueIconSpriteName(uint leagueId)
	{
		switch(leagueId)
		{
			// Unknown league ids fall back to the league 1 icon.
			case 1:	return "icon_s_league_01";
			case 2:	return "icon_s_league_02";
			case 3:	return "icon_s_league_03";
			case 4:	return "icon_s_league_04";
			case 5:	return "icon_s_league_05";
			case 6:	return "icon_s_league_06";
			case 7:	return "icon_s_league_07";
		}
	
		return "icon_s_league_01";
	}

	public LeagueRankingData GetLeagueRankingData(uint seasonId, uint rankingId)
	{
		// First band in the season with this ranking id, or null.
		return this.GetLeagueRankingDatas(seasonId)
			.FirstOrDefault(x => x.rankingId == rankingId);
	}

	public void SetLeagueData()
	{
		// Works on a copy, so sorting never reorders the list GetLeagueTitleDatas returns.
		List<LeagueTitleData> titleDatas = new List<LeagueTitleData>(this.GetLeagueTitleDatas());

		// ソート
		titleDatas.Sort((a, b) => (int)(a.titleId - b.titleId));

		// 初期化
		Dictionary<uint, List<uint>> leagueTitles = new Dictionary<uint, List<uint>>();
		Dictionary<uint, uint> titleLeagues = new Dictionary<uint, uint>();

		// Titles are handled in ascending id order, so each league's list is ascending and its
		// first entry is its lowest title.
		foreach(LeagueTitleData titleData in titleDatas)
		{
			// 不正な値防止
			uint leagueId = GetLeagueId(titleData.titleId);
			// League id 0 comes from an unknown title or one without a league, and such titles
			// stay out of both maps.
			if(leagueId == 0)
			{
				continue;
			}

			if(!leagueTitles.ContainsKey(leagueId))
			{
				leagueTitles.Add(leagueId, new List<uint>());
			}

			// リーグに既に称号が登録されていたらスキップする
			if(leagueTitles[leagueId].Contains(titleData.titleId))
			{
				// A repeated title id is added once, and this check also keeps titleLeagues.Add
				// from throwing on a duplicate key.
				continue;
			}

			leagueTitles[leagueId].Add(titleData.titleId);
			titleLeagues.Add(titleData.titleId, leagueId);
		}

		// Both maps are assigned only once complete, replacing any earlier ones.
		this.leagueLeagueTitles = leagueTitles;
		this.leagueTitleLeagues = titleLeagues;
	}

	public Dictionary<uint, List<uint>> GetLeagueLeagueTitles()
	{
		// Before SetLeagueData has run, these getters return new empty collections instead of
		// null.
		return (this.leagueLeagueTitles != null)? this.leagueLeagueTitles: new Dictionary<uint, List<uint>>();
	}

	public Dictionary<uint, uint> GetLeagueTitleLeagues()
	{
		return (this.leagueTitleLeagues != null)? this.leagueTitleLeagues: new Dictionary<uint, uint>();
	}

	public List<uint> GetLeagueLeagueIds()
	{
		return (this.leagueLeagueTitles != null)? this.leagueLeagueTitles.Keys.ToList(): new List<uint>();
	}

	public List<uint> GetLeagueTitleIds()
	{
		// A fresh key list is built on each call, so GetTitleId can reverse it without disturbing
		// the map.
		return (this.leagueTitleLeagues != null)? this.leagueTitleLeagues.Keys.ToList(): new List<uint>();
	}

	public uint GetFirstTitleId(uint leagueId)
	{
		List<uint> titleIds;

		if( this.leagueLeagueTitles != null && 
			this.leagueLeagueTitles.TryGetValue(leagueId, out titleIds) && 
			titleIds.Count > 0)
		{
			// Lists are built in ascending order, so this is the league's lowest title id; 0 when
			// the league has none.
			return titleIds[0];
		}
		return 0;
	}
}
