/*
 * Holds the player's progress on a count-limited mission: its id, a use count and the update time,
 * reset by Initialize before reading.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーの回数限定ミッションの実行状況
	/// </summary>
	[Serializable]
	public class MissionLimitedData
	{
		public uint mission_id;
		public uint count;
		public DateTime up_date;

		public MissionLimitedData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MissionLimitedData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			mission_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "mission_id" );
			count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "count" );
			// up_date is read straight as DateTime and stays default(DateTime) until it is read.
			up_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "up_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			mission_id = 0;
			count = 0;
			up_date = default(DateTime);
		}
	}
}
