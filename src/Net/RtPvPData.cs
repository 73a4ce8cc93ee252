/*
 * Holds the player's league season record: title and ranking values, frame_id, cumulative and
 * streak counts, a promotion flag and benefit values. Initialize sets the numbers to zero and the
 * string to empty. The dictionary constructor calls it and then reads every field from the key
 * with the same name. Nothing here computes one field from another.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーのリーグ(リアルタイム対戦)シーズン成績
	/// </summary>
	[Serializable]
	public class RtPvPData
	{
		public uint rtpvp_id;
		public uint title_id;
		public uint title_pt;
		public uint ranking_pt;
		public uint ranking;
		public uint frame_id;
		public uint win_count;
		public uint lose_count;
		public uint draw_count;		// 通算の勝敗
		/// <summary>
		/// wins_count and loses_count differ from win_count and lose_count by one letter and are
		/// read from separate keys, so the two pairs are easy to mix up.
		/// </summary>
		public uint wins_count;		// 連勝数
		public uint loses_count;		// 連敗数
		public byte upgrade_flag;		// 0 以外なら昇格戦
		public string benefit_remaining_count;		// 特典の残り回数(文字列で届く)
		public uint benefit_correction;		// 特典の補正(千分率)

		public RtPvPData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			rtpvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_id" );
			title_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_id" );
			title_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_pt" );
			ranking_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking_pt" );
			ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking" );
			frame_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "frame_id" );
			win_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "win_count" );
			lose_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "lose_count" );
			draw_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "draw_count" );
			wins_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "wins_count" );
			loses_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "loses_count" );
			// Read as a byte, so the flag holds a value from 0 to 255.
			upgrade_flag = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "upgrade_flag" );
			// The count arrives as a string and is stored without parsing, so a caller that needs
			// a number has to parse it. Before any read it holds the empty string from Initialize.
			benefit_remaining_count = HttpConnect.DeserializeObjectToKeyword<string>( dic, "benefit_remaining_count" );
			benefit_correction = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "benefit_correction" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			rtpvp_id = 0;
			title_id = 0;
			title_pt = 0;
			ranking_pt = 0;
			ranking = 0;
			frame_id = 0;
			win_count = 0;
			lose_count = 0;
			draw_count = 0;
			wins_count = 0;
			loses_count = 0;
			upgrade_flag = 0;
			benefit_remaining_count = string.Empty;
			benefit_correction = 0;
		}
	}
}
