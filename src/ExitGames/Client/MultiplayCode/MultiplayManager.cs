/*
 * Runs one MultiplayClient for the whole app. Awake creates it and wires its room callbacks, and
 * Update pumps it every frame, so those callbacks and any per-screen callback run on the main
 * thread. Connect and ConnectLeague reset per-room state before joining. League play then
 * exchanges each side's team as an event whenever a player joins or enters. Before battle,
 * StandbyToBattle clears the ready set, SendBattleReady snapshots the join order and broadcasts
 * readiness, and IsBattleStartSyncReady waits until every actor still in the room has answered.
 * Departures are queued by name and later compared against that snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.MultiplayCode
{
	/// <summary>
	/// マルチプレイ (協力・リーグ・フレンドバトル) の接続とルームを管理する
	/// [担当範囲] 接続・ルームの作成と入室・プレイヤーの状態・退出者の管理・リーグマッチングの時間・リーグのチームの受け渡し
	/// </summary>
	public class MultiplayManager : SingleObject<MultiplayManager>
	{
		/// <summary>
		/// ルーム一覧に出すルームの情報
		/// </summary>
		[Serializable]
		public class RoomInfoData
		{
			public ulong player_id;
			public string player_name;
			public uint player_rank;
			public uint chara_id;
			public uint chara_level;
			public uint skill_level;
			public ushort exlimit_count;
			public uint ability_count;
			public uint luck;
			public uint plus_s;
			public uint plus_a;
			public uint plus_d;
			public uint plus_sp;
			public string comment;
			public string password;
			public int stageId;
			public int stageType;
			public uint missionId;
			public int maxPlayers;
			public int playerCount;
			public uint frameId;
		}

		/// <summary>接続先の地域</summary>
		public string regionCode = "jp";

		/// <summary>マッチング後、相手の準備を待つ秒数</summary>
		public float LeagueTimeoutAfterMatchingSec = 30f;

		/// <summary>マッチングやルーム待ちが失敗して止めたら true (各画面が立てて、戻す)</summary>
		public bool isFailed;

		/// <summary>ミッションクリア時に既にいなかったプレイヤーのID</summary>
		public List<ulong> leftPlayerIdList = new List<ulong>();

		private string originalRegionCode;
		private Action updateCallback;
		private readonly Queue<string> leftPlayerNames = new Queue<string>();
		/// <summary>
		/// Snapshot of the room in actor-number order, taken at SendBattleReady. It keeps players
		/// who have since left, so leavers can be found by comparing it with CurrentRoom.Players.
		/// </summary>
		private List<MultiplayPlayer> playersOrder = new List<MultiplayPlayer>();
		/// <summary>
		/// Actor numbers whose EventBattleReady has arrived. It is cleared on StandbyToBattle and
		/// on every room reset, so readiness from an earlier battle never counts.
		/// </summary>
		private readonly HashSet<int> battleReadyActors = new HashSet<int>();
		/// <summary>
		/// Set together with the interval below by UpdateLeagueMatchingPhaseInterval; until then
		/// the interval is 0 and LeagueMatchingPhase stays 0.
		/// </summary>
		private float leagueMatchingStartTime;
		private float leagueMatchingPhaseInterval;

		/// <summary>バトル開始の準備ができた (バトル側から送る)</summary>
		public const byte EventBattleReady = 199;
		/// <summary>リーグのチーム (入室した時と相手が入室した時に相手へ送る)</summary>
		public const byte EventLeagueTeam = 198;

		/// <summary>ConnectLeague の時の自分のリーグのチーム (JSON、リーグでなければ null)</summary>
		private string leagueTeam;

		public MultiplayClient Client { get; private set; }

		protected void Awake()
		{
			SetInstance(this);
			// Keeps the manager, and so the connection, alive across scene loads.
			DontDestroyOnLoad(gameObject);
			// Captured before any Connect can overwrite regionCode, so RestoreToOriginalRegion
			// always has a fixed target.
			originalRegionCode = regionCode;
			Client = new MultiplayClient();
			Client.onJoinedRoom = SendLeagueTeam;
			// フレンド対戦のゲストが入力したルームが見つからない (PageLeagueSelectFriendBattle がダイアログを出す)
			Client.onJoinRoomFailed = () =>
			{
				UIManager um = SingleObject<UIManager>.instance;
				if (um.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Guest) um.notFountTargetRoom = true;
			};
			Client.onPlayerEntered = OnPlayerEntered;
			Client.onPlayerLeft = OnPlayerLeft;
			Client.onEvent += OnEvent;
		}

		protected void Update()
		{
			// Pumping the client here is what dispatches onJoinedRoom, onPlayerEntered,
			// onPlayerLeft and onEvent, so all of them run inside Update.
			Client.Service();
			if (updateCallback != null) updateCallback();
		}

		#region 接続・ルーム

		/// <summary>
		/// regionCode の地域に接続し、ロビー lobbyId に入る。region を渡すとその地域に切り替える
		/// </summary>
		public void Connect(string userId, string playerName, string lobbyId, string region = null)
		{
			if (!string.IsNullOrEmpty(region)) regionCode = region;
			// Cleared before every connect so a plain connect never sends a team left over from an
			// earlier league session; ConnectLeague sets it again after this call.
			leagueTeam = null;
			ResetRoomState();
			Client.Connect(regionCode, userId, playerName, lobbyId);
		}

		/// <summary>
		/// リーグ (ランクマッチ・フレンド対戦・再戦) の接続。ロビー lobbyName に入り、ホストは password の
		/// ルームを作り、ゲストは password のルームに入る。password が空なら空きルームに入る (無ければ作って待つ)
		/// </summary>
		public void ConnectLeague(string lobbyName, string password, bool isHost)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			Connect(ed.getPlayerId.ToString(), ed.getPlayerName, lobbyName);
			// Must come after Connect, which nulls it; SendLeagueTeam sends it once the room is
			// joined.
			if (ed.myLeagueTeam != null) leagueTeam = StringUtil.Serialize(ed.myLeagueTeam);
			if (isHost)
			{
				CreateRoom(password, LeaguePlayerCount);
			}
			else if (!string.IsNullOrEmpty(password))
			{
				JoinRoom(password);
			}
			else
			{
				JoinRandomRoom(LeaguePlayerCount);
			}
		}

		/// <summary>リーグは 1 対 1</summary>
		private const int LeaguePlayerCount = 2;

		/// <summary>パスワードを名前にしたルームを作ってホストとして入る</summary>
		public void CreateRoom(string roomPassword, int maxPlayers)
		{
			// The seed drawn here is at least 1, while randomSeed reports 0 when there is no room.
			Client.CreateRoom(roomPassword, maxPlayers, (uint)UnityEngine.Random.Range(1, int.MaxValue));
		}

		/// <summary>パスワードのルームにゲストとして入る</summary>
		public void JoinRoom(string roomPassword)
		{
			Client.JoinRoom(roomPassword);
		}

		/// <summary>空きのあるルームに入る。無ければ作ってホストとして待つ</summary>
		public void JoinRandomRoom(int maxPlayers)
		{
			Client.JoinRandomRoom(maxPlayers);
		}

		/// <summary>ルームを出てロビーに戻る</summary>
		public void LeaveRoom()
		{
			Client.LeaveRoom();
			ResetRoomState();
		}

		/// <summary>ルームを出て切断する</summary>
		public void ConnectStop()
		{
			Client.Disconnect();
			ResetRoomState();
		}

		/// <summary>元の地域に戻す (別の地域に繋いでいたら切断する)</summary>
		public void RestoreToOriginalRegion()
		{
			if (regionCode == originalRegionCode) return;
			// Disconnects only when a session is open; either way the region switches back for the
			// next Connect.
			if (Client.IsConnected) ConnectStop();
			regionCode = originalRegionCode;
		}

		/// <summary>ホストが入室順 index のプレイヤーを退出させる</summary>
		public void KickPlayerByIndex(int index)
		{
			if (!IsHost) return;
			List<MultiplayPlayer> players = CurrentRoom.GetOrderedPlayers();
			// Index 0 is the lowest actor number, and an index past the end does nothing.
			if (index < players.Count) Client.Kick(players[index]);
		}

		/// <summary>毎フレーム呼ぶ処理を設定する (null で外す)</summary>
		public void SetUpdateCallback(Action callback)
		{
			updateCallback = callback;
		}

		/// <summary>自分の同期キーを消す</summary>
		public void ClearSync()
		{
			Client.LocalPlayer.SyncKey = string.Empty;
		}

		/// <summary>
		/// マッチングが決まりバトルへ向かう。ホストはルームを閉じ、全員のバトル開始待ちを始める
		/// </summary>
		public void StandbyToBattle()
		{
			// Only the host closes the room. Every member still in a room switches to Prepare, and
			// earlier ready reports are dropped before new ones arrive.
			if (IsHost) Client.CloseRoom();
			if (CurrentRoom != null) Client.SetState(MultiplayPlayer.ActionStateCode.Prepare);
			battleReadyActors.Clear();
		}

		/// <summary>バトルの準備ができたことをルームの全員に知らせる</summary>
		public void SendBattleReady()
		{
			// The order is captured at the moment of readiness, so later leavers stay in
			// playersOrder and can be detected by CheckAndRebuildPlayersOrder and
			// CheckLeftPlayerAtMissionClear.
			RebuildPlayersOrder();
			leftPlayerIdList.Clear();
			Client.RaiseEvent(EventBattleReady, null, true);
		}

		private void ResetRoomState()
		{
			leftPlayerNames.Clear();
			battleReadyActors.Clear();
			// ClearSync writes through Client.LocalPlayer, so a reset needs the client's local
			// player to exist.
			ClearSync();
		}

		#endregion

		#region 状態

		public string LobbyId { get { return Client.CurrentLobby != null ? Client.CurrentLobby.Name : string.Empty; } }

		public string RoomPassword { get { return CurrentRoom != null ? CurrentRoom.Name : string.Empty; } }

		public MultiplayRoom CurrentRoom { get { return Client.CurrentRoom; } }

		public MultiplayPlayer LocalPlayer { get { return Client.LocalPlayer; } }

		public MultiplayPlayer.ActionStateCode CurrentPlayerState { get { return Client.State; } }

		public MultiplayClient.LeaveCause LastLeaveCause { get { return Client.LastLeaveCause; } }

		public int PlayerCountInRoom { get { return CurrentRoom != null ? CurrentRoom.Players.Count : 0; } }

		/// <summary>自分がルームを作ったプレイヤー (ホスト) か</summary>
		public bool IsHost { get { return CurrentRoom != null && CurrentRoom.HostActorNumber == LocalPlayer.ActorNumber; } }

		/// <summary>ホストがルームに残っているか</summary>
		public bool IsHostPlayerExist { get { return CurrentRoom != null && CurrentRoom.Players.ContainsKey(CurrentRoom.HostActorNumber); } }

		/// <summary>全員が同じ乱数を引くための種 (ホストがルーム作成時に決める)</summary>
		public uint randomSeed { get { return CurrentRoom != null ? CurrentRoom.RandomSeed : 0; } }

		/// <summary>ルームの全員がバトル開始の準備を終えたか</summary>
		public bool IsBattleStartSyncReady
		{
			get
			{
				if (CurrentRoom == null) return false;
				// Only actors still in the room are checked, so a player who left does not block
				// the start. Example: actors 1 and 2 present with ready set {1} gives false, and
				// after actor 2's event it gives true. A room with no players gives true.
				foreach (int actor in CurrentRoom.Players.Keys)
				{
					if (!battleReadyActors.Contains(actor)) return false;
				}
				return true;
			}
		}

		/// <summary>バトルでの並び順 (入室順、退出者は CheckAndRebuildPlayersOrder で外す)</summary>
		public List<MultiplayPlayer> PlayersOrder { get { return playersOrder; } }

		#endregion

		#region 退出者

		public int LeftPlayerCount { get { return leftPlayerNames.Count; } }

		/// <summary>退出したプレイヤーの名前を古い順に一人取り出す</summary>
		public string PullLeftPlayerName()
		{
			return leftPlayerNames.Count > 0 ? leftPlayerNames.Dequeue() : string.Empty;
		}

		/// <summary>
		/// 並び順から退出したプレイヤーを外し、その名前を ", " でつないで返す (いなければ空)
		/// </summary>
		public string CheckAndRebuildPlayersOrder()
		{
			List<string> names = new List<string>();
			foreach (MultiplayPlayer player in playersOrder)
			{
				// A null room counts everyone as gone. Example: order [A (1), B (2)] with only
				// actor 1 still in the room returns "B", and the order becomes [A].
				if (CurrentRoom == null || !CurrentRoom.Players.ContainsKey(player.ActorNumber)) names.Add(player.Name);
			}
			// The departure queue is emptied too, so PullLeftPlayerName will not report these
			// leavers again.
			leftPlayerNames.Clear();
			RebuildPlayersOrder();
			return string.Join(", ", names.ToArray());
		}

		/// <summary>ミッションクリア時に、バトル開始時からいなくなったプレイヤーのIDを残す</summary>
		public void CheckLeftPlayerAtMissionClear()
		{
			leftPlayerIdList.Clear();
			foreach (MultiplayPlayer player in playersOrder)
			{
				// Compared against the snapshot from SendBattleReady, so only players who were
				// present at battle start are listed.
				if (CurrentRoom == null || !CurrentRoom.Players.ContainsKey(player.ActorNumber)) leftPlayerIdList.Add(player.PlayerId);
			}
		}

		private void RebuildPlayersOrder()
		{
			playersOrder = CurrentRoom != null ? CurrentRoom.GetOrderedPlayers() : new List<MultiplayPlayer>();
		}

		#endregion

		#region リーグマッチング

		/// <summary>マッチング開始から、フェーズの間隔ごとに 1 ずつ進む</summary>
		public int LeagueMatchingPhase
		{
			// Counts whole intervals elapsed since the start. Example: a 5 s interval with 12 s
			// elapsed gives phase 2, and an interval of 0 keeps the phase at 0.
			get { return leagueMatchingPhaseInterval > 0f ? (int)((Time.time - leagueMatchingStartTime) / leagueMatchingPhaseInterval) : 0; }
		}

		/// <summary>マッチング時間 (leagueMatchingTime) を過ぎたか</summary>
		public bool IsLeagueMatchingTimeOutPhase
		{
			// leagueMatchingTime is divided by 1000 so it can be compared with Time.time in
			// seconds; for example, 60000 gives a 60-second limit.
			get { return Time.time - leagueMatchingStartTime >= LeagueParam.leagueMatchingTime / 1000f; }
		}

		/// <summary>
		/// マッチングを始める時に呼ぶ。時間を測り始め、ホスト・ゲストの範囲からフェーズの間隔 (秒) を決める
		/// </summary>
		public void UpdateLeagueMatchingPhaseInterval()
		{
			PlayerParamInfo.League param = LeagueParam;
			leagueMatchingStartTime = Time.time;
			// IsHost needs CurrentRoom; without a room this always takes the guest range.
			leagueMatchingPhaseInterval = IsHost ?
				UnityEngine.Random.Range(param.leagueMatchingHostPhaseInterval_min, param.leagueMatchingHostPhaseInterval_max + 1) :
				UnityEngine.Random.Range(param.leagueMatchingGuestPhaseInterval_min, param.leagueMatchingGuestPhaseInterval_max + 1);
		}

		private PlayerParamInfo.League LeagueParam
		{
			get { return SingleObject<ExternalData>.instance.playerParamInfo.league; }
		}

		#endregion

		#region 受信

		/// <summary>自分のリーグのチームをルームの他のプレイヤーに送る</summary>
		private void SendLeagueTeam()
		{
			// Sent both on joining and when someone enters, so whichever side arrives first still
			// receives the other's team.
			if (leagueTeam != null) Client.RaiseEvent(EventLeagueTeam, leagueTeam, false);
		}

		private void OnPlayerEntered(MultiplayPlayer player)
		{
			SendLeagueTeam();
			// ルームが埋まったらホストが全員に知らせる
			if (IsHost && CurrentRoom.Players.Count >= CurrentRoom.MaxPlayers)
			{
				// Only the host reacts, and only once Players.Count reaches MaxPlayers, for
				// example when the second player enters a league room.
				Client.SetRequestSyncSingle("Rph");
			}
		}

		private void OnPlayerLeft(MultiplayPlayer player)
		{
			// Names queue up in leaving order until PullLeftPlayerName or
			// CheckAndRebuildPlayersOrder consumes them.
			leftPlayerNames.Enqueue(player.Name);
		}

		private void OnEvent(byte code, int senderActorNumber, object content)
		{
			// A repeated ready event from the same actor is absorbed by the set. A team event's
			// content must be the JSON string sent by SendLeagueTeam, and it is stored as the
			// opponent's team.
			if (code == EventBattleReady) battleReadyActors.Add(senderActorNumber);
			// 相手のリーグのチーム
			if (code == EventLeagueTeam) SingleObject<ExternalData>.instance.otherLeagueTeam = StringUtil.Deserialize<ExternalData.LeagueTeam>((string)content);
		}

		#endregion
	}
}
