/// <summary>
/// ステージ一覧の1行
/// </summary>
public class InfiniteScrollStageListItem : InfiniteScrollItemBase
{
	/// <summary>
	/// 一覧の1ステージ分の情報
	/// </summary>
	[System.Serializable]
	public class Stage
	{
		/// <summary>
		/// Stage has no base class, so the list position lives in this field.
		/// </summary>
		public int listNo;
		/// <summary>ステージ種別の並び</summary>
		public int typeIndex;
		/// <summary>種別の中の並び</summary>
		public int stageIndex;
		public StageData stageData;
		/// <summary>新しく遊べるようになったか</summary>
		public bool isNew;
		/// <summary>クリア済みか</summary>
		public bool clear;

		/// <summary>
		/// Copies each argument into the field of the same name as given, with no checks or
		/// defaults.
		/// </summary>
		public Stage(int _listNo, int _typeIndex, int _stageIndex, StageData _stageData, bool _isNew, bool _clear)
		{
			listNo = _listNo;
			typeIndex = _typeIndex;
			stageIndex = _stageIndex;
			stageData = _stageData;
			isNew = _isNew;
			clear = _clear;
		}
	}
}
