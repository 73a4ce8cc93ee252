namespace Net
{
	using System.Collections.Generic;

	/// <summary>
	/// ダイアログデータ.
	/// </summary>
	public class DialogData 
	{
		/// <summary>
		/// ダイアログのヘッダー部分.
		/// </summary>
		public string header;

		/// <summary>
		/// ダイアログのボディー部分.
		/// </summary>
		public string body;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DialogData()
		{
			// Both parts start empty rather than null.
			Initialize();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_value">_value</param>
		public DialogData( object _value )
		{
			// If _value is not a string-keyed dictionary, result is null and is still passed to
			// both lookups.
			var result = _value as Dictionary< string , object > ;			
			header		= HttpConnect.DeserializeObjectToKeyword< string >(result, "header" );
			body		= HttpConnect.DeserializeObjectToKeyword< string >(result, "body" );
		}

		/// <summary>
		/// メンバーの初期化.
		/// </summary>
		public void Initialize()
		{
			header					= string.Empty;
			body					= string.Empty;
		}
	};
}
