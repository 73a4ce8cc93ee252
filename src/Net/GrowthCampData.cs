/*
 * Holds one growth-rate campaign entry. The parameterless constructor clears it through
 * Initialize, and the other constructor reads it from a parsed response.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/**
	 *	@brief	キャンペーン用グロース抽選率補正データ
	 */
	[System.Serializable]
	public class GrowthCampData
	{
		public uint camp_growth_id;			//!< キャンペーングロースID
		public ushort camp_growth_type;		//!< グロース対象キャラのレア種類
		public ushort correction ;			//!< 表示倍率
		public DateTime op_date;			//!< 開始日
		public DateTime ed_date;			//!< 終了日

		/// コンストラクタ
		public GrowthCampData()
		{
			this.Initialize();
		}

		/// <summary>
		/// Expects a Dictionary&lt;string, object&gt; and reads each field by its key through
		/// HttpConnect.DeserializeObjectToKeyword, using the field's type as the type argument.
		/// Initialize is not called on this path, so every value comes from those reads.
		/// </summary>
		public GrowthCampData( object _value )
		{
			Dictionary<string, object> dic = _value as Dictionary<string, object>;

			camp_growth_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "camp_growth_id" );
			camp_growth_type = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "camp_growth_type" );
			correction = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "correction" );
			op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "op_date" );
			ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dic, "ed_date" );
		}

		/// 初期化
		public void Initialize()
		{
			camp_growth_id = 0;
			camp_growth_type = 0;
			correction = 0;
			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
