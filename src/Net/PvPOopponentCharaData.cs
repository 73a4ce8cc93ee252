/*
 * Holds one character of an arena opponent: the stats inherited from CharaUnitData plus
 * growth_count. The dictionary constructor reads the shared character keys and then growth_count,
 * and InitializeInternal resets only growth_count.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// PvP の対戦相手のキャラ
	/// </summary>
	[Serializable]
	public class PvPOopponentCharaData : CharaUnitData
	{
		public uint growth_count;

		public PvPOopponentCharaData() : base()
		{
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PvPOopponentCharaData(object _value) : base()
		{
			// If _value is not a Dictionary<string, object>, dic is null, and it is still passed
			// to each read below.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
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
			// growth_count is a uint here, while PlayerData stores the same key as a ushort, so
			// this class can hold values above 65535.
			growth_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "growth_count" );
		}

		protected override void InitializeInternal()
		{
			growth_count = 0;
		}
	}
}
