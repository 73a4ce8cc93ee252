using UnityEngine;

/// <summary>
/// 汎用グローバル変数
/// </summary>
public static class NTDefine
{
	/// <summary>
	/// -1 signals failure, so check for it before using the value as an index.
	/// </summary>
	public const int	InvalidScrollItemListNo		= -1;		//!< 開いているページの番号が取得出来なかった時
	public const int	NotOpenArenaID				= -1;		//!< ランクに該当する報酬データが無い場合のArenaID

	// ■ユニット情報
	public const uint InvalidUnitId			= 0;		//!< 無効なユニットの形態id
	/// <summary>
	/// Zero is reserved to mean an invalid unit level or count.
	/// </summary>
	public const uint InvalidUnitLv			= 0;		//!< 無効なユニットレベル
	public const int InvalidUnitNum			= 0;		//!< 無効なユニットの数

	// 報酬ユニット用
	public const int MaxRewardUnits			= 4;		//!< 報酬ユニット用配列の最大数

	// アリーナレスポンス更新間隔（秒）
	public const int ArenaResponseUpdateInterval = 60 * 10;
}
