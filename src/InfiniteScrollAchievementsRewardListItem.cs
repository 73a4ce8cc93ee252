/*
 * Wraps one scroll-list row. On Awake it creates the visual prefab as a child and keeps its
 * AchievementsRewardListItem, and it forwards SetData to that item. The nested AchievementsReward
 * pairs list indexes with master open data and reads the settings and the open and end dates from
 * that data on every access. Clicking a row records the selection, marks it as seen, hides its NEW
 * mark and opens the achievement dialog through TutorialManager.
 */
using UnityEngine;

public class InfiniteScrollAchievementsRewardListItem : InfiniteScrollItemBase
{
    public const float LIST_ITEM_MARGIN = 140.0f;

    private Transform m_transform;

    public InfiniteScrollAchievementsRewardList scrollList;
    public GameObject prefab;

    public AchievementsReward achievementsReward;

    public AchievementsRewardListItem item;

    //------------------------------------------------------------------------------
    /// <summary>
    /// 達成項目一覧クラス
    /// </summary>
    [System.Serializable]
    public class AchievementsReward
    {
        public int listNo;
        public int menuId;
        private ExternalData.AchievementMasterOpenData achievementsMasterOpenData;

        public AchievementsReward(int _listNo, int _menuId, ExternalData.AchievementMasterOpenData _achievementsMasterOpenData)
        {
            listNo = _listNo;
            menuId = _menuId;
            achievementsMasterOpenData = _achievementsMasterOpenData;
        }

        public ShinobiAchievementsData achievementsData
        {
            get
            {
                // Not cached, so every read reflects the current state of the master open data.
                return achievementsMasterOpenData.getSettingData;
            }
        }

        public System.DateTime opDate
        {
            get { return achievementsMasterOpenData.opDate; }
        }

        public System.DateTime edDate
        {
            get { return achievementsMasterOpenData.edDate; }
        }
    }

    /// <summary>
    /// Awake callback
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        m_transform = transform;

        // Each row gets its own prefab instance, placed at the row's origin with unit scale. item
        // stays null if the prefab has no AchievementsRewardListItem.
        GameObject tmp = Instantiate(prefab) as GameObject;
        Transform cachedTransform = tmp.transform;
        cachedTransform.parent = m_transform;
        cachedTransform.localScale = Vector3.one;
        cachedTransform.localPosition = Vector3.zero;

        item = tmp.GetComponent<AchievementsRewardListItem>();
    }

    public void SetData(InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward)
    {
        item.SetData(_achievementsReward);
    }

    /// <summary>
    /// Update
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    #region ボタンcallback
    /// <summary>
    /// 選択した達成項目情報を表示
    /// </summary>
    public void OnClickSelectAchievementsReward()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The selection is stored first because the seen-list call reads its id back from
        // ed.achieveSelect.
        ed.achieveSelect = this.achievementsReward.achievementsData.id;
        // 閲覧済みにする
        ed.userInfo.AddSawAchievements((uint)ed.achieveSelect);
        item.newMark.SetActive(false);
        SingleObject<TutorialManager>.instance.OpenAchievementDialog(this.achievementsReward.achievementsData, true);
    }
    #endregion
}
