/*
 * Season record list: values[0] must be a list of season record infos, each becoming a
 * LeagueSeasonRecord with its index as listNo. Rows are built inactive from the prefab, and listNo
 * is not used when creating them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 過去シーズンの戦歴のリスト
/// </summary>
public class InfiniteScrollLeagueSeasonRecordList : InfiniteScrollCommonListBase
{
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		// A wrong type throws InvalidCastException.
		List<ExternalData.LeagueRecordSeasonInfo> infos = (List<ExternalData.LeagueRecordSeasonInfo>)values[0];
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < infos.Count; i++)
		{
			datas.Add(new InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord(i, infos[i]));
		}
		return datas;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollLeagueSeasonRecordListItem>();
	}
}
