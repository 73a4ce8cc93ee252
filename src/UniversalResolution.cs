/*
 * Reports the virtual size as the whole screen measured in virtual units, rounded up. The side
 * with spare room grows beyond the base size.
 */
using UnityEngine;

/// <summary>
/// 画面全体を覆う仮想解像度
/// 実画面の縦横比が仮想画面と違う時は、はみ出す側の辺をその分だけ広げた大きさを返す。
/// </summary>
public class UniversalResolution : VirtualResolution
{
	public override int VirtualWidthInt {
		get { return Mathf.CeilToInt(Screen.width * screenToVirtualScale); }
	}

	public override int VirtualHeightInt {
		get { return Mathf.CeilToInt(Screen.height * screenToVirtualScale); }
	}
}
