using UnityEngine;

/// <summary>
/// Vector2 helpers the battle uses to turn map coordinates (y down) into view coordinates (y up).
/// </summary>
public static class Vector2Extensions
{
	/// <summary>y の符号を反転したベクトルを返す</summary>
	public static Vector2 FlipY(this Vector2 v)
	{
		return new Vector2(v.x, -v.y);
	}
}
