using System;

/// <summary>
/// 忍務（アチーブメント）達成報酬
/// </summary>
[Serializable]
public class ShinobiAchievementsReward : RewardCommon
{
}
