/*
 * Holds the special jewel breakdown of a league result: a base amount, several bonus parts and a
 * total, each read as a plain number from a server dictionary.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// リーグ結果の特別石の内訳
	/// </summary>
	[Serializable]
	public class JewelSpecialWinData
	{
		public uint base_pt;
		public uint wins_b;
		public uint opponent_b;
		public uint league_b;
		public ushort camp_b;
		public uint total_pt;

		public JewelSpecialWinData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public JewelSpecialWinData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			base_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "base_pt" );
			wins_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "wins_b" );
			opponent_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "opponent_b" );
			league_b = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "league_b" );
			// camp_b is read as ushort while the other parts are uint, so its value must fit 0 to
			// 65535.
			camp_b = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "camp_b" );
			// The total comes from the server and is not summed here from the parts.
			total_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "total_pt" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			base_pt = 0;
			wins_b = 0;
			opponent_b = 0;
			league_b = 0;
			camp_b = 0;
			total_pt = 0;
		}
	}
}
