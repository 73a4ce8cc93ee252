namespace ExitGames.Client.MultiplayCode
{
	/// <summary>
	/// ルーム内のプレイヤー
	/// </summary>
	public class MultiplayPlayer
	{
		/// <summary>
		/// 接続の進み具合。InLobby より後はロビーかルームにいる
		/// </summary>
		public enum ActionStateCode
		{
			Disconnect,		// 未接続
			Diconnected,	// 接続が切れた
			InLobby,		// ロビー
			Entering,		// ルーム入室中
			Entered,		// ルーム入室済み
			Prepare,		// バトル準備
		}

		public MultiplayPlayer(int actorNumber, string userId, string name, bool isLocal)
		{
			ActorNumber = actorNumber;
			UserId = userId;
			Name = name;
			IsLocal = isLocal;
			SyncKey = string.Empty;
		}

		/// <summary>ルーム内の番号 (入室順)</summary>
		public int ActorNumber { get; set; }

		/// <summary>プレイヤーID の文字列</summary>
		public string UserId { get; set; }

		public string Name { get; set; }

		/// <summary>プレイヤーID</summary>
		public ulong PlayerId
		{
			get
			{
				ulong id;
				return ulong.TryParse(UserId, out id) ? id : 0;
			}
		}

		public bool IsLocal { get; private set; }

		/// <summary>最後に受け取った同期キー (自分のみ)</summary>
		public string SyncKey { get; set; }
	}
}
