using System;

/// <summary>
/// オンデマンドで読むミッションのデータ（アセットから読む）
/// </summary>
[Serializable]
public class CombinedOnDemandMissionData
{
}
