using UnityEngine;

/// <summary>
/// 端末のクリップボードに文字列を書き込む
/// </summary>
public static class ClipboardHelper
{
	/// <summary>
	/// _text をクリップボードに写す (書き込めない端末では例外になるので呼び出し側で受ける)
	/// </summary>
	public static void SetClipBoard(string _text)
	{
		GUIUtility.systemCopyBuffer = _text;
	}
}
