using System;

/// <summary>
/// 忍の道のマップクリア報酬（アセットから読む）
/// </summary>
[Serializable]
public class SRoadMapClearReward
{
}
