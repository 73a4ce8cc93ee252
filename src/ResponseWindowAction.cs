/// <summary>
/// レスポンス・ウィンドウの実施上のアクション
/// </summary>
public enum ResponseWindowAction
{
	Dialog,
	Through,
	/// <summary>
	/// Dialog is 0, Through is 1 and isRetry is 2, so their order fixes the stored values.
	/// </summary>
	isRetry,
}
