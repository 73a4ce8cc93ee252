/*
 * Builds the Nekobaa product list. UpdateListItem picks the consume item from the shop type, reads
 * the products for the shop and limited gem, and drops entries with no package or a character unit
 * whose attribute is switched off. It then looks up each price, calls Initialize with the products
 * and shows the scroll bar only when there are any. CreateItemDatas passes the products straight
 * through as row data.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;

/// <summary>
/// にゃこばの商品リスト: ショップ種別 (限定ショップは限定コイン) の販売中の商品を、属性の絞り込みを掛けて並べる
/// </summary>
public class InfiniteScrollNekobaaList : InfiniteScrollCommonListBase
{
	/// <summary>リストを切り抜くパネル (商品が無い時は止める)</summary>
	public UIPanel scrollPanel;

	/// <summary>並べている商品</summary>
	[System.NonSerialized]
	public List<InfiniteScrollNekobaaListItem.Product> products = new List<InfiniteScrollNekobaaListItem.Product>();

	/// <summary>
	/// 商品を並べ直す。ユニットの商品は _isEnableAttributes[属性 - 1] が true の物だけ。並べた商品があれば true
	/// </summary>
	public bool UpdateListItem(uint _shopType, uint _limitedGemId, bool[] _isEnableAttributes)
	{
		NetworkManager nm = ed.nm;
		bool isLimited = _shopType == (uint)GameConfig.JewelShopType.Limited;
		// Gem is the default for any shop type not listed below.
		GameConfig.PresentItemType consumeItem = GameConfig.PresentItemType.Gem;
		switch ((GameConfig.JewelShopType)_shopType)
		{
		case GameConfig.JewelShopType.Trial: consumeItem = GameConfig.PresentItemType.Gem_Rare; break;
		case GameConfig.JewelShopType.League: consumeItem = GameConfig.PresentItemType.Gem_Special; break;
		case GameConfig.JewelShopType.Limited: consumeItem = GameConfig.PresentItemType.Gem_Limited; break;
		}

		products = new List<InfiniteScrollNekobaaListItem.Product>();
		foreach (JewelShopListData data in nm.GetNekobaaProductList(_shopType, _limitedGemId))
		{
			// Only the first package is used for filtering and for the product; any others are
			// ignored.
			ItemPackageData[] packages = StringUtil.Deserialize<ItemPackageData[]>(data.get_item_package);
			if (packages == null || packages.Length == 0)
			{
				continue;
			}
			ItemPackageData getItem = packages[0];
			if (getItem.type == (uint)GameConfig.PresentItemType.Charactor && getItem.chara_id != null && getItem.chara_id.Length > 0)
			{
				Unit unit = ed.GetUnit(getItem.chara_id[0]);
				// Attributes start at 1, so attr 3 reads index 2. Null flags, an unknown unit or
				// an attr outside 1 to Length keeps the product.
				if (unit != null && _isEnableAttributes != null && unit.attr >= 1 && unit.attr <= _isEnableAttributes.Length && !_isEnableAttributes[unit.attr - 1])
				{
					continue;
				}
			}
			// Limited shops take the price from the limited table. Both tables are keyed by the
			// shop id as a string.
			uint price = isLimited ? nm.startUpData.m_jewel_shop_limited[data.jewel_shop_id.ToString()].price : nm.startUpData.m_jewel_shop[data.jewel_shop_id.ToString()].price;
			// listNo is the product's position after filtering.
			products.Add(new InfiniteScrollNekobaaListItem.Product(products.Count, data.jewel_shop_id, getItem, consumeItem, _limitedGemId, price));
		}

		Initialize(products);
		SetActiveScrollBar(products.Count > 0);
		return products.Count > 0;
	}

	/// <summary>values[0] は商品の一覧 (List&lt;InfiniteScrollNekobaaListItem.Product&gt;)</summary>
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		return new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>((List<InfiniteScrollNekobaaListItem.Product>)values[0]);
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollNekobaaListItem>();
	}
}
