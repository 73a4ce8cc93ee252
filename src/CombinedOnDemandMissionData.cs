using System;

/// <summary>
/// オンデマンドで読むミッションのデータ（アセットから読む）
/// </summary>
[Serializable]
public class CombinedOnDemandMissionData
{
	/// <summary>ミッション ID(ResourceManager が一覧をこれで引けるようにする)</summary>
	public uint missionId;
}
