/*
 * Early-startup manager that flags SceneManager and shows network errors in its own dialog.
 */
using UnityEngine;

/// <summary>
/// CommonManager ができる前(起動直後のダウンロードや認証)に使う常駐マネージャー
/// </summary>
public class PreCommonManager : SingleObject<PreCommonManager>
{
	public SystemDialog systemDialog;

	void Awake() {
		SingleObject<SceneManager>.instance.isPreCommonPage = true;
	}

	/// <summary>
	/// 通信エラーを出す。OK で閉じてから _retryCallBack を呼ぶ。
	/// </summary>
	public void OpenNetwokError(int _errorCode, System.Action _retryCallBack) {
		string body = SingleObject<ExternalData>.instance.GetLanguageData("system_64");
		if (_errorCode != 0) {
			// Example: code 500 gives the text, a newline, then (500); code 0 shows the text
			// alone.
			body = string.Format("{0}\n({1})", body, _errorCode);
		}
		systemDialog.Open(body, _retryCallBack);
	}
}
