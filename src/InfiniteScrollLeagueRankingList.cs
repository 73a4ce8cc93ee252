/*
 * Ranking list: each ranking info becomes a LeagueRanking with its index as listNo, and rows are
 * built inactive. The scroll can be reset to the top or moved so that a given rank is first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグランキングのリスト: ランキング情報の一覧から行を作る。自分の順位の位置まで送ることもできる
/// </summary>
public class InfiniteScrollLeagueRankingList : InfiniteScrollCommonListBase
{
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		List<ExternalData.LeagueRankingInfo> infos = (List<ExternalData.LeagueRankingInfo>)values[0];
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < infos.Count; i++)
		{
			datas.Add(new InfiniteScrollLeagueRankingListItem.LeagueRanking(i, infos[i]));
		}
		return datas;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollLeagueRankingListItem>();
	}

	/// <summary>先頭までスクロールを戻す</summary>
	public void ResetScrollPosition()
	{
		table.ResetPosition();
	}

	/// <summary>
	/// _ranking 位 (1 始まり) の行が先頭に来るまで送る (末尾を越えては送らない)
	/// </summary>
	public void SetViewRanking(int _ranking)
	{
		table.ResetPosition();
		// Scrolls past the rows above the target. Rank 5 with cellPitch 100 passes 400 to Scroll;
		// rank 0 or 1 passes 0.
		table.Scroll(Mathf.Max(0, _ranking - 1) * cellPitch);
		// Rows are reassigned for the new position straight after scrolling.
		UpdateList();
	}
}
