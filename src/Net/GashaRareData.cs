/*
 * Holds one rare gasha's settings as a serializable record. The fields are grouped into shared
 * display settings, free-draw settings (S), continuity and bonus settings (R), and general sort
 * and date fields. StepupRareGashaData embeds one of these as gashaRareData.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ガシャデータ
	 */
	[System.Serializable]
	public class GashaRareData
	{
		/// ガシャ種類ID
		public		ushort	gasha_rare_id;				//!< レアガシャID
		public		ushort	gasha_rare_type;			//!< ガシャのレア種類
		/// 共通
		public		uint	gasha_type;					//!< ガシャの種類
		public		ushort	front_banner_id;			//!< 前面バナーID
		public		ushort	top_banner_id;				//!< 上部バナーID
		public		string	banner_chara_ids;			//!< TOPバナーキャラリスト（カンマ区切り）
		public		ushort	news_id;					//!< お知らせID
		public		string	name;						//!< ガシャの名前
		public		string	ticker;						//!< ガシャの説明
		public		string	detail_url;					//!< 詳細URL（設置不要ならNULL）
		public		string	confirm_message;			//!< 開催前コメントに表示する文字
		public		ushort	once_consume_num;			//!< 1回の消費個数（ガシャ確認用）※クライアント側で消費数は決定していないので無視
		/// S
		public		byte	first_free_flag;			//!< 初回無料フラグ
		public		ushort	first_free_count;			//!< 無料での踊れる回数
		/// R
		public		ushort	continuity_count_limit;		//!< 確定試行回数住体の回数（4以上の値）
		public		byte	continuity_flag;			//!< 継続確定発生フラグ
		public		ushort	continuity_count;			//!< 継続確定カウント
		public		ushort	continuity_consume_num;		//!< 1回の消費個数（ガシャ確認用）※クライアント側で消費数は決定していないので無視
		public		ushort	continuity_fixed;			//!< 継続確定で出る固定キャラ
		public		string	once_addtion_item_package;	//!< 1回ガシャ時に出るキャラ
		public		string	continuity_addtion_item_package;		//!< 継続確定ガシャ時に出るキャラ
		public		byte	bonus_flag;					//!< 1抽選キャラ出現時高確率になるボーナスフラグ
		public		ushort	bonus_count;				//!< ボーナスフラグが発生する確率（1/N）
		/// 汎用
		public		uint	sort_no;					//!< ガシャのソート用番号
		public		DateTime op_date;					//!< 開始日
		public		DateTime ed_date;					//!< 終了日

		/// コンストラクタ
		public GashaRareData()
		{
			// Runs Initialize, so a fresh instance never starts with null strings.
			this.Initialize();
		}
	
		/// 初期化
		public void Initialize()
		{
			// Strings are reset to string.Empty rather than null, and both dates to
			// DateTime.MinValue. The grouping of the assignments follows the S and R field blocks
			// above.
			gasha_rare_id				= 0;
			gasha_rare_type				= 0;
			gasha_type					= 0;
			front_banner_id				= 0;
			top_banner_id				= 0;
			banner_chara_ids			= string.Empty;
			news_id						= 0;
			name						= string.Empty;
			ticker						= string.Empty;
			detail_url					= string.Empty;
			confirm_message				= string.Empty;
			once_consume_num			= 0;
			first_free_flag				= 0;
			first_free_count			= 0;
			continuity_flag				= 0;
			continuity_count			= 0;
			continuity_consume_num		= 0;
			continuity_fixed			= 0;
			once_addtion_item_package	= string.Empty;
			continuity_addtion_item_package	= string.Empty;
			bonus_flag					= 0;
			bonus_count					= 0;
			sort_no						= 0;
			op_date						= new DateTime();
			ed_date						= new DateTime();
		}
	}
}
