/*
 * League reward list: values[0] must be a uint-keyed dictionary of reward infos. They become
 * LeagueLeagueReward rows in enumeration order, and the shared helpers build each row inactive.
 */
using System.Collections.Generic;

/// <summary>
/// リーグ報酬のリスト: 報酬情報の一覧 (登録順) から行を作る
/// </summary>
public class InfiniteScrollLeagueLeagueRewardList : InfiniteScrollCommonListBase
{
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		return InfiniteScrollLeagueRewardListItemBase.CreateRewardDatas((Dictionary<uint, ExternalData.LeagueRewardInfo>)values[0],
			(listNo, info) => new InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward(listNo, info));
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		return InfiniteScrollLeagueRewardListItemBase.CreateRewardItem<InfiniteScrollLeagueLeagueRewardListItem>(table.gameObject, listItemPrefab);
	}
}
