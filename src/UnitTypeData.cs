/*
 * Describes one unit type read from an asset: its id, display name and sprite name.
 */
using System;

/// <summary>
/// ユニットの種類(アセットから読む)
/// </summary>
[Serializable]
public class UnitTypeData
{
	public uint id;
	public string typeName = string.Empty;
	public string typeSpriteName = string.Empty;
	public bool isRevcover;			// 復帰時にフィルターを有効に戻す
}
