/*
 * Holds one step-up gasha entry: its id, the target rare gasha ids, a loop limit and open and end
 * dates, cleared by Initialize when the constructor runs.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ステップアップレアガシャマスタ
	 */
	[System.Serializable]
	public class GashaStepupData
	{
		public ushort gasha_stepup_id;						//!< レアガシャ管理ID
		/// <summary>
		/// A single string here, while StepupRareGashaData holds the same list as a string[]. It
		/// resets to empty, not null.
		/// </summary>
		public string gasha_rare_ids;						//!< ステップアップ対象ガシャIDリスト
		public ushort loop_count_limit;						//!< ステップアップ所持ガシャ回数週期の回数
		public DateTime op_date;							//!< ステップアップ開始日
		public DateTime ed_date;							//!< ステップアップ終了日

		/// コンストラクタ
		public GashaStepupData()
		{
			this.Initialize();
		}
	
		/// 初期化
		public void Initialize()
		{
			gasha_stepup_id = 0;
			gasha_rare_ids = string.Empty;
			loop_count_limit = 0;
			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
