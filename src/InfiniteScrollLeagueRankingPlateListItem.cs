/// <summary>
/// ランキングのリーグ・称号プレート選択の1行: 中身 (LeagueRankingPlateItem) に割り当てられたプレート情報を渡す
/// </summary>
public class InfiniteScrollLeagueRankingPlateListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// プレート1枚分の情報
	/// </summary>
	[System.Serializable]
	public class LeagueRankingPlate : CommonListItemDataBase
	{
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		/// <summary>選択中のプレートか</summary>
		public bool isSelected;

		/// <summary>
		/// Copies season, league, title and the selected flag. The flag is only as current as the
		/// info it came from.
		/// </summary>
		public LeagueRankingPlate(int _listNo, ExternalData.LeagueRankingPlateInfo _info) : base(_listNo)
		{
			seasonId = _info.seasonId;
			leagueId = _info.leagueId;
			titleId = _info.titleId;
			isSelected = _info.isSelected;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The content is created once per row in Awake and reused for every plate assigned to it.
		commonListItem = GameObjectExtension.Instantiate<LeagueRankingPlateItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		// The base update runs before the plate is cast and handed to the content.
		base.UpdateItem(_itemData, _cellPitch);
		((LeagueRankingPlateItem)commonListItem).SetRankingPlateItem((LeagueRankingPlate)_itemData);
	}
}
