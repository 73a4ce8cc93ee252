/// <summary>
/// ユニット表示の状態。スプライト側でビットマスクとして重ねて持つ。
/// </summary>
[System.Flags]
public enum StateColor
{
	/// <summary>
	/// Each value is its own bit, so states combine; for example, Target|Blind is 17.
	/// </summary>
	None		= 0,
	Target		= 1 << 0,	//!< 対象
	Select		= 1 << 1,	//!< 選択中
	Translucent	= 1 << 2,	//!< 半透明
	PauseLock	= 1 << 3,	//!< ポーズ中の操作不可
	Blind		= 1 << 4,	//!< 暗転
	Shadow		= 1 << 5,	//!< 影（移動先の表示）
}
