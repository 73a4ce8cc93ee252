/*
 * Drives an embedded web view on iPhone and Android and reacts to its page loads. WebViewManager
 * adds a WebViewBehavior in Start, opens URLs with a callback, and sets margins from a virtual
 * resolution (750 by 1334 unless SetAspect changes it) scaled to the screen. The callbacks close
 * the view for scene-jump URLs and pass their TransitParam to webviewSceneToClientScene, send URLs
 * outside "/webview/" to the external browser, and track previousURL and backWebPages so
 * IsBackWebPage can return to listed pages. The auto-visible variant loads hidden and shows the
 * view only once a page finishes.
 */
using System;
using Kogarasi.WebView;
using UnityEngine;
using System.Collections.Generic;

public class WebViewCallback : IWebViewCallback {
	public void onLoadStart( string url ) {

		// A non-jump URL is treated as navigation: the view hides if it leaves "/webview/", and
		// the page being left is pushed onto the back stack, since previousURL is updated only
		// when a load finishes.
		TransitParam TPtoCS = TransitParam.GetSceneJumpParam(url);
		if(TPtoCS == null) {

			if(url.Contains("/webview/") == false) {
				SingleObject<WebViewManager>.instance.Close();
			}
			
			SingleObject<WebViewManager>.instance.cacheWebviewPage(url);
			return;
		}

		// Only hides here; the scene change happens in onLoadFinish.
		SingleObject<WebViewManager>.instance.Close();
		return;

	}
	
	public virtual void onLoadFinish( string url ) {

		// Runs before any branch, so close and jump URLs also update the redraw URL and webview
		// type.
		SingleObject<WebViewManager>.instance.SetRedrawURL(url);
		SingleObject<WebViewManager>.instance.wvpm.SetWebviewType();

		// Matches "close" anywhere in the URL, including a query string.
		if(url.IndexOf("close") != -1) {
			SingleObject<WebViewManager>.instance.closeWebview();
			return;
		}

		TransitParam TPtoCS = TransitParam.GetSceneJumpParam(url);
		if(TPtoCS != null) {
			SingleObject<WebViewManager>.instance.previousURL = url;
			SingleObject<WebViewManager>.instance.webviewSceneToClientScene(TPtoCS);
			return;
		}
		//外部ブラウザ遷移webURLかどうかのチェック

		if(url.Contains("/webview/") == false) {
			// Hides the view, opens the URL in the external browser, then reloads previousURL,
			// still the page before this one, with the last stored callback.
			SingleObject<WebViewManager>.instance.Close();
			Application.OpenURL(url);
			SingleObject<WebViewManager>.instance.OpenCallbackWebview(SingleObject<WebViewManager>.instance.previousURL);
		}

		// Also runs after the external branch, so previousURL then holds the external URL.
		SingleObject<WebViewManager>.instance.previousURL = url;
	}
	
	public void onLoadFail( string url ) {
		
	}
	
	public void onOpenURL( string url ) {
		Application.OpenURL( url );
	}

}

public class WebViewAutoVisibleCallback : WebViewCallback {

	/// <summary>
	/// Repeats the close and jump checks before the base, so for those URLs the redraw URL and
	/// webview type are not updated and the view is not shown.
	/// </summary>
	public override void onLoadFinish( string url ) {

		if(url.IndexOf("close") != -1) {
			SingleObject<WebViewManager>.instance.closeWebview();
			return;
		}

		TransitParam TPtoCS = TransitParam.GetSceneJumpParam(url);
		if(TPtoCS != null) {
			SingleObject<WebViewManager>.instance.previousURL = url;
			SingleObject<WebViewManager>.instance.webviewSceneToClientScene(TPtoCS);
			return;
		}
		base.onLoadFinish( url );
		if( SingleObject<WebViewManager>.isInstance == false ) return;
		
		// Visibility is turned on only here, because OpenWebAutoVisible loads without showing the
		// view.
		SingleObject<WebViewManager>.instance.SetVisiblity( true );
	}
}

public class WebViewManager : SingleObject<WebViewManager> {
	
