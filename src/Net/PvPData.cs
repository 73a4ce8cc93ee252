/*
 * Holds one arena season: its pvp_id and the date range it runs. Initialize sets the id to zero
 * and both dates to default(DateTime), and the dictionary constructor calls it before it reads the
 * three keys.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// PvP(アリーナ)開催マスタ
	/// </summary>
	[Serializable]
	public class PvPData
	{
		public uint pvp_id;
		public DateTime op_date;
		public DateTime ed_date;

		public PvPData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PvPData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			pvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "pvp_id" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			// Nothing here checks that ed_date comes after op_date; both are kept as read.
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			pvp_id = 0;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
