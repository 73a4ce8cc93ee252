using UnityEngine;

/// <summary>
/// 左右のフリックでページ (index) を切り替えるメニュー。
/// フリックした方向に1ページずつ進み、端では止まる。当たり判定のあるオブジェクトに付ける (NGUI の OnPress / OnDrag を受ける)。
/// </summary>
public class FlickMenuBase : MonoBehaviour
{
	/// <summary>ページ送りになるドラッグの距離</summary>
	public float flickThreshold = 50f;

	/// <summary>選択中のページ</summary>
	public int index;
	/// <summary>表示中のページ (切り替えの演出は index を追う)</summary>
	public int dispIndex;

	/// <summary>ページ数</summary>
	public int count { get; private set; }

	float dragX;

	/// <summary>
	/// ページ数を変える (選択中のページはその範囲に収める)
	/// </summary>
	public void Renew(int _count)
	{
		count = _count;
		index = Mathf.Clamp(index, 0, Mathf.Max(0, count - 1));
		dispIndex = index;
	}

	void OnPress(bool _isDown)
	{
		if (_isDown)
		{
			dragX = 0f;
			return;
		}
		// 左へのフリックで次のページ、右へのフリックで前のページ
		if (dragX <= -flickThreshold)
		{
			Flick(+1);
		}
		else if (dragX >= flickThreshold)
		{
			Flick(-1);
		}
		dragX = 0f;
	}

	void OnDrag(Vector2 _delta)
	{
		dragX += _delta.x;
	}

	/// <summary>_dir ページ進める</summary>
	public void Flick(int _dir)
	{
		if (count < 1)
		{
			return;
		}
		index = Mathf.Clamp(index + _dir, 0, count - 1);
		dispIndex = index;
	}
}
