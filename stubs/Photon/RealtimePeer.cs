// Stand-in for the Photon client library (namespace ExitGames.Client.Photon): one client's connection
// to the in-memory room service (RoomService). Operations take effect at once; what they cause for
// this client and the others in the room is queued and reaches each listener in Service, in the
// order it happened.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>What a client hears from the service; called from RealtimePeer.Service.</summary>
	public interface IRealtimeListener
	{
		void OnConnected();
		void OnJoinedLobby();
		void OnJoinedRoom();
		void OnJoinRoomFailed();
		void OnPlayerEntered(RoomPlayer player);
		void OnPlayerLeft(RoomPlayer player);
		void OnLeftRoom(LeaveReason reason);
		void OnDisconnected();
		void OnEvent(byte code, int senderActorNumber, object content);
	}

	public class RealtimePeer
	{
		readonly IRealtimeListener listener;
		readonly Queue<Action> inbox = new Queue<Action>();

		public RealtimePeer(IRealtimeListener listener) { this.listener = listener; }

		public bool IsConnected { get; private set; }
		public string Region { get; private set; }
		public string UserId { get; private set; }
		public string NickName { get; private set; }
		public Lobby CurrentLobby { get; private set; }
		public Room CurrentRoom { get; private set; }
		public RoomPlayer LocalPlayer { get; private set; }

		public void Connect(string region, string userId, string nickName)
		{
			if (IsConnected) return;
			IsConnected = true;
			Region = region;
			UserId = userId;
			NickName = nickName;
			inbox.Enqueue(listener.OnConnected);
		}

		public void JoinLobby(string name)
		{
			if (!IsConnected) return;
			LeaveRoom();
			CurrentLobby = new Lobby(Region, name);
			inbox.Enqueue(listener.OnJoinedLobby);
		}

		/// <summary>Makes a room of this lobby and enters it as its creator; fails when the name is taken.</summary>
		public void CreateRoom(string name, int maxPlayers, Dictionary<string, object> properties)
		{
			Room room = CurrentLobby != null && CurrentRoom == null ? RoomService.Create(CurrentLobby, name, maxPlayers, properties) : null;
			Enter(room);
		}

		/// <summary>Enters the room of this name; fails when it is missing, closed or full.</summary>
		public void JoinRoom(string name)
		{
			Room room = CurrentLobby != null && CurrentRoom == null ? RoomService.Find(CurrentLobby, name) : null;
			Enter(room != null && room.IsOpen && room.Players.Count < room.MaxPlayers ? room : null);
		}

		/// <summary>Enters any open room of this lobby that has a free place; fails when there is none.</summary>
		public void JoinRandomRoom()
		{
			Enter(CurrentLobby != null && CurrentRoom == null ? RoomService.FindOpen(CurrentLobby) : null);
		}

		void Enter(Room room)
		{
			if (room == null)
			{
				inbox.Enqueue(listener.OnJoinRoomFailed);
				return;
			}
			RoomPlayer me = new RoomPlayer { ActorNumber = room.nextActorNumber++, UserId = UserId, NickName = NickName };
			if (room.Players.Count == 0) room.CreatorActorNumber = me.ActorNumber;
			foreach (RealtimePeer other in room.peers)
			{
				IRealtimeListener l = other.listener;
				other.inbox.Enqueue(() => l.OnPlayerEntered(me));
			}
			room.Players.Add(me);
			room.peers.Add(this);
			CurrentRoom = room;
			LocalPlayer = me;
			inbox.Enqueue(listener.OnJoinedRoom);
		}

		/// <summary>Closes the room to new players (its creator only).</summary>
		public void CloseRoom()
		{
			if (CurrentRoom != null && LocalPlayer.ActorNumber == CurrentRoom.CreatorActorNumber) CurrentRoom.IsOpen = false;
		}

		/// <summary>Sends a player out of the room (its creator only).</summary>
		public void Kick(int actorNumber)
		{
			if (CurrentRoom == null || LocalPlayer.ActorNumber != CurrentRoom.CreatorActorNumber || actorNumber == LocalPlayer.ActorNumber) return;
			RealtimePeer target = CurrentRoom.peers.Find(p => p.LocalPlayer.ActorNumber == actorNumber);
			if (target != null) target.Leave(LeaveReason.Kicked);
		}

		public void LeaveRoom()
		{
			if (CurrentRoom != null) Leave(LeaveReason.Self);
		}

		/// <summary>
		/// Takes this client out of its room. When the creator leaves a room that is still open, the
		/// room is removed and the others are sent out too; the last one out removes it as well.
		/// </summary>
		void Leave(LeaveReason reason)
		{
			Room room = CurrentRoom;
			RoomPlayer me = LocalPlayer;
			room.Players.Remove(me);
			room.peers.Remove(this);
			CurrentRoom = null;
			LocalPlayer = null;
			inbox.Enqueue(() => listener.OnLeftRoom(reason));
			foreach (RealtimePeer other in room.peers)
			{
				IRealtimeListener l = other.listener;
				other.inbox.Enqueue(() => l.OnPlayerLeft(me));
			}
			if (room.Players.Count == 0 || (room.IsOpen && me.ActorNumber == room.CreatorActorNumber))
			{
				RoomService.Remove(room);
				foreach (RealtimePeer other in room.peers.ToArray()) other.Leave(LeaveReason.RoomRemoved);
			}
		}

		public void Disconnect()
		{
			if (!IsConnected) return;
			LeaveRoom();
			CurrentLobby = null;
			IsConnected = false;
			inbox.Enqueue(listener.OnDisconnected);
		}

		/// <summary>Sends an event to the players of the room, this one too when toSelf is set.</summary>
		public void RaiseEvent(byte code, object content, bool toSelf)
		{
			if (CurrentRoom == null) return;
			int sender = LocalPlayer.ActorNumber;
			foreach (RealtimePeer peer in CurrentRoom.peers)
			{
				if (peer == this && !toSelf) continue;
				IRealtimeListener l = peer.listener;
				peer.inbox.Enqueue(() => l.OnEvent(code, sender, content));
			}
		}

		/// <summary>Hands what has come in for this client to its listener.</summary>
		public void Service()
		{
			while (inbox.Count > 0) inbox.Dequeue()();
		}
	}
}
