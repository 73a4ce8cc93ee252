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
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			player_list = new Dictionary<string, MultiJoinPlayerData>();
		}
	}
}
