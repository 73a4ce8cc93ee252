/*
 * Scrolls a list by moving its own transform vertically, measured from the y captured on first
 * use. Scroll clamps that offset between 0 and scrollMax, and OnDrag feeds drag deltas into it
 * only while SetMoving allows.
 */
using UnityEngine;

/// <summary>
/// 縦に並ぶリストの行の親 (テーブル) に付けるスクロール。ドラッグで自分の位置を上下に動かし、
/// 行はこの位置と自分の位置から表示範囲 (上に2行、下に viewCount 行) の内か外かを判断する。
/// </summary>
public class EndlessScroller : MonoBehaviour
{
	/// <summary>1行の高さ (余白込み)</summary>
	public float cellHeight = 100f;
	/// <summary>一度に見える行数</summary>
	public int viewCount = 5;
	/// <summary>全行の高さ</summary>
	public float contentHeight;

	Transform mTrans;
	bool isMoving = true;
	float startY;
	bool isInit;

	void Awake()
	{
		Init();
	}

	void Init()
	{
		// Init can run many times, so scrollY, Scroll and ResetPosition work even before Awake,
		// and startY is captured only once.
		if (isInit)
		{
			return;
		}
		isInit = true;
		mTrans = transform;
		startY = mTrans.localPosition.y;
	}

	/// <summary>先頭からのスクロール量 (下の行を見るほど大きい)</summary>
	public float scrollY
	{
		get
		{
			Init();
			return mTrans.localPosition.y - startY;
		}
	}

	/// <summary>スクロールできる最大量</summary>
	public float scrollMax { get { return Mathf.Max(0f, contentHeight - cellHeight * viewCount); } }

	/// <summary>_delta だけスクロールする (先頭と末尾で止まる)</summary>
	public void Scroll(float _delta)
	{
		Init();
		Vector3 pos = mTrans.localPosition;
		// The offset is clamped, so contentHeight 1200, cellHeight 100 and viewCount 5 keep it
		// within 0 to 700; content shorter than the view clamps every scroll to 0.
		pos.y = startY + Mathf.Clamp(pos.y - startY + _delta, 0f, scrollMax);
		mTrans.localPosition = pos;
	}

	/// <summary>先頭に戻す</summary>
	public void ResetPosition()
	{
		Init();
		Vector3 pos = mTrans.localPosition;
		pos.y = startY;
		mTrans.localPosition = pos;
	}

	/// <summary>ドラッグでスクロールできるか (チュートリアル中などは止める)</summary>
	public void SetMoving(bool _isMoving)
	{
		isMoving = _isMoving;
	}

	/// <summary>NGUI のドラッグ: 上へのドラッグで下の行が見える</summary>
	void OnDrag(Vector2 _delta)
	{
		if (isMoving)
		{
			Scroll(_delta.y);
		}
	}
}
