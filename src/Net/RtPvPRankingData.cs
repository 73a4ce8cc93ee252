/*
 * Holds one row of a league ranking: player id, name and rank, ranking place and points, title and
 * frame. The object constructor resets the row through Initialize and then reads each field from
 * the server dictionary by its field name with HttpConnect.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// リーグのランキング 1 件
	/// </summary>
	[Serializable]
	public class RtPvPRankingData
	{
		public ulong player_id;
		public string player_name;
		public uint player_rank;
		public uint ranking;
		public uint ranking_pt;
		public uint title_id;
		public uint title_pt;
		public uint frame_id;

		public RtPvPRankingData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPRankingData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			// player_id is the only 64-bit value and is read as a ulong.
			player_id = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "player_id" );
			player_name = HttpConnect.DeserializeObjectToKeyword<string>( dic, "player_name" );
			player_rank = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "player_rank" );
			ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking" );
			ranking_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking_pt" );
			title_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_id" );
			title_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_pt" );
			frame_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "frame_id" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			player_id = 0;
			// player_name starts empty rather than null, so a default row can be shown as text
			// without a null check.
			player_name = string.Empty;
			player_rank = 0;
			ranking = 0;
			ranking_pt = 0;
			title_id = 0;
			title_pt = 0;
			frame_id = 0;
		}
	}
}
