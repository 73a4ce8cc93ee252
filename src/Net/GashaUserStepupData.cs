/*
 * Tracks a player's step-up progress as a step-up id and a count, both zeroed by Initialize when
 * the constructor runs.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ユーザーステップアップステータスデータ
	 */
	[System.Serializable]
	public class GashaUserStepupData
	{
		public ushort gasha_stepup_id;						//!< ステップアップ管理ID
		public ushort stepup_count;							//!< ステップアップ回数

		/// コンストラクタ
		public GashaUserStepupData()
		{
			this.Initialize();
		}
		
		/// 初期化
		public void Initialize()
		{
			gasha_stepup_id = 0;
			stepup_count = 0;
		}
	}
}
