/// <summary>
/// アリーナのランキング報酬リスト (行は InfiniteScrollRewardRankingListItem)
/// </summary>
public class InfiniteScrollRewardRankingList : InfiniteScrollBase
{
}
