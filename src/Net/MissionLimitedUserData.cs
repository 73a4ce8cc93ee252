/*
 * One row of the count-limited mission master: mission id, allowed count, reset type and period.
 * Initialize clears every field before the dictionary constructor reads them.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 回数限定ミッションのマスタ
	/// </summary>
	[Serializable]
	public class MissionLimitedUserData
	{
		public uint mission_id;
		public uint limited_count;
		public byte reset_type;		// 2 は日付でリセットしない
		public DateTime op_date;
		public DateTime ed_date;

		public MissionLimitedUserData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MissionLimitedUserData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			mission_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "mission_id" );
			limited_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "limited_count" );
			// The reset type is kept as the raw byte, and no value is checked here.
			reset_type = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "reset_type" );
			// Both dates are read as DateTime, with no check here that they form a valid period.
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			mission_id = 0;
			limited_count = 0;
			reset_type = 0;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
