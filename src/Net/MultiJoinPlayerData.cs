/*
 * Holds one player who has joined a multiplayer room, built either empty or from a dictionary
 * decoded from a server response. Both constructors call Initialize first, so every field starts
 * at zero, an empty string or an empty character array before any key is read. The dictionary
 * constructor then sets each scalar field through HttpConnect.DeserializeObjectToKeyword and
 * converts the character list on its own.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// マルチ部屋に参加したプレイヤー
	/// </summary>
	[Serializable]
	public class MultiJoinPlayerData
	{
		public ulong player_id;
		public string player_name;
		public int player_rank;
		public CharaData[] u_chara_multi;
		public uint rtpvp_title_id;
		public uint rtpvp_title_pt;
		public uint rtpvp_ranking;
		public uint rtpvp_ranking_pt;
		public uint rtpvp_frame_id;

		public MultiJoinPlayerData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MultiJoinPlayerData(object _value)
		{
			Initialize();
			// If _value is not a Dictionary<string, object>, dic is null here, and it is still
			// passed as it is to every read below.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			player_id = HttpConnect.DeserializeObjectToKeyword<ulong>( dic, "player_id" );
			player_name = HttpConnect.DeserializeObjectToKeyword<string>( dic, "player_name" );
			player_rank = HttpConnect.DeserializeObjectToKeyword<int>( dic, "player_rank" );
			rtpvp_title_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_title_id" );
			rtpvp_title_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_title_pt" );
			rtpvp_ranking = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_ranking" );
			rtpvp_ranking_pt = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_ranking_pt" );
			rtpvp_frame_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "rtpvp_frame_id" );
			// The character list is replaced only when the dictionary exists, has the key and its
			// value is a List<object>. Otherwise the empty array from Initialize stays, so
			// u_chara_multi is never null after this constructor.
			List<object> charaList = (dic != null && dic.ContainsKey( "u_chara_multi" )) ? dic["u_chara_multi"] as List<object> : null;
			// Each element becomes a CharaData by Newtonsoft.Json building a JToken from it and
			// binding that token onto CharaData's members. Two list entries give a two-element
			// array in the same order.
			if( charaList != null ) { u_chara_multi = charaList.ConvertAll( v => Newtonsoft.Json.Linq.JToken.FromObject( v ).ToObject<CharaData>() ).ToArray(); }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			player_id = 0;
			player_name = string.Empty;
			player_rank = 0;
			u_chara_multi = new CharaData[0];
			rtpvp_title_id = 0;
			rtpvp_title_pt = 0;
			rtpvp_ranking = 0;
			rtpvp_ranking_pt = 0;
			rtpvp_frame_id = 0;
		}
	}
}
