/// <summary>
/// マップに置くアイテムの種類
/// </summary>
public static class MapItem
{
	/// <summary>
	/// None comes first, so a default MainType value means no item.
	/// </summary>
	public enum MainType
	{
		None,
		HealHp,		//!< 体力回復
		HealChakra,	//!< チャクラ回復
		Drop,		//!< ドロップ（コインなど）
	}
}
