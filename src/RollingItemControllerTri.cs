/*
 * Shows at most three list items side by side around a display index and hides the rest. OnEmulate
 * lays them out, and ReloadItemList forces a fresh layout from the first item.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 項目を3つ (前・選択中・次) だけ横に並べて見せる。選択中の項目が中央、その前後が左右に来る。
/// </summary>
public class RollingItemControllerTri : MonoBehaviour
{
	/// <summary>並べる項目 (この順がページの順)</summary>
	public List<GameObject> itemList = new List<GameObject>();

	/// <summary>項目の間隔</summary>
	public float itemSpace = 200f;

	/// <summary>
	/// The value -1 matches no index, so the next OnEmulate always lays the items out.
	/// </summary>
	int currentIndex = -1;

	/// <summary>
	/// 項目が入れ替わった: 先頭を選択中として並べ直す
	/// </summary>
	public void ReloadItemList()
	{
		// Without this reset, OnEmulate(0, 0) would return early whenever index 0 was already
		// shown.
		currentIndex = -1;
		OnEmulate(0, 0);
	}

	/// <summary>
	/// 選択中の項目 (_index) を中央に、前後を左右に置き、それ以外を隠す
	/// </summary>
	public void OnEmulate(int _index, int _dispIndex)
	{
		if (_dispIndex == currentIndex)
		{
			return;
		}
		currentIndex = _dispIndex;
		for (int i = 0; i < itemList.Count; i++)
		{
			int offset = i - _dispIndex;
			bool isShow = offset >= -1 && offset <= 1;
			itemList[i].SetActive(isShow);
			if (isShow)
			{
				// With itemSpace 200, offsets -1, 0 and 1 place items at x -200, 0 and 200.
				itemList[i].transform.localPosition = new Vector3(offset * itemSpace, 0f, 0f);
			}
		}
	}
}
