/*
 * Holds one banner entry: id, weekday and hour settings kept as raw strings, division, image URL,
 * target scene and URL, linked mission stage open id, a comeback-limited flag, summary and popup
 * text, sort order and a start and end date. It is built either as zero or empty defaults through
 * Initialize, or from a parsed response dictionary by reading each field under a key equal to its
 * name.
 */
namespace Net{
using System.Collections.Generic;
using System;
	/// <summary>
	/// バナーのデータ.
	/// </summary>
	[System.Serializable]
	public class BannerData 
	{
		/// <summary>
		/// バナーID.
		/// </summary>
		public ushort banner_id;

		/// <summary>
		/// 曜日.
		/// </summary>
		public string weeks;

		/// <summary>
		/// 時間帯.
		/// </summary>
		public string hours;

		/// <summary>
		/// バナー区分.
		/// </summary>
		public ushort banner_division;

		/// <summary>
		/// バナー画像URL.
		/// </summary>
		public string banner_img_url;

		/// <summary>
		/// 開放対象URLクエリ.
		/// </summary>
		public string scene;

		/// <summary>
		/// 開放対象URL.
		/// </summary>
		public string url;

		/// <summary>
		/// ミッションステージ開放情報ID.
		/// </summary>
		public ushort mission_stage_open_id;

		/// <summary>
		/// カムバック会場限定フラグ.
		/// </summary>
		public byte comeback_limit_flag;
		
		/// <summary>
		/// 概要文.
		/// </summary>
		public string summary;

		/// <summary>
		/// 告知用文字列.
		/// </summary>
		public string popup;
		
		/// <summary>
		/// ソートNo.
		/// </summary>
		public uint sort_no;
		
		/// <summary>
		/// 開始日時.
		/// </summary>
		public DateTime op_date;
		
		/// <summary>
		/// 終了時間.
		/// </summary>
		public DateTime ed_date;

		/// <summary>
		/// Constructor
		/// </summary>
		public BannerData()
		{
			// The parameterless path goes through Initialize, so no string field is left null.
			Initialize();
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_value">Value.</param>
		public BannerData(object _value)
		{
			// If _value is not a Dictionary<string, object>, the as-cast leaves result null
			// instead of throwing, and every lookup below receives that null.
			var result = _value as Dictionary<string, object>;
			this.banner_id = HttpConnect.DeserializeObjectToKeyword<ushort>(result, "banner_id");
			// weeks and hours stay raw strings; nothing in this class parses them.
			this.weeks = HttpConnect.DeserializeObjectToKeyword<string>(result, "weeks");
			this.hours = HttpConnect.DeserializeObjectToKeyword<string>(result, "hours");
			this.banner_division = HttpConnect.DeserializeObjectToKeyword<ushort>(result, "banner_division");
			this.banner_img_url = HttpConnect.DeserializeObjectToKeyword<string>(result, "banner_img_url");
			this.scene = HttpConnect.DeserializeObjectToKeyword<string>(result, "scene");
			this.url = HttpConnect.DeserializeObjectToKeyword<string>(result, "url");
			this.mission_stage_open_id = HttpConnect.DeserializeObjectToKeyword<ushort>(result, "mission_stage_open_id");
			// comeback_limit_flag is stored as a byte flag, not a bool, and is 0 in the default
			// entry.
			this.comeback_limit_flag = HttpConnect.DeserializeObjectToKeyword<byte>(result, "comeback_limit_flag");
			this.summary = HttpConnect.DeserializeObjectToKeyword<string>(result, "summary");
			this.popup = HttpConnect.DeserializeObjectToKeyword<string>(result, "popup");
			this.sort_no = HttpConnect.DeserializeObjectToKeyword<uint>(result, "sort_no");
			this.op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(result, "op_date");
			this.ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(result, "ed_date");
		}
		
		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			// Every numeric field and flag resets to 0, every string to empty rather than null,
			// and both dates to default(DateTime).
			banner_id	    = 0;
			weeks			= string.Empty;
			hours			= string.Empty;
			banner_division = 0;
			banner_img_url 	= string.Empty;
			scene 			= string.Empty;
			url 			= string.Empty;
			mission_stage_open_id   = 0;
			comeback_limit_flag = 0;
			summary         = string.Empty;
			popup           = string.Empty;
			sort_no 		= 0;
			op_date 		= default(DateTime);
			ed_date 		= default(DateTime);
		}
	};
}
