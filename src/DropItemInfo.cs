/// <summary>
/// マップで拾えるドロップの種類
/// </summary>
public static class DropItemInfo
{
	public enum ItemType
	{
		None,
		Coin,	//!< コイン
	}
}
