/*
 * One debug menu row: SetData keeps the item and shows its text as given, and a click passes its
 * menuId to the owning list.
 */
using UnityEngine;

/// <summary>
/// デバッグAPI画面のメニューリストの一行
/// </summary>
public class InfiniteScrollDebugMenuListItem : InfiniteScrollItemBase
{
	public UILabel label;

	[HideInInspector]
	public InfiniteScrollDebugMenuList list;

	[HideInInspector]
	public MenuListItemData data;

	public void SetData(MenuListItemData _data)
	{
		data = _data;
		// デバッグ用の項目は言語IDではなく表示する文字そのもの
		label.text = _data.langId;
	}

	void OnClick()
	{
		if (list != null && data != null)
		{
			list.OnClickMenu(data.menuId);
		}
	}
}
