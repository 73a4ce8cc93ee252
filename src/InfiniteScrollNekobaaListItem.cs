/*
 * Shows one Nekobaa shop row: the list hands a Product to UpdateItem, which passes it on to the
 * NekobaaListItem made in Awake. Product keeps the gained package as given, and builds a new
 * package for the payment from the currency type, the limited id and the price.
 */
using Net;

/// <summary>
/// にゃこばの商品リストの1行: 中身 (NekobaaListItem) に商品を渡す
/// </summary>
public class InfiniteScrollNekobaaListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// 商品1つ分: 買うと得るもの (getItemData) と、払うもの (consumeItemData の type と id) とその数 (practicalNum)
	/// </summary>
	[System.Serializable]
	public class Product : CommonListItemDataBase
	{
		public uint shopId;
		public ItemPackageData getItemData;
		public ItemPackageData consumeItemData;

		public Product(int _listNo, uint _shopId, ItemPackageData _getItemData, GameConfig.PresentItemType _consumeItem, uint _limitedId, uint _price) : base(_listNo)
		{
			shopId = _shopId;
			getItemData = _getItemData;
			// The payment package is built fresh for each product, so practicalNum always reads
			// back the _price given here.
			consumeItemData = new ItemPackageData();
			consumeItemData.type = (uint)_consumeItem;
			consumeItemData.id = _limitedId;
			consumeItemData.num = _price;
		}

		/// <summary>払う数</summary>
		public uint practicalNum { get { return consumeItemData.num; } }
	}

	public override void Awake()
	{
		base.Awake();
		commonListItem = GameObjectExtension.Instantiate<NekobaaListItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		((NekobaaListItem)commonListItem).SetData((Product)_itemData, false);
	}
}
