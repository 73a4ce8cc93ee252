/*
 * Carries one past-season PvP league record: season id, title and ranking points, frame id, win,
 * lose and draw counts, and the open and end dates. The object constructor first sets every field
 * to zero or the DateTime default through Initialize. It then reads each field from a string-keyed
 * dictionary under the key matching the field name, through HttpConnect.DeserializeObjectToKeyword
 * with that field's type.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 過去シーズンの成績 1 件
	/// </summary>
	[Serializable]
	public class RtPvPLogPastData
	{
		public uint rtpvp_id;
		public uint title_id;
		public uint title_pt;
		public uint ranking;
		public uint ranking_pt;
		public uint frame_id;
		public uint win_count;
		public uint lose_count;
		public uint draw_count;
		public DateTime op_date;
		public DateTime ed_date;

		public RtPvPLogPastData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPLogPastData(object _value)
		{
			Initialize();
			// The `as` cast turns any payload that isn't a Dictionary<string, object> into null
			// instead of throwing, and each read below receives that dictionary as it is.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			rtpvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_id" );
			title_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_id" );
			title_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_pt" );
			ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking" );
			ranking_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking_pt" );
			frame_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "frame_id" );
			win_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "win_count" );
			lose_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "lose_count" );
			draw_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "draw_count" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			rtpvp_id = 0;
			title_id = 0;
			title_pt = 0;
			ranking = 0;
			ranking_pt = 0;
			frame_id = 0;
			win_count = 0;
			lose_count = 0;
			draw_count = 0;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
