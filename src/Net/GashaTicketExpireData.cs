using System;

namespace Net
{
	/// <summary>   チケットの期限付きの終了期間  </summary>
	[System.Serializable]
	public class GashaTicketExpireData
	{
		/// ガシャチケットID
		public uint g_ticket_id;				//!< ガシャチケットID
		/// <summary>
		/// Starts at DateTime.MinValue until the server supplies a date.
		/// </summary>
		public DateTime expire_date;			//!< 消滅期間

		/// コンストラクタ
		public GashaTicketExpireData()
		{
			this.Initialize();
		}

		/// 初期化
		public void Initialize()
		{
			g_ticket_id = 0;
			expire_date = new DateTime();
		}
	}
}
