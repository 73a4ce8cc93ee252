/*
 * Ranking row and its data. LeagueRanking copies a ranking info and ToFriendData turns it into a
 * FriendData. ToTeamCharas fits a chara array into six slots for any caller. The row makes its
 * content in Awake and gives it each assigned ranking in UpdateItem.
 */
using Net;

/// <summary>
/// リーグランキングの1行: 中身 (LeagueRankingItem) を作り、割り当てられたランキング情報を渡す
/// </summary>
public class InfiniteScrollLeagueRankingListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// ランキング1行分の情報
	/// </summary>
	[System.Serializable]
	public class LeagueRanking : CommonListItemDataBase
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
		public uint frameId;
		public uint win;
		public uint lose;
		public CharaData[] charas;

		public LeagueRanking(int _listNo, ExternalData.LeagueRankingInfo _info) : base(_listNo)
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
			frameId = _info.rankFrame;
			win = _info.winCount;
			lose = _info.loseCount;
			// A missing charas array becomes an empty one, so a fresh record never holds null
			// charas.
			charas = _info.charas ?? new CharaData[0];
		}

		/// <summary>
		/// フレンド一覧の部品や詳細表示で使うプレイヤー情報にする (お気に入りは手元のフレンド情報から)
		/// </summary>
		public FriendData ToFriendData()
		{
			// The favorite flag comes from the stored friend data for playerId; titlePoint, win
			// and lose are not passed.
			return new FriendData().SetParamForLeagueRanking(playerId, playerRank, playerName, publicId, seasonId, leagueId, titleId, rank, rankPoint, frameId, ToTeamCharas(charas), SingleObject<ExternalData>.instance.GetFriendData(playerId).favorite_flag);
		}

		/// <summary>
		/// チームのキャラを 6 枠に揃える (空き枠は空のキャラ)
		/// </summary>
		public static CharaData[] ToTeamCharas(CharaData[] _charas)
		{
			CharaData[] team = new CharaData[6];
			for (int i = 0; i < team.Length; i++)
			{
				// Null input, short arrays and null entries become new CharaData, and entries past
				// the sixth are dropped. For example, three charas give those three followed by
				// three empty ones.
				team[i] = (_charas != null && i < _charas.Length && _charas[i] != null) ? _charas[i] : new CharaData();
			}
			return team;
		}
	}

	public override void Awake()
	{
		base.Awake();
		commonListItem = GameObjectExtension.Instantiate<LeagueRankingItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		((LeagueRankingItem)commonListItem).SetRankingItem((LeagueRanking)_itemData);
	}
}
