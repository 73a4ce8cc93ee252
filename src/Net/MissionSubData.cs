/*
 * Holds the player's state for one sub mission: the mission id, the sub mission id and a clear
 * flag byte, all zero until read.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーのサブミッション達成状況
	/// </summary>
	[Serializable]
	public class MissionSubData
	{
		public uint mission_id;
		public uint sub_mission_id;
		public byte clear_flag;

		public MissionSubData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MissionSubData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			mission_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "mission_id" );
			sub_mission_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "sub_mission_id" );
			// Read as a byte, so the server value must fit 0 to 255.
			clear_flag = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "clear_flag" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			mission_id = 0;
			sub_mission_id = 0;
			clear_flag = 0;
		}
	}
}
