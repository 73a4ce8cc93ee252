/*
 * Holds one rare-gasha counter row (id, total counter, daily counter, update time), which
 * Initialize clears to zeros and MinValue when the constructor runs.
 */
using System;

namespace Net
{
	/**
	 *	@brief	継続確定カウンタ
	 *			１つの契約で同時に踊れるガシャの数だけ持つ
	 */
	[System.Serializable]
	public class GashaRareCounterEachData
	{
		public uint gasha_rare_id;			//!< レアガシャID
		public uint counter_all;			//!< 通常カウンタ
		public ushort counter_daily;		//!< 日カウンタ
		public DateTime up_date;			//!< 更新日

		/// コンストラクタ
		public GashaRareCounterEachData()
		{
			this.Initialize();
		}
		
		/// 初期化
		public void Initialize()
		{
			gasha_rare_id = 0;
			counter_all = 0;
			counter_daily = 0;
			up_date = new DateTime();
		}
	}
}
