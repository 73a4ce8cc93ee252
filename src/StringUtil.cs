/*
 * Counts the display width of text, with ASCII characters as 1 and all others as 2, and wraps
 * JsonFx for JSON serialization.
 */
using UnityEngine;
using System.Text;

public class StringUtil
{
    private static Encoding utf8Enc = Encoding.GetEncoding( "utf-8" );

    // 全角半角考慮した文字数
    public static int GetStringMultiByte2( string _text )
    {
        int cnt = 0;
        char[] c = _text.ToCharArray();

        for ( int i = 0; i < c.Length; i++ )
        {
            // Each UTF-16 char is measured on its own: "aあ" counts 1 + 2 = 3.
            cnt += isASCIICode( c[i].ToString() ) ? 1 : 2;
        }

        return cnt;
    }

    // 半角か
    public static bool isASCIICode( string _text )
    {
        // UTF-8 uses one byte per char only for ASCII, so equal counts mean every char is ASCII.
        int byteCount = utf8Enc.GetByteCount( _text );
        return byteCount == _text.Length;
    }

    public static string Serialize( object _value , bool _isEnabled = true )
    {
        string json = JsonFx.Json.JsonWriter.Serialize( _value );
        return json;
    }

    public static T Deserialize<T>( string _json , bool _isEnabled = true )
    {
        T obj = JsonFx.Json.JsonReader.Deserialize<T>( _json );

        return obj;
    }
}
