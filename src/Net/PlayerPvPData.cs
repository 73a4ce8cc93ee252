/*
 * Holds a player's arena record for one pvp_id: points, ranking, floor, and win and loss counts,
 * all unsigned. Initialize sets every field to zero, and the dictionary constructor calls it
 * before it reads each field from the key with the same name.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーの PvP 成績
	/// </summary>
	[Serializable]
	public class PlayerPvPData
	{
		public uint pvp_id;
		public uint pvp_point;
		public uint ranking;
		public uint floor;
		public uint win_count;
		public uint lose_count;

		public PlayerPvPData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PlayerPvPData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			pvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "pvp_id" );
			pvp_point = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "pvp_point" );
			ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking" );
			floor = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "floor" );
			// Wins and losses are kept as separate values, so a total has to be worked out by the
			// caller. For example, 3 wins and 1 loss give 4 matches.
			win_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "win_count" );
			lose_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "lose_count" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			pvp_id = 0;
			pvp_point = 0;
			ranking = 0;
			floor = 0;
			win_count = 0;
			lose_count = 0;
		}
	}
}
