/*
 * Holds a drop complete mission's state: its id, the unit ids dropped so far and a complete flag
 * byte. Initialize gives an empty unit array before the dictionary constructor reads the keys.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// ドロップコンプリートの達成状況
	/// </summary>
	[Serializable]
	public class MissionDropCompleteData
	{
		public uint mission_id;
		public uint[] drop_units;
		public byte complete_flag;

		public MissionDropCompleteData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MissionDropCompleteData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			mission_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "mission_id" );
			complete_flag = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "complete_flag" );
			// drop_units is replaced only when the key holds a list, so it is never null;
			// Convert.ToUInt32 throws on an element it cannot convert.
			List<object> drop_unitsList = (dic != null && dic.ContainsKey( "drop_units" )) ? dic["drop_units"] as List<object> : null;
			if( drop_unitsList != null ) { drop_units = drop_unitsList.ConvertAll( v => Convert.ToUInt32( v ) ).ToArray(); }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			mission_id = 0;
			drop_units = new uint[0];
			complete_flag = 0;
		}
	}
}
