/*
 * Opens, tracks and closes web view pages through the shared WebViewManager and ties them to this
 * page manager's transit modes. Opening sets isLoading, switches to a Webview_* mode and shows the
 * view. SetWebviewType is called when a page has loaded; it clears isLoading and classifies
 * redrawURL. CloseWebview tears everything down and runs the one stored close callback. Before a
 * scene change, OnRedrawWebview hides the view and moves to the matching *_Redraw mode. Links from
 * the page reach this class through the two delegates set in Start.
 */
using UnityEngine;

/// <summary>
/// ウェブビューで開く画面 (お知らせ詳細、ガチャ詳細) の管理。
/// 開いている画面は遷移モード (Webview_*) で表し、ページはゲームのサーバーの /webview/ 以下にある。
/// </summary>
public class WebviewPageManager : ManagerPageBase
{
	/// <summary>
	/// 表示中のウェブビューの情報
	/// </summary>
	public class WebviewCommonData
	{
		/// <summary>最後に読み込み終わった URL (シーン遷移の後に開き直す時に使う)</summary>
		public string redrawURL = string.Empty;
		/// <summary>表示中のページの種類</summary>
		public WebviewType webviewType = WebviewType.None;
	}

	/// <summary>ウェブビューの大きさ</summary>
	public const int WEBVIEW_WIDTH = 680;
	public const int WEBVIEW_HEIGHT = 650;

	public WebviewCommonData wcd = new WebviewCommonData();

	/// <summary>ページの読み込み中か (読み込み中は戻るボタンを受け付けない)</summary>
	public bool isLoading { get; private set; }

	WebViewManager wvm { get { return SingleObject<WebViewManager>.instance; } }

	/// <summary>閉じた時に呼ぶ (ホームのお知らせのポップアップなら次のポップアップを出す)</summary>
	System.Action closeCallback;

	/// <summary>ページの閉じるリンクとシーン遷移のリンクをこの画面で受ける</summary>
	void Start()
	{
		wvm.closeWebview = CloseWebview;
		wvm.webviewSceneToClientScene = WebviewSceneToClientScene;
	}

	/// <summary>ウェブビューの画面を開いているか</summary>
	public bool isOpenTransitWebview
	{
		// Depends on the web view modes being declared together in the enum, from Webview_Webview
		// through Webview_NewsWebview_Redraw. A mode declared outside that range does not count as
		// open.
		get { return transitMode >= TransitMode.Webview_Webview && transitMode <= TransitMode.Webview_NewsWebview_Redraw; }
	}

	/// <summary>戻るボタンで遷移してよいか (ウェブビューの読み込み中は不可)</summary>
	public bool isTransitBackButtonWebview
	{
		// True whenever no web view is open; with one open, true only after its page has loaded.
		get { return !isOpenTransitWebview || !isLoading; }
	}

	/// <summary>ウェブビューのページの URL</summary>
	public static string GetPageURL(string _page, string _query)
	{
		// A trailing slash on the server address is trimmed. Page news.html with query id=5 then
		// gives the server address followed by /webview/news.html?id=5.
		return HttpConnect.serverUrl.TrimEnd('/') + "/webview/" + _page + "?" + _query;
	}

	/// <summary>お知らせを開き、見た回数を数える</summary>
	public void OpenNewsDetailWebview(long _newsId, System.Action _closeCallback = null)
	{
		// The view is counted before opening, so it is recorded even if the page never loads.
		ed.userInfo.SetPlayNewsNo((int)_newsId);
		OpenWebview(GetPageURL("news.html", "id=" + _newsId), TransitMode.Webview_NewsWebview, _closeCallback);
	}

	public void OpenFriendGashaDetailWebview(long _gashaId)
	{
		OpenWebview(GetPageURL("gasha.html", "type=friend&id=" + _gashaId), TransitMode.Webview_GashaWebview);
	}

	public void OpenRareGashaDetailWebview(long _gashaId)
	{
		OpenWebview(GetPageURL("gasha.html", "type=rare&id=" + _gashaId), TransitMode.Webview_GashaWebview);
	}

