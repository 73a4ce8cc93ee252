/*
 * Works like the team connect-skill list but for units. Each Unit in values[0] becomes one item
 * data with its index, and a localized warning appears when none are given. CreateItem makes
 * hidden rows spaced by cell height plus padding.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollCommonUnitList : InfiniteScrollCommonListBase
{
    public UILabel warningLabel;

    public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
    {
        // values[0] must be a List<Unit>, otherwise units is null and the loop throws.
        var units = values[0] as List<Unit>;

        var itemDatas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
        
        for(var i = 0; i < units.Count; i++)
        {
            var itemData = new InfiniteScrollCommonUnitListItem.CommonUnitListItemData(i, units[i]);

            itemDatas.Add(itemData);
        }

		warningLabel.text = itemDatas.Count > 0 ? string.Empty : ed.GetLanguageData( "common_name_729" );

        return itemDatas;
    }

    protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
    {
		var listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
        var listItemPos = new Vector3(0, -(cellHeight + cellPadiding) * listNo, 0);
        listItem.transform.localPosition = listItemPos;
        listItem.name = listNo.ToString();
        listItem.SetActive(false);

        // When the prefab lacks the unit row component, the object is destroyed and null is
        // returned.
        var itemController = listItem.GetComponent<InfiniteScrollCommonUnitListItem>();
        if (itemController == null)
        {
            Object.DestroyObject(listItem);
            return null;
        }

        return itemController;
    }
}
