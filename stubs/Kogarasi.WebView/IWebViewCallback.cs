// Stand-in for the web view plug-in's callback interface (Kogarasi.WebView.IWebViewCallback): the
// events a page load reports.
namespace Kogarasi.WebView
{
	public interface IWebViewCallback
	{
		void onLoadStart(string url);
		void onLoadFinish(string url);
		void onLoadFail(string url);
		void onOpenURL(string url);
	}
}
