/*
 * One row of the consecutive login bonus master: a login count plus type, id and num, read from a
 * server dictionary. Initialize zeroes all four first, so the parameterless constructor gives an
 * all-zero row.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 連続ログインボーナスのマスタ
	/// </summary>
	[Serializable]
	public class LoginBonusContinuityData
	{
		public uint login_count;
		public uint type;
		public uint id;
		public uint num;

		public LoginBonusContinuityData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public LoginBonusContinuityData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			// Each key is read on its own through HttpConnect, and no value is checked here.
			login_count = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "login_count" );
			type = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "type" );
			id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "id" );
			num = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "num" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			login_count = 0;
			type = 0;
			id = 0;
			num = 0;
		}
	}
}
