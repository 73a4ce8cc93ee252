/*
 * Builds a scrolling list of achievement rows and creates row objects only for the entries near
 * the visible range. Initialize filters the given open achievements by whether they have been
 * received, sorts them by priority, moves completed ones to the front, and creates rows for the
 * first table.viewCount entries. Each frame Update calls UpdateList, which, when the scroll index
 * changes, creates missing rows around it. SetItem places each new row under the table at its list
 * number times cell height plus padding, then hands it its data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollAchievementsRewardList : InfiniteScrollBase
{
    /// <summary>
    /// 実績一覧リスト
    /// </summary>
    public List<InfiniteScrollAchievementsRewardListItem.AchievementsReward> achievementsRewards;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(List<ExternalData.AchievementMasterOpenData> _achievementsDataList, bool isNotAchieve = true)
    {
        // Without a prefab, the method returns before anything is reset, so the previous list
        // stays.
        if (!listItemPrefab)
        {
            return;
        }

        // universalClippingPanelの切り替えはテーブル初期化前に行う
        SetUniversalClippingPanelMode(UniversalClippingPanel.Mode.Base);

        ResetListItems(true);

        max = _achievementsDataList.Count;
        achievementsRewards = new List<InfiniteScrollAchievementsRewardListItem.AchievementsReward>();
        for (int i = 0; i < max; i++)
        {
            // listNo and menuId take the source index. SetItem later gives the row object its
            // final position index.
            var achievementsReward = new InfiniteScrollAchievementsRewardListItem.AchievementsReward(i, i, _achievementsDataList[i]);

            // 受取
            bool isReceiveAchieve = ed.IsReceiveAchievement((uint)_achievementsDataList[i].id);
            // With isNotAchieve true, only entries not yet received are kept. With it false, only
            // received entries are kept.
            if (isNotAchieve && isReceiveAchieve != false)
            {
                continue;
            }
            // 達成
            else if (!isNotAchieve && !isReceiveAchieve)
            {
                continue;
            }

            achievementsRewards.Add(achievementsReward);
        }

        // max now counts the filtered entries, and the scroll bounds and UpdateList both depend on
        // it.
        max = achievementsRewards.Count;

        // 達成・未達成のリストを作成
        var completeAchievementDataList = new List<InfiniteScrollAchievementsRewardListItem.AchievementsReward>();
        var notCompleteAchievementDataList = new List<InfiniteScrollAchievementsRewardListItem.AchievementsReward>();
        // 優先度でソート
        achievementsRewards.Sort(
            (a, b) =>
            {
                // Ascending priority. List.Sort is not stable, so entries with equal priority may
                // come out in any order.
                return a.achievementsData.priority - b.achievementsData.priority;
            }
        );

        // 達成・未達成のリストで分ける
        foreach (var achievementsReward in achievementsRewards)
        {
            if (ed.IsCompleteAchievement((uint)achievementsReward.achievementsData.id))
            {
                completeAchievementDataList.Add(achievementsReward);
            }
            else
            {
                notCompleteAchievementDataList.Add(achievementsReward);
            }
        }

        // 先頭に達成済みを追加
        achievementsRewards = completeAchievementDataList;
        achievementsRewards.AddRange(notCompleteAchievementDataList);

        // Only the first viewCount rows are created now; UpdateList creates the others as the list
        // scrolls.
        for (int i = 0; i < achievementsRewards.Count; i++)
        {
            if (i < table.viewCount)
            {
                this.SetItem(achievementsRewards[i], i);
            }
        }

        SetItemSizeParameter(max);
    }

    public override void Update()
    {
        base.Update();

        // An empty list skips UpdateList entirely.
        if (max < 1)
        {
            return;
        }

        UpdateList();
    }

    /// <summary>
    /// Rebuilds with the default isNotAchieve of true, so only unreceived entries are listed.
    /// </summary>
    public void UpdateItems()
    {
        // 更新
        Initialize(mpb.ed.getAchievementsDataList);
    }

    /// <summary>
    /// リストの位置に応じた表示する要素を取得
    /// </summary>
    public override void UpdateList()
    {
        var tmp_id = GetIdPos();

        // 変更無し
        if (beforeIdPos == tmp_id)
        {
            return;
        }
        beforeIdPos = tmp_id;

        var lstItems = table.GetComponentsInChildren<InfiniteScrollAchievementsRewardListItem>();

        var limitCount = table.viewCount >= lstItems.Length ? lstItems.Length : table.viewCount;

        // Covers one index before the scroll position through limitCount after it, clipped to 0
        // through max minus 1. With tmp_id 5 and limitCount 4, indexes 4 to 8 are checked.
        for (int i = tmp_id - 1; i < tmp_id + limitCount; i++)
        {
            if (i < 0)
            {
                continue;
            }

            if (i > max - 1)
            {
                continue;
            }

            InfiniteScrollAchievementsRewardListItem.AchievementsReward tmpItemData = achievementsRewards[i];

            // A new row is created only when no existing row already carries this listNo, so rows
            // are not duplicated.
            bool flag = false;
            foreach (InfiniteScrollAchievementsRewardListItem eachItem in lstItems)
            {
                if (eachItem.listNo == i)
                {
                    flag = true;
                }
            }

            if (flag)
            {
                continue;
            }

            SetItem(tmpItemData, i);
        }

        base.UpdateList();
    }

    /// <summary>
    /// 情報の更新
    /// </summary>
    /// <param name="_achievementsRewardListItem">実績一覧アイテム</param>
    private void SetData(InfiniteScrollAchievementsRewardListItem _achievementsRewardListItem)
    {
        _achievementsRewardListItem.item.SetData(_achievementsRewardListItem.achievementsReward);
    }

    /// <summary>
    /// 新アイテム作成
    /// </summary>
    /// <param name="_achievementsReward">_achievementsReward param</param>
    /// <param name="_listNo">リスト番号</param>
    private void SetItem(InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward, int _listNo)
    {
        var tmp = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows stack downward. With cellHeight 140 and cellPadiding 10, row 3 sits at y = -450.
        var pos = new Vector3(0, _listNo * -(cellHeight + cellPadiding), 0);
        tmp.transform.localPosition = pos;
        tmp.name = _listNo.ToString();

        var tmp_item = tmp.GetComponent<InfiniteScrollAchievementsRewardListItem>();
        // A prefab without the row component, or missing data, is destroyed at once, and that
        // index gets no row.
        if (tmp_item == null || _achievementsReward == null)
        {
            Destroy(tmp);
            return;
        }

        // Setup. の前でやること
        tmp_item.listNo = _listNo;
        tmp_item.achievementsReward = _achievementsReward;
        tmp_item.mParentTrans = table.transform;
        tmp_item.manager = gameObject;
        tmp_item.scrollList = this;
        tmp_item.UpdateTableItem();

        // Visual data is filled in only after UpdateTableItem has run with the fields above.
        tmp_item.SetData(_achievementsReward);
    }
}
