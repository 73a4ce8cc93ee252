/// <summary>
/// フレンド一覧の1行
/// </summary>
public class InfiniteScrollFriendListItem : InfiniteScrollItemBase
{
	/// <summary>
	/// 一覧の1人分の情報
	/// </summary>
	[System.Serializable]
	public class Friend
	{
		/// <summary>
		/// Position of this friend in the list, as given by the caller.
		/// </summary>
		public int listNo;
		public Net.FriendData friendData;

		/// <summary>
		/// Stores both values as given; nothing is checked.
		/// </summary>
		public Friend(int _listNo, Net.FriendData _friendData)
		{
			listNo = _listNo;
			friendData = _friendData;
		}
	}
}
