/*
 * Holds one limited jewel's id, sort number and its open, end and expiry dates, all reset to zero
 * or MinValue by Initialize when the constructor runs.
 */
using System;

namespace Net
{
	/**
	 *	@brief	限定ジュエル期間管理データ
	 */
	[System.Serializable]
	public class JewelLimitedMasterData
	{
		public		ushort		jewel_limited_id;			//!< 限定ジュエルID
		public 		uint		sort_no;					//!< 現在未使用
		public		DateTime	op_date;					//!< 開始日
		public		DateTime	ed_date;					//!< 終了日
		public		DateTime	expire_date;				//!< 消滅日

		/// コンストラクタ
		public JewelLimitedMasterData()
		{
			this.Initialize();
		}
		
		/// 初期化
		public void Initialize()
		{
			jewel_limited_id = 0;
			sort_no = 0;
			op_date = new DateTime();
			ed_date = new DateTime();
			expire_date = new DateTime();
		}
	}
}
