/// <summary>
/// ユニットの一覧リスト
/// </summary>
public class InfiniteScrollItemUnitList : InfiniteScrollBase
{
	/// <summary>リストの1体分 (UnitFilter で絞り込む)</summary>
	public class UnitListData
	{
		public Unit unit;
	}
}
