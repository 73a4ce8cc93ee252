/*
 * Plate selection list: values[0] must be a list of plate infos, each becoming a
 * LeagueRankingPlate with its index as listNo. Rows are built inactive from the prefab, and
 * CreateItem ignores listNo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ランキングのリーグ・称号プレート選択のリスト: プレート情報の一覧から行を作る
/// </summary>
public class InfiniteScrollLeagueRankingPlateList : InfiniteScrollCommonListBase
{
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		// A wrong type in values[0] throws InvalidCastException.
		List<ExternalData.LeagueRankingPlateInfo> infos = (List<ExternalData.LeagueRankingPlateInfo>)values[0];
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < infos.Count; i++)
		{
			datas.Add(new InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate(i, infos[i]));
		}
		return datas;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollLeagueRankingPlateListItem>();
	}
}
