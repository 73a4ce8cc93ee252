/*
 * Holds one arena opponent: player identity, ranking and points, one character's stats stored as
 * flat fields, and a team stored as a dictionary of PvPOopponentCharaData. The dictionary
 * constructor calls Initialize, reads the scalar fields from their keys, and then parses
 * team_charas entry by entry. Initialize sets every number to zero, the name to an empty string
 * and team_charas to a new empty dictionary.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// PvP の対戦相手
	/// </summary>
	[Serializable]
	public class PvPOopponentData
	{
		public ulong player_id;
		public string player_name;
		public uint ranking;
		public uint pvp_point;
		public uint chara_id;
		public uint chara_level;
		public uint skill_level;
		public uint ability_count;
		public uint luck;
		public uint plus_s;
		public uint plus_a;
		public uint plus_d;
		public uint plus_sp;
		public uint growth_count;
		public ushort exlimit_count;
		/// <summary>
		/// Keyed by the strings the server sends for each team member; nothing here interprets
		/// those keys.
		/// </summary>
		public Dictionary<string, PvPOopponentCharaData> team_charas;

		public PvPOopponentData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PvPOopponentData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			player_id = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "player_id" );
			player_name = HttpConnect.DeserializeObjectToKeyword<string>( dic, "player_name" );
			ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking" );
			pvp_point = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "pvp_point" );
			chara_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "chara_id" );
			chara_level = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "chara_level" );
			skill_level = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "skill_level" );
			ability_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ability_count" );
			luck = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "luck" );
			plus_s = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_s" );
			plus_a = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_a" );
			plus_d = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_d" );
			plus_sp = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "plus_sp" );
			growth_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "growth_count" );
			exlimit_count = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "exlimit_count" );
			// team_charas is filled only when the key exists and its value is a Dictionary<string,
			// object>. Otherwise the empty dictionary from Initialize stays, so the field is never
			// null after this constructor.
			Dictionary<string, object> charas = (dic != null && dic.ContainsKey( "team_charas" )) ? dic["team_charas"] as Dictionary<string, object> : null;
			// Each entry keeps its server key, and its value is parsed by PvPOopponentCharaData,
			// so three entries give three team members under the same keys.
			if( charas != null ) { foreach( KeyValuePair<string, object> pair in charas ) { team_charas[pair.Key] = new PvPOopponentCharaData( pair.Value ); } }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			player_id = 0;
			player_name = string.Empty;
			ranking = 0;
			pvp_point = 0;
			chara_id = 0;
			chara_level = 0;
			skill_level = 0;
			ability_count = 0;
			luck = 0;
			plus_s = 0;
			plus_a = 0;
			plus_d = 0;
			plus_sp = 0;
			growth_count = 0;
			exlimit_count = 0;
			// Each call creates a new dictionary, so calling Initialize again drops any parsed
			// team instead of clearing the old instance.
			team_charas = new Dictionary<string, PvPOopponentCharaData>();
		}
	}
}
