/*
 * Pairs a jewel shop id with its purchase count, both zeroed by Initialize.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ジュエルチャレンジ商品
	 */
	[System.Serializable]
	public class JewelShopData
	{
		public		ushort	jewel_shop_id;			//!< ジュエルショップ管理ID
		public		ushort	get_count;				//!< 購入回数


		/// コンストラクタ
		public JewelShopData()
		{
			this.Initialize();
		}

		/// 初期化
		public void Initialize()
		{
			jewel_shop_id = 0 ;
			get_count = 0;
		}
	}
}
