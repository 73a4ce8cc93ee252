/*
 * Holds the returning-player login state as a flag byte and a day count, both zero until read from
 * a server dictionary.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 復帰ログインの状態
	/// </summary>
	[Serializable]
	public class LoginBonusComebackInfoData
	{
		public byte comeback_flag;
		public uint comeback_days;

		public LoginBonusComebackInfoData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public LoginBonusComebackInfoData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			// Read as a byte, so the server value must fit 0 to 255.
			comeback_flag = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "comeback_flag" );
			comeback_days = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "comeback_days" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			comeback_flag = 0;
			comeback_days = 0;
		}
	}
}
