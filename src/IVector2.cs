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
}
