/*
 * Fills one row of the achievement reward list from an AchievementsReward: a title formatted with
 * the achievement's two values, a percentage label and bar, a stamp and a NEW mark, the reward
 * icon, and, in one case, a remaining-time label. SetData does all of this in one pass and creates
 * the row's icon objects the first time it runs. While the time label is active, LateUpdate
 * refreshes the countdown every frame. Once the end date has passed, it clears the label and has
 * the cached achievements page reload itself through close.
 */
using System;
using UnityEngine;
using Net;

public class AchievementsRewardListItem : LanguageUtil
{
    private InfiniteScrollAchievementsRewardListItem.AchievementsReward achievementsReward;

    public GameObject debugLabelPrefab;
    public UILabel achievementsTitle;
    public UILabel progressLabel;
    public UISprite progressSprite;
    public UILabel timeLabel;

    // 報酬品アイコン用のオブジェクト
    public GameObject presentItemPrefab;
    public GameObject unitIconBasePrefab;
    public GameObject unitIconTexturePrefab;
    public UISprite stamp;
    public GameObject newMark;

    // 報酬品アイコンの親オブジェクト
    public Transform presentUnitIconParent;
    public Transform presentItemIconParent;

    /// <summary>
    /// Created by CreateRewardIcon at most once per instance, then reused by every later
    /// SetRewardItem call.
    /// </summary>
    private PresentIconBase bonusItemIconBase;
    private UnitIconBase bonusUnitIconBase;


