using UnityEngine;

/// <summary>
/// ガチャ一覧 (縦に並ぶ GashaListItem) を送るリスト。中央に来た項目を target に持ち、
/// 端の項目では上下の矢印を押せない色にする。
/// </summary>
public class GashaRollListAdviser : RollListAdviser
{
	/// <summary>項目の並びを繰り返す</summary>
	public UIWrapContent wrapContent;

	/// <summary>上の矢印 (先頭では無効)</summary>
	[System.NonSerialized]
	public UISprite TopArrowButton;
	/// <summary>下の矢印 (末尾では無効)</summary>
	[System.NonSerialized]
	public UISprite BottomArrowButton;

	void Update()
	{
		if (!initFlag)
		{
			return;
		}
		// ドラッグで中央に来た項目を追う
		if (centerOnChild.centeredObject != null && centerOnChild.centeredObject.transform.parent == contents)
		{
			target = centerOnChild.centeredObject.transform.GetSiblingIndex();
		}
		if (TopArrowButton != null)
		{
			TopArrowButton.enabled = target > 0;
		}
		if (BottomArrowButton != null)
		{
			BottomArrowButton.enabled = target < max - 1;
		}
	}

	/// <summary>
	/// 項目数に合わせて並びの範囲を決める (項目は下へ itemSize ずつ並ぶ)
	/// </summary>
	public void SetWrapCount()
	{
		wrapContent.itemSize = (int)itemSize;
		wrapContent.minIndex = -(max - 1);
		wrapContent.maxIndex = 0;
		wrapContent.enabled = max > 1;
	}
}
