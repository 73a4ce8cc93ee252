/*
 * Holds the players who have joined a multiplayer room, as a dictionary keyed by the strings the
 * server sends, with each value parsed into a MultiJoinPlayerData.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// マルチ部屋作成後の参加プレイヤー
	/// </summary>
	[Serializable]
	public class MultiPlayerListData
	{
		public Dictionary<string, MultiJoinPlayerData> player_list;

		public MultiPlayerListData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public MultiPlayerListData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			Dictionary<string, object> players = (dic != null && dic.ContainsKey( "player_list" )) ? dic["player_list"] as Dictionary<string, object> : null;
			// Each server key becomes the same key here, and its value is parsed by
			// MultiJoinPlayerData. A missing or non-dictionary player_list leaves the empty
			// dictionary from Initialize, so player_list is never null.
			if( players != null ) { foreach( KeyValuePair<string, object> pair in players ) { player_list[pair.Key] = new MultiJoinPlayerData( pair.Value ); } }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			player_list = new Dictionary<string, MultiJoinPlayerData>();
		}
	}
}