    private void CreateRewardIcon()
    {
        if (bonusUnitIconBase == null)
        {
            // The unit icon's texture object is created as a child of the new icon and assigned to
            // it, so both objects exist before EditUnitData is called.
            bonusUnitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, presentUnitIconParent);
            bonusUnitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, bonusUnitIconBase.transform);
        }

        if (bonusItemIconBase == null)
        {
            bonusItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab, presentItemIconParent);
        }
    }

    public void SetData(InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward)
    {
        try {
        achievementsReward = _achievementsReward;

        // The localized title is used as a format string, and value1 and value2 fill its {0} and
        // {1} placeholders.
        string str0 = ed.GetLanguageData(achievementsReward.achievementsData.languageTitleId);
        achievementsTitle.text = string.Format(str0, achievementsReward.achievementsData.value1,achievementsReward.achievementsData.value2);

        //報酬品アイコンを作成
        CreateRewardIcon();

        float _value = 0;
        int cont = 0;
        int max = 0;

        // Takes the counter of the user's u_achievement entry with this id. If several entries
        // match, the last one wins; if none match, the count stays 0.
        foreach (var net in ed.userInfo.achievementData.u_achievement.Values)
        {
            if (net.achievement_id == _achievementsReward.achievementsData.id)
            {
                cont = (int)net.counter;
            }
        }

        // 目標値取得
        max = ed.GetTargetProgressNumber((uint)_achievementsReward.achievementsData.id);

        // The count is clamped to 0 through max, turned into a ratio and floored to two decimals.
        // For example, 37 of 40 gives 0.925, which becomes 0.92 and displays as 92%.
        cont = Mathf.Clamp(cont, 0, max);
        _value = (float)cont / max;

        _value = Mathf.Floor(_value * 100) / 100f;
        // At 1 or more, the label turns yellow and shows a localized text instead of a percentage.
        // The bar's x scale is the same floored ratio.
        if (_value >= 1)
        {
            progressLabel.color = Color.yellow;
            progressLabel.text = ed.GetLanguageData("system_576");
        }else progressLabel.text= string.Format("{0}%", _value * 100);

        progressSprite.transform.localScale = new Vector3(_value, 1);

        // NEWマーク
        bool isNew = false;
        if(!ed.IsReceiveAchievement((uint)_achievementsReward.achievementsData.id))
        {
            // NEW appears only for a reward that has not been received and has not been seen yet.
            isNew = !ed.userInfo.IsSawAchievements((uint)_achievementsReward.achievementsData.id);
        }
        newMark.SetActive(isNew);

        stamp.enabled = _value >= 1;

        if (_achievementsReward.achievementsData.rewardData != null)
        {
            SetRewardItem(_achievementsReward.achievementsData);
        }

        // ビンゴ抽選時のみ時間を表示
        bool isShowTime = false;
        // The time label is shown only for this transit target and category. Its text comes from
        // the ed_date of the first m_achievement_open entry with the same id.
        if (ed.transitParam.to == 3602u && _achievementsReward.achievementsData.category == 9)
        {
            isShowTime = true;
            if(ed.nm.startUpData.m_achievement_open!=null)
            foreach (var v in ed.nm.startUpData.m_achievement_open.Values)
            {
                if (v.achievement_id == _achievementsReward.achievementsData.id)
                {

                   timeLabel.text= ed.GetRemainTime(v.ed_date);
                        break;
                }
            }
        }

        // LateUpdate checks this active state to decide whether to run the countdown.
        timeLabel.gameObject.SetActive(isShowTime);

        }
        catch(UnityException )
        {

        }
    }

    /// <summary>
    /// 期限切れ時に達成項目ページを再読み込みする
    /// </summary>
    void close()
    {
        //ここで読み込み
        timeLabel.text = string.Empty;
        // Clears the label, then asks the cached achievements scene page to reload with its own
        // transit mode. If no page is cached, nothing is reloaded.
        var tempPage = sm.GetSceneCache(SceneList.SceneAchievements);
        if (tempPage != null)
        {
            tempPage.achievementsPageManager.ReloadPage(tempPage.transitMode);
        }
    }
       
 
    void LateUpdate()
    {
        if (!timeLabel.gameObject.activeSelf)
        {
            return;
        }

        // Each frame recomputes the label from the row's edDate, which comes from the master open
        // data and not from the ed_date used in SetData.
        timeLabel.text = ed.GetRemainTime(achievementsReward.edDate);

        // IsCloseDateTime is checked against local time, and close runs on every frame in which it
        // holds while the label stays active.
        if (!ed.IsCloseDateTime(achievementsReward.edDate, System.DateTime.Now))
        {
            return;
        }
        close();
    }

    /// <summary>
    /// 報酬品の表示設定
    /// </summary>
    /// <param name="_achievementsData">達成項目データ</param>
    public void SetRewardItem(ShinobiAchievementsData _achievementsData)
    {
        // 何も表示しない
        DisableItemIcon();

        var achievementsReward = _achievementsData.rewardData;
        switch ((GameConfig.PresentItemType)_achievementsData.pickUpType)
        {
            case GameConfig.PresentItemType.Charactor:
                // The unit icon appears only when the first reward unit has a positive id equal to
                // pickUpUnitId. Its CharaData is built from that first unit's level, ability and
                // stat values.
                if (achievementsReward.units != null && achievementsReward.units.Length > 0 && achievementsReward.units[0].unitId > 0 && achievementsReward.units[0].unitId == _achievementsData.pickUpUnitId)
                {
                    CharaData chara = new CharaData();
                    chara.chara_id = achievementsReward.units[0].unitId;
                    chara.chara_level = achievementsReward.units[0].unitLv;
                    chara.ability_count = (uint)achievementsReward.units[0].ability;
                    chara.plus_a = (uint)achievementsReward.units[0].plus_a;
                    chara.plus_d = (uint)achievementsReward.units[0].plus_d;
                    chara.plus_s = (uint)achievementsReward.units[0].plus_s;
                    chara.luck = (uint)achievementsReward.units[0].luck;
                    SetUnitIcon(true);
                    bonusUnitIconBase.EditUnitData(true, true, false, chara);

                }
                break;
            case GameConfig.PresentItemType.Jewel:
                // Each item type is shown only when its amount or id is above zero. Otherwise, and
                // for types not listed, no icon remains visible.
                if (achievementsReward.jewel > 0)
                {
                    SetItemIcon(true);
                    bonusItemIconBase.EditItemData(GameConfig.PresentItemType.Jewel);
                }
                break;
            case GameConfig.PresentItemType.Gem:
                if (achievementsReward.gemNormal > 0)
                {
                    SetItemIcon(true);
                    bonusItemIconBase.EditItemData(GameConfig.PresentItemType.Gem);
                }
                break;
            case GameConfig.PresentItemType.Gem_Rare:
                if (achievementsReward.gemRare > 0)
                {
                    SetItemIcon(true);
                    bonusItemIconBase.EditItemData(GameConfig.PresentItemType.Gem_Rare);
                }
                break;
            case GameConfig.PresentItemType.Gem_Special:
                if (achievementsReward.gemSpecial > 0)
                {
                    SetItemIcon(true);
                    bonusItemIconBase.EditItemData(GameConfig.PresentItemType.Gem_Special);
                }
                break;
            case GameConfig.PresentItemType.Coin:
                if (achievementsReward.coin > 0)
                {
                    SetItemIcon(true);
                    bonusItemIconBase.EditItemData(GameConfig.PresentItemType.Coin);
                }
                break;
            case GameConfig.PresentItemType.FriendPoint:
                if (achievementsReward.fp > 0)
                {
                    SetItemIcon(true);
                    bonusItemIconBase.EditItemData(GameConfig.PresentItemType.FriendPoint);
                }
                break;
            case GameConfig.PresentItemType.GashaTicket:
                if (achievementsReward.g_ticket_id > 0)
                {
                    SetItemIcon(true);
                    // Tickets and limited gems pass their id through PresentItemData, while the
                    // other item types pass only the type.
                    bonusItemIconBase.EditItemData(new PresentItemData(GameConfig.PresentItemType.GashaTicket, achievementsReward.g_ticket_id));
                }
                break;
            case GameConfig.PresentItemType.Gem_Limited:
                if (achievementsReward.gem_limited_id > 0)
                {
                    SetItemIcon(true);
                    bonusItemIconBase.EditItemData(new PresentItemData(GameConfig.PresentItemType.Gem_Limited, achievementsReward.gem_limited_id));
                }
                break;
            default:
                break;
        }
    }

    private void SetUnitIcon(bool _enabled)
    {
        presentUnitIconParent.gameObject.SetActive(_enabled);
    }

    private void SetItemIcon(bool _enabled)
    {
        presentItemIconParent.gameObject.SetActive(_enabled);
    }

    private void DisableItemIcon()
    {
        SetUnitIcon(false);
        SetItemIcon(false);
    }
}
