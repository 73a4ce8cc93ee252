namespace Net{
using System;
	/// <summary>
	/// 解説文開放情報テーブルData.
	/// </summary>
	[System.Serializable]
	public class DescriptionOpenData 
	{
		/// <summary>
		/// 説明文開放情報テーブルのID.
		/// </summary>
		public int description_open_id;
		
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
		public DescriptionOpenData()
		{
			// After construction, both dates are DateTime.MinValue.
			Initialize();
		}
		
		
		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public void Initialize()
		{
			// The id is a signed int.
			description_open_id		= 0;
			op_date					= default(DateTime);
			ed_date					= default(DateTime);
		}
	};
}
