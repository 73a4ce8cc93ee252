namespace Net{
using System;
	/// <summary>
	/// 解説文データData.
	/// </summary>
	[System.Serializable]
	public class DescriptionData 
	{
		/// <summary>
		/// 説明文ID.
		/// </summary>
		public ushort description_id;
		
		/// <summary>
		/// ID.
		/// </summary>
		public string id;

		/// <summary>
		/// 文章.
		/// </summary>
		public string ls;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public DescriptionData()
		{
			// After construction, both strings are empty.
			Initialize();
		}


		/// <summary>
		/// メンバの初期化.
		/// </summary>
		public void Initialize()
		{
			// description_id is ushort, while id is a separate string field.
			description_id 		= 0;
			id					= string.Empty;
			ls					= string.Empty;
		}
	};
}
