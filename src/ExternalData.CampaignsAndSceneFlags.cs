using UnityEngine;
using System;
using System.Collections.Generic;
using Net;
using System.Linq;
using String = System.String;

// 容量圧迫解消対応
#if BACKUP_FROM_MANAGER
using Backup;
#endif

/// <summary>
/// 外部データ保持用クラス
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
    #region 所持アチーブメントからみた主人公優先変更確認
    SpecialRuleHitIsOverRankType CheckSpecialRuleHitIsOverRankAchievement(AchievementMasterOpenData _achievementMasterOpenData)
    {
        // 例外データ
        if (!_achievementMasterOpenData.isSettingData)
        {
            return SpecialRuleHitIsOverRankType.Error;
        }

        // RankOverの時だけ判断
        if (_achievementMasterOpenData.isOverRank)
        {
            // state:55以外は無視する
            if (_achievementMasterOpenData.getSettingData.state != 55)
            {
                return SpecialRuleHitIsOverRankType.None;
            }

            // 発生したランクであり、優先されるチェックなら無視
            if (_achievementMasterOpenData.getSettingData.value1 <= GetStartAchievementRank(_achievementMasterOpenData.achievementOpenId))
            {
                return SpecialRuleHitIsOverRankType.NG;
            }

            // 所持確認
            ShinobiAchievementsData haveData = achievementsDataList.Find(p => p.id == _achievementMasterOpenData.openId);

            // 確認できなかったらOK
            if (haveData == null)
            {
                return SpecialRuleHitIsOverRankType.OK;
            }

            // 所持しているアチーブメントが主人公ランクによるものなら無視する
            if (haveData.value1 <= getPlayerRank)
            {
                return SpecialRuleHitIsOverRankType.PAS;
            }

            // 所持しているアチーブメントが主人公ランクではないならOK
            return SpecialRuleHitIsOverRankType.OK;
        }

        return SpecialRuleHitIsOverRankType.None;
    }
    #endregion

    public bool IsAchievementProg(uint checkAchievementId)
    {
        if (userInfo.achievementData.u_achievement == null)
        {
            return false;
        }

        return userInfo.achievementData.u_achievement.ContainsKey(checkAchievementId.ToString());
    }

    public bool IsClearAchievement(uint checkAchievementId)
    {
        if (userInfo.achievementData.u_achievement == null)
        {
            return false;
        }

        return userInfo.achievementData.u_achievement.ContainsKey(checkAchievementId.ToString())
        && userInfo.achievementData.u_achievement[checkAchievementId.ToString()].achieved_flag != 0;
    }

    public List<uint> GetNoReceiveAchievementList()
    {
        List<uint> addList = new List<uint>();

        if (userInfo.achievementData.u_achievement == null)
        {
            return addList;
        }

        foreach (AchievementData data in userInfo.achievementData.u_achievement.Values)
        {
            ShinobiAchievementsData achievement = achievementsDataList.Find(res => res.id == data.achievement_id);

            // チュートリアル進行中
            if (achievement.category == 1)
            {
                continue;
            }

            // 受け取っていないならカウントする
            var isOpenTerm = false;
            if (nm.startUpData.m_achievement_open != null)
            {
                foreach (AchievementOpenData openData in nm.startUpData.m_achievement_open.Values)
                {
                    if (achievement.id == openData.achievement_id)
                    {
                        isOpenTerm = IsOpenDateTime(openData.op_date, openData.ed_date);
                        break;
                    }
                }
            }

            // open期間外
            if (isOpenTerm == false)
            {
                continue;
            }

            // 達成したアチーブメントを道に
            if (data.achieved_flag != 0 && data.send_flag == 0)
            {
                addList.Add(data.achievement_id);
            }
        }

        return addList;
    }

    public void CreateNoReceiveAchievementList()
    {
        List<uint> addList = GetNoReceiveAchievementList();

        // Save
        if (userInfo != null)
        {
            userInfo.ClearGetAchievements();
            userInfo.getAchievements = addList;
        }
    }

    public string getAchievementCategoryTitleId
    {
        get
        {
            AchievementsCategoryRankData achievementCategoryRank = achievementsCategoryDataList.Find(res => res.category == achieveCategory);
            if (achievementCategoryRank != null)
            {
                return achievementCategoryRank.categoryLangID;
            }

            return string.Empty;
        }
    }

    public string GetAchievementDescriptionId(int category)
    {
        foreach (var val in achievementsCategoryDataList)
        {
            if (val.category == category)
            {
                return val.startDescriptionTextId;
            }
        }
        return string.Empty;
    }

    public AchievementProgress getAchievementProgress(int category)
    {
        AchievementProgress achievePro = new AchievementProgress(category);
        int acheiveCnt = 0;
        int nowAcheiveId = 0;

        for (int i = 0; i < achievementsDataList.Count; i++)
        {
            if (achievementsDataList[i].category == category)
            {
                acheiveCnt++;
                achievePro.max = acheiveCnt;

                if (achievePro.state != 0) continue;

                if (IsReceiveAchievement((uint)achievementsDataList[i].id))
                {
                    nowAcheiveId = acheiveCnt;
                }
                else
                {
                    if (achievementsDataList[i].openId == 0)
                    {
                        achievePro.id = (uint)achievementsDataList[i].id;
                        achievePro.now = acheiveCnt;
                        if(IsBeginnerAchievement == false)
                        {
                            achievePro.state = 1;
                            continue;
                        }
                        if (IsCompleteAchievement(achievePro.id))
                        {
                            achievePro.state = 3;
                        }
                        else
                        {
                            achievePro.state = 2;
                        }
                    }
                    else
                    {
                        if (IsReceiveAchievement((uint)achievementsDataList[i].openId))
                        {
                            achievePro.id = (uint)achievementsDataList[i].id;
                            achievePro.now = acheiveCnt;
                            if (IsCompleteAchievement(achievePro.id))
                            {
                                achievePro.state = 3;
                            }
                            else
                            {
                                achievePro.state = 2;
                            }
                        }
                    }
                }
            }
        }

        if (nowAcheiveId == achievePro.max)
        {
            achievePro.now = nowAcheiveId;
            achievePro.state = 3;
        }

        return achievePro;
    }

    /// <summary>
    /// 新規チュートリアルの進行中かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsNewBeginner()
    {
        if (userInfo == null)
        {
            return false;
        }
        return userInfo.IsNewBeginner();
    }

    /// <summary>
    /// 新規チュートリアル終了
    /// </summary>
    public void ClearNewBeginner()
    {
        if (userInfo == null)
        {
            return;
        }

        userInfo.ClearNewBeginner();
    }

    /// <summary>
    /// 既にアチーブメントランクポップアップを表示したかのチェック
    /// </summary>
    /// <param name="_category"></param>
    /// <returns></returns>
    public bool IsSawAchievementOpenRank(int _category)
    {
        // チュートが終わってなければ未表示扱い
        if (isTutorialOpen)
        {
            return false;
        }

        // カテゴリーから該当のアチーブメント前提ランクを取得
        AchievementsCategoryRankData rankData = achievementsCategoryDataList.Find(data => data.category == _category);

        // 取れなかったならfalse
        if (rankData == null)
        {
            return false;
        }

        // 前提条件を満たしてなければfalse
        if (rankData.rank > getPlayerRank)
        {
            return false;
        }

        return userInfo.IsSawAchievementOpenRank(_category);
    }

    /// <summary>
    /// 初心者用ポップアップの状態を初期化する
    /// </summary>
    public void ResetBeginnerPopupState()
    {
        beginnerPopupState = AchievementPopupState.before;
        SingleObject<UIManager>.instance.ResetEndHomePopupAction();
    }

    public string GetUniqueBttleBGM(int _stageId, GameConfig.BattleMode _mode, GameConfig.BattleType _type)
    {
        TransitParam transitParam = null;

        foreach (BGMOpenData data in nm.startUpData.m_bgm_open.Values)
        {
            if (IsOpenDateTime(data.op_date, data.ed_date) == false)
            {
                continue;
            }

            transitParam = TransitParam.GetSceneJumpParam(data.custom_param);
            if (transitParam == null)
            {
                continue;
            }
            if (transitParam.scene == "SceneBattle")
            {
                if (transitParam.data != _stageId)
                {
                    continue;
                }
                if (transitParam.mode != (int)_mode)
                {
                    continue;
                }
                if (transitParam.type != (int)_type)
                {
                    continue;
                }

                return data.file_name;
            }
        }

        return null;
    }
    public string GetBGMOpen(TransitParam _transitParam)
    {
        if (nm.startUpData == null)
        {
            return null;
        }

        TransitParam transitParam = null;

        foreach (BGMOpenData data in nm.startUpData.m_bgm_open.Values)
        {
            if (IsOpenDateTime(data.op_date, data.ed_date) == false)
            {
                continue;
            }

            transitParam = TransitParam.GetSceneJumpParam(data.custom_param);
            if (transitParam == null)
            {
                continue;
            }
            if (string.Compare(transitParam.scene, _transitParam.scene) == 0)
            {
                switch (_transitParam.scene)
                {
                    case "SceneBattle":
                    case "SceneBoot":
                    case "SceneLauncher":
                    case "SceneBattleLoader":
                    case "SceneConnect":
                    case "SceneDownLoader":
                    case "SceneOnDemand":
                    case "SceneStoryPlayer":
                        continue;
                    default:
                        break;
                }
                if (stageId == transitParam.data && transitParam.to == _transitParam.to)
                {
                    return data.file_name;
                }

                continue;
            }
        }

        return null;
    }

    #region キャンペーン

    private void ClearCampaignExternalData()
    {
        missionCampaignListData = new Dictionary<uint, MissionCampaignData>();
        missionSubCategoryCampaignListData = new Dictionary<uint, MissionCampaignData>();
        growthCampaignListData = new Dictionary<uint, GrowthCampaignData>();
        pvpCampaignListData = new Dictionary<uint, PvPCampaignData>();
        rtpvpCampaignListData = new Dictionary<uint, RtPvPCampaignData>();
    }

    #region ミッションキャンペーン

    /// <summary>
    /// ミッション（マルチ）キャンペーン
    /// </summary>
    /// <param name="_m_camp_mission"></param>
    public void SetMissionCampaignListData(Dictionary<string, MissionCampData> _m_camp_mission)
    {
        if (_m_camp_mission != null)
        {
            foreach (MissionCampData data in _m_camp_mission.Values)
            {
                if (missionCampaignListData.ContainsKey(data.camp_mission_id) == false)
                {
                    missionCampaignListData.Add(data.camp_mission_id, new MissionCampaignData(data));
                }
            }
        }
    }

    /// <summary>
    /// ミッションサブカテゴリー毎（マルチ）キャンペーン
    /// </summary>
    /// <param name="_m_camp_mission_subcategory"></param>
    public void SetMissionCampaignListSubcategoryData(Dictionary<string, MissionCampSubCategoryData> _m_camp_mission_subcategory)
    {
        if (_m_camp_mission_subcategory != null)
        {
            foreach (MissionCampSubCategoryData data in _m_camp_mission_subcategory.Values)
            {
                if (missionSubCategoryCampaignListData.ContainsKey(data.camp_mission_subcategory_id) == false)
                {
                    missionSubCategoryCampaignListData.Add(data.camp_mission_subcategory_id, new MissionCampaignData(data));
                }
            }
        }
    }

    /// <summary>
    /// open期間内のキャンペーン情報一覧20160720
    /// ミッション専用ステージ用に文字だけ書き換えただけ
    /// 
    /// </summary>
    Dictionary<uint, MissionCampaignData> getOpenMissionCampaignListData
    {
        get
        {
            Dictionary<uint, MissionCampaignData> openMissionCampaignListData = new Dictionary<uint, MissionCampaignData>();
            foreach (KeyValuePair<uint, MissionCampaignData> pair in missionCampaignListData)
            {
                if (IsOpenDateTime(pair.Value.op_date, pair.Value.ed_date))
                {
                    openMissionCampaignListData.Add(pair.Key, pair.Value);
                }
            }
            return openMissionCampaignListData;
        }
    }

    /// <summary>
    /// open期間内のキャンペーン情報一覧20160720
    /// ミッション専用ステージ用。サブカテゴリー
    /// </summary>
    Dictionary<uint, MissionCampaignData> getOpenMissionCampaignListSubCategoryData
    {
        get
        {
            Dictionary<uint, MissionCampaignData> openMissionCampaignListData = new Dictionary<uint, MissionCampaignData>();
            foreach (KeyValuePair<uint, MissionCampaignData> pair in missionSubCategoryCampaignListData)
            {
                if (IsOpenDateTime(pair.Value.op_date, pair.Value.ed_date))
                {
                    openMissionCampaignListData.Add(pair.Key, pair.Value);
                }
            }
            return openMissionCampaignListData;
        }
    }

    // 20120725:ステージプレイ中に収集できるキャンペーンを取得
    public Dictionary<GameConfig.MissionCampaignType, float> GetMissionCampaigns(uint _stage_id)
    {
        Dictionary<GameConfig.MissionCampaignType, float> campaignList = new Dictionary<GameConfig.MissionCampaignType, float>();

        foreach (MissionCampaignData data in getOpenMissionCampaignListData.Values)
        {
            //ここで対象のステージ専用かどうかを調べる
            if (data.missionList.Containts(_stage_id.ToString()))
            {
                GameConfig.MissionCampaignType key = (GameConfig.MissionCampaignType)data.campaignType;
                if (campaignList.ContainsKey(key) == false)
                {
                    campaignList.Add(key, data.correction);
                }
            }
        }

        //サブカテゴリー
        foreach (MissionCampaignData data in getOpenMissionCampaignListSubCategoryData.Values)
        {
            //ここで対象のステージ専用かどうかを調べる
            StageData stageData = GetStageData((int)_stage_id);
            if (data.subcategory_list.Containts(stageData.subCategory.ToString()))
            {
                GameConfig.MissionCampaignType key = (GameConfig.MissionCampaignType)data.campaignType;
                if (campaignList.ContainsKey(key) == false)
                {
                    campaignList.Add(key, data.correction);
                }
            }
        }

        return campaignList;
    }

    // 20120806:キャンペーンの存在チェック（スタミナ用）
    public bool IsStaminaHalfCampaign(uint _stage_id)
    {
        Dictionary<GameConfig.MissionCampaignType, float> campaignList = GetMissionCampaigns(_stage_id);
        foreach (KeyValuePair<GameConfig.MissionCampaignType, float> pair in campaignList)
        {
            if (pair.Key == GameConfig.MissionCampaignType.StaminaHalfCampaign)
            {
                return true;
            }
        }
        return false;
    }

    // 20161025:キャンペーンの存在チェック（こくせきアップ用）
    public float GetMissionFPCampaignValue(uint _stage_id)
    {
        Dictionary<GameConfig.MissionCampaignType, float> campaignList = GetMissionCampaigns(_stage_id);
        foreach (KeyValuePair<GameConfig.MissionCampaignType, float> pair in campaignList)
        {
            if (pair.Key == GameConfig.MissionCampaignType.FriendPointCampaign)
            {
                return pair.Value;
            }
        }
        return 1.0f;
    }
    #endregion

    #region 成長キャンペーン

    /// <summary>
    /// 成長確率アップ（シングル・マルチ共通）キャンペーン Mission系とは違い、成長系はそもそも力が！！
    /// </summary>
    /// <param name="_m_camp_growth"></param>
    public void SetGrowthCampaignListData(Dictionary<string, GrowthCampData> _m_camp_growth)
    {
        if (_m_camp_growth == null)
        {
            return;
        }

        foreach (GrowthCampData data in _m_camp_growth.Values)
        {
            // マスターデータに合わせてウトワルジャン！！
            if (growthCampaignListData.ContainsKey(data.camp_growth_id) == false)
            {
                growthCampaignListData.Add(data.camp_growth_id, new GrowthCampaignData(data));
            }
        }
    }

    /// <summary>
    /// open期間内のキャンペーン情報一覧
    /// </summary>
    Dictionary<uint, GrowthCampaignData> getOpenGrowthCampaignListData
    {
        get
        {
            Dictionary<uint, GrowthCampaignData> openGrowthCampaignListData = new Dictionary<uint, GrowthCampaignData>();
            foreach (KeyValuePair<uint, GrowthCampaignData> pair in growthCampaignListData)
            {
                if (IsOpenDateTime(pair.Value.op_date, pair.Value.ed_date))
                {
                    openGrowthCampaignListData.Add(pair.Key, pair.Value);
                }
            }
            return openGrowthCampaignListData;
        }
    }

    //成長確率UP中のキャンペーンを取得
    public Dictionary<GameConfig.GrowthCampaignType, float> GetGrowthCampaigns()
    {
        Dictionary<GameConfig.GrowthCampaignType, float> campaignList = new Dictionary<GameConfig.GrowthCampaignType, float>();

        foreach (GrowthCampaignData data in getOpenGrowthCampaignListData.Values)
        {
            if (campaignList.ContainsKey((GameConfig.GrowthCampaignType)(int)data.campaignType) == false)
            {
                campaignList.Add((GameConfig.GrowthCampaignType)(int)data.campaignType, data.correction);
            }
        }

        return campaignList;
    }

    // 1000 →　キャンペーン無し、0.5→　力半減、2→　力二倍とかそんな感じ… 成長確率UPも取得
    public float getOpenGrowthCampaignValue(GameConfig.GrowthCampaignType _campaignType)
    {
        Dictionary<GameConfig.GrowthCampaignType, float> campaignList = GetGrowthCampaigns();
        if (campaignList.Count < 1){
            return 1;
        }

        // 対象物を返してやんよ\(^o^)/
        if (campaignList.ContainsKey(_campaignType))
        {
            return campaignList[_campaignType] / (float)1000;
        }
        else
        {
            return 1;
        }
    }

    // 文字と色を返すつもりでありんす
    public GrowthCampaignObject getOpenGrowthCampaignObjData()
    {
        Dictionary<GameConfig.GrowthCampaignType, float> campaignList = GetGrowthCampaigns();
        if (campaignList.Count < 1)
        {
            return null;
        }

        foreach (KeyValuePair<GameConfig.GrowthCampaignType, float> pairList in campaignList)
        {
            GrowthCampaignObject retData = new GrowthCampaignObject();
            retData.label = GetLanguageData(GameConfig.growthCampaignUIList[pairList.Key].text);
            retData.color = GameConfig.growthCampaignUIList[pairList.Key].fontColor;

            return retData;
        }

        return null;
    }

    #endregion
    #region PvPキャンペーン

    /// <summary>
    /// PvP スコアアタック（å鯖無し・レインボー）キャンペーン
    /// </summary>
    /// <param name="_m_camp_pvp"></param>
    public void SetPvPCampaignListData(Dictionary<string, PvPCampData> _m_camp_pvp)
    {
        if (_m_camp_pvp == null)
        {
            return;
        }

        foreach (PvPCampData data in _m_camp_pvp.Values)
        {
            if (pvpCampaignListData.ContainsKey((uint)data.camp_pvp_id) == false)
            {
                pvpCampaignListData.Add((uint)data.camp_pvp_id, new PvPCampaignData(data));
            }
        }
    }

    /// <summary>
    /// PvP Rt（リアルタイムオンライン）キャンペーン
    /// </summary>
    /// <param name="_m_camp_rtpvp"></param>
    public void SetRtPvPCampaignListData(Dictionary<string, RtPvPCampData> _m_camp_rtpvp)
    {
        if (_m_camp_rtpvp == null)
        {
            return;
        }

        foreach (RtPvPCampData data in _m_camp_rtpvp.Values)
        {
            if (rtpvpCampaignListData.ContainsKey((uint)data.camp_rtpvp_id) == false)
            {
                rtpvpCampaignListData.Add((uint)data.camp_rtpvp_id, new RtPvPCampaignData(data));
            }
        }
    }

    /// <summary>
    /// PvPスコアアタック（å鯖無し・レインボー）用のキャンペーン情報一覧
    /// </summary>
    Dictionary<uint, PvPCampaignData> getOpenPvPCampaignListData
    {
        get
        {
            Dictionary<uint, PvPCampaignData> openPvPCampaignListData = new Dictionary<uint, PvPCampaignData>();
            foreach (KeyValuePair<uint, PvPCampaignData> pair in pvpCampaignListData)
            {
                if (IsOpenDateTime(pair.Value.op_date, pair.Value.ed_date))
                {
                    openPvPCampaignListData.Add(pair.Key, pair.Value);
                }
            }
            return openPvPCampaignListData;
        }
    }

    //PvP中のキャンペーンを取得
    public Dictionary<GameConfig.PvPCampaignType, float> GetPvPCampaigns()
    {
        Dictionary<GameConfig.PvPCampaignType, float> campaignList = new Dictionary<GameConfig.PvPCampaignType, float>();

        foreach (PvPCampaignData data in getOpenPvPCampaignListData.Values)
        {
            if (campaignList.ContainsKey((GameConfig.PvPCampaignType)(int)data.campaignType) == false)
            {
                campaignList.Add((GameConfig.PvPCampaignType)(int)data.campaignType, data.correction);
            }
        }

        return campaignList;
    }

    /// <summary>
    /// PvPリアルタイムオンライン用のキャンペーン情報一覧
    /// </summary>
    Dictionary<uint, RtPvPCampaignData> getOpenRtPvPCampaignListData
    {
        get
        {
            Dictionary<uint, RtPvPCampaignData> campaignList = new Dictionary<uint, RtPvPCampaignData>();
            foreach (KeyValuePair<uint, RtPvPCampaignData> data in rtpvpCampaignListData)
            {
                // リアルタイムの時より、キャンペーン条件が異なる。ここで吸収する。
                if (IsOpenRtPvPCampaignConditions(data.Value) == false)
                {
                    continue;
                }

                campaignList.Add(data.Key, data.Value);
            }

            return campaignList;
        }
    }
    public Dictionary<GameConfig.RtPvPCampaignType, float> GetRtPvPCampaigns()
    {
        Dictionary<GameConfig.RtPvPCampaignType, float> campaignList = new Dictionary<GameConfig.RtPvPCampaignType, float>();

        foreach (RtPvPCampaignData data in getOpenRtPvPCampaignListData.Values)
        {
            if (campaignList.ContainsKey((GameConfig.RtPvPCampaignType)(int)data.campaignType) == false)
            {
                campaignList.Add((GameConfig.RtPvPCampaignType)(int)data.campaignType, data.correction);
            }

        }

        return campaignList;
    }

    #endregion

    #region ゲーム内キャンペーン表示処理用

    // 20161025:ミッション（新1周年所有）キャンペーン中で新規に手に入る友情ポイント増加率
    public void ResetCampaignFPValue()
    {
        campaignFPValue = 1.0f;
    }
    public void SetCampaignFPValue(uint stage_id)
    {
        campaignFPValue = GetMissionFPCampaignValue(stage_id);
    }
    public float GetCampaignFPValue()
    {
        return campaignFPValue;
    }
    public bool IsCampaignFPValue(){
        return campaignFPValue != 1.0f;
    }

    #endregion

    #region リアルタイム専用

    /// <summary>
    /// 主にRtPvPチェック用
    /// </summary>
    /// <param name="_rtPvPCampaignData"></param>
    /// <returns></returns>
    public bool IsOpenRtPvPCampaignConditions(RtPvPCampaignData _rtPvPCampaignData)
    {
        // 曜日チェック
        if (IsOpenWeek(_rtPvPCampaignData.weeks) == false)
        {
            return false;
        }

        // 時間チェック
        if (IsOpenHour(_rtPvPCampaignData.hours) == false)
        {
            return false;
        }

        // 開始日チェック
        if (IsOpenDateTime(_rtPvPCampaignData.op_date, _rtPvPCampaignData.ed_date) == false)
        {
            return false;
        }

        return true;
    }

    // 曜日チェック
    public bool IsOpenWeek(string _week)
    {
        try
        {
            int today = (int)TimeUtility.GetNow().DayOfWeek;
            char[] chList = _week.ToCharArray();

            if (today > chList.Length)
            {
                return false;
            }

            return chList[today] == '1';
        }
        catch (Exception)
        {

        }

        return false;
    }

    // 時間チェック
    public bool IsOpenHour(string _hour)
    {
        try
        {
            int nowHour = TimeUtility.GetNow().Hour;
            char[] chList = _hour.ToCharArray();

            if (nowHour > chList.Length)
            {
                return false;
            }

            return chList[nowHour] == '1';
        }
        catch (Exception)
        {
        }

        return false;
    }

    #endregion
    #endregion

    #region LongPressCharaDataDetail

    public bool IsLongPressCharaDataDetail
    {
        get
        {
            return (_longPressCharaDataDetail != null);
        }
    }

    public CharaData longPressCharaDataDetail
    {
        get
        {
            return _longPressCharaDataDetail;
        }
    }

    public CharaData getDatailCharaData
    {
        get
        {
            if (IsLongPressCharaDataDetail)
            {
                return longPressCharaDataDetail;
            }

            return selectCharaData;
        }
    }

    public Unit getDetailUnitData
    {
        get
        {
            if (IsLongPressCharaDataDetail)
            {
                return GetUnit(longPressCharaDataDetail.chara_id, paramMode);
            }
            return GetUnit(selectCharaData.chara_id, paramMode);
        }
    }
    #endregion

