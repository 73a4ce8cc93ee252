/*
 * Holds a player's public profile together with one character's stats, which come from the
 * CharaUnitData base. The dictionary constructor reads the inherited character fields and then the
 * player fields from the same dictionary, one key per field. InitializeInternal overrides the base
 * hook and resets only the player fields declared here; it leaves the inherited character fields
 * to the base class.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーの公開情報(リーダーキャラ込み)
	/// </summary>
	[Serializable]
	public class PlayerData : CharaUnitData
	{
		public ulong player_id;
		public string player_name;
		public ulong public_id;
		public uint player_rank;
		public DateTime last_access_date;
		public DateTime last_login_date;
		public ushort growth_count;
		public DateTime in_date;
		public uint rtpvp_title_id;
		public uint rtpvp_title_pt;
		public uint rtpvp_ranking;
		public uint rtpvp_ranking_pt;
		public uint rtpvp_frame_id;

		/// <summary>
		/// The body sets nothing; all setup comes from the base constructor.
		/// </summary>
		public PlayerData() : base()
		{
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PlayerData(object _value) : base()
		{
			// Unlike most of the data classes, nothing here calls an Initialize method before
			// reading. Every field named below is assigned directly from its read.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			// These ten reads fill the character fields inherited from CharaUnitData. Each type
			// argument has to fit the inherited field's type, which is why exlimit_count uses
			// ushort and the others use uint.
			chara_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "chara_id" );
			chara_level = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "chara_level" );
			skill_level = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "skill_level" );
			ability_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ability_count" );
			luck = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "luck" );
			plus_s = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_s" );
			plus_a = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_a" );
			plus_d = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_d" );
			plus_sp = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_sp" );
			exlimit_count = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "exlimit_count" );
			player_id = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "player_id" );
			player_name = HttpConnect.DeserializeObjectToKeyword<string>( dic, "player_name" );
			public_id = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "public_id" );
			player_rank = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "player_rank" );
			last_access_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "last_access_date" );
			last_login_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "last_login_date" );
			// The field is a ushort here, so it holds at most 65535. PvPOopponentCharaData stores
			// the same key as a uint.
			growth_count = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "growth_count" );
			in_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "in_date" );
			rtpvp_title_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_title_id" );
			rtpvp_title_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_title_pt" );
			rtpvp_ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_ranking" );
			rtpvp_ranking_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_ranking_pt" );
			rtpvp_frame_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_frame_id" );
		}

		/// <summary>
		/// Clears only the player fields to zero, an empty string or default(DateTime). The
		/// inherited character fields are not touched here.
		/// </summary>
		protected override void InitializeInternal()
		{
			player_id = 0;
			player_name = string.Empty;
			public_id = 0;
			player_rank = 0;
			last_access_date = default(DateTime);
			last_login_date = default(DateTime);
			growth_count = 0;
			in_date = default(DateTime);
			rtpvp_title_id = 0;
			rtpvp_title_pt = 0;
			rtpvp_ranking = 0;
			rtpvp_ranking_pt = 0;
			rtpvp_frame_id = 0;
		}
	}
}
