/// <summary>
/// Eight draw kinds A to H, LAST equal to 8; named aliases reuse them.
/// </summary>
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
	LAST,

	// 排出の種類の名前 (値は上の A～H)
	NORMAL = A,
	RARE = B,
	SPECIALER = C,
	GOD = D,
	HERO = E,
	VERYRARE = F,
	SENIOR = G,
	HYPERRARE = H,
}
