/*
 * Pairs a limited jewel shop id with its purchase count, both zeroed by Initialize when the
 * constructor runs.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ジュエル超激熱チャレンジユーザーデータ
	 */
	[System.Serializable]
	public class JewelShopLimitedData
	{
		public		ushort	jewel_shop_limited_id;		//!< ジュエルショップ管理ID
		public		ushort	get_count;					//!< 購入回数


		/// コンストラクタ
		public JewelShopLimitedData()
		{
			this.Initialize();
		}

		/// 初期化
		public void Initialize()
		{
			jewel_shop_limited_id = 0 ;
			get_count = 0;
		}
	}
}
