/*
 * Serializable reward tier read from an asset; it adds start and end rankings for two ranking
 * lists to the shared reward fields.
 */
using System;

/// <summary>
/// アリーナのランキング報酬 1 段分（国内順位と海外順位の範囲、アセットから読む）
/// </summary>
[Serializable]
public class ArenaRankingReward : RewardCommon
{
	public uint rankingStart = 1;
	public uint rankingEnd = 1;
	public uint gRankingStart = 1;
	public uint gRankingEnd = 1;
}
