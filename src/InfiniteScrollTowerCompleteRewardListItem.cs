/// <summary>
/// 修練場の踏破報酬リストの1行: 中身 (TowerRewardItem・TowerFirstRewardItem) に報酬を渡す
/// </summary>
public class InfiniteScrollTowerCompleteRewardListItem : InfiniteScrollTowerRewardListItemBase
{
	/// <summary>踏破報酬1件分の情報</summary>
	[System.Serializable]
	public class TowerCompleteReward : TowerRewardBase
	{
		/// <summary>
		/// Only the list position is taken here; the title and reward amounts are public fields
		/// filled in afterwards.
		/// </summary>
		public TowerCompleteReward(int _listNo) : base(_listNo)
		{
		}
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		if (commonListItem != null)
		{
			// Unity's SendMessage calls the method of that name on the content's components,
			// passing this row's data.
			commonListItem.SendMessage("SetCompleteRewardItem", _itemData);
		}
	}
}
