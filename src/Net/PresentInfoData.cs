/*
 * Holds one present entry as three unsigned numbers, type, id and num. The dictionary constructor
 * reads them after Initialize has set them to zero. Nothing here interprets type or checks id and
 * num.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 認証時に届く新着プレゼント
	/// </summary>
	[Serializable]
	public class PresentInfoData
	{
		public uint type;
		public uint id;
		public uint num;

		public PresentInfoData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PresentInfoData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			type = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "type" );
			id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "id" );
			num = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "num" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			type = 0;
			id = 0;
			num = 0;
		}
	}
}
