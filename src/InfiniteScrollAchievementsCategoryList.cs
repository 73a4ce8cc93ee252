/*
 * Fills the mission category list: CreateItemDatas wraps each category with its list index,
 * CreateItem adds an inactive row under the table, and UpdateItems rebuilds every row from
 * ExternalData's current category list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 忍務のカテゴリ一覧 (達成項目ページのトップ): カテゴリごとに1行
/// </summary>
public class InfiniteScrollAchievementsCategoryList : InfiniteScrollCommonListBase
{
	/// <summary>values[0] はカテゴリの一覧 (List&lt;AchievementsCategoryRankData&gt;)</summary>
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		List<AchievementsCategoryRankData> categories = (List<AchievementsCategoryRankData>)values[0];
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < categories.Count; i++)
		{
			datas.Add(new InfiniteScrollAchievementsCategoryListItem.AchievementsCategory(i, categories[i]));
		}
		return datas;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows start inactive; the base UpdateList activates those that come into view.
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollAchievementsCategoryListItem>();
	}

	/// <summary>達成数・新着の表示を今のデータで作り直す</summary>
	public void UpdateItems()
	{
		Initialize(ed.achievementsCategoryDataListNoTutorial);
	}
}
