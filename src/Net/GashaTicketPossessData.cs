namespace Net
{
	/**
	 *	@brief	所持チケットデータ
	 */
	[System.Serializable]
	public class GashaTicketPossessData
	{
		/// ガシャチケットID
		public uint g_ticket_id;				//!< ガシャチケットID
		/// <summary>
		/// This class has no Initialize; a new instance holds zeros from its field defaults.
		/// </summary>
		public uint g_ticket_num;				//!< 所持数
	}
}
