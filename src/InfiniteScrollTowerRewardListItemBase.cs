/// <summary>
/// 修練場の報酬 (踏破・階層) リストの1行の基底: 中身 (TowerRewardItem か初回報酬の TowerFirstRewardItem) を作る
/// </summary>
public class InfiniteScrollTowerRewardListItemBase : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// 報酬1件分の情報: 見出しと報酬の中身
	/// </summary>
	[System.Serializable]
	public class TowerRewardBase : CommonListItemDataBase
	{
		/// <summary>見出し</summary>
		public string name;
		/// <summary>
		/// Starts as an empty array, so code reading the units can loop without a null check.
		/// </summary>
		public RewardCommon.Unit[] units = new RewardCommon.Unit[0];
		public int jewel;
		public int coin;
		public int fp;
		public int gemNormal;
		public int gemRare;
		public int gemSpecial;
		public uint gem_limited_id;
		public int gem_limited_num;
		public uint g_ticket_id;
		public uint g_ticket_num;

		public TowerRewardBase(int _listNo) : base(_listNo)
		{
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The content is made from the prefab under this row and held through its LanguageUtil
		// component; derived rows reach it by message name instead of a typed call.
		commonListItem = GameObjectExtension.Instantiate<LanguageUtil>(commonListItemPrefab, transform);
	}
}