	public WebviewPageManager wvpm;
	public Action closeWebview;
	public Action<TransitParam> webviewSceneToClientScene;
	private    IWebViewCallback m_callback;
	private    WebViewBehavior  webview;
	/// <summary>
	/// Last finished URL; read by cacheWebviewPage and reopened after an external link.
	/// </summary>
	public string previousURL = string.Empty;
	public Stack<string> backWebPages = new Stack<string>();
	/// <summary>
	/// Virtual resolution that margins are expressed in; SetAspect overwrites both values.
	/// </summary>
	private int _w = 750;	// 横の解像度
	private int _h = 1334;	// 縦の解像度

	/// <summary>
	/// Substrings matched against previousURL to decide which pages go onto the back stack.
	/// </summary>
	public static List<string> webviewCachePageList = new List<string>{ "webview/news.html" };

	public void ClearBackWebPages() {
		previousURL = string.Empty;
		backWebPages.Clear();
	}

	public void ResetRedrawURL(){
		wvpm.ResetWebviewType();
	}

	public int w {
		get { return _w; }
		private set { _w = value; }
	}

	public int h {
		get { return _h; }
		private set { _h = value; }
	}
	
	public bool isOpenWebview { get; private set; }
	
	void Awake(){

	}
	
	void Start() {
		if(webview) return;

		// OpenWeb, OpenWebAutoVisible, Close and SetMargins skip the call while webview is null,
		// but EvaluateJS and SetVisiblity need Start to have run.
		webview = gameObject.AddComponent<WebViewBehavior>();

	}
	
	public void EvaluateJS( string _js ) {
		webview.EvaluateJS( _js );
	}

	public void SetVisiblity(bool state) {
		webview.SetVisibility(state);
	}

	public void SetRedrawURL(string _url) {
		wvpm.wcd.redrawURL = _url;
	}

	public void cacheWebviewPage(string _loadUrl) {

		foreach(string page in webviewCachePageList) {
			if(previousURL.Contains(page) == true) {
				SingleObject<WebViewManager>.instance.backWebPages.Push(previousURL);
				return;
			}
		}
		return;

	}

	//width:Webviewの横幅(pixel単位)
	//height:Webviewの縦幅(pixel単位)
	//positionX:端末中心からのWebviewの横方向のズレ
	//positionY:端末中心からのWebviewの縦方向のズレ
	//urlにはwebビューで表示したいwebページURLを指定
	public void OpenURL( string url , IWebViewCallback callback ) {
		// Passing w and h as the view size gives zero margins, so the view fills the whole virtual
		// area.
		SetAspect( w , h );
		SetMarginsFromCenter(w,h);
		OpenWeb( url , callback );
	}

	public void OpenWebView( string url, int width, int height, int positionX, int positionY, int virtualWidth , int virtualHeight, WebViewAutoVisibleCallback callback = null ) {
		SetAspect( virtualWidth , virtualHeight );
		SetMarginsPosition( positionX, positionY, width, height );
		
		if( callback == null ) { callback = new WebViewAutoVisibleCallback(); }
		OpenWebAutoVisible( url, callback );
	}
	/// <summary>
	/// Reuses the callback from the last open.
	/// </summary>
	public void BackURL( string url, int width, int height, int positionX, int positionY, int virtualWidth , int virtualHeight) {
		SetAspect( virtualWidth , virtualHeight );
		SetMarginsPosition( positionX, positionY, width, height );
		OpenWebAutoVisible( url, m_callback );
	}

	public void OpenCallbackWebview(string _url) {
		SingleObject<WebViewManager>.instance.OpenWeb( _url, m_callback );
	}

	private void OpenWeb( string url, IWebViewCallback callback ) {
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			return;
		
		if(webview != null)
		{
			webview.LoadURL( url );
			webview.SetVisibility( true );
			m_callback = callback;

			webview.setCallback( callback );
		}
	}

	private void OpenWebAutoVisible( string url, IWebViewCallback callback ) {
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			return;
		
		if(webview != null)
		{
          // The callback is set before loading and visibility is left to it, unlike OpenWeb, which
          // shows the view at once.
          m_callback = callback;
			
			webview.setCallback( callback );
			webview.LoadURL( url );
		}
	}

  public void Close() {
		if(webview != null) {
			webview.SetVisibility(false);
		}
	}

	public static int getWebviewPositionY {
		get { return -20; }
	}

