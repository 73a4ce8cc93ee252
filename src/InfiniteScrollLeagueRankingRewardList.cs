/*
 * Ranking reward list: values[0] must be a uint-keyed dictionary of reward infos. The shared
 * helper turns them into LeagueRankingReward rows in enumeration order and builds each row
 * inactive.
 */
using System.Collections.Generic;

/// <summary>
/// ランキング報酬のリスト: 報酬情報の一覧 (登録順) から行を作る
/// </summary>
public class InfiniteScrollLeagueRankingRewardList : InfiniteScrollCommonListBase
{
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		return InfiniteScrollLeagueRewardListItemBase.CreateRewardDatas((Dictionary<uint, ExternalData.LeagueRewardInfo>)values[0],
			(listNo, info) => new InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward(listNo, info));
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		return InfiniteScrollLeagueRewardListItemBase.CreateRewardItem<InfiniteScrollLeagueRankingRewardListItem>(table.gameObject, listItemPrefab);
	}
}
