/*
 * Keeps a link string set through SetUrlText; a click plays the select sound and passes it to
 * UrlWorkFromString, which trims it and either opens an http or https address in the browser or
 * hands the text to UIManager as a scene string.
 */
using UnityEngine;

/// <summary>
/// ヘルプ表示の中のリンク
/// ラベル・画像・ボタンに付き、押されると設定されたリンクを実行する。
/// リンクは http(s) で始まればブラウザで開き、それ以外は遷移先のシーン文字列として扱う。
/// </summary>
public class DescriptionClickURL : MonoBehaviour
{
	private string urlText = string.Empty;

	public void SetUrlText( string _urlText )
	{
		urlText = _urlText;
	}

	void OnClick()
	{
		if( string.IsNullOrEmpty( urlText ) ) {
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		UrlWorkFromString( urlText );
	}

	/// <summary>
	/// リンク文字列を実行する
	/// </summary>
	public static void UrlWorkFromString( string _urlText )
	{
		if( string.IsNullOrEmpty( _urlText ) ) {
			return;
		}
		string link = _urlText.Trim();
		if( link.StartsWith( "http://" ) || link.StartsWith( "https://" ) ) {
			Application.OpenURL( link );
			return;
		}
		SingleObject<UIManager>.instance.LoadSceneFromString( link );
	}
}
