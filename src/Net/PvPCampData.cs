/*
 * Holds one arena campaign: its id, a type and a correction value (both ushort), and an open date
 * and an end date. Initialize resets these to zero and default(DateTime), and the dictionary
 * constructor calls it before it reads each field from its key.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// PvP キャンペーン
	/// </summary>
	[Serializable]
	public class PvPCampData
	{
		public uint camp_pvp_id;
		public ushort camp_pvp_type;
		public ushort correction;
		public DateTime op_date;
		public DateTime ed_date;

		public PvPCampData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PvPCampData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			camp_pvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "camp_pvp_id" );
			// Both ushort fields hold values from 0 to 65535, so their reads use ushort as the
			// type argument to match.
			camp_pvp_type = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "camp_pvp_type" );
			correction = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "correction" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			camp_pvp_id = 0;
			camp_pvp_type = 0;
			correction = 0;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
