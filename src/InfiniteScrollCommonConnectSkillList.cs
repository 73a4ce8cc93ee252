using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds list rows for the link skills of one unit and shows a hint label when it has none.
/// The rows are those of the team link skill list, each holding the one unit.
/// </summary>
public class InfiniteScrollCommonConnectSkillList : InfiniteScrollCommonListBase
{
    public UILabel warningLabel;

    /// <summary>
    /// values[0] must be the Unit whose link skills are listed; empty skill slots (id 0) get no row.
    /// </summary>
    public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
    {
        var unit = values[0] as Unit;

        var itemDatas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();

        for (var i = 0; i < unit.connectSkills.Length; i++)
        {
            if (unit.connectSkills[i] == 0)
                continue;

            var itemData = new InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData(
                itemDatas.Count,
                i,
                unit.connectSkills[i],
                new List<int> { 0 },
                new List<Unit> { unit });

            itemDatas.Add(itemData);
        }

        warningLabel.text = itemDatas.Count > 0 ? string.Empty : ed.GetLanguageData( "common_name_728" );

        return itemDatas;
    }

    protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
    {
        var listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
        listItem.transform.localPosition = new Vector3(0, -(cellHeight + cellPadiding) * listNo, 0);
        listItem.name = listNo.ToString();
        listItem.SetActive(false);

        var itemController = listItem.GetComponent<InfiniteScrollCommonTeamConnectSkillListItem>();
        if (itemController == null)
        {
            Object.DestroyObject(listItem);
            return null;
        }

        return itemController;
    }
}
