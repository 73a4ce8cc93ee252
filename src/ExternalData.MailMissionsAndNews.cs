/*
 * Answers game-state questions for the league, mail, limited-mission, stamp and stage screens from
 * shared fields. Those fields are userInfo (written to storage through its Save method), the
 * server data held in nm, and the progress dictionaries and lists stored on this class. League
 * code picks tier and neighbour IDs from lookup tables and builds a result record. It also parses
 * an opponent's comma-separated summary, times out friend-battle room IDs and moves
 * leagueLockState forward as screens are reached. Mission code checks remaining limited play
 * counts and stage opening schedules; the schedules are '1'/'0' flag strings indexed by player
 * group, weekday and hour. SetMultiStampDataList and SetGimmickDataList must run before their
 * getters, and ClearMissionExternalData empties the progress dictionaries that GetMissionList
 * indexes.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Net;
using TS;

public partial class ExternalData : SingleObject<ExternalData>
{
    #region リーグ

    /// <summary>
    /// 現在の最終称号IDを返す
    /// </summary>
    public uint GetLastTitleId(uint leagueId)
    {
        // Returns the last title ID in the list stored for leagueId, for example 12 for a list of
        // [3, 7, 12]. Returns 0 when the table is null, the league is missing or its list is
        // empty.
        List<uint> titleIds;

        // リーグ・称号ポイント対応表に、引数指定のリーグIDがあるかチェック
        if (leagueLeagueTitles != null && leagueLeagueTitles.TryGetValue(leagueId, out titleIds))
        {
            // 称号IDリストに何らかのデータがあるかチェック
            if (titleIds.Count > 0)
            {
                // リストの最終データを返す
                return titleIds[titleIds.Count - 1];
            }
        }
        return 0;
    }


    /// <summary>
    /// リーグIDを返す
    /// </summary>
    public uint GetLeagueId(uint leagueId, int offset, bool isLoop)
    {
        // Moves offset steps from leagueId's position in the league ID list. Example with IDs [10,
        // 20, 30]: leagueId 20 with offset +1 gives 30.
        List<uint> leagueIds = GetLeagueLeagueIds();

        //指定のリーグIDの番号を取得
        int index = leagueIds.IndexOf(leagueId);

        // A leagueId that is not in the list skips all index math and falls through to return
        // itself.
        if (index >= 0)
        {
            // 番号付け後のIDリストから算出
            int targetIndex = index + offset;

            if (isLoop)
            {
                // ループを有効にした配列リスト用に番号を調整
                targetIndex %= leagueIds.Count;
                // C# % keeps the sign of the dividend, so a negative offset leaves a negative
                // remainder. Example with IDs [10, 20, 30]: from 10 with offset -1, -1 % 3 is -1,
                // adding 3 gives index 2 and the result is 30.
                if (targetIndex < 0)
                {
                    targetIndex += leagueIds.Count;
                }
            }

            // 算出したidx番号 が、idsの範囲にあるかチェック
            if (0 <= targetIndex && targetIndex < leagueIds.Count)
            {
                // Without looping, an index outside the list is not returned. From 10 with offset
                // -1 and isLoop false, the method returns 10 unchanged.
                return leagueIds[targetIndex];
            }
        }

        // The caller gets the input ID back both for an unknown ID and for an out-of-range step,
        // so it cannot tell a failed move from a real one.
        return leagueId;
    }


    /// <summary>
    /// テーブルの称号IDを返す
    /// </summary>
    public uint GetLeagueTitleID(uint titlePoint)
    {
        // Returns the ID of the last entry whose titlePoint is at or below the given points,
        // stopping at the first entry above them. With a list ordered by ascending titlePoint this
        // is a tier lookup. Example thresholds 0→1, 100→2, 300→3: 150 points gives 2 and 300
        // points gives 3.
        List<LeagueTitleData> list = GetLeagueTitleDatas();

        // Stays 1 when the list is empty or its first threshold is already above titlePoint.
        uint leagueTitleId = 1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].titlePoint <= titlePoint)
            {
                leagueTitleId = list[i].titleId;
            }
            else
            {
                return leagueTitleId;
            }
        }

        return leagueTitleId;
    }


    /// <summary>
    /// リーグ結果データを生成し返す
    /// </summary>
    /// <param name=isDisconect>回線切断かどうか</param>
    public LeagueResultData GetLeagueResultData(GameConfig.LeagueResultType issue, bool isDisconect = false)
    {
        // Calling this clears resultOpponentFriendData as a side effect, even though the returned
        // data does not include it.
        resultOpponentFriendData = null;
        LeagueBattleKind leagueBattleKind;

        // The checks run in a fixed order, so the first match wins. A friend battle comes first,
        // then an unfinished tutorial, then a league promotion, then a title promotion, and
        // anything else is Normal.
        if (isFriendBattle)
        {
            leagueBattleKind = LeagueBattleKind.FriendBattle;
        }
        else
        {
            if (!isCompleteLeagueTutorialBattle)        // チュートリアルCPU戦
            {
                leagueBattleKind = LeagueBattleKind.TutorialBattle;
            }
            else if (isSelectedLeagueLeaguePromotedBattle)      // リーグ昇格戦
            {
                leagueBattleKind = LeagueBattleKind.LeaguePromotion;
            }
            else if (isSelectedLeagueTitlePromotedBattle)     // 称号昇格戦
            {
                leagueBattleKind = LeagueBattleKind.TitlePromotion;
            }
            else
            {
                leagueBattleKind = LeagueBattleKind.Normal;
            }
        }

        // The result copies the currently selected league rank, points, rank and title, plus the
        // special-gem consume cap, at the moment of the call.
        LeagueResultData leagueResultData = new LeagueResultData(
            issue,
            leagueBattleKind,
            isExistOpenLeagueRanking,
            isDisconect,
            selectedLeagueRankPoint,
            getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem_Special),
            selectedLeagueTitlePoint,
            selectedLeagueRank,
            selectedLeagueTitleId);

        return leagueResultData;
    }


    /// <summary>
    /// RtPvP用の相手データを整形して返す
    /// </summary>
    public static Net.RtPvPPlayerInfoData GetConvertRtPvPPlayerInfo(string _player_info)
    {
        // The returned object is never null. A parse failure returns it with only the fields read
        // so far filled in, and the rest keep their constructor values.
        Net.RtPvPPlayerInfoData pvpPlayerInfoData = new Net.RtPvPPlayerInfoData();

        if (_player_info == null)
            return pvpPlayerInfoData;

        if (string.IsNullOrEmpty(_player_info))
            return pvpPlayerInfoData;

        // Fields are positional after splitting on commas, and the first field is the format
        // version.
        string[] datas = _player_info.Split(',');
        if (datas.Length < 1)
            return pvpPlayerInfoData;


        // A string with too few fields makes datas[index] throw; the catch below turns that into
        // the same partial return as a failed parse.
        try
        {
            int index = 0;
            // The version field chooses the field layout read by the switch below.
            if (!ushort.TryParse(datas[index], out pvpPlayerInfoData.format_version))
                return pvpPlayerInfoData;

            ++index;
            List<Net.CharaData> charaList;
            switch (pvpPlayerInfoData.format_version)
            {
                // Version 1 reads 30 fields. These are rank, title points, title ID, ranking
                // points and ranking, then six character IDs and six levels. Next come one ability
                // count, six luck values, and plus_s, plus_a, plus_d, plus_sp and exlimit_count
                // for the first character only.
                case 1:
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.rank))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.title_pt))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.title_id))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.ranking_pt))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.ranking))
                        return pvpPlayerInfoData;

                    ++index;
                    charaList = new List<Net.CharaData>();
                    // Exactly six character slots are created; the per-character loops below read
                    // one value into each slot.
                    for (int i = 0; i < 6; i++)
                    {
                        charaList.Add(new Net.CharaData());
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        // Passing a field of a list element as out works only because CharaData is
                        // a reference type, so each value is written straight into the stored
                        // object.
                        if (!uint.TryParse(datas[index], out charaList[i].chara_id))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].chara_level))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    // In this layout ability_count exists only for slot 0; the other five slots
                    // keep their default values.
                    if (!uint.TryParse(datas[index], out charaList[0].ability_count))
                        return pvpPlayerInfoData;

                    ++index;
                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].luck))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    // The four plus values and exlimit_count that follow are likewise read only
                    // for slot 0.
                    if (!uint.TryParse(datas[index], out charaList[0].plus_s))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out charaList[0].plus_a))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out charaList[0].plus_d))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out charaList[0].plus_sp))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!ushort.TryParse(datas[index], out charaList[0].exlimit_count))
                        return pvpPlayerInfoData;

                    ++index;
                    // charas_list is assigned only after every field has parsed, so a failure
                    // partway leaves it unset while the header fields stay filled.
                    pvpPlayerInfoData.charas_list = new List<Net.CharaData>(charaList);
                    break;
                // Version 2 reads 60 fields: the same five header values, then nine groups of six
                // values, one per character. The groups are IDs, levels, ability counts, luck,
                // plus_s, plus_a, plus_d, plus_sp and exlimit_count.
                case 2:
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.rank))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.title_pt))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.title_id))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.ranking_pt))
                        return pvpPlayerInfoData;

                    ++index;
                    if (!uint.TryParse(datas[index], out pvpPlayerInfoData.ranking))
                        return pvpPlayerInfoData;

                    ++index;
                    charaList = new List<Net.CharaData>();
                    for (int i = 0; i < 6; i++)
                    {
                        charaList.Add(new Net.CharaData());
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].chara_id))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].chara_level))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].ability_count))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].luck))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].plus_s))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].plus_a))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].plus_d))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!uint.TryParse(datas[index], out charaList[i].plus_sp))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (!ushort.TryParse(datas[index], out charaList[i].exlimit_count))
                            return pvpPlayerInfoData;

                        ++index;
                    }

                    pvpPlayerInfoData.charas_list = new List<Net.CharaData>(charaList);
                    break;
                // An unknown version returns an object with only format_version set.
                default:
                    return pvpPlayerInfoData;
            }
        }
        catch (Exception)
        {
            return pvpPlayerInfoData;
        }

        return pvpPlayerInfoData;
    }


    /// <summary>
    /// リーグに必要なセーブデータの削除
    /// ランキング戦データハッシュ
    /// </summary>
    public void DeleteLeagueSaveData()
    {
        // Save runs only when there is a stored hash to clear; otherwise the method does nothing.
        if (userInfo != null && !string.IsNullOrEmpty(userInfo.hash))
        {
            userInfo.hash = string.Empty;
            userInfo.isMatchingHash = false;
            userInfo.Save();
        }
    }


    /// <summary>
    /// フレンド対戦IDが有効かどうか
    /// </summary>
    public bool IsValidFriendBattleId()
    {
        // IDが存在しない
        if (userInfo.friendBattleRoomId == string.Empty || userInfo.friendBattleSetTime == DateTime.MinValue)
        {
            // A room ID counts as absent when its string is empty or when its set time holds the
            // MinValue sentinel used by ResetFriendBattleId.
            return false;
        }

        // Both this check and SetFriendBattleId use UTC. Example with a keep time of 30 minutes:
        // an ID set 10 minutes ago is valid, and one set exactly 30 minutes ago is not.
        if ((DateTime.UtcNow - userInfo.friendBattleSetTime).TotalMinutes < playerParamInfo.friendBattleRoomIdKeepMinute)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// フレンド対戦IDをリセットする
    /// 設定時間をDateTimeの最小値
    /// </summary>
    public void ResetFriendBattleId()
    {
        // Only the set time is cleared and the room ID string is kept. The MinValue check above
        // still makes IsValidFriendBattleId return false, and isResetedFriendBattleId then returns
        // true. No Save call is made here.
        if (userInfo.friendBattleSetTime != DateTime.MinValue)
        {
            userInfo.friendBattleSetTime = DateTime.MinValue;
        }
    }


    /// <summary>
    /// フレンド対戦IDをセットする
    /// </summary>
    public void SetFriendBattleId(string idString)
    {
        // The new ID and its time are changed in memory only; this method does not call
        // userInfo.Save.
        userInfo.friendBattleRoomId = idString;
        userInfo.friendBattleSetTime = DateTime.UtcNow;
    }


    /// <summary>
    /// 再設定済みかどうかチェック
    /// DateTime.Minに設定するとResetされる
    /// </summary>
    public bool isResetedFriendBattleId()
    {
        return userInfo.friendBattleSetTime == DateTime.MinValue;
    }


    /// <summary>
    /// フレンド対戦IDの有効性をチェック
    /// </summary>
    public bool CheckValidateFriendBattleRoomID(string id, out CommonManager.ConfirmDialogType dialogType)
    {
        // Length is the only rule: any ID of 7 or more characters passes. A null id throws here
        // instead of returning false.
        if (id.Length < 7)
        {
            dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleShortPassword;
            return false;
        }

        // 問題とりあえずなし
        dialogType = CommonManager.ConfirmDialogType.None;
        return true;
    }


    // 対戦相手がチュートリアル用CPUかどうか
    public bool isTargetLeagueTutorialBattle
    {
        get
        {
            // A server flag value of 1 marks the next opponent as the tutorial CPU; any other
            // value does not.
            return userInfo.playerData.rtpvp_cpu_flag == 1;
        }
    }


    // チュートリアル用CPU戦のクリア済みかどうか
    public bool isCompleteLeagueTutorialBattle
    {
        get
        {
            // A player who is not targeted by the tutorial counts as having finished it. Otherwise
            // the tutorial is finished once the lock state is Open or Unlock.
            if (isTargetLeagueTutorialBattle == false)
            {
                return true;
            }

            return (leagueLockState == LeagueLockState.Open || leagueLockState == LeagueLockState.Unlock);
        }
    }


    // 開放済みかどうか(到達済み、開放済み)
    public bool isOpenLeagueFromTutorialBattle
    {
        get
        {
            // Unlock, the state before the unlock screen is shown, is not counted as open here.
            return leagueLockState == LeagueLockState.Open;
        }
    }


    // 各種実績リセット・到達情報を更新する
    public void updateLeagueLockState(bool isReset = false)
    {
        // リセット
        if (isReset)
        {
            // A reset always wins, even over a debug override.
            leagueLockState = LeagueLockState.NotAchieved;
            return;
        }

        // デバッグで指定された状態があればそれにする
        if (leagueLockStateDebug != null)
        {
            // A debug value replaces every rule below.
            leagueLockState = leagueLockStateDebug.Value;
            return;
        }

        // 既に解放済みなら終了
        if (leagueLockState == LeagueLockState.Open)
        {
            // Open is final: apart from a reset or a debug override, no later call changes it.
            return;
        }

        // 遷移先で解放済み設定にするか判定
        switch ((TransitMode)transitParam.to)
        {
            // The destination screen of the current transition is checked before the tutorial and
            // achievement rules.
            case TransitMode.League_TopAchievementBeginner:
                // リーグ解放「初心者チュートリアル画面」に到達したので、フラグを立てた
                leagueLockState = LeagueLockState.Locked;
                return;

            // Reaching the unlock-success screen opens the league and clears the pending-open
            // flag. The change is saved, so the Unlock step is not repeated.
            case TransitMode.League_TopUnlock:
                // 遷移先が解除成功画面の場合は解放済み状態にする
                leagueLockState = LeagueLockState.Open;
                userInfo.isLeagueOpenState = false;
                userInfo.Save();
                return;
        }

        // リーグ解放判定
        // チュートリアルフラグが立っていない場合は条件を満たしていれば解放して画面に移動する
        if (!isTargetLeagueTutorialBattle)
        {
            // With no tutorial required, a pending-open flag gives Unlock, so the unlock screen is
            // still shown; without the flag the league becomes Open.
            if (userInfo.isLeagueOpenState)
            {
                leagueLockState = LeagueLockState.Unlock;
            }
            else
            {
                leagueLockState = LeagueLockState.Open;
            }
        }
        else
        {
            // チュートリアル条件 条件が判定されていれば判定しない
            if (leagueLockState < LeagueLockState.Locked)
            {
                RtPvPData r_rtpvp = null;
                {
                    if (u_rtpvp != null && u_rtpvp.Count > 0)
                    {
                        // First() takes whichever record the dictionary lists first.
                        r_rtpvp = u_rtpvp.First().Value;
                    }
                }
                if (r_rtpvp != null)
                {
                    // One loss or one draw in that record sets Locked and returns before the
                    // achievement check runs.
                    if (r_rtpvp.lose_count > 0 || r_rtpvp.draw_count > 0)
                    {
                        leagueLockState = LeagueLockState.Locked;
                        return;
                    }
                }
            }

            // 到達条件判定
            // リーグ・クリア済み、実績全達成済みの場合はOK
            if (leagueLockState < LeagueLockState.Achievement)
            {
                // Achievement is reached when getAchievementProgress(1) reports all complete.
                // Without achievement data, or without a progress object, the state is left
                // unchanged.
                AchievementProgress progress = null;
                {
                    if (achievementsDataList != null && achievementsDataList.Count > 0)
                    {
                        // 一般全達成
                        progress = getAchievementProgress(1);
                    }
                }
                if (progress != null)
                {
                    if (progress.isAllcomplete)
                    {
                        leagueLockState = LeagueLockState.Achievement;
                    }
                }
            }
        }
    }

    #endregion


    #region メール

    //
    // 個々のメール
    //

    // 確認中のメール情報
    [NonSerialized]
    private MailData _selectMailData = null;
    /// <summary>
    /// The getter never returns null. An empty MailData is created on first access, and again after
    /// SetSelectMailData(null).
    /// </summary>
    public MailData selectMailData { get { if (_selectMailData == null) _selectMailData = new MailData(); return _selectMailData; } }
    public void SetSelectMailData(MailData _MailData) { _selectMailData = _MailData; }


    //メールの削除ルーチン　消されていいメールで開封している全てのメールを消す
    public List<ulong> getAllDeleteMailList()
    {
        // Collects the numbers of mails that are both listed in userInfo.readedMails and have
        // protect_flag 0. The list is empty when there is no mail data.
        List<ulong> mailnum = new List<ulong>();
        if (nm.mailListData != null)
        {
            if (nm.mailListData.u_mail != null)
            {
                foreach (MailData data in nm.mailListData.u_mail.Values)
                {
                    // 開封済みであり
                    bool readed = userInfo.readedMails.Contains(data.mail_no);
                    // 保護フラグ0である
                    if (readed && data.protect_flag == 0)
                    {
                        //消すパック
                        mailnum.Add(data.mail_no);
                    }
                }
            }
        }
        return mailnum;
    }

    //保護項目数
    public int getProtectMailNum
    {
        get
        {
            // Only protect_flag == 1 is counted; any other nonzero value is neither counted here
            // nor deleted by getAllDeleteMailList.
            int num = 0;
            if (nm.mailListData != null)
            {
                if (nm.mailListData.u_mail != null)
                {
                    foreach (MailData data in nm.mailListData.u_mail.Values)
                    {
                        // 保護フラグ1である
                        if (data.protect_flag == 1)
                        {
                            ++num;
                        }
                    }
                }
            }
            return num;
        }
    }

    // 読んだメールのセーブ
    public void SetMailReaded(UInt64 mailNo)
    {
        // The read mark is saved straight away so it survives a restart, since
        // getAllDeleteMailList relies on it.
        userInfo.readedMails.Add(mailNo);
        userInfo.Save();
    }

    #endregion


    #region 限定ミッション関連


    #region メソッド

    /// <summary>
    /// Runs from the component's context menu in the editor. It writes the cached clear data and
    /// the server mission data to DumpMission.txt in the folder above Application.dataPath.
    /// </summary>
    [ContextMenu("DumpMissionClear")]
    void DumpMissionClear()
    {
        System.Text.StringBuilder bld = TS.Utility.getBuilderInstance();
        bld.AppendLine("現在のｷｬｯｼｭしているクリア情報");
        foreach (KeyValuePair<uint, MissionClearData> val in playerMissions)
        {
            bld.AppendLine(string.Format("ステージ{0}\tミッション{1}\tクリア{2}\tサブミッション個数{3}", val.Key, val.Value.mission_id, val.Value.clear_flag, val.Value.mission_sub.Count));
        }

        bld.AppendLine("\n\n");
        bld.AppendLine("サーバーからのクリア情報");

        foreach(KeyValuePair<string,Net.MissionData> val in userInfo.playerData.u_mission)
        {
            bld.AppendLine(string.Format("キー{0}\tミッション{1}\tクリア{2}", val.Key, val.Value.mission_id, val.Value.clear_flag));
        }

        System.IO.File.WriteAllText(Application.dataPath + "/../DumpMission.txt", bld.ToString());
    }


    // 引数ミッションに有効な限定ミッションを取得します。
    public LimitedMissionInfo GetLimitedMission(uint _missionId)
	{
        // Uses the first master entry whose mission_id matches. Its string key is also the key of
        // the player's usage record, and null is returned when no entry matches.
        LimitedMissionInfo ret = null;
        MissionLimitedData user_omission;
        foreach (KeyValuePair<string,MissionLimitedUserData>item in nm.startUpData.m_mission_limited)
        {
            MissionLimitedUserData mlud = item.Value;
            string id = item.Key;
            if (mlud.mission_id == _missionId)
            {
                ret = new LimitedMissionInfo();
                ret.limitedCount = mlud.limited_count;

                userInfo.playerData.u_mission_limited.TryGetValue(id, out user_omission);
                if (user_omission != null)
                {
                    System.DateTime localNow = TimeUtility.GetNow();
                    // For every reset type except 2, the count resets daily. A last update on a
                    // different day gives the full limit. Example: limit 3, last use on the 5th
                    // and now the 6th gives 3; a use count of 1 on the same day gives 2.
                    if (mlud.reset_type != 2)
                    {
                        // 最終ミッションクリアの日付が同日でない場合に限り周期回数を請求回数に変更
                        if (localNow.DayOfYear != user_omission.up_date.DayOfYear || localNow.Day != user_omission.up_date.Day)
                        {
                            ret.count = mlud.limited_count;
                        }
                        else
                        {
                            ret.count = mlud.limited_count - user_omission.count;
                        }
                    }
                    else
                    {
                        // Reset type 2 never refills by date: the remaining count is always the
                        // limit minus the count used.
                        ret.count = mlud.limited_count - user_omission.count;
                    }
                    // resetTime is set only when a usage record exists; otherwise it keeps its
                    // default value.
                    ret.resetTime = user_omission.up_date;
                }
                else
                {
                    ret.count = mlud.limited_count;
                }
                ret.resetType = (LimitedMissionInfo.ResetType)mlud.reset_type;
                ret.EndTime = mlud.ed_date;

                return ret;
            }
        }
        return null;
    }

    // 新規もしくは更新限定ミッション情報をリストに登録
    public void AddOrReplaceLimitedMissionInfo(Dictionary<string, MissionLimitedData> _missionLimitedData)
	{
        // A null argument is a no-op.
        if (_missionLimitedData == null) return;

        // ミッション限定情報を追加・更新
        foreach (KeyValuePair<string, MissionLimitedData> item in _missionLimitedData)
        {
            MissionLimitedData limitedMissionData = item.Value;
            string missionId = item.Key;

            // Inserts or overwrites each record under the same key used by GetLimitedMission and
            // isRemainLimitedMissionCount.
            if (userInfo.playerData.u_mission_limited.ContainsKey(missionId))
            {
                userInfo.playerData.u_mission_limited[missionId] = limitedMissionData;
            }
            else
            {
                userInfo.playerData.u_mission_limited.Add(missionId, limitedMissionData);
            }
        }
    }

    // 限定カウント残があるか
    public bool isRemainLimitedMissionCount(int? category=null,int? stageId=null)
    {
        // ステージで確認
        Dictionary<int,bool> missionList;
        // A stage is checked only when both category and stageId are given; otherwise the current
        // selection is used.
        if(category != null && stageId != null)
        {
            missionList = GetMissionList((GameConfig.StageCategory)category.Value, stageId.Value);
        }
        else
        {
            missionList = GetSelectStageCategoryProgressList();
        }

        // A stage with no missions counts as having a count left.
        if(missionList.Count == 0)
        {
            return true;
        }

        // Returns true as soon as one mission can still be played. That is a mission with no limit
        // entry, no usage record, a use count below the limit, or an expired reset period.
        foreach(int missionItemKey in missionList.Keys)
        {
            bool omit = true;

            foreach(KeyValuePair<string,MissionLimitedUserData> item in nm.startUpData.m_mission_limited)
            {
                MissionLimitedUserData missionLimitedData = item.Value;
                string missionLimitKey = item.Key;

                // omit stays true unless a master entry matches this mission. If any
                // entry matches, the break below leaves it false.
                if (missionLimitedData.mission_id != missionItemKey)
                {
                    omit = true;
                    continue;
                }

                omit = false;

                MissionLimitedData userMissionLimitedData;
                if (userInfo.playerData.u_mission_limited.TryGetValue(missionLimitKey, out userMissionLimitedData))
                {
                    // 実行回数が制限以内か否かで判定
                    if (userMissionLimitedData.count < missionLimitedData.limited_count ||
                        (userMissionLimitedData.up_date + resetTimeSpan-TimeUtility.GetNow()).TotalSeconds <=0)
                    { 
                        return true;
                    }
                }
                else
                {
                    // 未実行
                    return true;
                }
                // Stops at the first matching master entry whose count is used up, so any later
                // entries for the same mission are not checked.
                break;
            }
            if(omit)
            {
                return true;
            }
        }

        // Reached only when every mission of the stage has a matching limit entry whose count is
        // exhausted.
        return false;
    }

    // 選択したステージのみ取得
    public Dictionary<int,bool> GetMissionList(GameConfig.StageCategory category,int _stageId)
    {
        // Returns the dictionary stored for the stage itself, so changes made by a caller alter
        // the saved progress. A stage ID missing from the chosen dictionary throws
        // KeyNotFoundException, and a category outside the four cases returns an empty dictionary.
        Dictionary<int, bool> missionList = new Dictionary<int, bool>();

        switch (category)
        {
            case GameConfig.StageCategory.Story:
                missionList = progressStoryMissions[_stageId];
                break;
            case GameConfig.StageCategory.Hard:
                missionList = progressHardMissions[_stageId];
                break;
            case GameConfig.StageCategory.Event:
                missionList = progressEventMissions[_stageId];
                break;
            case GameConfig.StageCategory.Trial:
                missionList = progressTrialMissions[_stageId];
                break;
        }
        return missionList;
    }

    // 選択したステージのみ取得
    public Dictionary<int, bool> GetSelectStageCategoryProgressList()
    {
        Dictionary<int, bool> missionList = new Dictionary<int, bool>();

        // Combines the category stored in userInfo.selectMissionData with the stageId field.
        missionList = GetMissionList((GameConfig.StageCategory)userInfo.selectMissionData.category,stageId);

        return missionList;
    }

    // ミッションステージのカテゴリ毎のクリア進捗一覧
    public Dictionary<int, bool> getStageCategoryProgressList(GameConfig.StageCategory _category)
    {
        // Same lookup as GetMissionList, but always uses the stageId field, with the same
        // exception for a missing key.
        Dictionary<int, bool> missionList = new Dictionary<int, bool>();

        switch (_category)
        {
            case GameConfig.StageCategory.Story:
                missionList = progressStoryMissions[stageId];
                break;
            case GameConfig.StageCategory.Hard:
                missionList = progressHardMissions[stageId];
                break;
            case GameConfig.StageCategory.Event:
                missionList = progressEventMissions[stageId];
                break;
            case GameConfig.StageCategory.Trial:
                missionList = progressTrialMissions[stageId];
                break;
        }
        return missionList;
    }

    #endregion


    #endregion


    #region 倍数パネル関連


    #region メソッド


    // マルチステージ情報のセット
    public void SetMultiStampDataList(List<MultiStampData> _dataList)
	{
        // Stores the caller's list by reference; GetMultiStampDataList throws until this has been
        // called with a non-null list.
        _multiStampDataList = _dataList;
    }

    // ギミック情報のセット
    public void SetGimmickDataList(List<GimmickData> _dataList)
    {
        _gimmickDataList = _dataList;
    }

    // 下限ランク帯のマルチステージ情報を取得
    public List<MultiStampData> GetMultiStampDataList(uint _player_rank)
	{
        // Keeps entries with a nonzero enabled flag whose startRank is at or below the player's
        // rank. Example: startRank 10 is kept at rank 12 and left out at rank 9.
        List<MultiStampData> retVal = new List<MultiStampData>();

        foreach (MultiStampData item in _multiStampDataList)
        {
            MultiStampData stampData = item;

            if (stampData.enabled == 0)
            {
                continue;
            }

            if (stampData.startRank <= (int)_player_rank)
            {
                retVal.Add(stampData);
            }
        }

        return retVal;
    }

    // ギミック情報リストを取得
    public List<GimmickData> GetGimmickDataList()
    {
        // Returns a new list holding only enabled entries, so callers can change it without
        // touching the stored list.
        List<GimmickData> retVal = new List<GimmickData>();

        foreach (GimmickData item in _gimmickDataList)
        {
            GimmickData gimmickData = item;

            if (!gimmickData.enabled)
            {
                continue;
            }

            retVal.Add(gimmickData);
        }

        return retVal;
    }

    #endregion


    #endregion


    #region お知らせ

    public List<DescriptionDisplayData> getEnableDescriptionDisplayDataList
    {
        // FindAll builds a new list on each access.
        get { return descriptionDisplayDataList.FindAll(data => data.enabled); }
    }

    #endregion


    #region フィールド

    #region メソッド


    private void ClearMissionExternalData()
    {
        // Replaces every progress dictionary with an empty one. Until they are filled again,
        // GetMissionList and getStageCategoryProgressList throw for any stage ID.
        missionResultData = new ExternalData.MissionResultData();       // 結果画面情報
        sroadResultData = new SRoadResultData();       // 結果画面情報
        subMissionAchievementInfo = new SubMissionAchievementInfo();
        battleMode = GameConfig.BattleMode.Normal;      // 戦闘モード

        // ステージ情報
        playerMissions = new Dictionary<uint, MissionClearData>();
        progressStoryStages = new Dictionary<int, bool>();       // ミッションステージのクリア情報格納用
        progressStoryMissions = new Dictionary<int, Dictionary<int, bool>>();  // ステージごとのミッションクリア情報格納用
        progressHardStages = new Dictionary<int, bool>();       // ミッションステージのクリア情報格納用
        progressHardMissions = new Dictionary<int, Dictionary<int, bool>>();  // ステージごとのミッションクリア情報格納用
        progressEventStages = new Dictionary<int, bool>();       // ミッションステージのクリア情報格納用
        progressEventMissions = new Dictionary<int, Dictionary<int, bool>>();  // ステージごとのミッションクリア情報格納用
        progressTrialStages = new Dictionary<int, bool>();       // ミッションステージのクリア情報格納用
        progressTrialMissions = new Dictionary<int, Dictionary<int, bool>>();  // ステージごとのミッションクリア情報格納用
        progressSRoadStages = new Dictionary<int, bool>();       // ミッションステージのクリア情報格納用
        progressSRoadMissions = new Dictionary<int, Dictionary<int, bool>>();  // ステージごとのミッションクリア情報格納用

        //その他
        missionAssetBundle = null;       // ミッション用アセットバンドル格納用

        stageInfo = new StageInfo();          // ミッションステージの情報格納用
        missionInfoList = new Dictionary<uint, MissionInfo>();    // ミッション情報格納用

        missionStoryData = new MissionStoryData(); //ミッションテーブルから取得したストーリー情報一時保持用
    }


    /// <summary>
    /// メニュー用ステージデータを返します。
    /// </summary>
    public StageData GetCacheStageData(uint _mission_id)
    {
        // Returns the first stage whose mission list contains the ID, or null when none does.
        for (int i = 0; i < stageInfo.stages.Count; i++)
        {
            for (int j = 0; j < stageInfo.stages[i].stageList.Count; j++)
            {
                if (stageInfo.stages[i].stageList[j].missionList.Contains(_mission_id))
                {
                    return stageInfo.stages[i].stageList[j];
                }
            }
        }
        return null;
    }


    /// <summary>
    /// 配信グループに該当するか否か
    /// </summary>
    private bool IsOpenMissionGroup(Net.StageOpenData _openData)
    {
        try
        {
            // group_id is used as a 1-based index into the group flag string. Example: with
            // "0110", group 2 gives '1' and is open, while group 5 is past the end and is closed.
            int group = userInfo.playerData.group_id;
            char[] groupIds = _openData.group_ids.ToCharArray();
            if (group > groupIds.Length)
            {
                return false;
            }
            // Group 0 gives index -1, which throws and ends in false through the catch; a null
            // group string ends the same way.
            return groupIds[group - 1] == '1' ? true : false;
        }
        catch (Exception) { }
        return false;
    }

    /// <summary>
    /// 曜日が合致しているか
    /// </summary>
    public bool IsOpenWeek(Net.StageOpenData _openData)
    {
        try
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6 and indexes the string directly.
            // Example: "0000011" opens only on Friday and Saturday.
            int week = (int)(TimeUtility.GetNow().DayOfWeek);
            char[] weeks = _openData.weeks.ToCharArray();
            if (week > weeks.Length)
            {
                return false;
            }
            // A string shorter than the weekday index throws here and the catch returns false.
            return weeks[week] == '1' ? true : false;
        }
        catch (Exception) { }

        return false;
    }

    /// <summary>
    /// 時間が合致しているか
    /// </summary>
    public bool IsOpenHours(Net.StageOpenData _openData)
    {
        try
        {
            // The hour from 0 to 23 indexes the hour flag string. Example: '1' at positions 20 to
            // 22 opens the stage from 20:00 to 22:59.
            int hour = TimeUtility.GetNow().Hour;
            char[] Hours = _openData.hours.ToCharArray();
            if (hour > Hours.Length)
            {
                return false;
            }
            return Hours[hour] == '1' ? true : false;
        }
        catch (Exception) { }
        return false;
    }

    /// <summary>
    /// 審査ミッションか否か
    /// そのミッションをプレイしたか否か
    /// </summary>
    public bool IsOpenReview()
    {
        // 審査ミッションじゃない
        if (playerParamInfo.reviewMissionId != userInfo.missionId)
        {
            return true;
        }
        return userInfo.OpenApplicationReview();
    }

    /// <summary>
    /// ゲリラ開催か否か
    /// </summary>
    public bool IsGuerrilla(Net.StageOpenData _openData)
    {
        // Builds a string of '1's as long as the hour flags. The stage is a time-limited
        // (guerrilla) event exactly when some hour flag is not '1'. An all-'1' or empty hour
        // string gives false.
        string guerrilla = string.Empty;
        guerrilla = guerrilla.PadRight(_openData.hours.Length, '1');
        if (string.Compare(guerrilla, _openData.hours) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ローテーション開催か否か
    /// </summary>
    public bool IsDailyMission(Net.StageOpenData _openData)
    {
        // Same test on the weekday flags: a weekday-restricted stage is one with at least one
        // weekday not set to '1'.
        string guerrilla = string.Empty;
        guerrilla = guerrilla.PadRight(_openData.weeks.Length, '1');
        if (string.Compare(guerrilla, _openData.weeks) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ゲリラ時間　残り時間
    /// </summary>
    public DateTime GetRemainGuerrilla(Net.StageOpenData _openData, DateTime currentTime)
    {
        // Counts consecutive '1' hours from the current hour up to the end of the string, without
        // wrapping, and returns the start of the first closed hour. Example: '1' at 20 to 22 and a
        // time of 20:15 gives 3 more hours, so the result is 23:00 the same day.
        char[] hours = _openData.hours.ToCharArray();
        int startIndex = hours.Length;
        int hour = currentTime.Hour;
        int addHour = 0;
        while (hour < startIndex)
        {
            if (hours[hour++] != '1')
            {
                break;
            }
            ++addHour;
        }
        DateTime result = currentTime.AddHours(addHour);
        // Minutes and seconds are cut off. If the current hour is already closed, the result is
        // the start of that hour.
        return new DateTime(result.Year, result.Month, result.Day, result.Hour, 0, 0);
    }

    /// <summary>
    /// 曜日　残り時間
    /// </summary>
    public DateTime GetRemainDaily(Net.StageOpenData _openData, DateTime currentTime)
    {
        List<char> weeklys = new List<char>();

        int week;
        // The weekday comes from TimeUtility.GetNow(), not from currentTime; the day count is then
        // added to currentTime.
        DateTime updateDate = TimeUtility.GetNow();
        week = (int)updateDate.DayOfWeek;

        weeklys.AddRange(_openData.weeks.ToCharArray());
        // The string is doubled so that a run of open days can pass Saturday and continue into the
        // next week.
        weeklys.AddRange(_openData.weeks.ToCharArray());
        int startIndex = weeklys.Count;
        int day = week;
        int addDay = 0;
        // Example: "1000001" on a Saturday matches index 6 (Saturday) and index 7 (Sunday), then
        // stops at Monday. The result is midnight two days after currentTime.
        while (day < startIndex)
        {
            if (weeklys[day++] != '1')
            {
                break;
            }
            ++addDay;
        }
        DateTime result = currentTime.AddDays(addDay);
        return new DateTime(result.Year, result.Month, result.Day, 0, 0, 0);
    }

    public DateTime GetAgainDate(Net.StageOpenData _openData, DateTime compareTime)
    {
        // Returns the next time at or after compareTime when the stage is open, or
        // TimeUtility.GetStandingDate() when that time would fall after ed_date.
        TimeSpan totalTime = _openData.ed_date - compareTime;
        // 受付終了を越えているので妥当な時間でない
        if (totalTime.TotalSeconds < 0)
        {
            return TimeUtility.GetStandingDate();
        }

        // 次の日を取得
        DateTime currentDate = GetAgainDays(_openData, compareTime);
        // 次の時間を取得
        DateTime currentDetail = GetAgainHours(_openData, currentDate, compareTime);

        // 日が変わったのでループ処理
        if (currentDetail.Day != currentDate.Day)
        {
            return GetAgainDate(_openData, new DateTime(currentDetail.Year, currentDetail.Month, currentDetail.Day, 0, 0, 0));
        }

        // The opening found is checked against the end date once more.
        if ((_openData.ed_date - currentDetail).TotalSeconds < 0)
        {
            return TimeUtility.GetStandingDate();
        }
        return currentDetail;
    }


    /// <summary>
    /// ゲリラ時間　開始時間
    /// </summary>
    public DateTime GetAgainGuerrilla(Net.StageOpenData _openData, DateTime currentTime)
    {
        // Scans forward from the current hour with wrap-around for the first hour whose flag is
        // not '0', taking at most one full cycle. Example: first '1' at 9 and a time of 05:30
        // gives 09:00.
        char[] hours = _openData.hours.ToCharArray();
        int startIndex = hours.Length;
        int hour = currentTime.Hour;
        int addHour = 0;
        for (; addHour < startIndex; addHour++)
        {
            // If every flag is '0', the loop ends with addHour equal to the string length. For 24
            // flags that gives the same hour on the next day, which GetAgainDate handles as a day
            // change.
            if (hours[hour % startIndex] != '0') { break; }
            ++hour;
        }
        DateTime result = currentTime.AddHours(addHour);
        return new DateTime(result.Year, result.Month, result.Day, result.Hour, 0, 0);
    }

    /// <summary>
    /// 曜日　開始時間
    /// </summary>
    public DateTime GetAgainDaily(Net.StageOpenData _openData, DateTime currentTime)
    {
        // 曜日時間は、曜日が次の場合に追加される為整合性が成り立ちます
        List<char> days = new List<char>();
        int today = (int)currentTime.DayOfWeek;

        days.AddRange(_openData.weeks.ToCharArray());
        days.AddRange(_openData.weeks.ToCharArray());
        int startIndex = days.Count;
        int day = today;
        int addDay = 0;
        // Finds the next weekday whose flag is not '0', counting today. Example: "0100000" (Monday
        // only) on a Wednesday checks Wednesday through Sunday, then matches Monday at index 8.
        // The result is midnight five days later.
        for (; addDay < startIndex; addDay++)
        {
            if (days[day % startIndex] != '0') { break; }
            ++day;
        }
        DateTime result = currentTime.AddDays(addDay);
        return new DateTime(result.Year, result.Month, result.Day, 0, 0, 0);
    }

    // 次の日付を取得
    private DateTime GetAgainDays(Net.StageOpenData _openData, DateTime compareDate)
    {
        // Starts from whichever is later, the opening date or the comparison date. A
        // weekday-restricted stage then moves forward to its next open weekday.
        TimeSpan totalTime = _openData.op_date - compareDate;
        DateTime res = (totalTime.TotalSeconds > 0)? _openData.op_date : compareDate;

        if (IsDailyMission(_openData))
        {
            return GetAgainDaily(_openData, res);
        }

        return res;
    }

    private DateTime GetAgainHours(Net.StageOpenData _openData, DateTime openDays, DateTime currentDate)
    {
        // 始まり時間を過ぎている
        if (IsSameDay(_openData.op_date, openDays))
        {
            // On the opening day, the search starts no earlier than the opening hour.
            openDays = new DateTime(openDays.Year, openDays.Month, openDays.Day, _openData.op_date.Hour, 0, 0);
        }

        if (!IsGuerrilla(_openData))
        {
            return openDays;
        }

        // On the current day the start moves up to the current hour, so a time-limited stage
        // already running is resumed from now. Both branches then scan for the next open hour.
        if (IsSameDay(currentDate, openDays))
        {
            // ゲリラを途中から
            if (currentDate.Hour > openDays.Hour)
            {
                openDays = new DateTime(openDays.Year, openDays.Month, openDays.Day, currentDate.Hour, 0, 0);
            }

            openDays = GetAgainGuerrilla(_openData, openDays);
        }
        else
        {
            openDays = GetAgainGuerrilla(_openData, openDays);
        }

        return openDays;
    }

    private bool IsSameDay(DateTime date1, DateTime date2)
    {
        // Two dates count as the same day only when their day of the month matches and they are
        // less than 24 hours apart. Example: the 5th of March and the 5th of April are different
        // days.
        if (date1.Day != date2.Day)
        {
            return false;
        }

        double totalCompare = (date2 - date1).TotalHours;
        if (totalCompare < 0)
        {
            totalCompare *= -1;
        }
        return totalCompare < 24;
    }

    /// <summary>
    /// 配信ステージが開放条件を満たしているか
    /// </summary>
    private bool IsOpenStageConditions(Net.StageOpenData openData)
    {
        // 配信グループ判定
        if (!IsOpenMissionGroup(openData)) { return false; }

        // 曜日判定
        if (!IsOpenWeek(openData)) { return false; }

        // 時間判定
        if (!IsOpenHours(openData)) { return false; }

        // 配信日時判定
        if (!IsOpenDateTime(openData.op_date, openData.ed_date)) { return false; }

        return true;
    }

    /// <summary>
    /// ステージが開放条件を満たしているか
    /// </summary>
    public bool IsOpenStage(uint _stageId)
    {
        // During the tutorial only stage 1000 is open. Otherwise stage 1000 is never open through
        // this path.
        if (isNowTutorialPlay)
        {
            return (_stageId == 1000);
        }
        if (nm.startUpData != null && nm.startUpData.m_mission_stage_open != null && _stageId != 1000)
        {
            // A stage can have several open records; it is open if any one of them passes all
            // conditions.
            foreach (StageOpenData val in nm.startUpData.m_mission_stage_open.Values)
            {
                if (val.mission_stage_id == _stageId)
                {
                    if (!IsOpenStageConditions(val)) { continue; }
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// バナー開催期間中か否か
    /// 引数 開催日
    /// </summary>
    public bool IsDisableBanner(Net.StageOpenData openData, StageInfo.SubCategory _subCategory)
    {
        // True only when three things hold. The next opening time is not after ed_date, now is
        // before ed_date, and the subcategory is GetCoin or Extras.
        DateTime now = TimeUtility.GetNow();
        DateTime currentOpen = GetAgainDate(openData, now);
        TimeSpan totalTime = openData.ed_date - currentOpen;
        if (totalTime.TotalSeconds < 0)
        {
            return false;
        }

        if ((openData.ed_date - now).TotalSeconds < 0)
        {
            return false;
        }

        return IsDisableBannerSubcategory(_subCategory);
    }

    /// <summary>
    /// バナー無効なサブカテゴリか
    /// </summary>
    public bool IsDisableBannerSubcategory(StageInfo.SubCategory _subCategory)
    {
        // GetCoin and Extras are the only subcategories for which this returns true.
        switch (_subCategory)
        {
            case StageInfo.SubCategory.GetCoin:
            case StageInfo.SubCategory.Extras:
                return true;
        }

        return false;
    }

    /// <summary>
    /// ステージが開放条件を満たしているか
    /// </summary>
    private bool IsOpenDateStageConditions(Net.StageOpenData openData)
    {
        // 配信日時判定
        if (!IsOpenDateTime(openData.op_date, openData.ed_date)) { return false; }

        return true;
    }

    /// <summary>
    /// 日付指定ステージが開放条件を満たしているか
    /// </summary>
    public bool IsOpenDateStage(GameConfig.StageCategory _category, uint _stageId)
    {
        // The stage data is fetched before the tutorial check, and its subcategory is used only in
        // the banner test below.
        StageData stageData = GetStageData(_category, (int)_stageId);

        if (isNowTutorialPlay)
        {
            return _stageId == 1000;
        }

        if (nm.startUpData != null && nm.startUpData.m_mission_stage_open != null && _stageId != 1000)
        {
            Net.StageOpenData stageOpenData = GetOpenDataStageNearest(_stageId);
            if (stageOpenData == null) { return false; }
            // A stage counts as open when its nearest open record passes all conditions now, or
            // when it falls under IsDisableBanner.
            return IsOpenStageConditions(stageOpenData) || IsDisableBanner(stageOpenData, (StageInfo.SubCategory)stageData.subCategory);
        }
        return false;
    }

    #endregion
    #endregion
}
