using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヘルプ表示の拡張タグ [(EXTENSION)名前,引数...] で置かれるオブジェクトの基底
/// プレハブは Resources の GetAssetPath() + 名前 にあり、Create に引数を渡されて中身を作る。
/// タグの属性は "キー=値" で書く("=" の無いものはキーと値が同じ)。
/// </summary>
public class CommonDescriptionTagScript : MonoBehaviour
{
	/// <summary>このタグを置いたヘルプのデータ</summary>
	[HideInInspector]
	public DescriptionDisplayData parentDescription;

	/// <summary>タグに書かれた引数</summary>
	protected string[] tagParams = new string[0];

	public static string GetAssetPath()
	{
		return "Prefabs/Description/Tag/";
	}

	/// <summary>
	/// "キー=値" の並びを辞書にする。同じキーは後のものが勝つ。
	/// </summary>
	public static Dictionary<string, string> GetTagProperty( string[] _propertyTexts )
	{
		Dictionary<string, string> property = new Dictionary<string, string>();
		if( _propertyTexts == null ) {
			return property;
		}
		foreach( string text in _propertyTexts ) {
			int index = text.IndexOf( '=' );
			if( index < 0 ) {
				string word = text.Trim();
				if( word.Length > 0 ) {
					property[ word ] = word;
				}
				continue;
			}
			// 値の中の "=" (リンクの引数など)はそのまま残す
			property[ text.Substring( 0, index ).Trim() ] = text.Substring( index + 1 ).Trim();
		}
		return property;
	}

	/// <summary>
	/// タグの引数を受け取る。継承先はこれを元に中身を作る。
	/// </summary>
	public virtual void Create( string[] _params )
	{
		tagParams = ( _params != null ) ? _params : new string[0];
	}

	/// <summary>
	/// ヘルプを閉じた時に呼ばれる。タグのオブジェクトを破棄する。
	/// </summary>
	public virtual void Destroy()
	{
		Object.Destroy( gameObject );
	}

	/// <summary>
	/// 縦並べに使う大きさのウィジェット
	/// </summary>
	public virtual UIWidget GetUIWidget()
	{
		return GetComponent<UIWidget>();
	}
}
