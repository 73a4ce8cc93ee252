/*
 * Row for one friend-battle record. The data class copies the fields of a matching info, and
 * ToFriendData rebuilds a FriendData for the friend-list parts. The row creates its content in
 * Awake and passes each assigned record to it in UpdateItem.
 */
using Net;

/// <summary>
/// フレンド対戦の戦歴の1行: 中身 (LeagueFriendBattleMatchingRecordItem) に対戦相手と勝敗を渡す
/// </summary>
public class InfiniteScrollLeagueFriendBattleMatchingRecordListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// フレンド対戦1回分の相手と勝敗
	/// </summary>
	[System.Serializable]
	public class LeagueFriendBattleMatchingRecord : CommonListItemDataBase
	{
		public ulong playerId;
		public uint playerRank;
		public string playerName;
		public ulong publicId;
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public uint titlePoint;
		public uint rank;
		public uint rankPoint;
		public uint rankFrame;
		public ExternalData.LeagueFriendBattleRecordMatchingInfo.Result result;
		public CharaData[] charas;

		/// <summary>
		/// Field-by-field copy; charas refers to the same array as the info.
		/// </summary>
		public LeagueFriendBattleMatchingRecord(int _listNo, ExternalData.LeagueFriendBattleRecordMatchingInfo _info) : base(_listNo)
		{
			playerId = _info.playerId;
			playerRank = _info.playerRank;
			playerName = _info.playerName;
			publicId = _info.public_id;
			seasonId = _info.seasonId;
			leagueId = _info.leagueId;
			titleId = _info.titleId;
			titlePoint = _info.titlePoint;
			rank = _info.rank;
			rankPoint = _info.rankPoint;
			rankFrame = _info.rankFrame;
			result = _info.result;
			charas = _info.charas;
		}

		/// <summary>
		/// フレンド一覧の部品で使うプレイヤー情報にする (お気に入りは手元のフレンド情報から)
		/// </summary>
		public FriendData ToFriendData()
		{
			// Title point and result are not passed. The charas are padded or cut to six slots,
			// and the favorite flag comes from the stored friend data for playerId.
			return new FriendData().SetParamForLeagueRanking(playerId, playerRank, playerName, publicId, seasonId, leagueId, titleId, rank, rankPoint, rankFrame, InfiniteScrollLeagueRankingListItem.LeagueRanking.ToTeamCharas(charas), SingleObject<ExternalData>.instance.GetFriendData(playerId).favorite_flag);
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The content object is made once per row and reused for every record assigned to it.
		commonListItem = GameObjectExtension.Instantiate<LeagueFriendBattleMatchingRecordItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		((LeagueFriendBattleMatchingRecordItem)commonListItem).SetMatchingRecordItem((LeagueFriendBattleMatchingRecord)_itemData);
	}
}
