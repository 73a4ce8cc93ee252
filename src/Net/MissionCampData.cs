/*
 * Holds a mission campaign limited to given stages: id, type, correction value, the stage id list
 * kept as one string, and the campaign period. Initialize clears every field before the dictionary
 * constructor reads each key through HttpConnect.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// ミッションキャンペーン(ステージ指定)
	/// </summary>
	[Serializable]
	public class MissionCampData
	{
		public uint camp_mission_id;
		public ushort camp_mission_type;
		public ushort correction;
		public string mission_stage_id_list;
		public DateTime op_date;
		public DateTime ed_date;

		public MissionCampData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MissionCampData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			camp_mission_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "camp_mission_id" );
			camp_mission_type = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "camp_mission_type" );
			// correction is a ushort, so the server value must fit 0 to 65535.
			correction = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "correction" );
			// The stage list stays one string and is not split into ids here.
			mission_stage_id_list = HttpConnect.DeserializeObjectToKeyword<string>( dic, "mission_stage_id_list" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			camp_mission_id = 0;
			camp_mission_type = 0;
			correction = 0;
			mission_stage_id_list = string.Empty;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
