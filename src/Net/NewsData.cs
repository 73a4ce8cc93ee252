/*
 * Holds one news entry from the server: an id, a repeat count, a title, a url, and an open date
 * and an end date. Initialize sets every field to zero, an empty string or default(DateTime), and
 * the dictionary constructor runs it before it overwrites each field from the matching key.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// お知らせ
	/// </summary>
	[Serializable]
	public class NewsData
	{
		public int news_id;
		public int count;		// 再生回数の上限(0 は一度だけ)
		public string title;
		public string url;
		public DateTime op_date;
		public DateTime ed_date;

		public NewsData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public NewsData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			news_id = HttpConnect.DeserializeObjectToKeyword<int>( dic, "news_id" );
			count = HttpConnect.DeserializeObjectToKeyword<int>( dic, "count" );
			title = HttpConnect.DeserializeObjectToKeyword<string>( dic, "title" );
			url = HttpConnect.DeserializeObjectToKeyword<string>( dic, "url" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			news_id = 0;
			count = 0;
			title = string.Empty;
			url = string.Empty;
			// default(DateTime) is 0001-01-01 00:00:00, so an unset date compares earlier than any
			// real date.
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
