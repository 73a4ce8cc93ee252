/// <summary>
/// リーグ報酬リストの1行: 割り当てられた報酬を中身に渡す
/// </summary>
public class InfiniteScrollLeagueLeagueRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
	/// <summary>リーグ報酬1件分の情報</summary>
	[System.Serializable]
	public class LeagueLeagueReward : LeagueRewardBase
	{
		public LeagueLeagueReward(int _listNo, ExternalData.LeagueRewardInfo _info) : base(_listNo, _info)
		{
		}
	}

	/// <summary>
	/// The base call runs first, then the data is cast to LeagueLeagueReward and given to
	/// SetLeagueRewardItem. Any other data type throws InvalidCastException.
	/// </summary>
	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		rewardItem.SetLeagueRewardItem((LeagueLeagueReward)_itemData);
	}
}
