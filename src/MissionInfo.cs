/*
 * Serializable record of one mission. mapList holds map IDs in play order, and MapManager treats
 * indexes at or past mapCount as bonus maps, with a mapCount of 0 meaning there are none.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ミッション 1 つ分のデータ(アセットから読む)
/// </summary>
[Serializable]
public class MissionInfo
{
	/// <summary>サブミッション(達成条件)</summary>
	[Serializable]
	public class SubMission
	{
		public GameConfig.SubMissionConditionType type;
		public int value;
		public string langId = string.Empty;
	}

	public uint id;
	public int publicID;
	public string langMissionTitleId = string.Empty;
	public int stamina;
	public int difficulty;
	public List<uint> mapList = new List<uint>();
	/// <summary>本編のマップ数。mapList のこれより後ろはボーナスマップ</summary>
	public int mapCount;
	public List<SubMission> subMission = new List<SubMission>();
	public MissionDropCompleteInfo missionDropComplete;
}
