/*
 * Holds one recent league match record: a player id and name, a result code, a frame_id, a packed
 * player_info string and the match date. The dictionary constructor fills these after Initialize.
 * getOpponentInfo hands player_info to ExternalData.GetConvertRtPvPPlayerInfo each time it is
 * read.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 直近の対戦記録 1 件
	/// </summary>
	[Serializable]
	public class RtPvPLogCurrentData
	{
		public ulong player_id;
		public string player_name;
		public byte result;		// 1:勝ち 2:負け 3:引き分け
		public uint frame_id;
		public string player_info;		// 相手情報(カンマ区切り)
		public DateTime in_date;

		public RtPvPLogCurrentData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPLogCurrentData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			player_id = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "player_id" );
			player_name = HttpConnect.DeserializeObjectToKeyword<string>( dic, "player_name" );
			// result is a byte, so any code from 0 to 255 is kept as read.
			result = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "result" );
			frame_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "frame_id" );
			player_info = HttpConnect.DeserializeObjectToKeyword<string>( dic, "player_info" );
			in_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "in_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			player_id = 0;
			player_name = string.Empty;
			result = 0;
			frame_id = 0;
			player_info = string.Empty;
			in_date = default(DateTime);
		}

		/// <summary>相手情報を読み解いたもの</summary>
		public RtPvPPlayerInfoData getOpponentInfo
		{
			// Nothing is cached: every read of this property parses player_info again. A loop that
			// reads it repeatedly repeats the work, and a change to player_info shows on the next
			// read.
			get { return ExternalData.GetConvertRtPvPPlayerInfo(player_info); }
		}
	}
}
