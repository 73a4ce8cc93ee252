namespace Net{
using System;
	/// <summary>
	/// BGM開放情報テーブルData.
	/// </summary>
	[System.Serializable]
	public class BGMOpenData 
	{
		/// <summary>
		/// BGM開放情報テーブルのID.
		/// </summary>
		public int bgm_open_id;
		/// <summary>
		/// カスタムパラメータ.
		/// </summary>
		public string custom_param;
		/// <summary>
		///  BGMファイル名.
		/// </summary>
		public string file_name;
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
		public BGMOpenData()
		{
			// After construction, the strings are empty and both dates are DateTime.MinValue.
			Initialize();
		}

		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public void Initialize()
		{
			// The id is a signed int here, while most other *_open_id style ids in these models
			// are unsigned.
			bgm_open_id	    = 0;
			custom_param 	= string.Empty;
			file_name 		= string.Empty;
			op_date			= default(DateTime);
			ed_date			= default(DateTime);
		}
	};
}
