/*
 * Season record row and its data. LeagueSeasonRecord copies a season info and looks up the title
 * text when it is built. The row builds its content in Awake and passes each assigned record to it
 * in UpdateItem.
 */
using Net;

/// <summary>
/// シーズン戦歴の1行: 中身 (LeagueSeasonRecordItem) に戦歴を渡す
/// </summary>
public class InfiniteScrollLeagueSeasonRecordListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// 過去シーズン1つ分の戦歴。シーズンの記録はチームを持たないので、キャラは 6 枠とも空
	/// </summary>
	[System.Serializable]
	public class LeagueSeasonRecord : CommonListItemDataBase
	{
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public string titleText;
		public uint titlePoint;
		public uint rank;
		public uint rankPoint;
		public CharaData[] charas;

		public LeagueSeasonRecord(int _listNo, ExternalData.LeagueRecordSeasonInfo _info) : base(_listNo)
		{
			seasonId = _info.seasonId;
			leagueId = _info.leagueId;
			titleId = _info.titleId;
			// Looked up once here, so later text changes do not reach existing records.
			titleText = SingleObject<ExternalData>.instance.GetLeagueTitleText(_info.titleId);
			titlePoint = _info.titlePoint;
			rank = _info.rank;
			rankPoint = _info.rankPoint;
			charas = InfiniteScrollLeagueRankingListItem.LeagueRanking.ToTeamCharas(null);
		}
	}

	public override void Awake()
	{
		base.Awake();
		commonListItem = GameObjectExtension.Instantiate<LeagueSeasonRecordItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		// The base update runs before the cast; other data types throw.
		base.UpdateItem(_itemData, _cellPitch);
		((LeagueSeasonRecordItem)commonListItem).SetSeasonRecordItem((LeagueSeasonRecord)_itemData);
	}
}
