/*
 * Holds the per-mission jewel rewards as a serializable list and looks one up by mission ID.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ミッションのクリア報酬（巻物）の一覧（アセットから読む）
/// </summary>
[Serializable]
public class RewardJewelDataList
{
	/// <summary>ミッション 1 つのクリア報酬</summary>
	[Serializable]
	public class RewardJewelData
	{
		public uint missionId;
		public int jewel;
	}

	public List<RewardJewelData> rewardJewelDatas = new List<RewardJewelData>();

	/// <summary>ミッションの報酬。無ければ null。</summary>
	public RewardJewelData Find(uint _missionId)
	{
		// List.Find returns the first match, so with duplicate missionIds the earlier entry wins,
		// and no match gives null.
		return rewardJewelDatas.Find(data => data.missionId == _missionId);
	}
}
