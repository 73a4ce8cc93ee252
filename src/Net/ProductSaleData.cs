/*
 * Holds how many times the player has bought one product, as a product_id and buy_count pair. Both
 * start at zero through Initialize and are then read from the keys with the same names.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーの商品購入状況
	/// </summary>
	[Serializable]
	public class ProductSaleData
	{
		public uint product_id;
		public uint buy_count;

		public ProductSaleData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public ProductSaleData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			product_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "product_id" );
			// The count is unsigned, so it can never hold a negative value.
			buy_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "buy_count" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			product_id = 0;
			buy_count = 0;
		}
	}
}
