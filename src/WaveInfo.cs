/*
 * Holds one enemy's appearance entry in a wave. The type is stored as an int and read back as the
 * Type enum.
 */
using System;

/// <summary>
/// 敵編成の一体分の出現情報
/// </summary>
[Serializable]
public class WaveInfo
{
	public enum Type
	{
		Normal,		//!< 通常の敵
		Boss,		//!< ボス
	}

	public int id;
	public uint level = 1;
	public int type;
	/// <summary>出てくるターン（0ならマップの始め）</summary>
	public int turn;
	/// <summary>出てくる入口の番号（1～10、0ならどの入口でも）</summary>
	public int enter;
	/// <summary>カードを落とす確率（千分率）</summary>
	public int dropRate;
	public int dropRarity = 1;
	/// <summary>倒したときに移るマップ（０なら無し）</summary>
	public uint changeMapId;
	/// <summary>ボス情報のID（０なら無し）</summary>
	public int bossId;
	/// <summary>倒した位置を次のボスが引き継ぐか</summary>
	public bool poolPosition;
	/// <summary>出現時のエフェクト名</summary>
	public string mountEffect = string.Empty;

	public WaveInfo()
	{
	}

	public Type GetEnemyType()
	{
		// Values other than 0 and 1 still cast without error but match neither Normal nor Boss.
		return (Type)type;
	}

	public WaveInfo Clone()
	{
		// A shallow copy, which copies every field here, since each is a value or a string.
		return (WaveInfo)MemberwiseClone();
	}
}
