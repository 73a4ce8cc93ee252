/*
 * Holds one notice for the player: an id, the message text, and an open date and an end date. Both
 * constructors run Initialize first, and the dictionary constructor then assigns each field from
 * the key with the same name.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// プレイヤーへの通知
	/// </summary>
	[Serializable]
	public class PlayerNotificationData
	{
		public uint notification_id;
		public string message;
		public DateTime op_date;
		public DateTime ed_date;

		public PlayerNotificationData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public PlayerNotificationData(object _value)
		{
			Initialize();
			// If _value is not a Dictionary<string, object>, dic is null, and it is still passed
			// to every read below.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			notification_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "notification_id" );
			message = HttpConnect.DeserializeObjectToKeyword<string>( dic, "message" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			notification_id = 0;
			message = string.Empty;
			op_date = default(DateTime);
			ed_date = default(DateTime);
		}
	}
}
