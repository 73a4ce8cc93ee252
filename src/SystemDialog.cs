/*
 * A minimal dialog with a body text and an OK button. Open stores the callback, sets the text and
 * shows the window; OnClickOk hides it and runs the stored callback once.
 */
using UnityEngine;

/// <summary>
/// 共通ダイアログが使えない時に出すシステムダイアログ(本文と OK ボタンだけ)
/// </summary>
public class SystemDialog : MonoBehaviour
{
	public GameObject window;
	public UILabel bodyLabel;

	System.Action okCallback = null;

	public bool isOpen {
		get { return window != null && window.activeSelf; }
	}

	public void Open(string _body, System.Action _okCallback) {
		okCallback = _okCallback;
		if (bodyLabel != null) {
			bodyLabel.text = _body;
		}
		if (window != null) {
			window.SetActive(true);
		}
	}

	/// <summary>OK ボタン。閉じてからコールバックを呼ぶ。</summary>
	public void OnClickOk() {
		if (window != null) {
			window.SetActive(false);
		}
		// The callback is cleared before it runs. If the callback calls Open again, the new
		// callback survives instead of being wiped afterwards.
		System.Action cb = okCallback;
		okCallback = null;
		if (cb != null) {
			cb();
		}
	}
}
