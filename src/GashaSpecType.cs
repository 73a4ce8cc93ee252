public enum GashaSpecType
{
	A = 0,
	B,
	C,
	D,
	E,
	F,
	G,
	H,
	/// <summary>
	/// LAST comes after the real types, so its value is their count, eight. Keep it last.
	/// </summary>
	LAST
}
