/*
 * Wraps a Photon Room and exposes its name, capacity, creator actor number and a seed read from
 * its custom properties. It also holds a Players dictionary keyed by actor number, which starts
 * empty.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.MultiplayCode
{
	/// <summary>
	/// 入室中のルーム。Players は入室番号をキーにしたプレイヤー
	/// </summary>
	public class MultiplayRoom
	{
		public const string SeedKey = "seed";

		private readonly Room room;

		public MultiplayRoom(Room room)
		{
			this.room = room;
			Players = new Dictionary<int, MultiplayPlayer>();
		}

		/// <summary>ルーム名 (フレンド用ルームではパスワード)</summary>
		public string Name { get { return room.Name; } }

		public int MaxPlayers { get { return room.MaxPlayers; } }

		/// <summary>ルームを作ったプレイヤー (ホスト) の入室番号</summary>
		public int HostActorNumber { get { return room.CreatorActorNumber; } }

		/// <summary>ホストが作成時に決めた乱数の種</summary>
		public uint RandomSeed
		{
			get
			{
				object seed;
				// A missing key gives 0. A present value must be boxed as uint, or the unboxing
				// cast throws.
				return room.Properties.TryGetValue(SeedKey, out seed) ? (uint)seed : 0;
			}
		}

		public Dictionary<int, MultiplayPlayer> Players { get; private set; }

		/// <summary>入室順に並べたプレイヤー</summary>
		public List<MultiplayPlayer> GetOrderedPlayers()
		{
			List<MultiplayPlayer> list = new List<MultiplayPlayer>(Players.Values);
			// Returns a new sorted list; for example, actors 3, 1, 2 come back as 1, 2, 3.
			list.Sort((a, b) => a.ActorNumber.CompareTo(b.ActorNumber));
			return list;
		}
	}
}
