/*
 * Holds one master row for a product purchase bonus: which bonus, which product, a count, and an
 * open date and an end date. Initialize sets the numbers to zero and both dates to
 * default(DateTime). The dictionary constructor runs it and then reads every field from the key
 * with the same name.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 商品購入特典のマスタ
	/// </summary>
	[Serializable]
	public class ProductBonusMasterData
	{
		public uint product_bonus_id;
		public uint product_id;
		/// <summary>
		/// This field is signed, unlike get_count in ProductBonusData, so it can store a negative
		/// value.
		/// </summary>
		public int get_count;
		public DateTime op_date;
		public DateTime ed_date;

		public ProductBonusMasterData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public ProductBonusMasterData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			product_bonus_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "product_bonus_id" );
			product_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "product_id" );
			get_count = HttpConnect.DeserializeObjectToKeyword<int>( dic, "get_count" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			product_bonus_id = 0;
			product_id = 0;
			get_count = 0;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
