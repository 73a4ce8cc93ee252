/*
 * Base for scrolled lists on an EndlessScroller: it tracks row count and pitch, tells the table
 * its content height, and each frame with at least one row reactivates inactive rows that come
 * into view. Subclasses create and assign rows, then call the base UpdateList. ResetListItems
 * clears rows, row count and the cached top index together.
 */
using UnityEngine;

/// <summary>
/// 無限スクロールリストの基底: 行のプレハブ、行を並べるテーブル (EndlessScroller)、行の高さと間隔、行数を持つ。
/// 行 n はテーブルの中で y = -(cellHeight + cellPadiding) * n に置く。
/// </summary>
public class InfiniteScrollBase : MonoBehaviour
{
	/// <summary>行のプレハブ</summary>
	public GameObject listItemPrefab;
	/// <summary>行を並べるテーブル</summary>
	public EndlessScroller table;
	/// <summary>行の高さ</summary>
	public float cellHeight = 100f;
	/// <summary>行の間隔</summary>
	public float cellPadiding = 0f;
	/// <summary>リストのスクロールバー</summary>
	public GameObject scrollBar;

	/// <summary>行数</summary>
	[System.NonSerialized]
	public int max;

	/// <summary>前回の UpdateList で先頭に見えていた行 (-1 は未計算)</summary>
	protected int beforeIdPos = -1;

	ManagerPageBase mMpb;

	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>このリストを持つページマネージャー</summary>
	public ManagerPageBase mpb
	{
		get
		{
			if (mMpb == null)
			{
				// Looked up once from the parents and cached; the setter can replace it.
				mMpb = GetComponentInParent<ManagerPageBase>();
			}
			return mMpb;
		}
		set { mMpb = value; }
	}

	/// <summary>行の間隔込みの高さ</summary>
	public float cellPitch { get { return cellHeight + cellPadiding; } }

	public virtual void Update()
	{
		if (max < 1)
		{
			return;
		}
		UpdateList();
	}

	/// <summary>
	/// 表示範囲に入った行 (範囲外で自分を隠した行) を表示し直す。継承先は行の作成・割り当ての後に呼ぶ。
	/// </summary>
	public virtual void UpdateList()
	{
		InfiniteScrollItemBase[] items = table.GetComponentsInChildren<InfiniteScrollItemBase>(true);
		foreach (InfiniteScrollItemBase item in items)
		{
			// Rows whose index is outside 0 to max-1, or that have no parent transform set, are
			// skipped.
			if (item.listNo < 0 || item.listNo >= max || item.mParentTrans == null)
			{
				continue;
			}
			if (item.scroller == null)
			{
				// Rows without a scroller get this table before IsInView is asked.
				item.scroller = table;
			}
			if (!item.gameObject.activeSelf && item.IsInView())
			{
				item.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>先頭に見えている行の番号</summary>
	public int GetIdPos()
	{
		// Rounds down and never goes below zero: scrollY 250 at pitch 100 gives row 2, and
		// overscroll above the top gives 0.
		return Mathf.Max(0, Mathf.FloorToInt(table.scrollY / cellPitch));
	}

	/// <summary>
	/// 行を全て破棄する。_isResetPosition なら先頭までスクロールを戻す。
	/// </summary>
	public void ResetListItems(bool _isResetPosition = false)
	{
		foreach (Transform child in table.transform)
		{
			// Destroy takes effect at frame end, so deactivating first hides the row at once.
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		}
		max = 0;
		// -1 makes the next UpdateList reassign rows even if the top row is unchanged.
		beforeIdPos = -1;
		SetItemSizeParameter(0);
		if (_isResetPosition)
		{
			table.ResetPosition();
		}
	}

	/// <summary>スクロールバーの表示・非表示</summary>
	public void SetActiveScrollBar(bool _isActive)
	{
		if (scrollBar != null)
		{
			scrollBar.SetActive(_isActive);
		}
	}

	/// <summary>先頭までスクロールを戻す</summary>
	public void ResetScrollPosition()
	{
		table.ResetPosition();
	}

	/// <summary>
	/// テーブルに行の高さと全行の高さを伝える (スクロールできる範囲が決まる)
	/// </summary>
	public void SetItemSizeParameter(int _count)
	{
		table.cellHeight = cellPitch;
		// 12 rows of height 100 with padding 10 give a content height of 1320.
		table.contentHeight = _count * cellPitch;
	}

	/// <summary>
	/// リストを切り抜くパネルの切り抜き方を切り替える (テーブルを作る前に行う)
	/// </summary>
	protected void SetUniversalClippingPanelMode(UniversalClippingPanel.Mode _mode)
	{
		UniversalClippingPanel clipping = GetComponentInParent<UniversalClippingPanel>();
		if (clipping != null)
		{
			clipping.mode = _mode;
		}
	}
}
