/*
 * Holds the progress of one road map: the road id, the map id and a byte clear flag. Initialize
 * zeroes them, then the object constructor reads each one from the server dictionary by its field
 * name through HttpConnect, with the flag converted to a byte.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーの修練の道の進行
	/// </summary>
	[Serializable]
	public class SRoadData
	{
		public uint sroad_id;
		public uint map_id;
		public byte clear_flag;

		public SRoadData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public SRoadData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			sroad_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "sroad_id" );
			map_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "map_id" );
			clear_flag = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "clear_flag" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			sroad_id = 0;
			map_id = 0;
			clear_flag = 0;
		}
	}
}
