/*
 * Holds one background entry (ids, type, image URL, mission id, sort order and a display period)
 * and builds it either as zero or empty defaults through Initialize, or from a parsed response
 * dictionary whose keys are the field names.
 */
namespace Net{
using System.Collections.Generic;
using System;
	/// <summary>
	/// 背景データClass.
	/// </summary>
	[Serializable]
	public class BackgroundData 
	{
		/// <summary>
		/// 背景インデックスID.
		/// </summary>
		public ushort background_id;
		/// <summary>
		/// 背景区分.
		/// </summary>
		public ushort background_type;
		/// <summary>
		/// 背景URL.
		/// </summary>
		public string background_img_url;
		/// <summary>
		/// ミッションID.
		/// </summary>
		public uint mission_id;
		/// <summary>
		/// 並び順.
		/// </summary>
		public uint sort_no;
		/// <summary>
		/// 演出表示開始日時.
		/// </summary>
		public DateTime op_date;
		/// <summary>
		/// 演出表示終了日時.
		/// </summary>
		public DateTime ed_date;

		/// <summary>
		/// Constructor
		/// </summary>
		public BackgroundData()
		{
			Initialize();
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_value">Value.</param>
		public BackgroundData(object _value)
		{
			// The as-cast gives null instead of throwing when _value is not a Dictionary<string,
			// object>, and each read below then receives that null.
			var result = _value as Dictionary<string, object>;
			this.background_id = HttpConnect.DeserializeObjectToKeyword< ushort >( result, "background_id" );
			this.background_type = HttpConnect.DeserializeObjectToKeyword< ushort >( result, "background_type" );
			this.background_img_url = HttpConnect.DeserializeObjectToKeyword< string >( result, "background_img_url" );
			this.mission_id = HttpConnect.DeserializeObjectToKeyword< uint >( result, "mission_id" );
			this.sort_no = HttpConnect.DeserializeObjectToKeyword< uint >( result, "sort_no" );
			// Each key is the field's own name, and the generic argument sets the target type, for
			// example ushort for the two ids and DateTime for both period dates.
			this.op_date = HttpConnect.DeserializeObjectToKeyword< DateTime >( result, "op_date" );
			this.ed_date = HttpConnect.DeserializeObjectToKeyword< DateTime >( result, "ed_date" );
		}

		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			// Ids, type and sort order reset to 0, the URL to empty rather than null, and both
			// dates to default(DateTime).
			background_id	    = 0;
			background_type 	= 0;
			background_img_url 	= string.Empty;
			mission_id 			= 0;
			sort_no 			= 0;
			op_date				= default(DateTime);
			ed_date				= default(DateTime);
		}
	};
}
