/*
 * Gathers string helpers: full-width conversion of numbers, user id dotting, fixed-width splitting
 * and character counting, and JSON conversion through LitJson and Unity's JsonUtility. The JSON
 * readers log a wrapped exception carrying the source text and return a default value instead of
 * throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public static class StringExtensions
{
    /// <summary>
    /// 数字と記号（. - +）を半角から全角に変換する
    /// </summary>
    public static string ToBigNumber( this string s )
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder( s );

        for ( int i = 0; i < sb.Length; i++ )
        {
            if ( sb[i] >= '0' && sb[i] <= '9' )
            {
                // Indexes the full-width digit string by the digit's offset from '0'; "-1.5"
                // becomes "－１．５", and any other character is left as it is.
                sb[i] = "０１２３４５６７８９"[sb[i] - '0'];
            }
            else if ( sb[i] == '.' )
            {
                sb[i] = '．';
            }
            else if ( sb[i] == '-' )
            {
                sb[i] = '－';
            }
            else if ( sb[i] == '+' )
            {
                sb[i] = '＋';
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// ユーザー id を管理しやすいように文字列の要所に full stop を付加
    /// </summary>
    public static string AddUserIdPeriod( this string s )
    {
        // Needs at least nine characters, or Substring throws ArgumentOutOfRangeException.
        // "123456789" becomes "123.456.789", and characters after the ninth are dropped.
        return s.Substring( 0 , 3 ) + "." + s.Substring( 3 , 3 ) + "." + s.Substring( 6 , 3 );
    }

    public static string DeleteUserIdPeriod( this string s )
    {
        // Removes every period, not only those that AddUserIdPeriod inserted.
        return s.Replace( ".", string.Empty );
    }

    public static string ToMultiline( this string s, int lineLength )
    {
        var result = string.Empty;
        // Every chunk, the last one included, ends in a newline: "abcde" with length 2 gives
        // "ab\ncd\ne\n", and null or empty gives an empty string.
        while ( !string.IsNullOrEmpty( s ) )
        {
            var count = Mathf.Min( s.Length, lineLength );
            result += s.Substring( 0, count ) + "\n";
            s = s.Remove( 0, count );
        }

        return result;
    }

    /// <summary>
    /// jsonをLitJsonでオブジェクトにデシリアライズ
    /// </summary>
    public static T JsonToObject<T>( this string json )
    {
        try
        {
            return LitJson.JsonMapper.ToObject<T>( json );
        }
        catch ( System.Exception exception )
        {
            System.Exception wrapException = new System.Exception( "JsonMapper.ToObject<" + typeof( T ).FullName + "> failed to parse string.\nsource = '" + json + "'" , exception );
            UnityEngine.Debug.LogException( wrapException );
        }

        // Reached only after a failure, so callers get null for reference types and zeros for
        // value types.
        return default( T );
    }

	/// <summary>
    /// jsonをJsonUtilityでオブジェクトにデシリアライズ
    /// </summary>
    public static T JsonUtilityToObject<T>( this string json )
    {
        try
        {
            return UnityEngine.JsonUtility.FromJson<T>( json );
        }
        catch ( System.Exception exception )
        {
            System.Exception wrapException = new System.Exception( "JsonUtility.FromJson<" + typeof( T ).FullName + "> failed to parse string.\nsource = '" + json + "'" , exception );
            UnityEngine.Debug.LogException( wrapException );
        }

        return default( T );
    }	

    /// <summary>
    /// リストjsonをJsonUtilityでオブジェクトにデシリアライズ
    /// </summary>
    public static List<T> ListJsonUtilityToObject<T>( this string json )
    {
        try
        {
			// JsonUtility cannot read a top-level array, so the array is wrapped as the "list"
			// field of ListJsonWrapper.
			string text = "{ \"list\": " + json + "}";
            ListJsonWrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<ListJsonWrapper<T>>( text );
            return wrapper.list;
        }
        catch ( System.Exception exception )
        {
            System.Exception wrapException = new System.Exception( "JsonUtility.FromJson<" + typeof( T ).FullName + "> failed to parse string.\nsource = '" + json + "'" , exception );
            UnityEngine.Debug.LogException( wrapException );
        }

        // A failure gives an empty list rather than null.
        return new List<T>();
    }

	    /// <summary>
    /// オブジェクトをLitJsonでjsonにシリアライズ
    /// </summary>
    public static string ToJson(object _value)
    {
        try
        {
            return LitJson.JsonMapper.ToJson(_value);
        }
        catch (System.Exception)
        {
        }
        // Any exception from LitJson is swallowed and gives null, and nothing is logged.
        return null;
    }
	
	public static int NumberOf(this string s, char c)
	{
		int count = 0;
		int length = s.Length;
		for (int i = 0; i < length; ++i) {
			if (s[i] == c) {
				++count;
			}
		}
		return count;
	}
	
	// 指定した長さで切って分割して返す
	public static string[] Separate(this string self, int count)
	{
		var strList = new List<string>();
		// "abcdefg" with count 3 gives three chunks, "abc", "def" and "g"; an empty string gives
		// an empty array.
		var num = UnityEngine.Mathf.CeilToInt((float)self.Length / (float)count);
		for (var i = 0; i < num; ++i)
		{
			var p = count * i;
			if (self.Length <= p)
				break;

			if (self.Length < p + count)
				strList.Add(self.Substring(p));
			else
				strList.Add(self.Substring(p, count));
		}

		return strList.ToArray();
	}

    #region json class

    [System.Serializable]
    private class ListJsonWrapper<T>
    {
        /// <summary>
        /// The field name must match the "list" key built in ListJsonUtilityToObject.
        /// </summary>
        public List<T> list;
    }

    #endregion
}
