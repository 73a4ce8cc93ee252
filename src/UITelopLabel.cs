/*
 * Scrolls a label leftward at a constant speed, starting just outside the right edge of the panel
 * and stopping just past its left edge, then calls the end callback once. Setup places the label
 * and starts playback. SetEndCallback can come before or after Setup, because the callback is only
 * read when the scroll ends.
 */
using System;
using UnityEngine;

/// <summary>
/// 流れる文字 (テロップ): 文字を切り抜きパネルの右端の外から左端の外まで一定の速さで流し、流れ切ったら終了コールバックを呼ぶ。
/// enabled を切ると止まる。
/// </summary>
public class UITelopLabel : MonoBehaviour
{
	/// <summary>流す文字</summary>
	public UILabel label;
	/// <summary>切り抜きパネル (この幅の外から外へ流す)</summary>
	public UIPanel panel;
	/// <summary>流れる速さ (1 秒あたり)</summary>
	public float speed = 120f;

	private Action endCallback;
	private float endX;
	private bool isPlaying;

	/// <summary>
	/// 文字を差し替えて右端の外から流し直す
	/// </summary>
	public void Setup(string _text)
	{
		label.text = _text;
		// Start and end are both half the panel width plus half the printed text width from the
		// centre, so the text is fully hidden at both ends. For example, a panel of 600 and text
		// of 200 give a start of 400 and an end of -400, which is 800 units, about 6.7 seconds at
		// speed 120.
		float halfWidth = panel.width / 2f + label.printedSize.x / 2f;
		endX = -halfWidth;
		label.transform.localPosition = label.transform.localPosition.SetX(halfWidth);
		isPlaying = true;
	}

	/// <summary>
	/// 流れ切った時に呼ぶ処理を設定する
	/// </summary>
	public void SetEndCallback(Action _callback)
	{
		endCallback = _callback;
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		Vector3 pos = label.transform.localPosition;
		pos.x -= speed * Time.deltaTime;
		label.transform.localPosition = pos;
		// isPlaying is cleared before the callback runs, so the callback fires only once per Setup
		// even though Update keeps running.
		if (pos.x <= endX)
		{
			isPlaying = false;
			if (endCallback != null)
			{
				endCallback();
			}
		}
	}
}
