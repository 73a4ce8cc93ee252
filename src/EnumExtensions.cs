using System;

/// <summary>
/// 列挙値と名前の相互変換
/// </summary>
public static class EnumExtensions
{
	/// <summary>
	/// 列挙値をその名前の文字列にする (SceneList.SceneHome → "SceneHome")
	/// </summary>
	public static string ToStringFromEnum(this Enum _value)
	{
		return _value.ToString();
	}

	/// <summary>
	/// 名前の文字列から列挙値に戻す。該当する名前が無ければ既定値 (0 の値)
	/// </summary>
	public static T ToEnumFromString<T>(this string _name) where T : struct
	{
		T result;
		if (!string.IsNullOrEmpty(_name) && Enum.TryParse<T>(_name, out result))
		{
			return result;
		}
		return default(T);
	}

	/// <summary>
	/// シーン名の文字列から SceneList に戻す。該当するシーンが無ければ None
	/// </summary>
	public static SceneList ToEnumFromString(this string _name)
	{
		SceneList result;
		if (!string.IsNullOrEmpty(_name) && Enum.TryParse<SceneList>(_name, out result))
		{
			return result;
		}
		return SceneList.None;
	}
}
