/*
 * Holds a map id and the ids of the enemies that can drop on that map, read from a server
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// ステージのマップごとのドロップ対象の敵
	/// </summary>
	[Serializable]
	public class DropUnitData
	{
		public uint map_id;
		public uint[] enemy;

		public DropUnitData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public DropUnitData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			map_id = HttpConnect.DeserializeObjectToKeyword<uint>( dic, "map_id" );
			// The enemy list replaces the empty array from Initialize only when the key holds a
			// list; Convert.ToUInt32 throws on any element it cannot convert.
			List<object> enemyList = (dic != null && dic.ContainsKey( "enemy" )) ? dic["enemy"] as List<object> : null;
			if( enemyList != null ) { enemy = enemyList.ConvertAll( v => Convert.ToUInt32( v ) ).ToArray(); }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			map_id = 0;
			enemy = new uint[0];
		}
	}
}
