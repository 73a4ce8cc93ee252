/*
 * Keeps the league (real-time PvP) state on the shared ExternalData singleton and turns it into
 * values and display text. A coroutine loads league, title, reward and ranking master data into
 * cached fields, keeping reward and ranking lists per season, and then calls SetLeagueData.
 * Open-league getters find the period in m_rtpvp_open whose window contains the current time, then
 * derive season, stage and title from it. Selected-league getters read the player's per-season
 * record in u_rtpvp to build counts, title progress, matching points and bonus text, and
 * CPU-opponent helpers filter region lists by tutorial state, language and league. Each getter
 * recomputes on every call and falls back to 0, null, an empty string or the current time when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
    #region AssetBundle

    /// <summary>
    /// 指定されたリーグシーズンIDのリソースを読み込む
    /// </summary>
    public IEnumerator LoadLeagueSeasonResources(uint seasonId, Action succeeded, Action failed) {
        // Failure callbacks only raise this flag and the later loads still run, so one failed load
        // does not stop the others; the flag decides which callback fires at the end.
        bool isFailed = false;

        // An invalid season id skips every load and SetLeagueData and goes straight to the failure
        // callback.
        if(seasonId == LeagueSeasonData.InvalidSeasonId) {
            isFailed = true;
        }
        else {
            //リーグリーグ
            if(leagueLeagueDatas.Count == 0) {
                // League and title lists are shared by all seasons, so they load only while still
                // empty; a null result leaves the existing empty list in place.
                yield return SingleObject<AssetBundleResource.ABRManager>.instance.LoadLeagueLeagueDatas( (List<LeagueLeagueData> leagueDatas) => {
                    if(leagueDatas != null) {
                        leagueLeagueDatas = leagueDatas;
                    }
                }, (string name) => {
                    isFailed = true;
                });
            }

            //リーグタイトル
            if(leagueTitleDatas.Count == 0) {
                yield return SingleObject<AssetBundleResource.ABRManager>.instance.LoadLeagueTitleDatas( (List<LeagueTitleData> titleDatas) => {
                    if(titleDatas != null) {
                        leagueTitleDatas = titleDatas;
                    }
                }, (string name) => {
                    isFailed = true;
                });
            }

            //リーグタイトル報酬
            if(leagueTitleRewardDatas == null) {
                // Reward and ranking data are cached per season id, so the dictionaries are
                // created lazily before the first season is added.
                leagueTitleRewardDatas = new Dictionary<uint, List<LeagueTitleRewardData>>();
            }
            // This load is issued every time, but a result for a season that already has an entry
            // is dropped, so the first list stored for a season is kept.
            yield return SingleObject<AssetBundleResource.ABRManager>.instance.LoadLeagueTitleRewardDatas( seasonId, (List<LeagueTitleRewardData> titleRewardDatas) => {
                if(titleRewardDatas != null && !leagueTitleRewardDatas.ContainsKey(seasonId)) {
                    leagueTitleRewardDatas.Add(seasonId, titleRewardDatas);
                }
            }, (string name) => {
                isFailed = true;
            });

            //リーグ戦報酬
            if(leagueRankingDatas == null) {
                leagueRankingDatas = new Dictionary<uint, List<LeagueRankingData>>();
            }
            // Same per-season caching as the title rewards: the first non-null list for the season
            // wins and later results for it are ignored.
            yield return SingleObject<AssetBundleResource.ABRManager>.instance.LoadLeagueRankingDatas(seasonId, (List<LeagueRankingData> rankingDatas) => {
                if(rankingDatas != null && !leagueRankingDatas.ContainsKey(seasonId)) {
                    leagueRankingDatas.Add(seasonId, rankingDatas);
                }
            }, (string name) => {
                isFailed = true;
            });

            //リーグ関連情報更新
            SetLeagueData();
        }


        // Either callback may be null; exactly one is invoked, once every yield has finished.
        if(isFailed) {
            if(failed != null) {
                failed();
            }
        }
        else {
            if(succeeded != null) {
                succeeded();
            }
        }
    }
    #endregion


    #region playerLeagueData

    /// <summary>
    /// u_rtpvp is keyed by the season id as a decimal string. Returns null when the dictionary is
    /// missing or has no entry for that season.
    /// </summary>
    public Net.RtPvPData GetPlayerLeagueData(uint seasonId) {
        Net.RtPvPData ret;
        if(u_rtpvp != null && u_rtpvp.TryGetValue(seasonId.ToString(), out ret))
            return ret;
        return null;
    }

    public RtPvPRankingData getMyRRankingTotalData {
        get {
            // The ranking list is keyed by player id as a string; FirstOrDefault on a missing key
            // yields a default pair whose Value is null, so this returns null for a player not in
            // the list.
            RtPvPRankingData data =  rRankingTotalList.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
            if(data != null) {
                return data;
            }
            else {
                return null;
            }
        }
    }

    public string getMyRRankingTotalText {
            get {
                string brank = GetLanguageData("common_name_423");
                // The language entry is used as a format string with one placeholder, filled with
                // the rank or with "-" when the player has no entry.
                return string.Format(brank, getMyRRankingTotalData == null ? "-" : getMyRRankingTotalData.ranking.ToString());
            }
        }

    public RtPvPRankingData getMyRRankingRecordTotalData {
        get {
            // Same lookup as the total ranking but over the ranking log, matching the player's id
            // as a string.
            RtPvPRankingData data =  rRankigLog.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
            if(data != null) {
                return data;
            }
            else {
                return null;
            }
        }
    }

    public string getMyRRankingRecordTotalText {
        get {
            string brank = GetLanguageData("common_name_423");
            return string.Format(brank, getMyRRankingRecordTotalData == null ? "-" : getMyRRankingRecordTotalData.ranking.ToString());
        }
    }


        public RtPvPRankingData GetPlayerTRankingData(ulong _player_id) {
            // Looks up any player's entry in the T total ranking by the id's string form; null
            // when absent.
            RtPvPRankingData data =  tRankingTotalList.FirstOrDefault(x => x.Key == _player_id.ToString()).Value;
            if(data != null) {
                return data;
            }
            else {
                return null;
            }
        }

    public RtPvPRankingData getMyTRankingTotalData {
        get {
            RtPvPRankingData data =  tRankingTotalList.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
            if(data != null) {
                return data;
            }
            else {
                return null;
            }
        }
    }

    public RtPvPRankingData getMyTRankingAroundData {
        get {
            // Reads the player's own entry from the around-player list rather than the total list,
            // so it can differ from getMyTRankingTotalData.
            RtPvPRankingData data =  tRankingAroundList.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
            if(data != null) {
                return data;
            }
            else {
                return null;
            }
        }
    }

    public string getMyTRankingTotalText {
        get {
            string brank = GetLanguageData("common_name_423");
            return string.Format(brank,getMyTRankingTotalData == null ? "-" : getMyTRankingTotalData.ranking.ToString());
        }
    }

    public string getMyTRankingAroundText {
        get {
            string brank = GetLanguageData("common_name_423");
            return string.Format(brank,getMyTRankingAroundData == null ? "-" : getMyTRankingAroundData.ranking.ToString());
        }
    }

    #endregion

    /// <summary>
    /// Returns the first entry whose op_date to ed_date window IsOpenDateTime accepts for the
    /// current moment. If several windows are open at once, whichever the dictionary enumerates
    /// first wins; null when none is open.
    /// </summary>
    public RtPvPOpenData getLeagueOpenData {
        get {
            foreach(var kvp in m_rtpvp_open) {
                if(IsOpenDateTime(kvp.Value.op_date, kvp.Value.ed_date)) {
                    return kvp.Value;
                }
            }
            return null;
        }
    }

            // リーグ開催期間を文字型で取得(表示用)
        public string GetLeagueOpenDateText(uint _rtpvp_id) {
            // Entries are keyed by the period id as a string. The result puts the start and end
            // dates around a wave dash, each ending with a slash because of the format string; an
            // unknown id gives an empty string.
            RtPvPOpenData data = m_rtpvp_open.FirstOrDefault(x => x.Key == _rtpvp_id.ToString()).Value;
            if(data != null) {
                return data.op_date.ToString("yyyy/MM/dd/") + "〜" + data.ed_date.ToString("yyyy/MM/dd/");
            }
            else {
                return string.Empty;
            }
        }

    public bool isExistOpenLeague {
        get {
            return getLeagueOpenData != null;
        }
    }

    /// <summary>
    /// Needs both an open period and ranking data for that period's rtpvp_id.
    /// </summary>
    public bool isExistOpenLeagueRanking {
        get {
            RtPvPOpenData openData = getLeagueOpenData;
            return openData != null && IsExistOpenLeagueRanking(openData.rtpvp_id);
        }
    }

    /// <summary>
    /// Maps the open period to its season data and then to the season's stage; a missing period or
    /// season gives null.
    /// </summary>
    public StageData openLeagueStageData {
        get {
            RtPvPOpenData openData = getLeagueOpenData;
            if(openData != null) {
                LeagueSeasonData seasonData = GetSeasonData(openData.rtpvp_id);
                if(seasonData != null) {
                    return GetStageData((int)seasonData.stageId);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Returns the period's rtpvp_id itself, not the mapped seasonId; 0 when no league is open.
    /// </summary>
    public uint openLeagueSeasonId {
        get {
            RtPvPOpenData openData = getLeagueOpenData;
            if(openData != null) {
                return openData.rtpvp_id;
            }
            return 0;
        }
    }


    public uint openLeagueTitleId {
        get {
                // Keys the player's league record by the open period's rtpvp_id; 0 when no league
                // is open or the player has no record for it.
                Net.RtPvPData data = GetPlayerLeagueData(openLeagueSeasonId);
                if(data != null) {
                    return data.title_id;
            }
            return 0;
        }
    }

    public uint openLeagueStageId {
        get {
            StageData stageData = openLeagueStageData;
            if(stageData != null) {
                return (uint)stageData.id;
            }
            return 0;
        }
    }

    /// <summary>
    /// Unlike openLeagueSeasonId, this maps the open period through GetSeasonData and returns the
    /// season data's seasonId; 0 when either lookup fails.
    /// </summary>
    public uint getOpenLeagueSeasonId {
        get {
            RtPvPOpenData openData = getLeagueOpenData;

            if(openData != null) {
                LeagueSeasonData seasonData = GetSeasonData(openData.rtpvp_id);
                if(seasonData != null) {
                    return seasonData.seasonId;
                }
            }

            return 0;
        }
    }

    public DateTime openLeagueEdDate {
        get {
            RtPvPOpenData openData = getLeagueOpenData;
            if(openData != null) {
                return openData.ed_date;
            }
            // With no open league the end date becomes now, so remaining-time text built from it
            // shows zero.
            return TimeUtility.GetNow();
        }
    }

    /// <summary>
    /// Shows only the largest non-zero unit. For example, 1 day 5 hours gives the day text with 1,
    /// 3 hours 20 minutes gives the hour text with 3, and 45 seconds gives the seconds text with
    /// 45.
    /// </summary>
    public string openLeagueRankingRemainTime {
        get {
            DateTime edDate = openLeagueEdDate;
            TimeSpan remain =  edDate - TimeUtility.GetNow();
            int day = remain.Days;
            string restDayString = string.Empty;
            int hour = remain.Hours;
            int mini = remain.Minutes;
            int second = remain.Seconds;

            // The four unit texts are loaded once and kept in fields; only restDayText is tested,
            // so all four are filled together on the first call.
            if(string.IsNullOrEmpty(restDayText)) {
                restDayText = GetLanguageData("system_463");
                restHourText = GetLanguageData("system_464");
                restMiniteText = GetLanguageData("system_465");
                restScondText = GetLanguageData("common_name_532");
            }

            if(day > 0) {
                restDayString = string.Format(restDayText, day);
            }

            else if(hour > 0) {
                restDayString = string.Format(restHourText, hour);
            }

            else if(mini > 0) {
                restDayString = string.Format(restMiniteText, mini);
            }

            else {
                // A remaining time at or past zero lands here with negative or zero parts; Max
                // clamps the seconds so the text never shows a negative number.
                restDayString = string.Format(restScondText, Mathf.Max(0, second));
            }

            // The chosen unit string is then placed into an outer wrapper text.
            return string.Format(GetLanguageData("common_name_690"), restDayString);
        }
    }

    public int leagueStamina {
        get {
            // Stamina counts the regular pool plus the overflow amount together.
            return (int)(userInfo.playerData.u_status.league_energy + userInfo.playerData.u_status.league_energy_over);
        }
    }

    public string leagueStaminaRecoveryTimeText {
        get {
            // At 5 or more stamina no recovery timer is shown.
            if(leagueStamina >= 5) {
                return string.Empty;
            }
            else {
                int seconds = userInfo.UpdateLeagueStamina();
                // Shows the seconds left as minutes and seconds, for example 125 seconds gives
                // "02:05"; the minutes are taken modulo 60.
                string remainMinSec = string.Format("{0:00}:{1:00}",(seconds / 60) % 60, seconds % 60);
                return string.Format(GetLanguageData("system_627"), remainMinSec);
            }
        }
    }

    // CPUプレイヤーのリーグシーズンとプレイヤーのリーグシーズンの比較
    public bool IsPreOpenLeagueSeasonId() {
        uint opponentSeasonId = opponentPlayerData.seasonId;
        uint playerSeasonId = getOpenLeagueSeasonId;
        // False only when the CPU opponent's season differs from the player's, the opponent's
        // season is in the pre-open list and the player's season is not; every other case returns
        // true.
        if(opponentSeasonId != playerSeasonId && ArrayExtention.Containts(playerParamInfo.league.preOpenSeasonIds, opponentSeasonId) && !ArrayExtention.Containts(playerParamInfo.league.preOpenSeasonIds, playerSeasonId)) {
            return false;
        }
        return true;
    }

    public string GetLeagueResultInfo(bool _isUseCacheData = false) {

        // With cached data, totals and the report are first restored from the interrupted-battle
        // store so the summary covers a battle that was cut short.
        if(_isUseCacheData) {
            ReflectTotalDamage();
            BattleInterruptedData.ReflectReport(ref leagueBattleReport);
        }

        // A missing report is replaced by a default instance, so the summary still has all eight
        // fields.
        var report = (leagueBattleReport == null) ? new LeagueBattleReport() : leagueBattleReport;

        // Fields are joined with commas in fixed order: a leading "2", own damage, opponent
        // damage, dead units, max damage, a 0/1 flag and a character id. Damage is ordered by host
        // role: a host with damageTo 300 and damageFrom 120 gives "2,300,120,...", a non-host
        // gives "2,120,300,...". The flag is "0" when isHost equals isDamagePlayer, else "1".
        List<string> lst =  new List<string> {
            "2",
            (report.isHost == true) ? damageTo.ToString() : damageFrom.ToString(),
            (report.isHost == true) ? damageFrom.ToString() : damageTo.ToString(),
            report.deadUnit_Player.ToString(),
            report.deadUnit_Opponent.ToString(),
            report.maxDamage.ToString(),
            (report.isHost == report.isDamagePlayer) ? "0" : "1",
            report.charaId.ToString()
        };
        // The interrupted-battle report is cleared only after its values have been copied into the
        // list.
        BattleInterruptedData.ResetReport();
        return string.Join(",", lst.ToArray());
    }

    #region Selected League

    /// <summary>
    /// 選択中のリーグを公開中のリーグにする
    /// </summary>
    public void SelectOpenLeague() {
        // Both selection fields become 0 when no league is open, since the open getters fall back
        // to 0.
        selectedLeagueStageId = openLeagueStageId;
        selectedSeasonId = getOpenLeagueSeasonId;
    }

    public Net.RtPvPData selectedLeaguePlayerLeagueData {
        get {
            // Keyed by the open league's mapped season id, not by the selectedSeasonId field, so
            // every selected-league figure built on this follows the open league.
            return GetPlayerLeagueData(getOpenLeagueSeasonId);
        }
    }

    public Net.StageOpenData selectedLeagueStageOpenData {
        get {
            return GetLeagueStageOpenData(selectedLeagueStageId);
        }
    }

    public StageData selectedLeagueStageData {
        get {
            // Starts from the open league's stage rather than selectedLeagueStageId, then re-reads
            // it through the league stage lookup.
            StageData stageData = openLeagueStageData;
            if(stageData != null) {
                return GetLeagueStageData((uint)stageData.id);
            }
            return null;
        }
    }

    public bool isExistSelectedLeague {
        get {
            RtPvPOpenData openData = getLeagueOpenData;
            if(openData != null && IsOpenDateTime(openData.op_date, openData.ed_date)) {
                return true;
            }
            return false;
        }
    }

    public DateTime selectedLeagueEdDate {
        get {
            RtPvPOpenData openData = getLeagueOpenData;
            if(openData == null) {
                return TimeUtility.GetNow();
            }
            return openData.ed_date;
        }
    }

    public uint selectedLeagueMissionId {
        get {
            StageData stageData = selectedLeagueStageData;
            if(stageData != null) {
                // Takes the first mission of the stage; returns 0 when there is no stage or no
                // first mission id.
                uint? id = stageData.missionList.FirstOrDefault();
                if(id != null) {
                    return id.Value;
                }
            }
            return 0;
        }
    }

    public MissionInfo selectedLeagueMissionInfo {
        get {
            uint missionId = selectedLeagueMissionId;
            // Checked with ContainsKey first, so an unknown or 0 mission id gives null instead of
            // throwing.
            if(missionInfoList.ContainsKey(missionId)) {
                return missionInfoList[missionId];
            }
            return null;
        }
    }

    public int selectedLeagueStamina {
        get {
            MissionInfo mi = selectedLeagueMissionInfo;
            if(mi != null) {
                // Without mission info the stamina cost reads as 0.
                return mi.stamina;
            }
            return 0;
        }
    }

    public string selectedLeaguePeriodText {
        get {
            RtPvPOpenData openData = getLeagueOpenData;
            // Outside an open window a fixed language text is shown; otherwise the end date is
            // passed through CalcTimeDifference and formatted with a leading space.
            if(openData == null || !IsOpenDateTime(openData.op_date, openData.ed_date)) {
                return GetLanguageData("common_name_732");
            }
            return string.Format(GetLanguageData("{0}"), TimeUtility.CalcTimeDifference(openData.ed_date).ToString(" yyyy/MM/dd HH:mm"));
        }
    }

    public LeagueSeasonData selectedLeagueSeasonData {
        get {
            // Matches on selectedSeasonId, so this stays null until SelectOpenLeague or another
            // writer has set that field to a known season.
            LeagueSeasonData seasonData = leagueSeasonDatas.FirstOrDefault(x => x.seasonId == selectedSeasonId);
            if(seasonData != null) {
                return seasonData;
            }
            return null;
        }
    }

    public LeagueSeasonData.SeasonType selectedLeagueSeasonType {
        get {
            LeagueSeasonData seaseonData = selectedLeagueSeasonData;
            if(seaseonData != null) {
                return seaseonData.seasonType;
            }
            // A missing season is reported as the Off type rather than null.
            return LeagueSeasonData.SeasonType.Off;
        }
    }

    public uint selectedLeagueTitlePoint {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.title_pt;
            }
            return 0;
        }
    }

    public uint selectedLeagueTitlePointToNextTitle {
        get {
            // Difference between the point thresholds of the current and next titles, floored at
            // 0. For example, thresholds 100 and 250 give 150.
            int current = (int)GetLeagueNecessaryTitlePoint(selectedLeagueTitleId);
            int next = (int)GetLeagueNecessaryTitlePoint(selectedLeagueNextTitleId);
            return(uint)Math.Max(0,next - current);
        }
    }

    public uint selectedLeagueRemainTitlePointToNextTitle {
        get {
			int current = (int)selectedLeagueTitlePoint;
			// Points still needed: the next title's threshold minus the player's points, floored
			// at 0. With a threshold of 250 and 180 points this gives 70.
			int next = (int)GetLeagueNecessaryTitlePoint(selectedLeagueNextTitleId);
			return (uint)Math.Max(0, next - current);
		}
    }

    /// <summary>
    /// Progress inside the current title band. With thresholds 100 and 250 and 180 points: (180 -
    /// 100) / 150 is about 0.53. A zero-width band returns 0 instead of dividing, and Clamp01 keeps
    /// the result within 0 to 1.
    /// </summary>
    public float selectedLeaguePercentageToNextTitle {
        get {
            int current = (int)GetLeagueNecessaryTitlePoint(selectedLeagueTitleId);
            int next = (int)GetLeagueNecessaryTitlePoint(selectedLeagueNextTitleId);
            int remain = (int)selectedLeagueTitlePoint;
            uint toNextTitle = (uint)Math.Max(0,next - current);
            uint curToNewRemainTitle = (uint)Math.Max(0, remain - current);
            if(toNextTitle == 0) {
                return 0.0f;
            } else {
				return Mathf.Clamp01((float)curToNewRemainTitle / (float)toNextTitle);
			}

        }
    }

    public uint selectedLeagueTitleId {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.title_id;
            }
            return 0;
        }
    }

    public uint selectedLeagueNextTitleId {
        get {
            // Asks GetTitleId for the title one step after the current one within the selected
            // season.
            return GetTitleId(selectedSeasonId,selectedLeagueTitleId,1);
        }
    }

    public uint selectedLeagueLastTitleId {
        get {
            List<uint> titleIds = GetLeagueTitleIds();
            if(titleIds.Count > 0) {
                // The last entry of GetLeagueTitleIds; 0 when that list is empty.
                return titleIds[titleIds.Count - 1];
            }
            return 0;
        }
    }

    public bool isExistSelectedLeagueTitleId {
        get {
            List<uint> titleIds = GetLeagueTitleIds();
            return titleIds.Contains(selectedLeagueTitleId);
        }
    }

    public uint selectedLeagueLeagueId {
        get {
            return GetLeagueId(selectedLeagueTitleId);
        }
    }

    public string selectedLeagueLeagueText {
        get {
            return GetLeagueLeagueText(selectedLeagueTitleId);
        }
    }

    public string selectedLeagueTitleText {
        get {
            return GetLeagueTitleText(selectedLeagueTitleId);
        }
    }

    public uint selectedLeagueWinCount {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.win_count;
            }
            return 0;
        }
    }

    public uint selectedLeagueLoseCount {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.lose_count;
            }
            return 0;
        }
    }

    public uint selectedLeagueDrawCount {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.draw_count;
            }
            return 0;
        }
    }

    public uint selectedLeagueTotalMatchCount {
        get {
            // Sum of the three result counts, each 0 without a player record.
            return selectedLeagueWinCount + selectedLeagueLoseCount + selectedLeagueDrawCount;
        }
    }

    public uint selectedLeagueWinningStreak {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.wins_count;
            }
            return 0;
        }
    }

    public uint selectedLeagueLosingStreak {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.loses_count;
            }
            return 0;
        }
    }

    public bool isSelectedLeagueLeaguePromotedBattle {
        get {
            // A league promotion battle needs the promotion flag set and the current title to be
            // the last title of its league; otherwise it is only a title promotion battle.
            if(isSelectedLeagueTitlePromotedBattle) {
                uint titleId = GetLastTitleId(selectedLeagueLeagueId);
                return selectedLeagueTitleId == titleId;
            }
            return false;

        }
    }

    public bool IsVSPlayerLeaguePromotedBattle(uint _leagueTitleId) {
        // Same last-title test as above, for any title id and without checking a promotion flag.
        uint titleId = GetLastTitleId(GetLeagueId(_leagueTitleId));
        return _leagueTitleId == titleId;
    }


    public bool isSelectedLeagueTitlePromotedBattle {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                // Convert.ToBoolean turns the server's upgrade_flag into the promotion-battle
                // state.
                return Convert.ToBoolean(data.upgrade_flag);
            }
            return false;
        }
    }

    public uint selectedLeagueRankPoint {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.ranking_pt;
            }
            return 0;
        }
    }

    public uint selectedLeagueRank {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                return data.ranking;
            }
            return 0;
        }
    }

    #region matchingPoint

    /// <summary>
    /// 選択リーグ中のシーズン全体のマッチングポイントの算出/更新
    /// </summary>
    public void SetLeagueMatchingPoint() {
        if(userInfo != null) {
            uint winCount = selectedLeagueWinCount;
            uint loseCount = selectedLeagueLoseCount;
            // Season matching point is twice the wins minus the losses and can go negative: 7 wins
            // and 4 losses give 10, 3 wins and 8 losses give -2. It is stored as the next value
            // and saved at once.
            int point = ((int)winCount * 2) - (int)loseCount;
            userInfo.nextMatchingPt = point;
            userInfo.Save();
        }
    }


    public void ChangeSeasonLeagueMatchingPoint(){
        if(userInfo != null) {
            // Carries the stored next value into the new season, reduced by the configured amount
            // and clamped to the range 0 to the maximum. With a next value of 10 and a reduction
            // of 4 this gives 6. It reads nextMatchingPt, so SetLeagueMatchingPoint must have run
            // first for the current counts to be used.
            userInfo.matchingPt = Mathf.Clamp(userInfo.nextMatchingPt - playerParamInfo.league.matchingPtNextSeason, 0, (int)(playerParamInfo.league.maxMatchingPoint));
            userInfo.Save();
        }
    }

    /// <summary>
    /// 選択リーグ中のシーズン全体のマッチングポイントを取得
    /// </summary>
    public uint selectedLeagueMatchingPoint {
        get {
            // Live value: twice the wins minus the losses, plus the carried matchingPt when
            // userInfo exists, clamped to the range 0 to the maximum. With 5 wins, 3 losses, a
            // carried 6 and a maximum of 10: 7 + 6 = 13, which clamps to 10.
            int point = ((int)selectedLeagueWinCount * 2) - (int)selectedLeagueLoseCount;
            if(userInfo != null) {
                point += userInfo.matchingPt;
                return (uint)Mathf.Clamp(point, 0, (int)(playerParamInfo.league.maxMatchingPoint));
            }
           return (uint)Mathf.Clamp(point, 0, (int)(playerParamInfo.league.maxMatchingPoint));
        }
    }

    #endregion

    #region benefit

    public bool isSelectedLeagueBenefitBonusActivated {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                int n;
                // The remaining count arrives as a string; text that does not parse counts as 0,
                // so the bonus reads as inactive.
                if(!int.TryParse(data.benefit_remaining_count, out n)) { n = 0; }
                if(n > 0) { return true; }
            }
            return false;
        }
    }

    public int selectedLeagueBenefitBonusActivateRemainPlayCount {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                int n;
                if(!int.TryParse(data.benefit_remaining_count, out n)) { n = 0; }
                if(n > 0) { return n; }
            }
            return 0;
        }
    }

    public float selectedLeagueBenefitBonusActivateCorrection {
        get {
            Net.RtPvPData data = selectedLeaguePlayerLeagueData;
            if(data != null) {
                // The correction is stored in thousandths: 1500 becomes 1.5.
                return data.benefit_correction / 1000.0f;
            }
            return 0.0f;
        }
    }

    public string selectedLeagueBenefitBonusString {
            get {
                Net.RtPvPData data = selectedLeaguePlayerLeagueData;
                if(data != null) {
                    int n;
                    if(!int.TryParse(data.benefit_remaining_count, out n)) { n = 0; }
                    // Text is produced only while uses remain; the correction is shown as a
                    // decimal, for example 1.5.
                    if(n > 0) {
                        float c = (data.benefit_correction / 1000.0f);
                        string s = GetLanguageData("campaign_39");
                        return string.Format(string.Format(s, c.ToString()));
                    }
                }
                return string.Empty;
            }
        }

    public int selectedLeagueBenefitBonusRemainPlayCount {
        get {
			// Matches still to play before the bonus is earned: with a configured 10 and 7 played,
			// 3 remain; the result never goes below 0.
			return Mathf.Max(0, playerParamInfo.league.benefitPrescribedPlayCount - (int)selectedLeagueTotalMatchCount);
		}
    }

    public bool isSelectedLeagueBenefitBonusAchieved {
        get {
			// Earned once the remaining play count reaches 0.
			return selectedLeagueBenefitBonusRemainPlayCount == 0;
		}
    }

  
        // アイテムをもらえる状態
        public string selectedLeagueBenefitBonusAchievedText {
            get {
                // Joins three language entries, with a blank line after the first.
                return string.Format("{0}\n\n{1}\n{2}",
                    GetLanguageData("system_889"),
                    GetLanguageData("system_887"),
                    GetLanguageData("system_888"));
			}
        }

        // まだあと自身回試合すればもらえる
        public string selectedLeagueBenefitBonusUnachievedText {
            get {
                // The first entry is filled with the number of matches still required before the
                // shared explanation lines are added.
                return string.Format("{0}\n\n{1}\n\n{2}\n{3}",
                    string.Format(GetLanguageData("system_885"), selectedLeagueBenefitBonusRemainPlayCount),
                    GetLanguageData("system_886"),
                    GetLanguageData("system_887"),
                    GetLanguageData("system_888"));

			}
        }

        // 現在アイテムをもらっている状態
        public string selectedLeagueBenefitBonusActivatedText {
            get {
                return string.Format("{0}\n\n{1}\n{2}\n\n{3}",
                    GetLanguageData("system_890"),
                    GetLanguageData("system_887"),
                    GetLanguageData("system_891"),
                    GetLanguageData("system_892"));
			}
        }

    #endregion
    #endregion






    #region LeagueAssetBundles


    public void SetLeagueLeagueData(UnityEngine.Object asset) {
        // Each setter below replaces its whole collection with what rm parses from the asset,
        // including any per-season entries the resource coroutine had cached.
        leagueLeagueDatas = rm.LoadLeagueLeagueData(asset);
    }

    public void SetLeagueParamData(UnityEngine.Object asset) {
        leagueParamData = rm.LoadLeagueParamData(asset);
    }

    public void SetLeagueRankingListData(UnityEngine.Object asset) {
        leagueRankingDatas = rm.LoadLeagueRankingListData(asset);
    }

    public void SetLeagueresultBonusData(UnityEngine.Object asset) {
        leagueResultBonusDatas = rm.LoadLeagueResultBonusData(asset);
    }

    public void SetLeagueSeasonData(UnityEngine.Object asset) {
        leagueSeasonDatas = rm.LoadLeagueSeasonData(asset);
    }

    public void SetLeagueTitleData(UnityEngine.Object asset) {
        leagueTitleDatas = rm.LoadLeagueTitleData(asset);
    }

    public void SetLeagueCPUData(UnityEngine.Object asset) {
        leagueCPUDataList = rm.LoadLeagueCPUData(asset);
    }


    public LeagueCPUData getLeagueCPUData {
        get {
            int region = userInfo.region_code;
            if(leagueCPUDataList != null) {
                // CPU lists are indexed by the player's region code.
                List<LeagueCPUData> cpuData = leagueCPUDataList[region];
                if(cpuData != null && cpuData.Count > 0) {

                    // Before the league tutorial battle is complete, only practice opponents
                    // qualify. After it, an opponent needs the player's language, the same league
                    // as the player's open-league title, and must not be a practice entry.
                    if(!isCompleteLeagueTutorialBattle) {
                        cpuData = cpuData.FindAll(data => data.isPractuceGame == true);
                    } else {
						uint playerLeagueId = GetLeagueId(openLeagueTitleId);
                        cpuData = cpuData.FindAll(data => data.languageId == userInfo.language && GetLeagueId(data.titleId) == playerLeagueId && data.isPractuceGame == false);
                    }

                    if(cpuData.Count > 0) {
                        // Picks one matching opponent uniformly at random, with a new generator on
                        // each call.
                        System.Random r = new System.Random();
                        int index = r.Next(0, cpuData.Count);
                        return cpuData[index];
                    }
                }
            }

            // When no list, region entry or match exists, a fixed default opponent with a
            // hard-coded id, name, rank and one character slot is returned, so callers always get
            // an opponent.
            LeagueCPUData declaredData = new LeagueCPUData();
            declaredData.id = 4;
            declaredData.userName = "Naruto";
            declaredData.rank = 5;
            declaredData.chara_id[0] = 10013;
            declaredData.chara_level[0] = 1;
            return declaredData;

        }
    }

    public bool isTutorialCpuPlayer(ulong id) {
        int region = userInfo.region_code;
        if(leagueCPUDataList != null) {
            List<LeagueCPUData> cpuData = leagueCPUDataList[region];
            if(cpuData != null && cpuData.Count > 0) {
                // True only for an id that belongs to a practice opponent in the player's region
                // list.
                return cpuData.Any(data => (data.isPractuceGame == true && data.id == id));
            }
        }
        return false;

    }

    //winningStreakがマイナスの事CPUと対戦する
    public bool IsMatchingCPU(LeagueTeam leagueTeam) {
        LeagueLeagueData data = GetLeagueLeagueDataFromTitleId(leagueTeam.titleId);
        if(data != null) {
            // A negative threshold turns CPU matching off for the league.
            if(data.losingStreak < 0) return false;
            // A positive winning streak is treated as 0, so only losing runs count. With a
            // threshold of 3, a streak of -3 matches and -2 does not. A threshold of 0 matches
            // every team.
            int winningStreak = (leagueTeam.winningStreak <= 0) ? leagueTeam.winningStreak : 0;
            return winningStreak <= -data.losingStreak;
        }
        return false;
    }

    public bool IsMatchingCPU1stTime(LeagueTeam leagueTeam) {
        LeagueLeagueData data = GetLeagueLeagueDataFromTitleId(leagueTeam.titleId);
        if(data != null) {
            // The league flag forces a CPU opponent before the streak rule is checked; otherwise
            // the rule matches IsMatchingCPU but uses its own threshold.
            if(data.cpu1stTime) return true;
            if(data.cpu1stlosingStreak < 0) return false;
            int winningStreak = (leagueTeam.winningStreak <= 0) ? leagueTeam.winningStreak : 0;
            return winningStreak <= -data.cpu1stlosingStreak;
        }
        return false;
    }

    /// <summary>
    /// Same largest-unit selection as openLeagueRankingRemainTime, but for any end date. Language
    /// texts are read on each call and no outer wrapper text is applied.
    /// </summary>
    public string GetLeagueRemainTime(DateTime edDate) {
        TimeSpan remain =  edDate - TimeUtility.GetNow();
        int day = remain.Days;
        string restDayString = string.Empty;
        int hour = remain.Hours;
        int mini = remain.Minutes;
        int second = remain.Seconds;

        if(day > 0) {
            restDayString = string.Format(GetLanguageData("system_463"), day);
        }

        else if(hour > 0) {
            restDayString = string.Format(GetLanguageData("system_464"), hour);
        }

        else if(mini > 0) {
            restDayString = string.Format(GetLanguageData("system_465"), mini);
        }

        else {
            restDayString = string.Format(GetLanguageData("common_name_532"), Mathf.Max(0, second));
        }
        return restDayString;
    }

    /// <summary>
    /// Builds a new dictionary on each call, walking the league ids in leagueLeagueTitles.
    /// </summary>
    public Dictionary<uint, LeagueRewardInfo> GetLeagueLeagueRewards(uint seasonId) {
        Dictionary<uint, LeagueRewardInfo> rewards = new Dictionary<uint, LeagueRewardInfo>();

        if(leagueLeagueTitles.Count > 0) {
            foreach(uint leagueId in leagueLeagueTitles.Keys) {
                LeagueLeagueData data = GetLeagueLeagueDataFromLeagueId(leagueId);
                if(data != null) {
                }
            }

        }

        return rewards;
    }



    #endregion
}
