namespace Net{
using System;
	/// <summary>
	/// 達成度の獲得データクラス.
	/// </summary>
	[System.Serializable]
	public class AchievementEventInfoData 
	{
		/// <summary>
		/// ギミック開放情報テーブルのID.
		/// </summary>
		public uint achievement_id;	
		/// <summary>
		/// 獲得項目データ.
		/// </summary>
		public EventInfoData info;
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public AchievementEventInfoData()
		{
			// info is created here, so a new instance never has a null info.
			Initialize();
		}

		/// <summary>
		/// メンバの初期化.
		/// </summary>
		public void Initialize()
		{
			achievement_id = 0;
			// A fresh EventInfoData is made instead of clearing the old one, so any outside
			// reference to the old info keeps its values.
			info		   = new EventInfoData();
		}
	};
}