#region シーン間フラグ

    public bool IsSelectCharaExpress
    {
        get
        {
            return selectCharaExpress;
        }
    }

    #endregion

    // 選択キャラのNet.CharaData
    public CharaData selectCharaData
    {
        get
        {
            if (_selectCharaData == null)
            {
                _selectCharaData = new CharaData();
            }
            return _selectCharaData;
        }
    }
    // 選択された合成素材キャラ群 合成で使用しているので削除注意
    public List<SelectUICharaData> selectMixMaterialCharaList
    {
        get
        {
            List<SelectUICharaData> list = new List<SelectUICharaData>(_selectMixMaterialCharaList);
            _selectMixMaterialCharaList.Clear();
            return list;
        }
    }
    public void SetSelectMixMaterialCharaList()
    {
        _selectMixMaterialCharaList = new List<SelectUICharaData>(selectCharaList);
    }
    // 選択キャラのTexture
    public Texture2D selectCharaTexture
    {
        get
        {
            return _selectCharaTexture;
        }
    }
    // 覚醒グラフィックで表示した直前のキャラNet.CharaData(限界突破処理でも使用しています）
    public CharaData beforeAwakeCharaData
    {
        get
        {
            if (_beforeAwakeCharaData == null)
            {
                _beforeAwakeCharaData = new CharaData();
            }
            return _beforeAwakeCharaData;
        }
    }
    public bool validbeforeAwakeCharaData
    {
        get
        {
            if (_beforeAwakeCharaData != null)
            {
                return _beforeAwakeCharaData.chara_no != 0 && _beforeAwakeCharaData.chara_id != 0;
            }
            return false;
        }
    }
    // 覚醒グラフィック表示者の情報更新

    /// <summary>
    /// 外部から操作するな‼！ 
    /// UIManager.selectCharaDataを直接操作する場合はUIManager.SetData()を読んでください 
    /// UIManager.SetData()が呼ばれると、最適化など様々な処理が動作します
    /// </summary>
    /// <param name="_friendData"></param>
    public void SetSelectCharaData(FriendData _friendData)
    {
        SetSelectCharaData(new CharaData(_friendData));
    }

    /// <summary>
    /// 外部から操作するな‼！ 
    /// UIManager.selectCharaDataを直接操作する場合はUIManager.SetData()を読んでください 
    /// UIManager.SetData()が呼ばれると、最適化など様々な処理が動作します
    /// </summary>
    /// <param name="_charaData"></param>
    public void SetSelectCharaData(CharaData _charaData)
    {
        SetSelectCharaData(_charaData, false);
    }
    public void SetSelectCharaData(CharaData _charaData, bool isExpress)
    {
        _selectCharaData = _charaData;
        selectCharaExpress = isExpress;
    }
    // 覚醒グラフィック表示者のTexture更新
    public void SetSelectCharaTexture(Texture2D _charaTexture)
    {
        _selectCharaTexture = _charaTexture;
    }
    public void SetAfterExLimitCharaData(CharaData _afterCharaData)
    {
        _beforeAwakeCharaData = _selectCharaData;
        SetSelectCharaData(_afterCharaData);
    }
    // 覚醒前のキャラ情報保存
    public void SetAfterAwakeCharaData(CharaData _afterCharaData)
    {
        _beforeAwakeCharaData = _selectCharaData;
        SetSelectCharaData(_afterCharaData);
    }
    public void SetAfterAwakeMaterialCharaData(CharaData _afterCharaData)
    {
        _beforeAwakeCharaData = _selectCharaData;
        SetSelectCharaData(new CharaData(GetMaterialNextCharaId(_afterCharaData.chara_id)));
    }

    public void SetAfterAwakeCharaData(uint _chara_id)
    {
        Unit unit = GetUnit(_chara_id, GameConfig.BattleMode.Normal);
        SetAfterAwakeCharaData(new CharaData(unit));
    }

    public void SetAfterAwakeCharaData(ulong _chara_no)
    {
        CharaData charaData = GetPlayerCharaData(_chara_no);
        if (charaData != null)
        {
            SetAfterAwakeCharaData(charaData);
        }
        else
        {
            SetAfterAwakeCharaData(new CharaData());
        }
    }

    public void SetSelectCharaData(uint _chara_id)
    {
        SetSelectCharaData(new CharaData(GetUnit(_chara_id, GameConfig.BattleMode.Normal)));
    }
    public void SetSelectCharaData(uint _chara_id, bool isExpress)
    {
        SetSelectCharaData(new CharaData(GetUnit(_chara_id, GameConfig.BattleMode.Normal)), isExpress);
    }
    public void SetSelectCharaData(ulong _chara_no)
    {
        SetSelectCharaData(GetPlayerCharaData(_chara_no) ?? new CharaData());
    }
    public void SetSelectCharaData(ulong _chara_no, uint _chara_id, uint _chara_exp, uint _chara_level, uint _skill_level, uint _ability_count,
        uint _luck, uint _plus_s, uint _plus_a, uint _plus_d, uint _growth_count, byte _favorite_flag)
    {
        CharaData setData = new CharaData();
        setData.chara_no = _chara_no;
        setData.chara_id = _chara_id;
        setData.chara_exp = _chara_exp;
        setData.chara_level = _chara_level;
        setData.skill_level = _skill_level;
        setData.ability_count = _ability_count;
        setData.luck = _luck;
        setData.plus_s = _plus_s;
        setData.plus_a = _plus_a;
        setData.plus_d = _plus_d;
        setData.growth_count = _growth_count;
        setData.favorite_flag = _favorite_flag;

        SetSelectCharaData(setData);
    }
    public void SetSelectOtherCharaData(CharaData _charaData)
    {
        SetSelectCharaData(_charaData ?? new CharaData());    
    }

    // 覚醒前のキャラ情報復帰
    public void RestoreAfterAwakeCharaData()
    {
        SetSelectCharaData(_beforeAwakeCharaData);
        _beforeAwakeCharaData = null; // 1回きりしか使用しないので削除
    }
    public void ClearAfterAwakeCharaData()
    {
        _beforeAwakeCharaData = null; // 1回きりしか使用しないので削除
    }
    public void ClearSelectCharaData()
    {
        SetSelectCharaData(new CharaData());
    }
    // ロングプレス情報保存
    public void SetLongPressCharaDataDetail(CharaData _charaData)
    {
        _longPressCharaDataDetail = _charaData;
    }
    public void ClearLongPressCharaDataDetail()
    {
        _longPressCharaDataDetail = null;
    }

    // キャラ詳細表示関連
    public Action charaDetailNextCallback
    {
        get
        {
            return _charaDetailNextCallback;
        }
        set
        {
            _charaDetailNextCallback = value;
        }
    }
    public Action charaDetailNextUnderCallback
    {
        get
        {
            return _charaDetailNextUnderCallback;
        }
        set
        {
            _charaDetailNextUnderCallback = value;
        }
    }
    // 位置移動(スワップ)中の判定
    public bool isLocationMovePositionUnitIconBase
    {
        get
        {
            // 登録されているクラスからダグ中確認
            foreach (UnitIconBase _iconBase in _unitIconBases)
            {
                if (IsDragPosition(_iconBase))
                {
                    return true;
                }
            }

            return false;
        }
    }
    public bool IsExsistSelectUnitIconBase(UnitIconBase _iconBase)
    {
        int lNo = 0;

        if (int.TryParse(_iconBase.name, out lNo))
        {
            foreach (UnitIconBase iconBase in _unitIconBases)
            {
                int rNo = 0;
                if (int.TryParse(iconBase.name, out rNo))
                {
                    if (lNo == rNo)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    // ドラッグ中ユニットの情報取得
    public void AddSelectUnitIconBases(UnitIconBase _iconBase)
    {
        if (IsExsistSelectUnitIconBase(_iconBase))
        {
            return;
        }

        _unitIconBases.Add(_iconBase);
    }
    public void RemoveSelectUnitIconBases(UnitIconBase _iconBase)
    {
        if (IsExsistSelectUnitIconBase(_iconBase))
        {
            for (int i = _unitIconBases.Count - 1; i > -1; i--)
            {
                if (_unitIconBases[i].charaNo == _iconBase.charaNo)
                {
                    _unitIconBases.RemoveAt(i);
                }
            }
        }
    }
    public List<UnitIconBase> GetSelectUnitIconBases
    {
        get
        {
            return _unitIconBases;
        }
    }
    public void ClearSelectUnitIconBases()
    {
        _unitIconBases.Clear();
    }
    // ドラッグ中判定
    public bool IsDragPosition(UnitIconBase _iconBase)
    {
        return IsExsistSelectUnitIconBase(_iconBase);
    }

    #region 新キャラ

    public bool IsNewChara(ulong _chara_no)
    {
        try
        {
            if (userInfo != null && userInfo.newCharas != null)
            {
                return userInfo.newCharas.Contains(_chara_no);
            }

            return false;
        }
        catch (Exception)
        {
        }

        return false;
    }

    #endregion

    #region 新フレンド

    public bool IsNewFriend(ulong _player_id)
    {
        try
        {
            if (userInfo != null && userInfo.newFriends != null)
            {
                return userInfo.newFriends.Contains(_player_id);
            }

            return false;
        }
        catch (Exception)
        {
        }

        return false;
    }

    #endregion

    #region キャラ図鑑関連

    public bool IsAlbumChara(uint _charaId)
    {
        try
        {
            // 図鑑にキャラが登録されているか?
            if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_book != null)
            {
                return userInfo.playerData.u_chara_book.ContainsKey(_charaId.ToString());
            }

            return false;
        }
        catch (Exception)
        {
        }

        return false;
    }
    // 図鑑済み判定
    public bool IsGetAlbumChara(uint _charaId)
    {
        return IsAlbumChara(_charaId) && userInfo.playerData.u_chara_book[_charaId.ToString()].get_flag != 0;
    }

    #endregion

    //ゲームが終了した時にこのディクショナリをクリアしておく必要がある
    public void CacheCharaTeamMissionData()
    {
        if (charaTeamMissionTemp == null)
        {
            charaTeamMissionTemp = new Dictionary<string, CharaTeamMissionData>();
        }

        charaTeamMissionTemp.Clear();

        foreach (KeyValuePair<string, CharaTeamMissionData> element in userInfo.playerData.u_chara_team_mission)
        {
            CharaTeamMissionData newElement = new CharaTeamMissionData();

            newElement.team_no = element.Value.team_no;
            newElement.member1_chara_no = element.Value.member1_chara_no;
            newElement.member2_chara_no = element.Value.member2_chara_no;
            newElement.member3_chara_no = element.Value.member3_chara_no;
            newElement.member4_chara_no = element.Value.member4_chara_no;
            newElement.member5_chara_no = element.Value.member5_chara_no;
            newElement.main_team_flag = element.Value.main_team_flag;

            charaTeamMissionTemp.Add(element.Key, newElement);
        }
    }

    //ゲームが終了した時にこのディクショナリをクリアしておく必要がある
    public void CacheCharaTeamPvPData()
    {
        if (charaTeamPvPTemp == null)
        {
            charaTeamPvPTemp = new Dictionary<string, CharaTeamPvPData>();
        }

        charaTeamPvPTemp.Clear();

        foreach (KeyValuePair<string, CharaTeamPvPData> element in userInfo.playerData.u_chara_team_pvp)
        {
            CharaTeamPvPData newElement = new CharaTeamPvPData();

            newElement.team_no = element.Value.team_no;
            newElement.member1_chara_no = element.Value.member1_chara_no;
            newElement.member2_chara_no = element.Value.member2_chara_no;
            newElement.member3_chara_no = element.Value.member3_chara_no;
            newElement.main_team_flag = element.Value.main_team_flag;

            charaTeamPvPTemp.Add(element.Key, newElement);
        }
    }
}
