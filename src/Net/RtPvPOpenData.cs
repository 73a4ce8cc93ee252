/*
 * Carries one league opening: league id, a news id and the open and end dates. As with the other
 * server records, Initialize zeroes the fields first. The object constructor then reads each field
 * by its own name through HttpConnect.DeserializeObjectToKeyword, with news_id read as a ushort.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// リーグ開催情報
	/// </summary>
	[Serializable]
	public class RtPvPOpenData
	{
		public uint rtpvp_id;
		public ushort news_id;
		public DateTime op_date;
		public DateTime ed_date;

		public RtPvPOpenData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPOpenData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			rtpvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_id" );
			news_id = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "news_id" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			rtpvp_id = 0;
			news_id = 0;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
