/*
 * Keeps the gasha banner row in step with the selection: a banner is scrolled to the centre only
 * when it is not already there.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャ一覧の上に横に並ぶバナーのリスト。選ばれたガチャのバナーを中央に寄せて枠を付ける。
/// </summary>
public class GashaBannerRollListAdviser : RollListAdviser
{
	/// <summary>並んでいるバナー (添字が番号)</summary>
	[System.NonSerialized]
	public List<BannerGashaBase> banners = new List<BannerGashaBase>();

	/// <summary>_index のバナーが中央にあるか</summary>
	public bool isCenterItem(int _index)
	{
		return target == _index;
	}

	/// <summary>
	/// _index のガチャのバナーを中央に寄せ (寄っていなければ)、そのバナーにだけ枠を付ける
	/// </summary>
	public void SelectGashaBanner(int _index)
	{
		if (!initFlag)
		{
			return;
		}
		if (target != _index)
		{
			SetCenterChild(_index);
		}
		// Frames are redrawn even when no scroll was needed, so only the chosen index keeps a
		// frame.
		for (int i = 0; i < banners.Count; i++)
		{
			banners[i].SetGashaBannerFrame(i == _index);
		}
	}

	/// <summary>バナーを全て破棄する</summary>
	public void ResetListItems()
	{
		foreach (Transform child in contents)
		{
			Destroy(child.gameObject);
		}
		// The count and the centre index go back to zero along with the list, so the next fill
		// starts from an empty row.
		banners.Clear();
		max = 0;
		target = 0;
	}
}