	public void OpenTicketGashaDetailWebview(long _gashaId)
	{
		OpenWebview(GetPageURL("gasha.html", "type=ticket&id=" + _gashaId), TransitMode.Webview_GashaWebview);
	}

	void OpenWebview(string _url, TransitMode _mode, System.Action _closeCallback = null)
	{
		// Any earlier close callback is replaced, not run. The back history and previous URL are
		// cleared so the back button cannot return to an older page.
		closeCallback = _closeCallback;
		wvm.ClearBackWebPages();
		wvm.previousURL = string.Empty;
		isLoading = true;
		// The transit happens before the view opens, so isOpenTransitWebview is already true while
		// the first page loads.
		TransitPage(_mode);
		wvm.OpenWebView(_url, WEBVIEW_WIDTH, WEBVIEW_HEIGHT, 0, WebViewManager.getWebviewPositionY, wvm.w, wvm.h);
	}

	/// <summary>
	/// ページを読み込み終わった: 読み込んだ URL (redrawURL) からページの種類を決める
	/// </summary>
	public void SetWebviewType()
	{
		isLoading = false;
		// A null redrawURL counts as empty and gives None. The order of the checks matters: every
		// page path contains /webview/, so Info is only the fallback.
		string url = wcd.redrawURL ?? string.Empty;
		if (url.Contains("/webview/news"))
		{
			wcd.webviewType = WebviewType.News;
		}
		else if (url.Contains("/webview/gasha"))
		{
			wcd.webviewType = WebviewType.GashaDetail;
		}
		else if (url.Contains("/webview/achievement"))
		{
			wcd.webviewType = WebviewType.Achievement;
		}
		else if (url.Contains("/webview/"))
		{
			wcd.webviewType = WebviewType.Info;
		}
		else
		{
			wcd.webviewType = WebviewType.None;
		}
	}

	public void ResetWebviewType()
	{
		wcd.redrawURL = string.Empty;
		wcd.webviewType = WebviewType.None;
	}

	/// <summary>
	/// ウェブビューを閉じる
	/// </summary>
	public void CloseWebview()
	{
		// The callback is taken and cleared first, so it runs once, after the transit back, even
		// if it opens another web view.
		System.Action callback = closeCallback;
		closeCallback = null;
		isLoading = false;
		wvm.Close();
		wvm.ClearBackWebPages();
		ResetWebviewType();
		TransitPage(TransitMode.Transit_NONE);
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// ページのシーン遷移のリンク: ウェブビューを閉じてそのシーンへ移る (閉じた時の続きは呼ばない)
	/// </summary>
	public void WebviewSceneToClientScene(TransitParam _param)
	{
		// Clearing the callback first makes CloseWebview skip it, so the next home popup is not
		// shown before the scene loads.
		closeCallback = null;
		CloseWebview();
		sm.LoadScene(_param);
	}

	/// <summary>
	/// シーン遷移の前に呼ばれる: ウェブビューを開いていれば画面の上に残らないよう隠し、
	/// 読み込み済みのページを開き直せるよう *_Redraw のモードにする。隠した時 true。
	/// </summary>
	public bool OnRedrawWebview()
	{
		// Nothing is hidden when no web view is open or no URL has been stored to reopen.
		if (!isOpenTransitWebview || string.IsNullOrEmpty(wcd.redrawURL))
		{
			return false;
		}
		wvm.Close();
		// A mode already in *_Redraw stays as it is, but the view is still closed and true is
		// returned.
		switch (transitMode)
		{
		case TransitMode.Webview_Webview:            TransitPage(TransitMode.Webview_Webview_Redraw); break;
		case TransitMode.Webview_GashaWebview:       TransitPage(TransitMode.Webview_GashaWebview_Redraw); break;
		case TransitMode.Webview_AchievementWebview: TransitPage(TransitMode.Webview_AchievementWebview_Redraw); break;
		case TransitMode.Webview_NewsWebview:        TransitPage(TransitMode.Webview_NewsWebview_Redraw); break;
		}
		return true;
	}
}
