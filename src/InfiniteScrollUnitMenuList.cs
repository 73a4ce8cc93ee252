/*
 * Builds the unit menu rows. CreateItemDatas copies the menu items in values[0], sorts the copy
 * with MenuListItemData.Comparer and wraps each in a UnitMenu whose listNo is its sorted position,
 * while CreateItem adds an inactive row under the table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニットメニューのリスト: メニュー項目 (PlayerParamInfo.getUnitMenuDataList) を sortNo 順に並べる
/// </summary>
public class InfiniteScrollUnitMenuList : InfiniteScrollCommonListBase
{
	/// <summary>values[0] はメニュー項目の一覧 (List&lt;MenuListItemData&gt;)</summary>
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		// Sorting a copy leaves the caller's list in its original order.
		List<MenuListItemData> menuItems = new List<MenuListItemData>((List<MenuListItemData>)values[0]);
		menuItems.Sort(new MenuListItemData.Comparer());
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < menuItems.Count; i++)
		{
			datas.Add(new InfiniteScrollUnitMenuListItem.UnitMenu(i, menuItems[i]));
		}
		return datas;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollUnitMenuListItem>();
	}
}
