namespace Net{
using System;
	/// <summary>
	///　キャラ図鑑データManaControllerクラス.
	/// </summary>
	[System.Serializable]
	public class CharaBookData 
	{
		/// <summary>
		/// キャラID.
		/// </summary>
		public uint chara_id;
		
		/// <summary>
		/// 取得フラグ.
		/// </summary>
		public byte get_flag;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaBookData()
		{
			// A new entry starts with chara_id 0 and get_flag 0.
			Initialize();
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_chara_id">Chara identifier.</param>
		/// <param name="_get_flag">Get flag.</param>
		public CharaBookData(uint _chara_id, byte _get_flag)
		{
			// This constructor does not call Initialize. Both fields are set directly from the
			// arguments.
			chara_id = _chara_id;
			get_flag = _get_flag;
		}

		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			chara_id		= 0;
			get_flag 		= 0;
		}
	};
}
