/*
 * Holds one shared gasha's display settings, consume count and open and end dates as a
 * serializable record. The constructor runs Initialize, so a new instance has empty strings rather
 * than nulls.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ガシャ共通データ
	 */
	[System.Serializable]
	public class GashaFriendData
	{
		public		ushort		gasha_friend_id;			//!< ガシャ共通ID
		public		uint		gasha_type;					//!< ガシャの種類
		public		ushort		front_banner_id;			//!< 前面バナーID
		public		ushort		top_banner_id;				//!< 上部バナーID
		public		string		banner_chara_ids;			//!< TOPバナーキャラリスト（カンマ区切り）
		public		ushort		news_id;					//!< お知らせID
		public		string		name;						//!< ガシャの名前
		public		string		ticker;						//!< ガシャの説明
		public		string		detail_url;					//!< 詳細URL（設置不要ならNULL）
		public		string		confirm_message;			//!< 開催前コメントに表示する文字
		public		ushort		once_consume_num;			//!< 1回の消費個数（ガシャ確認用）※クライアント側で消費数は決定していないので無視
		public		DateTime	op_date;					//!< 開始日
		public		DateTime	ed_date;					//!< 終了日

		/// コンストラクタ
		public GashaFriendData()
		{
			this.Initialize();
		}
	
		/// 初期化
		public void Initialize()
		{
			// Initialize is public and can clear an instance for reuse. It sets numbers to 0,
			// strings to string.Empty and dates to DateTime.MinValue.
			gasha_friend_id		= 0;
			gasha_type			= 0;
			front_banner_id		= 0;
			top_banner_id		= 0;
			banner_chara_ids	= string.Empty;
			news_id				= 0;
			name				= string.Empty;
			ticker				= string.Empty;
			detail_url			= string.Empty;
			confirm_message		= string.Empty;
			once_consume_num	= 0;
			op_date				= new DateTime();
			ed_date				= new DateTime();
		}
	}
}
