/*
 * Holds one jewel shop product: id, shop type, purchase limit, price, item package text and sale
 * period. Initialize sets every field before the dictionary constructor reads the keys through
 * HttpConnect.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 忍石ショップの商品マスタ
	/// </summary>
	[Serializable]
	public class JewelShopMasterData
	{
		public uint jewel_shop_id;
		public ushort jewel_shop_type;
		public uint limit_count;
		public uint price;
		public string get_item_package;
		public DateTime op_date;
		public DateTime ed_date;

		public JewelShopMasterData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public JewelShopMasterData(object _value)
		{
			Initialize();
			// dic is null for a non-dictionary value; only the package read below checks for that.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			jewel_shop_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "jewel_shop_id" );
			// The shop type is read as ushort, so the server value must fit 0 to 65535.
			jewel_shop_type = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "jewel_shop_type" );
			limit_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "limit_count" );
			price = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "price" );
			// Read only when the key exists; otherwise the value Initialize set stays.
			if (dic != null && dic.ContainsKey("get_item_package")) { get_item_package = HttpConnect.DeserializeObjectToSingle<string>( dic, "get_item_package" ); }
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			jewel_shop_id = 0;
			jewel_shop_type = 0;
			limit_count = 0;
			price = 0;
			get_item_package = "";
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
