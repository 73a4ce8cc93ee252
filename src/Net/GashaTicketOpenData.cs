/*
 * Describes a ticket-paid gasha. Besides banner and text settings, it can carry two ticket and
 * cost pairs (type1 and type2). GetSheets turns the usable pairs into GashaTicketSheet objects,
 * sorted by consume number. isInfinity is true only when CompareTo returns 1, meaning ed_date is
 * later than the cutoff DateTime it constructs.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 購入シートクラス：GashaTicketOpenDataで使用するクラス
	/// </summary>
	public class GashaTicketSheet
	{
		public uint type_g_ticket_id;
		public ushort type_once_consume_num;

		/// コンストラクタ
		private GashaTicketSheet(){}
		/// <summary>
		/// The only public way to build a sheet; the private parameterless constructor forces every
		/// sheet to carry a ticket id and consume number.
		/// </summary>
		public GashaTicketSheet( uint type_g_ticket_id , ushort type_once_consume_num )
		{
			this.type_g_ticket_id = type_g_ticket_id;
			this.type_once_consume_num = type_once_consume_num;
		}
	}

	/**
	 *	@brief	ガシャチケット開催管理データ
	 */
	[System.Serializable]
	public class GashaTicketOpenData
	{
		public ushort gasha_g_ticket_id;
		public uint gasha_type;						//!< ガシャの種類
		public ushort front_banner_id;				//!< 前面バナーID
		public ushort top_banner_id;				//!< 上部バナーID
		public string banner_chara_ids;				//!< TOPバナーキャラリスト（カンマ区切り）
		public ushort news_id;						//!< お知らせID
		public string name;							//!< ガシャの名前
		public string ticker;						//!< ガシャの説明
		public string detail_url;					//!< 詳細URL（設置不要ならNULL）
		public string confirm_message;				//!< 開催前コメントに表示する文字
		public uint type1_g_ticket_id;
		public ushort type1_once_consume_num;		//!< 1回の消費個数（ガシャ確認用）※クライアント側で消費数は決定していないので無視
		public uint type2_g_ticket_id;
		public ushort type2_once_consume_num;		//!< 1回の消費個数（ガシャ確認用）※クライアント側で消費数は決定していないので無視
		public uint sort_no;						//!< ソート番号
		public DateTime op_date;					//!< 開始日
		public DateTime ed_date;					//!< 終了日

		/// game client use
		public bool isInfinity	{ get { return (ed_date.CompareTo( new DateTime(9999 ,12 ,31) ) == 1 ) ; } }
		/// <summary>
		/// Sorts by type_once_consume_num ascending; ties are broken by ticket id. For ids 3 and 5,
		/// (int)(3u - 5u) wraps to -2, so 3 comes first.
		/// </summary>
		static Comparison<GashaTicketSheet> comp_func = delegate( GashaTicketSheet x, GashaTicketSheet y ){
			return x.type_once_consume_num == y.type_once_consume_num ? (int)(x.type_g_ticket_id - y.type_g_ticket_id) : x.type_once_consume_num - y.type_once_consume_num;
		};

		/// コンストラクタ
		public GashaTicketOpenData()
		{
			this.Initialize();
		}
		
		/// 初期化
		public void Initialize()
		{
			gasha_g_ticket_id = 0;
			gasha_type = 0;
			front_banner_id = 0;
			top_banner_id = 0;
			banner_chara_ids = string.Empty;
			news_id = 0;
			name = string.Empty;
			ticker = string.Empty;
			detail_url = string.Empty;
			confirm_message = string.Empty;
			type1_g_ticket_id = 0;
			type1_once_consume_num = 0;
			type2_g_ticket_id = 0;
			type2_once_consume_num = 0;
			sort_no = 0;
			op_date = new DateTime();
			ed_date = new DateTime();
		}

		/**
		 *	@brief	ガシャエントリー取得
		 */
		public List<GashaTicketSheet> GetSheets()
		{
			// A pair is added only if both its id and its count are above 0, so the list holds 0,
			// 1 or 2 sheets. For example, type1 (id 7, count 10) and type2 (id 4, count 1) give
			// [type2, type1]. A new list is built on each call.
			List<GashaTicketSheet> tmp = new List<GashaTicketSheet>();
			if( type1_g_ticket_id > 0 && type1_once_consume_num > 0 )
				tmp.Add( new GashaTicketSheet( type1_g_ticket_id, type1_once_consume_num ) );
				

			if( type2_g_ticket_id > 0 && type2_once_consume_num > 0 )
				tmp.Add( new GashaTicketSheet( type2_g_ticket_id, type2_once_consume_num ) );

			//ソート
			tmp.Sort( comp_func );

			return tmp;
		}
	}
}
