namespace Net{
using System;
	/// <summary>
	/// This is one obtained item. It carries character stats from CharaUnitData plus the quantity,
	/// type and ticket ids.
	/// </summary>
	[System.Serializable]
	public class EventInfoData : CharaUnitData
	{		
		/// <summary>
		/// スピード結果で使用するSEQ.
		/// </summary>
		public uint seq;

		/// <summary>
		/// 数量.
		/// </summary>
		public uint num;

		/// <summary>
		/// 種類.
		/// </summary>
		public uint type;

		/// <summary>
		/// New（New獲得したら表示） 0：非表示 1：表示.
		/// </summary>
		public byte new_flag;

		/// <summary>
		/// ガチャチケットID.
		/// </summary>
		public uint g_ticket_id;

		/// <summary>
		/// プレミアムガチャないで出現するpickupチケットID.
		/// </summary>
		public uint id;

		public EventInfoData():base()
		{
		}

		/// <summary>
		/// This copies only the shared stats. seq, num, type, new_flag, g_ticket_id and id stay 0.
		/// </summary>
		public EventInfoData(CharaUnitData _charaUnitData) : base(_charaUnitData)
		{
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public EventInfoData(uint _seq, uint _num, byte _new_flag, CharaUnitData _charaUnitData):base( _charaUnitData )
		{
			// type is always 1 for entries built from a character.
			seq 			= _seq;
			num				= _num;
			type			= 1;
			new_flag		= _new_flag;
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_seq">Seq.</param>
		/// <param name="_num">Number.</param>
		/// <param name="_type">Type.</param>
		/// <param name="_g_ticket_id">_g_ticket_id</param>
		public EventInfoData( uint _seq, uint _num, uint _type, uint _g_ticket_id = 0, uint _id = 0 )
		{
			// This constructor chains to base(), so Initialize and InitializeInternal have already
			// run. The stats are at their defaults here: level 1, skill level 1 and luck 1.
			seq 			= _seq;
			num				= _num;
			type			= _type;
			g_ticket_id		= _g_ticket_id;
			id				= _id;
		}

		/// <summary>
		/// g_ticket_id is not reset here, but on a fresh object it is already 0.
		/// </summary>
		protected override void InitializeInternal()
		{
			seq 			= 0;
			num				= 0;
			type			= 0;
			new_flag		= 0;
			id				= 0;
		}
	};
}
