/*
 * Holds one league campaign: an id, a type, a correction, two strings named weeks and hours, and
 * an open date and an end date. Initialize sets the numbers to zero, both strings to empty and
 * both dates to default(DateTime). The dictionary constructor runs it before it reads each field
 * from its key.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// リーグ(リアルタイム対戦)キャンペーン
	/// </summary>
	[Serializable]
	public class RtPvPCampData
	{
		public uint camp_rtpvp_id;
		public ushort camp_rtpvp_type;
		public ushort correction;
		public string weeks;
		public string hours;
		public DateTime op_date;
		public DateTime ed_date;

		public RtPvPCampData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPCampData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			camp_rtpvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "camp_rtpvp_id" );
			camp_rtpvp_type = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "camp_rtpvp_type" );
			correction = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "correction" );
			// weeks and hours are kept as the raw strings the server sends; nothing in this class
			// parses them.
			weeks = HttpConnect.DeserializeObjectToKeyword<string>( dic, "weeks" );
			hours = HttpConnect.DeserializeObjectToKeyword<string>( dic, "hours" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			camp_rtpvp_id = 0;
			camp_rtpvp_type = 0;
			correction = 0;
			weeks = string.Empty;
			hours = string.Empty;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
