using UnityEngine;

/// <summary>
/// 緩急の付け方 (t: 経過時間, b: 始めの値, c: 変化量, d: 全体の時間)
/// </summary>
public static class Easing
{
	public enum Equations
	{
		Linear,
		CircEaseIn,
		CircEaseOut,
	}

	/// <summary>経過時間 t での値</summary>
	public static float Get(Equations _equations, float t, float b, float c, float d)
	{
		t = Mathf.Clamp(t, 0f, d) / d;
		switch (_equations)
		{
			case Equations.CircEaseIn:
				return -c * (Mathf.Sqrt(1f - t * t) - 1f) + b;
			case Equations.CircEaseOut:
				t -= 1f;
				return c * Mathf.Sqrt(1f - t * t) + b;
		}
		return c * t + b;
	}
}
