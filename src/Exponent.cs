using System;
using UnityEngine;

/// <summary>
/// ランク範囲の中で伸びる値。範囲の 1 段目で baseValue、そこから rate * (段 - 1)^exponent だけ増える。
/// </summary>
[Serializable]
public class Exponent
{
	public int baseValue;
	public float rate;
	public float exponent = 1.0f;

	/// <summary>範囲の step 段目（1 から）の値</summary>
	public int GetValue(uint step)
	{
		float n = step > 0 ? step - 1 : 0;
		return baseValue + Mathf.FloorToInt(rate * Mathf.Pow(n, exponent));
	}

	public Exponent Clone()
	{
		return (Exponent)MemberwiseClone();
	}
}
