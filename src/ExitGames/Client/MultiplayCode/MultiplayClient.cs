/*
 * Listens to a RealtimePeer and keeps the game-side view of the session: the current room and its
 * player table, the local player, a progress State and the cause of the last room exit. Room
 * requests made before the lobby is reached are parked and replayed from OnJoinedLobby. Sync-key
 * events are handled here, and other codes go to onEvent.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.MultiplayCode
{
	/// <summary>
	/// リアルタイム通信のクライアント。接続・ロビー・ルームの出入り・イベント送受信を行い、
	/// その進み具合を State に、ルームを出た理由を LastLeaveCause に残す
	/// </summary>
	public class MultiplayClient : IRealtimeListener
	{
		/// <summary>
		/// ルームを出た理由
		/// </summary>
		public enum LeaveCause
		{
			None,		// 出ていない / 接続が切れた
			MySelf,		// 自分で出た
			Deleted,	// ルームが無くなった
			Kicked,		// ホストに退出させられた
		}

		/// <summary>同期キーのイベント (ゲーム側のイベントはこれより小さい番号を使う)</summary>
		public const byte EventSyncKey = 200;

		private readonly RealtimePeer peer;
		private string lobbyName;
		/// <summary>
		/// Only the latest request is kept; a second one made before the lobby replaces the first.
		/// </summary>
		private Action pendingRoomRequest;	// ロビーに入ってから行うルーム操作
		/// <summary>
		/// Marks the current attempt as a random join, so a failure creates a room instead of being
		/// reported; randomMaxPlayers holds that room's size.
		/// </summary>
		private bool isRandomJoin;
		private int randomMaxPlayers;

		/// <summary>イベント受信 (コード, 送信者の入室番号, 内容)</summary>
		public Action<byte, int, object> onEvent;
		/// <summary>自分の入室</summary>
		public Action onJoinedRoom;
		/// <summary>名前を指定したルームに入れなかった (無い・満員・閉じている)</summary>
		public Action onJoinRoomFailed;
		/// <summary>他プレイヤーの入室</summary>
		public Action<MultiplayPlayer> onPlayerEntered;
		/// <summary>他プレイヤーの退室</summary>
		public Action<MultiplayPlayer> onPlayerLeft;

		public MultiplayClient()
		{
			peer = new RealtimePeer(this);
			LocalPlayer = new MultiplayPlayer(0, string.Empty, string.Empty, true);
			State = MultiplayPlayer.ActionStateCode.Disconnect;
			LastLeaveCause = LeaveCause.None;
		}

		public bool IsConnected { get { return peer.IsConnected; } }

		public string Region { get { return peer.Region; } }

		public Lobby CurrentLobby { get { return peer.CurrentLobby; } }

		public MultiplayRoom CurrentRoom { get; private set; }

		public MultiplayPlayer LocalPlayer { get; private set; }

		public MultiplayPlayer.ActionStateCode State { get; private set; }

		public LeaveCause LastLeaveCause { get; private set; }

		/// <summary>
		/// region に接続してロビー lobby に入る。接続済みなら同じ region のままロビーだけ移る
		/// </summary>
		public void Connect(string region, string userId, string playerName, string lobby)
		{
			lobbyName = lobby;
			pendingRoomRequest = null;
			if (peer.IsConnected && peer.Region != region)
			{
				Disconnect();
			}
			LocalPlayer.UserId = userId;
			LocalPlayer.Name = playerName;
			// Same region, already connected: any room is given up locally, counted as leaving by
			// choice, and only the lobby changes.
			if (peer.IsConnected)
			{
				if (CurrentRoom != null) LastLeaveCause = LeaveCause.MySelf;
				CurrentRoom = null;
				peer.JoinLobby(lobby);
			}
			else
			{
				peer.Connect(region, userId, playerName);
			}
		}

		/// <summary>ルームを作って入る (入ったプレイヤーがホスト)</summary>
		public void CreateRoom(string name, int maxPlayers, uint randomSeed)
		{
			RoomRequest(() =>
			{
				isRandomJoin = false;
				peer.CreateRoom(name, maxPlayers, new Dictionary<string, object> { { MultiplayRoom.SeedKey, randomSeed } });
			});
		}

		/// <summary>名前 (パスワード) を指定してルームに入る</summary>
		public void JoinRoom(string name)
		{
			RoomRequest(() =>
			{
				isRandomJoin = false;
				peer.JoinRoom(name);
			});
		}

		/// <summary>空きのあるルームに入る。無ければ作って入る</summary>
		public void JoinRandomRoom(int maxPlayers)
		{
			RoomRequest(() =>
			{
				isRandomJoin = true;
				randomMaxPlayers = maxPlayers;
				peer.JoinRandomRoom();
			});
		}

		private void RoomRequest(Action request)
		{
			// Requests are sent only from the lobby; State turns to Entering first, so a second
			// request during the attempt is parked instead of sent.
			if (State == MultiplayPlayer.ActionStateCode.InLobby)
			{
				State = MultiplayPlayer.ActionStateCode.Entering;
				request();
			}
			else
			{
				pendingRoomRequest = request;
			}
		}

		/// <summary>ルームを出てロビーに戻る</summary>
		public void LeaveRoom()
		{
			// The cause and InLobby are set here at once, which is why OnLeftRoom ignores
			// self-caused leaves.
			if (CurrentRoom == null) return;
			CurrentRoom = null;
			LastLeaveCause = LeaveCause.MySelf;
			State = MultiplayPlayer.ActionStateCode.InLobby;
			peer.LeaveRoom();
		}

		/// <summary>ルームを出て切断する</summary>
		public void Disconnect()
		{
			if (CurrentRoom != null) LastLeaveCause = LeaveCause.MySelf;
			CurrentRoom = null;
			pendingRoomRequest = null;
			// Setting Disconnect before the peer call lets OnDisconnected treat this drop as
			// requested.
			State = MultiplayPlayer.ActionStateCode.Disconnect;
			peer.Disconnect();
		}

		/// <summary>新たなプレイヤーが入れないようにする (ホストのみ)</summary>
		public void CloseRoom()
		{
			peer.CloseRoom();
		}

		/// <summary>プレイヤーをルームから出す (ホストのみ)</summary>
		public void Kick(MultiplayPlayer player)
		{
			peer.Kick(player.ActorNumber);
		}

		public void SetState(MultiplayPlayer.ActionStateCode state)
		{
			State = state;
		}

		/// <summary>ルーム内の全員 (toSelf なら自分も) にイベントを送る</summary>
		public void RaiseEvent(byte code, object content, bool toSelf)
		{
			peer.RaiseEvent(code, content, toSelf);
		}

		/// <summary>
		/// ルーム内の全員 (自分も) の同期キーを key にする
		/// </summary>
		public void SetRequestSyncSingle(string key)
		{
			// A state of -1 makes OnEvent change only the sync key and leave State as it is.
			RaiseEvent(EventSyncKey, new object[] { key, -1 }, true);
		}

		/// <summary>
		/// ルーム内の全員 (自分も) の同期キーを key に、状態を state にする
		/// </summary>
		public void SetRequestSyncSingle(string key, MultiplayPlayer.ActionStateCode state)
		{
			RaiseEvent(EventSyncKey, new object[] { key, (int)state }, true);
		}

		/// <summary>届いた通知を処理する (毎フレーム呼ぶ)</summary>
		public void Service()
		{
			peer.Service();
		}

		#region IRealtimeListener

		public void OnConnected()
		{
			if (peer.IsConnected) peer.JoinLobby(lobbyName);
		}

		public void OnJoinedLobby()
		{
			// Lobby notices are ignored while in a room, so they cannot reset State to InLobby.
			if (CurrentRoom != null || peer.CurrentRoom != null) return;
			State = MultiplayPlayer.ActionStateCode.InLobby;
			if (pendingRoomRequest != null)
			{
				Action request = pendingRoomRequest;
				pendingRoomRequest = null;
				// The parked request is cleared before the replay; with State now InLobby,
				// RoomRequest sends it at once.
				RoomRequest(request);
			}
		}

		public void OnJoinedRoom()
		{
			Room room = peer.CurrentRoom;
			if (room == null) return;
			CurrentRoom = new MultiplayRoom(room);
			LocalPlayer.ActorNumber = peer.LocalPlayer.ActorNumber;
			foreach (RoomPlayer p in room.Players)
			{
				// The peer's own player maps to the existing LocalPlayer object, so its IDs and
				// SyncKey are kept; every other player gets a new non-local entry keyed by actor
				// number.
				CurrentRoom.Players[p.ActorNumber] = p == peer.LocalPlayer ? LocalPlayer : new MultiplayPlayer(p.ActorNumber, p.UserId, p.NickName, false);
			}
			LastLeaveCause = LeaveCause.None;
			State = MultiplayPlayer.ActionStateCode.Entered;
			if (onJoinedRoom != null) onJoinedRoom();
		}

		public void OnJoinRoomFailed()
		{
			if (isRandomJoin)
			{
				// 空きルームが無いので自分で作って待つ
				isRandomJoin = false;
				// The room name joins the user ID and tick count, so it varies between attempts;
				// the seed lies in 1 to int.MaxValue - 1. isRandomJoin was cleared above, so a
				// failure here is reported instead of looping.
				peer.CreateRoom(LocalPlayer.UserId + "_" + Environment.TickCount, randomMaxPlayers,
					new Dictionary<string, object> { { MultiplayRoom.SeedKey, (uint)UnityEngine.Random.Range(1, int.MaxValue) } });
				return;
			}
			// Only an attempt in progress falls back to InLobby, so a later request can be sent.
			if (State == MultiplayPlayer.ActionStateCode.Entering) State = MultiplayPlayer.ActionStateCode.InLobby;
			if (onJoinRoomFailed != null) onJoinRoomFailed();
		}

		public void OnPlayerEntered(RoomPlayer player)
		{
			// An actor already in the table is ignored, so onPlayerEntered fires once per player.
			if (CurrentRoom == null || CurrentRoom.Players.ContainsKey(player.ActorNumber)) return;
			MultiplayPlayer mp = new MultiplayPlayer(player.ActorNumber, player.UserId, player.NickName, false);
			CurrentRoom.Players[player.ActorNumber] = mp;
			if (onPlayerEntered != null) onPlayerEntered(mp);
		}

		public void OnPlayerLeft(RoomPlayer player)
		{
			MultiplayPlayer mp;
			if (CurrentRoom == null || !CurrentRoom.Players.TryGetValue(player.ActorNumber, out mp)) return;
			CurrentRoom.Players.Remove(player.ActorNumber);
			if (onPlayerLeft != null) onPlayerLeft(mp);
		}

		public void OnLeftRoom(LeaveReason reason)
		{
			// 自分で出た分は LeaveRoom / Disconnect で済んでいる
			if (reason == LeaveReason.Self) return;
			CurrentRoom = null;
			// Any reason other than Kicked is recorded as Deleted.
			LastLeaveCause = reason == LeaveReason.Kicked ? LeaveCause.Kicked : LeaveCause.Deleted;
			if (peer.IsConnected) State = MultiplayPlayer.ActionStateCode.InLobby;
		}

		public void OnDisconnected()
		{
			// 自分で切った時は Disconnect で済んでいる
			if (State == MultiplayPlayer.ActionStateCode.Disconnect || peer.IsConnected) return;
			CurrentRoom = null;
			State = MultiplayPlayer.ActionStateCode.Diconnected;
		}

		public void OnEvent(byte code, int senderActorNumber, object content)
		{
			if (CurrentRoom == null) return;
			if (code == EventSyncKey)
			{
				// The payload is the key and state array built by SetRequestSyncSingle, and a
				// negative state leaves State unchanged.
				object[] data = (object[])content;
				LocalPlayer.SyncKey = (string)data[0];
				int state = (int)data[1];
				if (state >= 0) State = (MultiplayPlayer.ActionStateCode)state;
				return;
			}
			if (onEvent != null) onEvent(code, senderActorNumber, content);
		}

		#endregion
	}
}
