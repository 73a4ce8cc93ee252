using UnityEngine;

/// <summary>
/// Vector3 の小物: 1 成分だけ差し替えた値を返す
/// </summary>
public static class Vector3Extensions
{
	/// <summary>x を差し替えたベクトルを返す</summary>
	public static Vector3 SetX(this Vector3 v, float x)
	{
		return new Vector3(x, v.y, v.z);
	}

	/// <summary>y を差し替えたベクトルを返す</summary>
	public static Vector3 SetY(this Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}

	/// <summary>y の符号を反転したベクトルを返す</summary>
	public static Vector3 FlipY(this Vector3 v)
	{
		return new Vector3(v.x, -v.y, v.z);
	}
}
