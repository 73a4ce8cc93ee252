/*
 * Holds an opponent's league profile: format version, rank, title and ranking values, and their
 * character list. The scalar fields are read by key through HttpConnect after Initialize, while
 * charas_list is converted element by element.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 対戦相手の情報(player_info を読み解いたもの)
	/// </summary>
	[Serializable]
	public class RtPvPPlayerInfoData
	{
		public ushort format_version;
		public uint rank;
		public uint title_pt;
		public uint title_id;
		public uint ranking_pt;
		public uint ranking;
		public List<CharaData> charas_list;

		public RtPvPPlayerInfoData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public RtPvPPlayerInfoData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			format_version = HttpConnect.DeserializeObjectToKeyword<ushort>( dic, "format_version" );
			rank = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rank" );
			title_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_pt" );
			title_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "title_id" );
			ranking_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking_pt" );
			ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "ranking" );
			// A missing key, a null dictionary or a value that isn't a List<object> leaves the
			// empty list Initialize made, so charas_list is never null after construction.
			List<object> charaList = (dic != null && dic.ContainsKey( "charas_list" )) ? dic["charas_list"] as List<object> : null;
			// Each element is turned into a Newtonsoft JToken and mapped onto CharaData, and the
			// new list replaces the one from Initialize.
			if( charaList != null ) { charas_list = charaList.ConvertAll( v => Newtonsoft.Json.Linq.JToken.FromObject( v ).ToObject<CharaData>() ); }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			format_version = 0;
			rank = 0;
			title_pt = 0;
			title_id = 0;
			ranking_pt = 0;
			ranking = 0;
			charas_list = new List<CharaData>();
		}
	}
}
