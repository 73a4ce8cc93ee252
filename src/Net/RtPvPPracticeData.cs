/*
 * Holds the win, lose and draw counts of friend matches. Both constructors call Initialize first,
 * so the counts start at zero. The object constructor then reads each count from the server
 * dictionary under its own field name through HttpConnect.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// フレンド対戦(練習)の成績
	/// </summary>
	[Serializable]
	public class RtPvPPracticeData
	{
		public uint win_count;
		public uint lose_count;
		public uint draw_count;

		public RtPvPPracticeData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPPracticeData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			win_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "win_count" );
			lose_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "lose_count" );
			draw_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "draw_count" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			win_count = 0;
			lose_count = 0;
			draw_count = 0;
		}
	}
}
