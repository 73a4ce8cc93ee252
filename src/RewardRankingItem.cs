/*
 * Fills one row of the ranking reward list with a rank range label and hands the reward itself to
 * PresentItem for display.
 */
using UnityEngine;

/// <summary>
/// アリーナのランキング報酬リストの1行の中身: 順位の範囲と報酬 (PresentItem) を表示する
/// </summary>
public class RewardRankingItem : LanguageUtil
{
	public UILabel rankingLabel;		// 順位の範囲 例：11~20
	public PresentItem rewardItem;		// 報酬の表示

	/// <summary>
	/// 日本版は国内順位、それ以外は海外順位の範囲を出す。1つの順位だけの段は範囲にしない
	/// </summary>
	public void SetRewardItem(InfiniteScrollRewardRankingListItem.RankingReward _rankingReward)
	{
		uint start = SystemConfig.isJapanRom ? _rankingReward.rankingStart : _rankingReward.gRankingStart;
		uint end = SystemConfig.isJapanRom ? _rankingReward.rankingEnd : _rankingReward.gRankingEnd;
		// A single-rank tier shows one number, so start 1 and end 1 give "1", while 11 and 20 give
		// "11~20".
		rankingLabel.text = start == end ? start.ToString() : string.Format("{0}~{1}", start, end);
		rewardItem.SetRewardItem(_rankingReward);
	}
}
