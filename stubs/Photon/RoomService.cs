// Stand-in for the Photon client library (namespace ExitGames.Client.Photon): the room service
// behind it. There is no network here: lobbies and rooms live in memory in this process, so two
// clients in one run (two players, or a player and the CPU opponent) meet in one room and exchange
// events. A change is made at once; each client hears of it when it calls RealtimePeer.Service.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>Why a client is no longer in its room.</summary>
	public enum LeaveReason { Self, Kicked, RoomRemoved }

	/// <summary>A lobby of a region: the rooms are listed and joined by name inside it.</summary>
	public class Lobby
	{
		public readonly string Name;
		public readonly string Region;

		public Lobby(string region, string name) { Region = region; Name = name; }
	}

	/// <summary>A player in a room, as every client in that room sees it.</summary>
	public class RoomPlayer
	{
		public int ActorNumber;
		public string UserId;
		public string NickName;
	}

	/// <summary>A room of a lobby. Its creator is the first actor; it may close the room to new players.</summary>
	public class Room
	{
		public string Name;
		public Lobby Lobby;
		public int MaxPlayers;
		public bool IsOpen = true;
		public int CreatorActorNumber;
		public Dictionary<string, object> Properties = new Dictionary<string, object>();
		public List<RoomPlayer> Players = new List<RoomPlayer>();

		internal int nextActorNumber = 1;
		internal List<RealtimePeer> peers = new List<RealtimePeer>();
	}

	/// <summary>The service's state: every room of every lobby in this process.</summary>
	public static class RoomService
	{
		static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

		static string Key(Lobby lobby, string name) { return lobby.Region + "/" + lobby.Name + "/" + name; }

		/// <summary>Drops every room (a test's own call, between runs).</summary>
		public static void Reset() { rooms.Clear(); }

		internal static Room Find(Lobby lobby, string name)
		{
			Room room;
			return rooms.TryGetValue(Key(lobby, name), out room) ? room : null;
		}

		internal static Room Create(Lobby lobby, string name, int maxPlayers, Dictionary<string, object> properties)
		{
			if (Find(lobby, name) != null) return null;
			Room room = new Room { Name = name, Lobby = lobby, MaxPlayers = maxPlayers };
			if (properties != null) foreach (var p in properties) room.Properties[p.Key] = p.Value;
			rooms[Key(lobby, name)] = room;
			return room;
		}

		internal static Room FindOpen(Lobby lobby)
		{
			foreach (Room room in rooms.Values)
			{
				if (room.Lobby.Region == lobby.Region && room.Lobby.Name == lobby.Name && room.IsOpen && room.Players.Count < room.MaxPlayers)
					return room;
			}
			return null;
		}

		internal static void Remove(Room room) { rooms.Remove(Key(room.Lobby, room.Name)); }
	}
}
