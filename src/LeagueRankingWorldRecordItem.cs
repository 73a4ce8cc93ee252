using UnityEngine;

/// <summary>
/// Record row that only shows a title string.
/// </summary>
public class LeagueRankingWorldRecordItem : LanguageUtil {

	/// <summary>
	/// タイトルラベル.
	/// </summary>
	public UILabel titleLabel;

	/// <summary>
	/// リーグランキングワールド記録アイテムの設置.
	/// </summary>
	/// <param name="record">ランキングワールド記録.</param>
	public void SetRankingWorldRecordItem(InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record) {
		// タイトルラベルの設置.
		this.titleLabel.text = record.title;
	}
}
