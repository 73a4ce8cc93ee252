/*
 * Fills one page of the stamp menu: it takes the slice of the shared list for its page index,
 * reuses or creates one button per stamp under the grid, and lets the grid lay them out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiStampListItem : MonoBehaviour
{
	public GameObject multiStampItemButtonPrefab;

	public UIGrid grid;

	private List<MultiStampItemButton> multiStampItemButtons = new List<MultiStampItemButton>();

	public void Initialize(int _MaxItemCount, int _listItemNo, List<MultiStampData> _dataList, Action _intervalCallback)
	{
		// num counts slots in the page, num2 is the first list index and num3 the exclusive end,
		// clamped to the list count; with max 8, page 2 and 17 stamps only index 16 is covered.
		int num = 0;
		int num2 = _listItemNo * _MaxItemCount;
		int num3 = (_MaxItemCount + _listItemNo * _MaxItemCount >= _dataList.Count) ? _dataList.Count : (_MaxItemCount + _listItemNo * _MaxItemCount);
		for (int i = num2; i < num3; i++)
		{
			MultiStampItemButton multiStampItemButton = null;
			// Buttons are reused by slot; buttons beyond this page's count from earlier calls are
			// left as they were.
			if (this.multiStampItemButtons.Count < num + 1)
			{
				multiStampItemButton = ResourceManager.CreateObject<MultiStampItemButton>(this.multiStampItemButtonPrefab, this.grid.transform);
				this.multiStampItemButtons.Add(multiStampItemButton);
			}
			else
			{
				multiStampItemButton = this.multiStampItemButtons[num];
			}
			multiStampItemButton.SetState(_dataList[i], _intervalCallback);
			num++;
		}
		// Reposition runs after every button's state is set.
		this.grid.Reposition();
	}

	/// <summary>
	/// Applies to every button held, including any left from an earlier, larger page.
	/// </summary>
	public void SetActive(bool _active)
	{
		if (this.multiStampItemButtons != null)
		{
			for (int i = 0; i < this.multiStampItemButtons.Count; i++)
			{
				this.multiStampItemButtons[i].SetActive(_active);
			}
		}
	}

	public void SetActiveCollider(bool _active)
	{
		if (this.multiStampItemButtons != null)
		{
			for (int i = 0; i < this.multiStampItemButtons.Count; i++)
			{
				this.multiStampItemButtons[i].SetActiveCollider(_active);
			}
		}
	}
}
