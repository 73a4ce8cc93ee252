/*
 * World record list: each season record info becomes a LeagueRankingWorldRecord with its index as
 * listNo, and rows are built inactive from the prefab. values[0] must be that list type or the
 * cast throws.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 過去シーズンの世界ランキング記録のリスト
/// </summary>
public class InfiniteScrollLeagueRankingWorldRecordList : InfiniteScrollCommonListBase
{
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		List<ExternalData.LeagueRankingWorldRecordInfo> infos = (List<ExternalData.LeagueRankingWorldRecordInfo>)values[0];
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < infos.Count; i++)
		{
			datas.Add(new InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord(i, infos[i]));
		}
		return datas;
	}

	/// <summary>
	/// listNo is not used; every row comes from the same prefab.
	/// </summary>
	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollLeagueRankingWorldRecordListItem>();
	}
}
