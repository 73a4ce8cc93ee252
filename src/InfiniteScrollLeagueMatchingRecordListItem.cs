/*
 * Row for one league matching record, with its data class. A record comes either from a matching
 * info or from a FriendData opponent plus a result value. UpdateItem stores the record and hands
 * it to the content. SetBoxCollider switches every collider under the row together.
 */
using Net;
using UnityEngine;

/// <summary>
/// 対戦戦歴の1行: 中身 (LeagueMatchingRecordItem) に対戦相手と勝敗を渡す。
/// リーグ結果画面では一覧の外で1つだけ作り、相手を直接設定して使う。
/// </summary>
public class InfiniteScrollLeagueMatchingRecordListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// 対戦1回分の相手と勝敗
	/// </summary>
	[System.Serializable]
	public class LeagueMatchingRecord : CommonListItemDataBase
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
		public ExternalData.LeagueRecordMatchingInfo.Result result;
		public CharaData[] charas;

		/// <summary>相手をプレイヤー情報で受け取った時はそれをそのまま使う</summary>
		private FriendData friendData;

		/// <summary>
		/// Copies every field of the info. friendData stays null, so ToFriendData builds a new
		/// FriendData.
		/// </summary>
		public LeagueMatchingRecord(int _listNo, ExternalData.LeagueRecordMatchingInfo _info) : base(_listNo)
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
		/// 今の対戦相手から作る (_result は GameConfig.LeagueResultType の値)
		/// </summary>
		public LeagueMatchingRecord(FriendData _opponent, int _result) : base(0)
		{
			// Kept so ToFriendData returns this same opponent object. listNo is 0, and seasonId
			// and leagueId stay 0 because nothing is read for them.
			friendData = _opponent;
			playerId = _opponent.player_id;
			playerRank = _opponent.player_rank;
			playerName = _opponent.player_name;
			publicId = _opponent.public_id;
			titleId = _opponent.rtpvp_title_id;
			titlePoint = _opponent.rtpvp_title_pt;
			rank = _opponent.rtpvp_ranking;
			rankPoint = _opponent.rtpvp_ranking_pt;
			rankFrame = _opponent.rtpvp_frame_id;
			// Cast without a range check, so any int is accepted as a Result.
			result = (ExternalData.LeagueRecordMatchingInfo.Result)_result;
			charas = _opponent.charas;
		}

		/// <summary>
		/// フレンド一覧の部品で使うプレイヤー情報にする (お気に入りは手元のフレンド情報から)
		/// </summary>
		public FriendData ToFriendData()
		{
			// Opponent-built records return the stored object unchanged.
			if (friendData != null)
			{
				return friendData;
			}
			// Otherwise a new FriendData is built. The charas are padded or cut to six slots and
			// the favorite flag is looked up by playerId; titlePoint and result are not passed.
			return new FriendData().SetParamForLeagueRanking(playerId, playerRank, playerName, publicId, seasonId, leagueId, titleId, rank, rankPoint, rankFrame, InfiniteScrollLeagueRankingListItem.LeagueRanking.ToTeamCharas(charas), SingleObject<ExternalData>.instance.GetFriendData(playerId).favorite_flag);
		}
	}

	/// <summary>表示中 (一覧の外で使う時は設定した) 対戦</summary>
	[System.NonSerialized]
	public LeagueMatchingRecord record;

	/// <summary>行の中身</summary>
	public LeagueMatchingRecordItem getLeagueMatchingRecordItem { get { return (LeagueMatchingRecordItem)commonListItem; } }

	public override void Awake()
	{
		base.Awake();
		commonListItem = GameObjectExtension.Instantiate<LeagueMatchingRecordItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		// Kept so callers can read the shown record; the cast throws for other data types.
		record = (LeagueMatchingRecord)_itemData;
		getLeagueMatchingRecordItem.SetMatchingRecordItem(record);
	}

	/// <summary>行と中身の当たり判定をまとめて入り切りする</summary>
	public void SetBoxCollider(bool _enable)
	{
		// Includes inactive children, so colliders on hidden parts change too.
		foreach (BoxCollider boxCollider in GetComponentsInChildren<BoxCollider>(true))
		{
			boxCollider.enabled = _enable;
		}
	}
}
