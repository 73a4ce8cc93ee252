/*
 * Holds one spending-limit row: an id, an age range given by age_min and age_max, and a
 * limit_price. All four are unsigned and start at zero through Initialize, which the dictionary
 * constructor calls before it reads each key.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 課金の上限マスタ
	/// </summary>
	[Serializable]
	public class ProductLimitData
	{
		public uint product_limit_id;
		public uint age_min;
		public uint age_max;
		public uint limit_price;

		public ProductLimitData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public ProductLimitData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			product_limit_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "product_limit_id" );
			// Nothing here checks that age_min is not above age_max; the pair is stored as sent.
			age_min = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "age_min" );
			age_max = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "age_max" );
			limit_price = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "limit_price" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			product_limit_id = 0;
			age_min = 0;
			age_max = 0;
			limit_price = 0;
		}
	}
}
