/*
 * Holds one gasha reward package and exposes it through IPresentItemData. type and num describe
 * the item, the per-character arrays carry stats for character rewards, and g_ticket_id or id
 * identify tickets and limited gems. Initialize makes every array empty rather than null.
 */
using System;

namespace Net
{
	/**
	 *	@brief	ガシャアイテムパッケージ
	 */
	[System.Serializable]
	public class ItemPackageData : IPresentItemData
	{
		/// アイテム種類
		public		uint					type;						//!< アイテム種類
		public		uint					num;						//!< 個数
		//キャラクター
		public		uint[]					chara_id;					//!< キャラID
		public		uint[]					chara_level;				//!< キャラレベル
		public		uint[]					ability_count;				//!< 特性付き数
		public		uint[]					luck;						//!< ラック
		public		uint[]					plus_s;						//!< プラスS
		public		uint[]					plus_a;						//!< プラスA
		public		uint[]					plus_d;						//!< プラスD
		public		uint[]					plus_sp;					//!< プラスSP
		public		uint[]					skill_level;				//!< スキルレベル
		public		uint[]					weight;						//!< 装填データ重さ
		public		ushort[]				exlimit_count;				//!< 限界突破
		//制御用
		public		byte					pflag;						//!< 保管所にある場合不要フラグ（現在未使用）
		//ガシャチケット
		public		uint					g_ticket_id;				//!< ガシャチケットID
		public		uint					id;							//!< アイテムID“
											
		/// コンストラクタ
		public ItemPackageData()
		{
			this.Initialize();
		}
		
		/// 初期化
		public void Initialize()
		{
			type = 0;
			num = 0;
			chara_id = new uint[0];
			chara_level = new uint[0];
			ability_count = new uint[0];
			luck = new uint[0];
			plus_s = new uint[0];
			plus_a = new uint[0];
			plus_d = new uint[0];
			plus_sp = new uint[0];
			skill_level = new uint[0];
			weight = new uint[0];
			exlimit_count = new ushort[0];
			pflag = 0;
			g_ticket_id = 0;
			id = 0;
		}

		/// <summary>
		/// GashaTicket returns g_ticket_id and Gem_Limited returns id. Every other type, characters
		/// included, returns 0.
		/// </summary>
		public uint SeqId { get { 
			switch( this.ItemType ){
				case GameConfig.PresentItemType.GashaTicket:
					return this.g_ticket_id;
				case GameConfig.PresentItemType.Gem_Limited:
					return this.id;
				default:
					return 0;
			}
		} }
		/// <summary>
		/// A plain cast, so any stored uint becomes an enum value even without a matching named
		/// member. Such values fall to the default branch in SeqId.
		/// </summary>
		public GameConfig.PresentItemType ItemType { get { return (GameConfig.PresentItemType)this.type; } }
		public uint Num { get { return this.num; } }
	}
}
