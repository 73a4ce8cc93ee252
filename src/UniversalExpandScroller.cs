/*
 * Scrolls this object's UILabel when its text is wider than the label, and checks this every
 * frame.
 */
using UnityEngine;

/// <summary>
/// 同じオブジェクトの UILabel の文が表示の幅に収まらない時、右から左へ流して繰り返す (ティッカー)。
/// 収まる時は動かさない。
/// </summary>
public class UniversalExpandScroller : MonoBehaviour
{
	/// <summary>流れる速さ (1 秒あたり)</summary>
	public float speed = 80f;

	UILabel label;
	Vector3 basePosition;
	float offset;

	void Awake()
	{
		label = GetComponent<UILabel>();
		basePosition = transform.localPosition;
	}

	void Update()
	{
		float overflow = label.printedSize.x - label.width;
		if (overflow <= 0f)
		{
			offset = 0f;
			transform.localPosition = basePosition;
			return;
		}
		// 表示幅の分だけ右から出てきて、文の端が左に抜けたら最初に戻る
		offset += speed * Time.deltaTime;
		// Example: text 300 wide in a label 200 wide cycles offset from 0 to 500. That moves the
		// label from +200 to -300 relative to its start.
		if (offset > label.printedSize.x + label.width)
		{
			offset = 0f;
		}
		transform.localPosition = basePosition + new Vector3(label.width - offset, 0f, 0f);
	}
}
