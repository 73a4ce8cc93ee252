/*
 * Stores how many of one limited jewel a user holds, both values zeroed by Initialize.
 */
using System;

namespace Net
{
	/**
	 *	@brief	限定ジュエルユーザーデータ
	 */
	[System.Serializable]
	public class JewelLimitedData
	{
		public		uint	jewel_limited_id;		//!< 限定ジュエルID
		public		uint	num;					//!< 個数

		/// コンストラクタ
		public JewelLimitedData()
		{
			this.Initialize();
		}
		
		/// 初期化
		public void Initialize()
		{
			jewel_limited_id = 0;
			num = 0;
		}
	}
}
