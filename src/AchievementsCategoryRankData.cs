/*
 * Serializable record read from an asset: the category number, its name text id, the player rank
 * that opens it and its description text id.
 */
using System;

/// <summary>
/// 忍務カテゴリごとの名前と、開くのに要るプレイヤーランク（アセットから読む）
/// </summary>
[Serializable]
public class AchievementsCategoryRankData
{
	public int category;						// ShinobiAchievementsAsset.AchievementsCategory
	public string categoryLangID = string.Empty;
	public int rank;							// このランクから開く
	public string startDescriptionTextId = string.Empty;	// 開いたときに出す説明
}
