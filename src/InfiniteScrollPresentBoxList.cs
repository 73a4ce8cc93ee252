/*
 * Turns a list of BoxData into present rows. CreateItemDatas wraps each entry in a PresentBox
 * whose listNo is its position, and CreateItem adds an inactive row under the table for the scroll
 * list to fill. Rows keep the list's own order.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;

/// <summary>
/// プレゼントBOXのリスト: 受け取り待ちのプレゼント (受信日時の昇順に並べたもの) から行を作る
/// </summary>
public class InfiniteScrollPresentBoxList : InfiniteScrollCommonListBase
{
	/// <summary>
	/// values[0] はページマネージャー、values[1] はプレゼントの一覧 (List&lt;BoxData&gt;)
	/// </summary>
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		// Only values[1] is read here.
		List<BoxData> boxList = (List<BoxData>)values[1];
		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> datas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for (int i = 0; i < boxList.Count; i++)
		{
			datas.Add(new InfiniteScrollPresentBoxListItem.PresentBox(i, boxList[i]));
		}
		return datas;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject listItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		listItem.SetActive(false);
		return listItem.GetComponent<InfiniteScrollPresentBoxListItem>();
	}
}
