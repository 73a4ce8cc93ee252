/*
 * Small generic helpers for arrays.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 配列の小物
/// </summary>
public static class ArrayExtention
{
	/// <summary>配列に値が含まれているか(null の配列は含まない扱い)</summary>
	public static bool Containts<T>(this T[] _array, T _value)
	{
		// A null array counts as not containing the value, instead of throwing.
		return _array != null && Array.IndexOf(_array, _value) >= 0;
	}

	/// <summary>値の位置 (無ければ -1)</summary>
	public static int IndexOf<T>(this T[] _array, T _value)
	{
		// Array.IndexOf throws ArgumentNullException on a null array, unlike Containts.
		return Array.IndexOf(_array, _value);
	}

	/// <summary>配列をリストにする</summary>
	public static List<T> ToList<T>(T[] _array)
	{
		// This is not an extension method, so it is called as ArrayExtention.ToList(array), and
		// the returned list is a copy.
		return new List<T>(_array);
	}
}
