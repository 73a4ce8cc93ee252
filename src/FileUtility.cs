using System;

/// <summary>
/// ダウンロードしたファイルの管理
/// </summary>
public static class FileUtility
{
	/// <summary>
	/// ダウンロードしたファイルの版 (取得した時刻 UTC)
	/// </summary>
	public static class Version
	{
		/// <summary>ファイルを取得した時刻。未取得なら MinValue</summary>
		static DateTime utc = DateTime.MinValue;

		/// <summary>取得時刻を消し、次回はすべて取り直させる</summary>
		public static void ResetUTC()
		{
			utc = DateTime.MinValue;
		}
	}
}
