/*
 * Holds the unit-to-mission pairs read from an asset and filters them by unit when asked.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ユニットを落とすミッションの一覧（アセットから読む）
/// </summary>
[Serializable]
public class UnitDropMissionData
{
	/// <summary>ユニット 1 体を落とすミッション 1 つ</summary>
	[Serializable]
	public class DropMission
	{
		public uint unitId;
		public uint missionId;
	}

	public List<DropMission> dropMissions = new List<DropMission>();

	/// <summary>unitId を落とすミッション（新しい一覧）。無ければ null。</summary>
	public List<DropMission> this[int unitId]
	{
		get
		{
			// Every read scans the whole list and builds a new List, so changing the returned list
			// leaves dropMissions as it was.
			List<DropMission> list = dropMissions.FindAll(data => data.unitId == (uint)unitId);
			return list.Count > 0 ? list : null;
		}
	}
}
