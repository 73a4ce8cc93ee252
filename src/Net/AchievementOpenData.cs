namespace Net{
using System;
	/// <summary>
	///　アチーブメント開放情報データRevクラス.
	/// </summary>
	[System.Serializable]
	public class AchievementOpenData 
	{
		/// <summary>
		/// アチーブメント開放情報テーブルのID.
		/// </summary>
		public uint achievement_open_id;
		/// <summary>
		/// 開放条件となるアチーブメントID.
		/// </summary>
		public int achievement_id;
		/// <summary>
		/// 曜日設定値.
		/// </summary>
		public string weeks;
		/// <summary>
		/// 時間帯設定値.
		/// </summary>
		public string hours;
		/// <summary>
		/// 開放対象URLクエリ.
		/// </summary>
		public string scene;
		/// <summary>
		/// 開放対象URL.
		/// </summary>
		public string url;
		/// <summary>
		/// ソートNo.
		/// </summary>
		public uint sort_no;
		/// <summary>
		/// 演出表示開始日時.
		/// </summary>
		public DateTime op_date;
		/// <summary>
		/// 演出表示終了日時.
		/// </summary>
		public DateTime ed_date;
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public AchievementOpenData()
		{
			// After construction, strings are empty rather than null, and dates are
			// DateTime.MinValue.
			Initialize();
		}

		/// <summary>
		/// メンバの初期化.
		/// </summary>
		public void Initialize()
		{
			// The id fields have different types. achievement_open_id is uint and achievement_id
			// is int, so comparing them needs a cast.
			achievement_open_id	= 0;
			achievement_id		= 0;
			weeks				= string.Empty;
			hours				= string.Empty;
			scene				= string.Empty;
			url					= string.Empty;
			sort_no				= 0;
			// default(DateTime) is DateTime.MinValue. The code shown never treats that value as
			// "no limit".
			op_date				= default(DateTime);
			ed_date				= default(DateTime);
		}
	};
}
