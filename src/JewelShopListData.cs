/// <summary>
/// ショップに並べる商品（通常ショップ・限定ショップ共通）
/// </summary>
public class JewelShopListData
{
	/// <summary>商品ID（限定ショップでは限定商品ID）</summary>
	public uint jewel_shop_id;

	/// <summary>購入で得るアイテムパッケージ（JSON）</summary>
	public string get_item_package;

	/// <summary>
	/// Stores both values as given, with no parsing or checks.
	/// </summary>
	public JewelShopListData(uint _jewel_shop_id, string _get_item_package)
	{
		jewel_shop_id = _jewel_shop_id;
		get_item_package = _get_item_package;
	}
}
