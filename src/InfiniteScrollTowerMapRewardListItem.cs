/// <summary>
/// 修練場の階層報酬リストの1行: 中身 (TowerRewardItem・TowerFirstRewardItem) に報酬を渡す
/// </summary>
public class InfiniteScrollTowerMapRewardListItem : InfiniteScrollTowerRewardListItemBase
{
	/// <summary>階層報酬1件分の情報</summary>
	[System.Serializable]
	public class TowerMapReward : TowerRewardBase
	{
		/// <summary>報酬の種類</summary>
		public ExternalData.TowerRewardInfo.RewardType rewardType;
		/// <summary>報酬の付いた階層</summary>
		public int mapNo;

		/// <summary>
		/// Only the list position is taken here; rewardType, mapNo and the inherited amounts are
		/// set afterwards.
		/// </summary>
		public TowerMapReward(int _listNo) : base(_listNo)
		{
		}
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		if (commonListItem != null)
		{
			// The data goes by method name, so the content object needs a component with a
			// SetMapRewardItem method to receive it.
			commonListItem.SendMessage("SetMapRewardItem", _itemData);
		}
	}
}
