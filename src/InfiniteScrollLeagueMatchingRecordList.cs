/*
 * Builds the list of this season's matching records. Each info becomes a LeagueMatchingRecord with
 * its index as listNo, and rows are built inactive from the prefab. Per-frame updates only
 * reassign rows to the scroll position. UpdateList also redraws the rows that hold data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 今シーズンの対戦戦歴のリスト。UpdateList を呼ぶと、表示中の行も今のフレンド状態で描き直す
/// </summary>
public class InfiniteScrollLeagueMatchingRecordList : InfiniteScrollCommonListBase
{
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		List<ExternalData.LeagueRecordMatchingInfo> infos = (List<ExternalData.LeagueRecordMatchingInfo>)values[0];
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < infos.Count; i++)
		{
			datas.Add(new InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord(i, infos[i]));
		}
		return datas;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollLeagueMatchingRecordListItem>();
	}

	public override void Update()
	{
		// With no records the per-frame update does nothing.
		if (max < 1)
		{
			return;
		}
		// 毎フレームはスクロールに合わせた行の割り当てだけ行う
		base.UpdateList();
	}

	/// <summary>
	/// 表示中の行を今のデータで描き直してから、スクロールに合わせて割り当てる
	/// </summary>
	public override void UpdateList()
	{
		// Rows whose itemData is still null are skipped, so unassigned rows are not drawn here.
		foreach (InfiniteScrollCommonListItemBase item in items)
		{
			if (item.itemData != null)
			{
				item.UpdateItem(item.itemData, cellPitch);
			}
		}
		base.UpdateList();
	}
}
