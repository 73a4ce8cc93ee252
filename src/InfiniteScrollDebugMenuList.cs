/*
 * Builds a scrolling list of debug menu rows. Initialize copies and sorts the items, creates the
 * first viewCount rows and passes the count to SetItemSizeParameter. UpdateList adds rows that
 * come into view and have not been built yet. SetItem adds a new row for each listNo and places it
 * by index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デバッグAPI画面のメニューリストの基底
/// 行(InfiniteScrollDebugMenuListItem)には項目の文字をそのまま出し、押された行の menuId を OnClickMenu に渡す。
/// </summary>
public abstract class InfiniteScrollDebugMenuList : InfiniteScrollBase
{
	/// <summary>表示中の項目</summary>
	protected List<MenuListItemData> menuItems = new List<MenuListItemData>();

	/// <summary>
	/// Null when mpb is not a DebugAPIPageManager, because it uses an as-cast.
	/// </summary>
	protected DebugAPIPageManager dapm { get { return mpb as DebugAPIPageManager; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(List<MenuListItemData> _menuItems)
	{
		// Without a prefab the list is left as it was, not even reset.
		if (!listItemPrefab)
		{
			return;
		}

		ResetListItems(true);

		// Copied before sorting so the caller's list keeps its order.
		menuItems = new List<MenuListItemData>(_menuItems);
		menuItems.Sort(new MenuListItemData.Comparer());
		max = menuItems.Count;

		for (int i = 0; i < max && i < table.viewCount; i++)
		{
			SetItem(menuItems[i], i);
		}

		SetItemSizeParameter(max);
	}

	/// <summary>
	/// 表示範囲に入った行で、まだ作っていないものを作る
	/// </summary>
	public override void UpdateList()
	{
		int idPos = GetIdPos();
		if (beforeIdPos == idPos)
		{
			return;
		}
		beforeIdPos = idPos;

		InfiniteScrollDebugMenuListItem[] items = table.GetComponentsInChildren<InfiniteScrollDebugMenuListItem>(true);
		// Builds from one row above idPos to viewCount rows past it, capped at max. For example,
		// idPos 4, viewCount 5 and max 7 give rows 3 to 6.
		for (int i = Mathf.Max(0, idPos - 1); i < idPos + table.viewCount && i < max; i++)
		{
			bool exists = false;
			foreach (InfiniteScrollDebugMenuListItem item in items)
			{
				if (item.listNo == i)
				{
					exists = true;
					break;
				}
			}
			if (!exists)
			{
				SetItem(menuItems[i], i);
			}
		}

		base.UpdateList();
	}

	private void SetItem(MenuListItemData _data, int _listNo)
	{
		GameObject row = NGUITools.AddChild(table.gameObject, listItemPrefab);
		row.transform.localPosition = new Vector3(0, _listNo * -cellPitch, 0);

		InfiniteScrollDebugMenuListItem item = row.GetComponent<InfiniteScrollDebugMenuListItem>();
		item.listNo = _listNo;
		item.mParentTrans = table.transform;
		item.manager = gameObject;
		item.list = this;
		item.UpdateTableItem();
		item.SetData(_data);
	}

	/// <summary>
	/// 行が押された
	/// </summary>
	public abstract void OnClickMenu(int _menuId);
}
