/*
 * Combines one GashaRareData with step-up settings (target id list, loop limit, open and end
 * dates) in a single serializable record.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ステップアップレアガシャ
	 */
	[System.Serializable]
	public class StepupRareGashaData
	{
		public GashaRareData gashaRareData;					//!< ガシャマスタリスト
		public string[] gasha_rare_ids;						//!< ステップアップ対象ガシャIDリスト
		public ushort gasha_stepup_id;						//!< レアガシャ管理ID
		public ushort loop_count_limit;						//!< ステップアップ所持ガシャ回数週期の回数
		public DateTime op_date;							//!< ステップアップ開始日
		public DateTime ed_date;							//!< ステップアップ終了日

		/// コンストラクタ
		public StepupRareGashaData()
		{
			this.Initialize();
		}
				
		/// 初期化
		public void Initialize()
		{
			// Creates a new, already-initialized GashaRareData, so gashaRareData is never null
			// after this call and any earlier nested object is replaced.
			gashaRareData = new GashaRareData();
			gasha_rare_ids = new string[0];
			gasha_stepup_id = 0;
			loop_count_limit = 0;
			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
