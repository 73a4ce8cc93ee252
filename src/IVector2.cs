/// <summary>
/// 整数の2次元座標（マップのグリッド位置）
/// </summary>
[System.Serializable]
public struct IVector2
{
	public int x;
	public int y;

	public IVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>成分ごとの積</summary>
	public static IVector2 operator *(IVector2 a, IVector2 b)
	{
		// Multiplies component by component: (2,3) * (4,5) gives (8,15).
		return new IVector2(a.x * b.x, a.y * b.y);
	}

	/// <summary>
	/// Must be written as a cast; each int becomes the matching float component.
	/// </summary>
	public static explicit operator UnityEngine.Vector2(IVector2 v)
	{
		return new UnityEngine.Vector2(v.x, v.y);
	}
}
