/*
 * Holds build-wide settings: the region ROM ids and the one this build uses, the virtual UI screen
 * size, and a source of fresh unique hex strings.
 */
using System;

/// <summary>
/// 端末・ビルドに関わるシステム設定
/// </summary>
public static class SystemConfig
{
	// ROM(配信地域)の ID
	public const int ROM_ID_JAPAN = 1;
	public const int ROM_ID_NORTHAMERICA = 2;
	public const int ROM_ID_EUROPE = 3;
	public const int ROM_ID_OPEN_BETA = 4;

	/// <summary>このビルドの ROM ID</summary>
	public static int romId = ROM_ID_JAPAN;

	// UI を組んだ仮想画面の大きさ
	public const float virtualScreenWidth = 960f;
	public const float virtualScreenHeight = 640f;

	public static int getRomId
	{
		get { return romId; }
	}

	public static bool isJapanRom
	{
		get { return romId == ROM_ID_JAPAN; }
	}

	/// <summary>
	/// 呼ぶたびに新しい一意のハッシュ文字列を返す(対戦の識別などに使う)
	/// </summary>
	public static string getUniqueHashData
	{
		// Format "N" gives 32 hex digits with no hyphens. A new Guid is made on every read, so two
		// reads never return the same string.
		get { return Guid.NewGuid().ToString("N"); }
	}
}
