/*
 * Builds on the base list's page count, centre index and centre-on-child helper. Update follows
 * whatever page a drag has centred, restarts the timer while this list or the outer list is being
 * dragged, and advances one page when the timer runs out.
 */
using UnityEngine;

/// <summary>
/// ガチャ一覧の1項目の中で、バナーと排出キャラを横に送るリスト。moveTime 秒ごとに次のページへ自動で送り、
/// 最後のページの次は先頭に戻る。ページが1つだけなら矢印とページの印を隠す。
/// </summary>
public class GashaDetailRollListAdviser : RollListAdviser
{
	/// <summary>自動で次のページへ送るまでの秒数</summary>
	public float moveTime = 4f;

	/// <summary>ページの印</summary>
	[System.NonSerialized]
	public GameObject pageSymbol;
	[System.NonSerialized]
	public GameObject leftArrow;
	[System.NonSerialized]
	public GameObject rightArrow;
	/// <summary>項目が載っている縦のガチャ一覧 (ドラッグ中は自動で送らない)</summary>
	[System.NonSerialized]
	public UIScrollView scroller;

	float elapsed;

	/// <summary>
	/// pageSymbol and both arrows are set from code, not the Inspector, so they must be assigned
	/// before this runs.
	/// </summary>
	public override void Initialize(int _setIndex = 0)
	{
		base.Initialize(_setIndex);
		bool isMulti = max > 1;
		pageSymbol.SetActive(isMulti);
		leftArrow.SetActive(isMulti);
		rightArrow.SetActive(isMulti);
		ResetMoveTime();
	}

	/// <summary>自動で送るまでの時間を数え直す</summary>
	public void ResetMoveTime()
	{
		elapsed = 0f;
	}

	void Update()
	{
		// With fewer than two pages nothing moves and the timer is not counted.
		if (!initFlag || max < 2)
		{
			return;
		}
		// ドラッグで中央に来たページを追う
		if (centerOnChild.centeredObject != null && centerOnChild.centeredObject.transform.parent == contents)
		{
			target = centerOnChild.centeredObject.transform.GetSiblingIndex();
		}
		if (scrollViewScript.isDragging || (scroller != null && scroller.isDragging))
		{
			ResetMoveTime();
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= moveTime)
		{
			ResetMoveTime();
			// Wraps with modulo: with 3 pages, target 2 moves to page 0.
			SetCenterChild((target + 1) % max);
		}
	}
}
