/*
 * Holds one mail: its number, the partner's player id, the message text, a protect byte and the
 * received time, read key by key from a server dictionary.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// メール 1 通
	/// </summary>
	[Serializable]
	public class MailData
	{
		public ulong mail_no;
		public ulong partner_player_id;
		public string message;
		public byte protect_flag;
		public DateTime in_date;

		public MailData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MailData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			// Both ids are 64-bit and are read as ulong.
			mail_no = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "mail_no" );
			partner_player_id = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "partner_player_id" );
			// message has no ContainsKey check, so its value for a missing key depends on
			// DeserializeObjectToKeyword.
			message = HttpConnect.DeserializeObjectToKeyword<string>( dic, "message" );
			protect_flag = HttpConnect.DeserializeObjectToKeyword<byte>( dic, "protect_flag" );
			in_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "in_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			mail_no = 0;
			partner_player_id = 0;
			message = string.Empty;
			protect_flag = 0;
			in_date = default(DateTime);
		}
	}
}
