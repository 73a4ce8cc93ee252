/// <summary>
/// アリーナの階層報酬リストの1行 (中身は PresentItem.SetArenaFloorRewardItem で表示する)
/// </summary>
public class InfiniteScrollRewardFloorListItem : InfiniteScrollItemBase
{
	/// <summary>階層報酬1階分</summary>
	[System.Serializable]
	public class FloorReward : ArenaFloorReward
	{
	}
}
