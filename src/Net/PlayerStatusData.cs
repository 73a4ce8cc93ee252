/*
 * Holds the player's current status from the server: rank and experience, currencies, three energy
 * pools with their recovery timers, and two capacity limits. Every field is an unsigned integer,
 * so each starts at zero from Initialize. The dictionary constructor calls Initialize and then
 * overwrites each field from the key with the same name. No field here is derived from another.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーのステータス
	/// </summary>
	[Serializable]
	public class PlayerStatusData
	{
		public uint player_rank;
		public uint player_exp;
		public uint coin;
		public uint friend_point;
		public uint jewel;		// 忍石(有償+無償)
		public uint jewel_normal;
		public uint jewel_rare;
		public uint jewel_special;
		public uint stamina;
		/// <summary>
		/// The recovery-time fields for stamina, pvp_energy and league_energy are plain uint values
		/// taken as sent. No unit or conversion is applied in this class.
		/// </summary>
		public uint stamina_recovery_time;
		public uint stamina_next_recovery_time;
		public uint pvp_energy;
		public uint pvp_energy_recovery_time;
		public uint pvp_energy_next_recovery_time;
		public uint league_energy;
		/// <summary>
		/// Kept as a value separate from league_energy; nothing here adds the two together.
		/// </summary>
		public uint league_energy_over;
		public uint league_energy_recovery_time;
		public uint league_energy_next_recovery_time;
		public uint chara_list_cap;		// キャラ枠
		public uint friend_list_cap;		// フレンド枠

		public PlayerStatusData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PlayerStatusData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			player_rank = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "player_rank" );
			player_exp = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "player_exp" );
			coin = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "coin" );
			friend_point = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "friend_point" );
			// The total is read from its own key, not computed from the three jewel_* keys below,
			// and nothing here checks it against them.
			jewel = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "jewel" );
			jewel_normal = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "jewel_normal" );
			jewel_rare = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "jewel_rare" );
			jewel_special = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "jewel_special" );
			stamina = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "stamina" );
			stamina_recovery_time = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "stamina_recovery_time" );
			stamina_next_recovery_time = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "stamina_next_recovery_time" );
			pvp_energy = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "pvp_energy" );
			pvp_energy_recovery_time = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "pvp_energy_recovery_time" );
			pvp_energy_next_recovery_time = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "pvp_energy_next_recovery_time" );
			league_energy = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "league_energy" );
			league_energy_over = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "league_energy_over" );
			league_energy_recovery_time = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "league_energy_recovery_time" );
			league_energy_next_recovery_time = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "league_energy_next_recovery_time" );
			chara_list_cap = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "chara_list_cap" );
			friend_list_cap = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "friend_list_cap" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			// Every field is set to zero. Calling this on an instance that was already filled
			// wipes all the values read from the server.
			player_rank = 0;
			player_exp = 0;
			coin = 0;
			friend_point = 0;
			jewel = 0;
			jewel_normal = 0;
			jewel_rare = 0;
			jewel_special = 0;
			stamina = 0;
			stamina_recovery_time = 0;
			stamina_next_recovery_time = 0;
			pvp_energy = 0;
			pvp_energy_recovery_time = 0;
			pvp_energy_next_recovery_time = 0;
			league_energy = 0;
			league_energy_over = 0;
			league_energy_recovery_time = 0;
			league_energy_next_recovery_time = 0;
			chara_list_cap = 0;
			friend_list_cap = 0;
		}
	}
}