	/// <summary>
	/// Pops one page and reopens it; false when the stack is empty.
	/// </summary>
	public bool IsBackWebPage(int width, int height, int positionX, int positionY, int virtualWidth , int virtualHeight) {
		
		if(backWebPages.Count > 0) {
			BackURL( backWebPages.Pop(), width, height, positionX, positionY, virtualWidth , virtualHeight );
			return true;
		}
		else {
			return false;
		}

	}

	/// <summary>
	/// 解像度のアスペクトを整える
	/// 他の機器でマージンがずれるため
	/// </summary>
	public void SetAspect( int _width, int _height ) {	
		// Must come before the margin methods, which read w and h.
		h = _height;
		w = _width;
	}

	public void SetMarginsFromCenter( int width, int height ) {
	
		// Centers the view: width 600 on a virtual width of 750 leaves 75 on each side.
		int defaultMarginLeft 		= w / 2 - width / 2;
		int defaultMarginTop		= h / 2 - height / 2;
	
		SetMargins(	defaultMarginLeft,
					defaultMarginTop,
					defaultMarginLeft, 
					defaultMarginTop);
	}

	/// <summary>
	/// Sets the margins.
	/// </summary>
	/// <param name='left'>
	/// マージン左値
	/// </param>
	/// <param name='top'>
	/// マージン上
	/// </param>
	/// <param name='right'>
	/// マージン右
	/// </param>
	/// <param name='bottom'>
	/// マージン下
	/// </param>
	public void SetMargins (int left, int top, int right, int bottom) {
		
		if(webview != null)
		{
			int originalScreenWidth  = ScreenUtility.originalScreenWidth;
			int originalScreenHeight = ScreenUtility.originalScreenHeight;
			int adjY                 = 0;
			// Scales virtual units to the screen height and splits any extra screen width between
			// left and right. For 750 by 1334 on a 1500 by 2001 screen, adjX is 1500 - 1500750 /
			// 1334 = 375, both scale factors are 1.5, and each horizontal margin gains 187.
			int adjX                 = originalScreenWidth - ((w * originalScreenHeight) / h);
			int adjustScreenY        = 0;
			var scrW                 = (float)(originalScreenWidth  - adjX) / (float)w;
			var scrH                 = (float)(originalScreenHeight - adjustScreenY) / (float)h;
			webview.SetMargins
			(
				(adjX / 2) + Mathf.RoundToInt(scrW * left),
				(adjustScreenY / 2) + Mathf.RoundToInt(scrH * top) - adjY,
				(adjX / 2) + Mathf.RoundToInt(scrW * right),
				(adjustScreenY / 2) + Mathf.RoundToInt(scrH * bottom) + adjY
	        );

		}
	}
	
	/// <summary>
	/// Sets the margins from center position.
	/// 真ん中で切る要に Margins をセット.
	/// </summary>
	/// <param name='width'>
	/// Width.
	/// </param>
	/// <param name='height'>
	/// Height.
	/// </param>
	public void SetMarginsPosition( int x, int y, int width, int height ) {
		// With w 750, h 1334, size 600 by 1000, x 10 and y 20, the margins are 85 left, 147 top,
		// 65 right and 187 bottom, moving the view 10 right and 20 up.
		int defaultMarginLeft 		= w / 2 - width / 2;					// マージン左値
		int defaultMarginTop		= h / 2 - height / 2;
		
		SetMargins(	defaultMarginLeft + x,
					defaultMarginTop - y,
					defaultMarginLeft - x, 
					defaultMarginTop + y);

	}

	/// <summary>
	/// An instance already in the scene is returned; otherwise the prefab is loaded from Resources
	/// and instantiated.
	/// </summary>
	public static WebViewManager Create() {
		WebViewManager webviewManagerInScene = FindObjectOfType<WebViewManager>();
		
		if(webviewManagerInScene) return webviewManagerInScene;

		GameObject webviewManagerObj = Instantiate( Resources.Load( "Prefabs/Manager/WebViewManager" ) ) as GameObject;
		webviewManagerObj.name 		= "WebViewManager";
		
		Transform webviewManagerTransform = webviewManagerObj.transform;
		webviewManagerTransform.localScale = Vector3.one;
		webviewManagerTransform.localPosition = Vector3.zero;

		webviewManagerInScene = webviewManagerTransform.GetComponent<WebViewManager>();
		
		return instance;
	}

}
