/*
 * Holds one stage delivery window: open-entry and stage ids, a news id, the delivery group,
 * weekday and hour pattern strings, and the open and end dates. Initialize zeroes the numbers,
 * empties the strings and defaults the dates. The object constructor then reads each field by its
 * own name through HttpConnect.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// ステージの配信情報
	/// </summary>
	[Serializable]
	public class StageOpenData
	{
		public uint mission_stage_open_id;
		public uint mission_stage_id;
		public int news_id;
		public string group_ids;		// 配信グループ('1' の並び)
		public string weeks;		// 曜日(日曜から '1'/'0')
		public string hours;		// 時間帯(0 時から '1'/'0')
		public DateTime op_date;
		public DateTime ed_date;

		public StageOpenData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public StageOpenData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			mission_stage_open_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "mission_stage_open_id" );
			mission_stage_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "mission_stage_id" );
			news_id = HttpConnect.DeserializeObjectToKeyword<int>( dic, "news_id" );
			// The three pattern strings are stored as received; nothing in this class checks their
			// length or characters.
			group_ids = HttpConnect.DeserializeObjectToKeyword<string>( dic, "group_ids" );
			weeks = HttpConnect.DeserializeObjectToKeyword<string>( dic, "weeks" );
			hours = HttpConnect.DeserializeObjectToKeyword<string>( dic, "hours" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			mission_stage_open_id = 0;
			mission_stage_id = 0;
			news_id = 0;
			group_ids = string.Empty;
			weeks = string.Empty;
			hours = string.Empty;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
