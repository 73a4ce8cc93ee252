/*
 * Feeds an endless-scroll list of team connect skills. CreateItemDatas turns ItemValue entries
 * into item data tagged with their list index, and CreateItem builds one hidden row object for a
 * given slot. An empty input shows a localized warning instead of a blank list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollCommonTeamConnectSkillList : InfiniteScrollCommonListBase
{
    public UILabel warningLabel;

	public class ItemValue
    {
        public int connectSkillNo;
        public uint connectSkillId;
        public List<int> unitIndices;
        public List<Unit> units;
    }

    public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
    {
        // values[0] must be a List<ItemValue>; any other type makes the cast null, and the Count
        // access below then throws.
        var itemValues = values[0] as List<ItemValue>;

        var itemDatas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
        
        for(var i = 0; i < itemValues.Count; i++)
        {
            var itemValue = itemValues[i];
            var itemData = new InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData(
                i, 
                itemValue.connectSkillNo,
				itemValue.connectSkillId,
                itemValue.unitIndices,
                itemValue.units);

            itemDatas.Add(itemData);
        }

		warningLabel.text = itemDatas.Count > 0 ? string.Empty : ed.GetLanguageData( "common_name_728" );

        return itemDatas;
    }

    protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
    {
		var listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows stack downward from the table origin: with cellHeight 100 and cellPadiding 10, slot
        // 3 sits at y = -330.
        var listItemPos = new Vector3(0, -(cellHeight + cellPadiding) * listNo, 0);
        listItem.transform.localPosition = listItemPos;
        listItem.name = listNo.ToString();
        listItem.SetActive(false);

        var itemController = listItem.GetComponent<InfiniteScrollCommonTeamConnectSkillListItem>();
        // A prefab without the row component yields no controller, so the new object is destroyed
        // and null is returned.
        if (itemController == null)
        {
            Object.DestroyObject(listItem);
            return null;
        }

        return itemController;
    }
}
