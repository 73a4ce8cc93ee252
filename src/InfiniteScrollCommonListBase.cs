/*
 * Initialize clears the table, builds the row data, sizes the content and then fills a fixed pool
 * of rows with the data of their own indexes. After that, UpdateList, called each frame by the
 * base Update, reassigns rows only when the top row index changes. Subclasses supply
 * CreateItemDatas and CreateItem, and the pool size stays fixed until the next Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 共通リストの基底: Initialize に渡した値から行データを作り (CreateItemDatas)、見える行数 + 2 行だけ行を作って (CreateItem)、
/// スクロールに合わせて見えなくなった行を見えてきた番号に使い回す。
/// </summary>
public abstract class InfiniteScrollCommonListBase : InfiniteScrollBase
{
	/// <summary>全行のデータ</summary>
	protected List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> itemDatas = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();

	/// <summary>作った行 (使い回す)</summary>
	protected List<InfiniteScrollCommonListItemBase> items = new List<InfiniteScrollCommonListItemBase>();

	/// <summary>値から行データを作る</summary>
	public abstract List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values);

	/// <summary>_listNo の位置に行を1つ作る (作れなければ null)</summary>
	protected abstract InfiniteScrollCommonListItemBase CreateItem(int listNo);

	/// <summary>
	/// リストを作り直す
	/// </summary>
	public void Initialize(params object[] values)
	{
		ResetListItems(true);
		items.Clear();

		itemDatas = CreateItemDatas(values);
		max = itemDatas.Count;
		SetItemSizeParameter(max);

		// With 5 visible rows the pool holds 7; with only 3 data rows it holds 3.
		int poolCount = Mathf.Min(max, table.viewCount + 2);
		for (int i = 0; i < poolCount; i++)
		{
			InfiniteScrollCommonListItemBase item = CreateItem(i);
			if (item == null)
			{
				// A null row is skipped, leaving the pool one smaller.
				continue;
			}
			item.mParentTrans = table.transform;
			item.manager = gameObject;
			items.Add(item);
			item.UpdateItem(itemDatas[i], cellPitch);
		}
	}

	/// <summary>
	/// 先頭の行が変わったら、見える範囲 (先頭の1行上から) から外れた行を、範囲にあって行の無い番号に割り当て直す
	/// </summary>
	public override void UpdateList()
	{
		int top = GetIdPos();
		if (beforeIdPos == top)
		{
			// An unchanged top skips reassignment but still reactivates rows in view.
			base.UpdateList();
			return;
		}
		beforeIdPos = top;

		int first = Mathf.Max(0, top - 1);
		// The window starts one row above the top and spans the pool size: top 10 with 7 rows
		// covers 9 to 15, cut off at max-1.
		int last = Mathf.Min(max, first + items.Count) - 1;

		// 範囲に行のある番号
		HashSet<int> shown = new HashSet<int>();
		List<InfiniteScrollCommonListItemBase> free = new List<InfiniteScrollCommonListItemBase>();
		foreach (InfiniteScrollCommonListItemBase item in items)
		{
			if (item.listNo >= first && item.listNo <= last)
			{
				shown.Add(item.listNo);
			}
			else
			{
				free.Add(item);
			}
		}

		for (int no = first; no <= last && free.Count > 0; no++)
		{
			if (shown.Contains(no))
			{
				continue;
			}
			// Free rows are taken from the end of the list and given the data of the uncovered
			// index.
			InfiniteScrollCommonListItemBase item = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
			item.UpdateItem(itemDatas[no], cellPitch);
		}

		base.UpdateList();
	}

	/// <summary>作った行</summary>
	public List<InfiniteScrollCommonListItemBase> GetItems()
	{
		return items;
	}
}
