/*
 * Turns up to four background decorations on or off per screen, by their position in the inspector
 * array.
 */
using UnityEngine;

/// <summary>
/// 背景の上に重ねる飾り (4つ、インスペクターの並び順) の表示を画面ごとに切り替える
/// </summary>
public class CommonBgObject : MonoBehaviour
{
	/// <summary>背景の飾り。SetBgObjectSetting の引数の順</summary>
	public GameObject[] bgObjects = new GameObject[4];

	/// <summary>
	/// 飾りを1つずつ出す・隠す
	/// </summary>
	public void SetBgObjectSetting(bool _first, bool _second, bool _third, bool _fourth)
	{
		bool[] actives = { _first, _second, _third, _fourth };
		// The loop stops at the shorter of the array and the four flags, and null slots are
		// skipped.
		for (int i = 0; i < bgObjects.Length && i < actives.Length; i++)
		{
			if (bgObjects[i] != null)
			{
				bgObjects[i].SetActive(actives[i]);
			}
		}
	}

	/// <summary>
	/// 飾りを全て隠す
	/// </summary>
	public void DisableBgObjectSetting()
	{
		SetBgObjectSetting(false, false, false, false);
	}
}
