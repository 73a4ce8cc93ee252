/*
 * Carries an item-change result: updated player status, chara numbers to delete, and string-keyed
 * dictionaries of characters, materials, book entries and tickets.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/**
	*	@brief	アイテム増減データ
	*/
	[System.Serializable]
	public class ItemSaveInfoData
	{
		///<summary>ユーザーステータス</summary>
		public PlayerStatusData u_status;
		///<summary>削除キャラクターリスト</summary>
		public ulong[] delete_chara_no_list;
		///<summary>所持キャラクター</summary>
		public Dictionary<string, CharaData> u_chara;
		///<summary>所持キャラクター素材</summary>
		public Dictionary<string, CharaMaterialData> u_chara_material;
		///<summary>キャラクター図鑑</summary>
		public Dictionary<string, CharaBookData> u_chara_book;
		///<summary>所持ガシャチケット</summary>
		public Dictionary<string, GashaTicketPossessData> u_g_ticket;
	
		/// コンストラクタ
		public ItemSaveInfoData()
		{
			this.Initialize();
		}
		
		/// 初期化
		public void Initialize()
		{
			// Only delete_chara_no_list gets an empty array. The status and all four dictionaries
			// start null, so readers must check for null on a fresh instance.
			u_status = null;
			delete_chara_no_list = new ulong[0];
			u_chara = null;
			u_chara_material = null;
			u_chara_book = null;
			u_g_ticket = null;
		}
	}
}
