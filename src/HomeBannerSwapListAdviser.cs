/*
 * Keeps exactly one event banner active at a time: Update adds frame time and advances once
 * swapInterval is reached, and it holds still while pressed or with fewer than two banners.
 * OnPress and Drag together send a press-drag-release to the next banner. Initialize must run
 * after the banners list is filled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホームのイベントバナーの入れ替えリスト: バナーを1枚ずつ出し、一定時間ごとに次のバナーに入れ替える。
/// バナーを押している間は入れ替えず、押したままドラッグして離すと次のバナーに送る。
/// </summary>
public class HomeBannerSwapListAdviser : MonoBehaviour
{
	/// <summary>次のバナーに入れ替えるまでの秒数</summary>
	public float swapInterval = 5f;

	/// <summary>並べたバナー</summary>
	public List<BannerEventHomeBase> banners = new List<BannerEventHomeBase>();

	/// <summary>出しているバナー</summary>
	[System.NonSerialized] public int target;

	private float swapTime;
	private bool isPress;
	private bool isDrag;

	/// <summary>先頭のバナーを出す (画像が無く消えたバナーは除く)</summary>
	public void Initialize()
	{
		// Unity's overloaded equality makes destroyed banners compare equal to null, so they are
		// dropped here too.
		banners.RemoveAll(banner => banner == null);
		swapTime = 0f;
		Show(0);
	}

	void Update()
	{
		if (isPress || banners.Count < 2)
		{
			return;
		}
		swapTime += Time.deltaTime;
		if (swapTime >= swapInterval)
		{
			Show(target + 1);
		}
	}

	/// <summary>バナーが押された・離された</summary>
	public void OnPress(bool isDown)
	{
		if (isDown)
		{
			isPress = true;
			isDrag = false;
			return;
		}
		isPress = false;
		if (isDrag)
		{
			Show(target + 1);
		}
	}

	/// <summary>押したバナーがドラッグされた</summary>
	public void Drag()
	{
		// Only a drag made while pressed counts, so a drag with no press leaves isDrag false.
		isDrag = isPress;
	}

	/// <summary>_index 番目 (最後の次は最初) のバナーだけを出す</summary>
	private void Show(int _index)
	{
		swapTime = 0f;
		if (banners.Count < 1)
		{
			return;
		}
		// Wraps with modulo: with 3 banners, Show(3) sets target 0 and activates only the first.
		target = _index % banners.Count;
		for (int i = 0; i < banners.Count; i++)
		{
			banners[i].gameObject.SetActive(i == target);
		}
	}
}
