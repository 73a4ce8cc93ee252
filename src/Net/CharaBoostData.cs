namespace Net{
using System;
	/// <summary>
	/// キャラブーストデータData.
	/// </summary>
	[System.Serializable]
	public class CharaBoostData 
	{
		/// <summary>
		/// キャラブーストID.
		/// </summary>
		public uint chara_boost_id;
		
		/// <summary>
		/// キャラID.
		/// </summary>
		public string chara_ids;
		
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
		public CharaBoostData()
		{
			// The parameterless form sets chara_ids to "0", not to an empty string.
			Initialize();
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_chara_boost_id">Chara boost identifier.</param>
		/// <param name="_chara_ids">Chara identifiers.</param>
		public CharaBoostData(uint _chara_boost_id, string _chara_ids, DateTime _op_date, DateTime _ed_date)
		{
			// Initialize is skipped here. The four arguments set every field.
			chara_boost_id	= _chara_boost_id;
			chara_ids		= _chara_ids;
			op_date			= _op_date;
			ed_date			= _ed_date;
		}
		
		/// <summary>
		/// メンバの初期化.
		/// </summary>
		public void Initialize()
		{
			chara_boost_id 	= 0;
			// chara_ids is a string. The default is "0", so code that parses it never sees an
			// empty value from a fresh object.
			chara_ids 		= "0";
			op_date			= default(DateTime);
			ed_date			= default(DateTime);
		}
	};
}
