namespace Net{
using System;
	/// <summary>
	/// キャラ素材データData.
	/// </summary>
	[System.Serializable]
	public class CharaMaterialData 
	{
		/// <summary>
		/// キャラID.
		/// </summary>
		public uint chara_id;
		
		/// <summary>
		/// 数量.
		/// </summary>
		public uint num;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaMaterialData()
		{
			// Initialize is protected here, unlike the public Initialize on the other models, so
			// outside code cannot reset an instance.
			Initialize();
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_chara_id">Chara identifier.</param>
		/// <param name="_num">Number.</param>
		public CharaMaterialData(uint _chara_id, uint _num)
		{
			// This constructor skips Initialize. Both values come from the arguments.
			chara_id		= _chara_id;
			num				= _num;
		}
		
		/// <summary>
		/// メンバの初期化.
		/// </summary>
		protected void Initialize()
		{
			chara_id		= 0;
			num				= 0;
		}
	};
}
