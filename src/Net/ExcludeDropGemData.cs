/*
 * Holds a map id and the gem ids left out when the result is sent, read from a server dictionary.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 結果送信時に除く(拾わなかった)石
	/// </summary>
	[Serializable]
	public class ExcludeDropGemData
	{
		public uint map_id;
		public uint[] gem;

		public ExcludeDropGemData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public ExcludeDropGemData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			map_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "map_id" );
			// Without a gem key, or when the key holds no list, the empty array from Initialize
			// stays; each element goes through Convert.ToUInt32, which throws if it cannot
			// convert.
			List<object> gemList = (dic != null && dic.ContainsKey( "gem" )) ? dic["gem"] as List<object> : null;
			if( gemList != null ) { gem = gemList.ConvertAll( v => Convert.ToUInt32( v ) ).ToArray(); }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			map_id = 0;
			gem = new uint[0];
		}
	}
}
