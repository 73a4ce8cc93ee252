/// <summary>
/// ランキング報酬リストの1行: 割り当てられた報酬を中身に渡す
/// </summary>
public class InfiniteScrollLeagueRankingRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
	/// <summary>ランキング報酬1件分の情報</summary>
	[System.Serializable]
	public class LeagueRankingReward : LeagueRewardBase
	{
		public LeagueRankingReward(int _listNo, ExternalData.LeagueRewardInfo _info) : base(_listNo, _info)
		{
		}
	}

	/// <summary>
	/// The base update runs first. The data must be a LeagueRankingReward or the cast throws, and
	/// it then goes to SetRankingRewardItem.
	/// </summary>
	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		rewardItem.SetRankingRewardItem((LeagueRankingReward)_itemData);
	}
}
