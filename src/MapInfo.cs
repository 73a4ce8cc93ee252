/*
 * Holds one map definition in serializable form. Clear condition and marutai are ints that
 * Map.Init casts to the nested enums; the grid is a MapArray of eleven MapLine rows; and enemy
 * sets, items, deploy directions and skill IDs are stored in lists and arrays. Clone copies the
 * grid and every list and array so the copy can be edited on its own. MapArray keeps rows
 * outermost (lines[y].chips[x]), while its indexer and ToArray put x first, the order Map uses.
 * The asset and binary path helpers follow MapBgInfo's pattern with the "Map_" prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マップ情報クラス
/// </summary>

[Serializable]
public class MapInfo
{
	/// <summary>
	/// The order matches GetClearCondNames, and the stored clearCond int indexes both.
	/// </summary>
	public enum ClearCond
	{
		DestroyAll,
		DestroyBoss,
	}

	public enum Marutai
	{
		Goal,
		Leader,
		Vip,
		None,
	}

	public uint						mapBgId;
	public int						clearCond;
	public int						marutai;
	public uint						vipUnitId;	// 「敵VIP」のジャンプ先VIPのユニットID(０なら無し)

	public MapArray					map = new MapArray();
	public List<EnemySet>			enemySetList = new List<EnemySet>();
	public List<MapItemInfo>		mapItemList = new List<MapItemInfo>();
	
	public string					title = string.Empty;
	public string					langMapTitleId = string.Empty;
	public string					subTitle = string.Empty;
	public string					langMapSubTitleId = string.Empty;
	public int						poisonDamage = 10;
	public int						spDamage = 5;
	public int						hp = 1;
	public int						healRate = 50;

	/// <summary>
	/// Map.SetDeployWays reads this array only when its length is exactly 6.
	/// </summary>
	public int[] deployWays = new int[6];
	public int vipWay = 5;	// VIPの方向

	public List<uint> mapSkill = new List<uint>();

	public MapInfo()
	{
	}

	public static string[] GetClearCondNames()
	{
		return new string[]
		{
			"全滅",
			"ボス討伐",
		};
	}

	public static string[] GetMarutaiNames()
	{
		return new string[]
		{
			"出口",
			"リーダー",
			"VIP",
			"なし",
		};
	}

	/// <summary>
	/// Adds up coin over Coin items only; other item types, or an empty list, add nothing, so the
	/// result can be 0.
	/// </summary>
	public int GetMaxCoin()
	{
		int max = 0;
		foreach (var itemInfo in mapItemList)
		{
			if (itemInfo.item == DropItemInfo.ItemType.Coin)
			{
				max += itemInfo.coin;
			}
		}
		return max;
	}

	public string GetWaveString()
	{
		var tmpList = new List<string>();
		foreach(var setInfo in enemySetList)
		{
			// A rate of 1000 is written as the ID alone. For example, set 3 at rate 1000 and set 7
			// at rate 500 give "3/7@500", and an empty list gives "".
			if (setInfo.rate == 1000)
			{
				tmpList.Add(String.Format("{0}", setInfo.enemySetId));
			}
			else
			{
				tmpList.Add(String.Format("{0}@{1}", setInfo.enemySetId, setInfo.rate));
			}
		}
		return String.Join("/", tmpList.ToArray());
	}

	public MapInfo Clone()
	{
		MapInfo info = (MapInfo)MemberwiseClone();

		info.map = map.Clone();

		info.mapItemList = new List<MapItemInfo>();
		foreach (MapItemInfo itemInfo in mapItemList)
		{
			info.mapItemList.Add(itemInfo.Clone());
		}

		// Copied element by element into a new six-slot array so the two objects do not share it.
		info.deployWays = new int[6];
		for (int i = 0; i < deployWays.Length; i++)
		{
			info.deployWays[i] = deployWays[i];
		}

		info.enemySetList = new List<EnemySet>();
		foreach (EnemySet enemySet in enemySetList)
		{
			info.enemySetList.Add(enemySet.Clone());
		}

		info.mapSkill = new List<uint>();
		foreach (uint skillId in mapSkill)
		{
			info.mapSkill.Add(skillId);
		}

		return info;
	}

	// 使わない静的なデータを削る
	public bool Optimize()
	{
		var ret = false;
		foreach (var item in mapItemList)
		{
			// |= does not short-circuit, so every item's Optimize runs even after one has returned
			// true.
			ret |= item.Optimize();
		}
		return ret;
	}

	//=========================================================================
	// アセット情報
	//

	/// <summary>
	/// マップデータ取得
	/// </summary>
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/MapData/";
	}

	/// <summary>
	/// マップバイナリデータ取得
	/// </summary>
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/MapDataBin/";
	}

	public static string GetAssetName(uint mapId)
	{
		return "Map_" + mapId;
	}

	//=========================================================================
	// マップ情報部
	//

	/// <summary>
	/// マップアセットパス取得
	/// </summary>
	public static string GetAssetPath(uint mapId)
	{
		return GetAssetPath(GetAssetName(mapId));
	}
	public static string GetAssetPath(string name)
	{
		return GetAssetDir() + name + ".prefab";
	}

	/// <summary>
	/// マップバイナリファイルパス取得
	/// ストリーミングアセット基準
	/// </summary>
	public static string GetBinPath(uint mapId)
	{
		return ("MapDataBin/" + GetAssetName(mapId) + ".bytes").ToLower();
	}

	/// <summary>
	/// マップバイナリファイル名
	/// ストリーミングアセット基準
	/// </summary>
	public static string GetBinName(uint mapId)
	{
		return (GetAssetName(mapId) + ".bytes").ToLower();
	}

	/// <summary>
	/// パッケージ用アセット名取得
	/// </summary>
	public static string GetPackingAssetName()
	{
		return "Map";
	}

	/// <summary>
	/// マップアセットパス取得
	/// </summary>
	public static string GetPackingAssetPath()
	{
		return GetAssetPath(GetPackingAssetName());
	}

	/// <summary>
	/// パッケージ用バイナリデータのパス名
	/// </summary>
	public static string GetPackingBinPath()
	{
		return ("MapDataBin/" + GetPackingAssetName()).ToLower();
	}

	/// <summary>
	/// パッケージ用バイナリデータのファイル名
	/// </summary>
	public static string GetPackingBinName()
	{
		return GetPackingAssetName().ToLower();
	}
}

[Serializable]
public class MapArray
{
	/// <summary>
	/// Eleven rows, one per y, each holding eleven chips.
	/// </summary>
	public MapLine[] lines = new MapLine[11];

	public MapArray()
	{
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = new MapLine();
		}
	}

	public MapArray Clone()
	{
		MapArray data = new MapArray();
		for (int i = 0; i < lines.Length; i++)
		{
			data.lines[i] = lines[i].Clone();
		}
		return data;
	}

	/// <summary>
	/// The first index is x (the column), even though storage is by row.
	/// </summary>
	public int this[int x, int y]
	{
		get
		{
			return lines[y].chips[x];
		}
		set
		{
			lines[y].chips[x] = value;
		}
	}

	public int[,] ToArray()
	{
		int[,] data = new int[11, 11];
		for (int y = 0; y < 11; y++)
		{
			for (int x = 0; x < 11; x++)
			{
				// Stores [x, y] so the result can be indexed the same way as Map.map and
				// Map.GetMap.
				data[x, y] = lines[y].chips[x];
			}
		}
		return data;
	}
}

[Serializable]
public class MapLine
{
	public int[] chips = new int[11];

	public MapLine()
	{
	}

	/// <summary>
	/// Builds a fresh chips array and copies each value into it, so the copy shares no array with
	/// the source.
	/// </summary>
	public MapLine Clone()
	{
		MapLine line = new MapLine();
		for (int i = 0; i < line.chips.Length; i++)
		{
			line.chips[i] = chips[i];
		}
		return line;
	}
}
