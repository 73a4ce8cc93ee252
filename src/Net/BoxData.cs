/*
 * Holds one gift-box entry: the character stats inherited from CharaUnitData plus box number,
 * date, message text, quantity, type code, present flag and two ticket ids, exposed through
 * IPresentItemData. A static converter turns an item package into one entry per listed character,
 * or into one non-character entry when none are listed.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace Net{
	[System.Serializable]
	public class BoxData : CharaUnitData, IPresentItemData
	{
		//贈り物No
		public ulong box_no;
		//贈られた日付
		public DateTime in_date;
		//題名
		public string message_title;
		//説明文
		public string message_detail;
		//数量
		public uint num;
		//種類
		public uint type;
		//プレゼントフラグ
		public byte pflag;
		//ガシャチケットID
		public uint g_ticket_id;
		//id プレミアムガチャチケットID
		public uint id;

		public BoxData() : base(){}

		/// <summary>
		/// The base copy constructor does not call Initialize, so fields not set here keep their
		/// type defaults, and the two message strings stay null.
		/// </summary>
		public BoxData( EventInfoData _eventInfoData ):base(_eventInfoData)
		{
			num = _eventInfoData.num;
			type = _eventInfoData.type;
			g_ticket_id = _eventInfoData.g_ticket_id;
			id = _eventInfoData.id;
		}

		protected override void InitializeInternal ()
		{
			box_no = 0;
			in_date = default(DateTime);
			message_title = string.Empty;
			message_detail = string.Empty;
			num = 0;
			type = 0;
			pflag = 0;
			g_ticket_id = 0;
			id = 0;
		}

		public static List<BoxData> GetConvertItemPackageDataToBoxData(ItemPackageData _itemPackageData)
		{
			var list = new List<BoxData> ();

			// Package arrays are parallel: entry i takes chara_id[i] and index i of each stat
			// array, so each of those arrays must be at least as long as chara_id. plus_sp is
			// never copied and stays 0.
			if (_itemPackageData.chara_id.Length > 0)
			{
				for (int i = 0; i < _itemPackageData.chara_id.Length; ++i)
				{
					var data = new BoxData ();
					data.box_no			= 0;
					data.in_date		= default(DateTime);
					data.message_title	= string.Empty;
					data.message_detail	= string.Empty;
					
					data.num				= _itemPackageData.num;
					data.type				= _itemPackageData.type;
					data.chara_id			= _itemPackageData.chara_id[i];
					data.chara_level		= _itemPackageData.chara_level[i];
					data.skill_level		= _itemPackageData.skill_level[i];
					data.ability_count 		= _itemPackageData.ability_count[i];
					data.luck 				= _itemPackageData.luck[i];
					data.plus_s 			= _itemPackageData.plus_s[i];
					data.plus_a 			= _itemPackageData.plus_a[i];
					data.plus_d 			= _itemPackageData.plus_d[i];

					// exlimit_count is optional; when its array is empty the field keeps the 0 set
					// by the constructor.
					if( _itemPackageData.exlimit_count.Any() )
					{
						data.exlimit_count 		= _itemPackageData.exlimit_count[i];
					}
					
					data.pflag 				= _itemPackageData.pflag;
					data.g_ticket_id		= 0;
					data.id					= 0;
					list.Add( data );
				}
			}
			else
			{
				// With no characters, one entry is built with fixed stats (level 1, skill 1, luck
				// 1) and the package's ticket ids, which SeqId returns for the ticket types.
				var data = new BoxData ();
				data.box_no			= 0;
				data.in_date		= default(DateTime);
				data.message_title	= string.Empty;
				data.message_detail	= string.Empty;
				data.num				= _itemPackageData.num;
				data.type				= _itemPackageData.type;
				data.chara_id			= 0;
				data.chara_level		= 1;
				data.skill_level		= 1;
				data.ability_count 		= 0;
				data.luck 				= 1;
				data.plus_s 			= 0;
				data.plus_a 			= 0;
				data.plus_d 			= 0;
				data.exlimit_count  	= 0;
				data.pflag 				= _itemPackageData.pflag;
				data.g_ticket_id		= _itemPackageData.g_ticket_id;
				data.id					= _itemPackageData.id;
				list.Add( data );
			}
			return list;
		}

		public uint SeqId
		{
			get
			{
				// For example, a ticket type returns g_ticket_id; any type other than the three
				// listed returns 0.
				switch( this.ItemType )
				{
				case GameConfig.PresentItemType.Charactor:
					return this.chara_id;
				case GameConfig.PresentItemType.GashaTicket:
					return this.g_ticket_id;
				case GameConfig.PresentItemType.Gem_Limited:
					return this.id;
				}
				
				return 0;
			}
		}

		public GameConfig.PresentItemType ItemType
		{
			get
			{
				return ( GameConfig.PresentItemType )this.type;
			}
		}

		public uint Num
		{
			get
			{
				return this.num;
			}
		}
	}
}
