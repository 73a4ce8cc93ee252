/*
 * Holds one mission's clear state for the player: its id, a clear flag byte and a clear count,
 * zeroed by Initialize before any read.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーのミッションクリア状況
	/// </summary>
	[Serializable]
	public class MissionData
	{
		public uint mission_id;
		public byte clear_flag;
		public uint clear_count;

		public MissionData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MissionData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			mission_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "mission_id" );
			// The flag is read as a byte, so the server value must fit 0 to 255.
			clear_flag = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "clear_flag" );
			clear_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "clear_count" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			mission_id = 0;
			clear_flag = 0;
			clear_count = 0;
		}
	}
}
