/// <summary>
/// 過去シーズンの世界ランキング記録の1行: 中身 (LeagueRankingWorldRecordItem) に記録を渡す
/// </summary>
public class InfiniteScrollLeagueRankingWorldRecordListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// シーズン1つ分の記録: 見出しはシーズンの期間
	/// </summary>
	[System.Serializable]
	public class LeagueRankingWorldRecord : CommonListItemDataBase
	{
		public uint seasonId;
		public int newsId;
		public string title;

		/// <summary>
		/// seasonId and newsId are copied unchanged.
		/// </summary>
		public LeagueRankingWorldRecord(int _listNo, ExternalData.LeagueRankingWorldRecordInfo _info) : base(_listNo)
		{
			seasonId = _info.seasonId;
			newsId = _info.newsId;
			// The heading is built once, here. Start and end pass through
			// TimeUtility.CalcTimeDifference, are formatted yyyy/MM/dd and joined by " ~ ".
			title = string.Format("{0} ~ {1}", TimeUtility.CalcTimeDifference(_info.opDate).ToString("yyyy/MM/dd"), TimeUtility.CalcTimeDifference(_info.edDate).ToString("yyyy/MM/dd"));
		}
	}

	public override void Awake()
	{
		base.Awake();
		// Content is created once per row and reused for every record assigned to it.
		commonListItem = GameObjectExtension.Instantiate<LeagueRankingWorldRecordItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		// The base update runs first, then the record is cast and passed on; other data types
		// throw.
		base.UpdateItem(_itemData, _cellPitch);
		((LeagueRankingWorldRecordItem)commonListItem).SetRankingWorldRecordItem((LeagueRankingWorldRecord)_itemData);
	}
}
