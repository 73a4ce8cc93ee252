/*
 * Holds how many times the player has received one purchase bonus, as a bonus id and a count. Both
 * constructors run Initialize first, and the dictionary constructor then reads the two keys with
 * the same names.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーの購入特典の受け取り状況
	/// </summary>
	[Serializable]
	public class ProductBonusData
	{
		public uint product_bonus_id;
		public uint get_count;

		public ProductBonusData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public ProductBonusData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			product_bonus_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "product_bonus_id" );
			// This count is unsigned, while get_count in ProductBonusMasterData is an int, so
			// comparing the two needs a conversion.
			get_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "get_count" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			product_bonus_id = 0;
			get_count = 0;
		}
	}
}
