/*
 * Holds the breakdown of ranking points from a league result: a base value, several bonus fields
 * and total_pt. Each field is read from the key with the same name after Initialize has set all of
 * them to zero.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// リーグ結果のランキングポイント内訳
	/// </summary>
	[Serializable]
	public class RankPtWinData
	{
		public uint base_pt;
		public uint turn_b;
		public uint cattack_b;
		/// <summary>
		/// benefit_b and camp_b are ushort while the other bonuses are uint, so these two hold at
		/// most 65535.
		/// </summary>
		public ushort benefit_b;
		public uint league_b;
		public uint promotion_b;
		public uint wins_b;
		public uint luck_b;
		public ushort camp_b;
		/// <summary>
		/// total_pt is read as sent, not computed here from base_pt and the bonus fields, and
		/// nothing checks that the parts add up to it.
		/// </summary>
		public uint total_pt;

		public RankPtWinData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RankPtWinData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			base_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "base_pt" );
			turn_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "turn_b" );
			cattack_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "cattack_b" );
			benefit_b = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "benefit_b" );
			league_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "league_b" );
			promotion_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "promotion_b" );
			wins_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "wins_b" );
			luck_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "luck_b" );
			camp_b = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "camp_b" );
			total_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "total_pt" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			base_pt = 0;
			turn_b = 0;
			cattack_b = 0;
			benefit_b = 0;
			league_b = 0;
			promotion_b = 0;
			wins_b = 0;
			luck_b = 0;
			camp_b = 0;
			total_pt = 0;
		}
	}
}
