/*
 * Holds one purchasable product: an id, a store code, a price, a jewel amount and its sale window.
 * Initialize sets the numbers to zero, the code to an empty string and both dates to
 * default(DateTime). The dictionary constructor runs it first and then fills each field from its
 * key.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 課金商品マスタ
	/// </summary>
	[Serializable]
	public class ProductData
	{
		public uint product_id;
		public string product_code;
		public uint price;
		public uint jewel;
		public DateTime op_date;
		public DateTime ed_date;

		public ProductData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public ProductData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			product_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "product_id" );
			// product_code is a string, so it is taken as sent with no parsing.
			product_code = HttpConnect.DeserializeObjectToKeyword<string>( dic, "product_code" );
			price = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "price" );
			jewel = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "jewel" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			product_id = 0;
			product_code = string.Empty;
			price = 0;
			jewel = 0;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
