// Stand-in for the web view plug-in's component (Kogarasi.WebView.WebViewBehavior): a native web
// view laid over the screen. Here no page is fetched or shown: it keeps the URL, margins and
// visibility set on it, and on the frame after LoadURL reports the load's start and finish to the
// callback set at that time.
using UnityEngine;

namespace Kogarasi.WebView
{
	public class WebViewBehavior : MonoBehaviour
	{
		IWebViewCallback callback;
		string pendingUrl;

		string url;
		bool visibility;
		int marginLeft, marginTop, marginRight, marginBottom;

		public void setCallback(IWebViewCallback callback) { this.callback = callback; }

		public void LoadURL(string url)
		{
			this.url = url;
			pendingUrl = url;
		}

		public void SetVisibility(bool state) { visibility = state; }

		public void SetMargins(int left, int top, int right, int bottom)
		{
			marginLeft = left;
			marginTop = top;
			marginRight = right;
			marginBottom = bottom;
		}

		/// <summary>No page runs scripts here; the call is taken and does nothing.</summary>
		public void EvaluateJS(string js) { }

		void Update()
		{
			if (pendingUrl == null) return;
			string loaded = pendingUrl;
			pendingUrl = null;
			if (callback == null) return;
			callback.onLoadStart(loaded);
			callback.onLoadFinish(loaded);
		}
	}
}
