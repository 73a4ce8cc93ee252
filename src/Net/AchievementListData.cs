namespace Net{
using System.Collections.Generic;
using System;
	/// <summary>
	///　アチーブメントリストのレスポンスクラス.
	/// </summary>
	[System.Serializable]
	public class AchievementListData 
	{
		/// <summary>
		/// 達成度データ一覧.
		/// </summary>
		public Dictionary<string, AchievementData>	u_achievement;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public AchievementListData()
		{
			// The dictionary is created at once, so callers can add or look up entries without
			// checking for null.
			Initialize();
		}
		
		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			// A new dictionary replaces the old one, so any reference still held to the old one no
			// longer matches this object.
			u_achievement = new Dictionary<string, AchievementData>();
		}
	};
}
