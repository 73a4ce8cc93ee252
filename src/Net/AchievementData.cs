namespace Net{
using System;
	/// <summary>
	///　達成度データのクラス.
	/// </summary>
	[System.Serializable]
	public class AchievementData 
	{
		/// <summary>
		/// アチーブメントID.
		/// </summary>
		public uint achievement_id;
		/// <summary>
		/// アチーブメントカウンター.
		/// </summary>
		public uint counter;
		/// <summary>
		/// アチーブメント達成フラグ.
		/// </summary>
		public byte achieved_flag;
		/// <summary>
		/// アチーブメント送信フラグ.
		/// </summary>
		public byte send_flag;
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public AchievementData()
		{
			// A new instance starts with every id, counter and flag at 0.
			Initialize();
		}
		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			// Each field is reset to 0, so the same instance can be reused for another entry.
			achievement_id = 0;
			counter = 0;
			achieved_flag = 0;
			send_flag = 0;
		}
	};
}
