/*
 * Holds a map's background data: shear-shadow settings as integers on a scale of 256, an alternate
 * chip grid, and lists of map objects, effects and gimmicks. Clone copies the grid and every list
 * element, so edits to the copy stay off the original. Two getters select objects by layer. The
 * static helpers build editor asset paths and lowercase binary paths from a background ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マップ背景情報クラス
/// </summary>
[Serializable]
public class MapBgInfo
{
	/// <summary>
	/// Map.Init divides these by 256, so 128 becomes 0.5.
	/// </summary>
	public int shearShadowHeight = 128;
	public int shearShadowSlide;
	public int shearShadowAlpha = 192;
	public int shearShadowHeadAlpha = 255;

	public bool isChangeMapChip;
	public MapArray changeMaps = new MapArray();
	public List<MapObj> mapObjList = new List<MapObj>();
	public List<EnvEff> envEffList = new List<EnvEff>();
	public List<Gimmick.Info> mapGimmickList = new List<Gimmick.Info>();

	public MapBgInfo()
	{
	}

	public MapBgInfo Clone()
	{
		// The memberwise copy handles the value fields; the grid and lists are then replaced with
		// fresh copies.
		MapBgInfo info = (MapBgInfo)MemberwiseClone();

		info.changeMaps = changeMaps.Clone();

		info.mapObjList = new List<MapObj>();
		foreach (MapObj mapObj in mapObjList)
		{
			info.mapObjList.Add(mapObj.Clone());
		}

		info.envEffList = new List<EnvEff>();
		foreach (EnvEff mapEff in envEffList)
		{
			info.envEffList.Add(mapEff.Clone());
		}

		info.mapGimmickList = new List<Gimmick.Info>();
		foreach (Gimmick.Info gim in mapGimmickList)
		{
			info.mapGimmickList.Add(gim.Clone);
		}

		return info;
	}

	public List<SortMapObj> GetSortedMapObjList()
	{
		var ret = new List<SortMapObj>();
		// ソート対象レイヤーのオブジェクトのみを抽出
		for (var i = 0; i < mapObjList.Count; i++)
		{
			var mapObj = mapObjList[i];
			if (mapObj.layer == (int)MapObj.Layer.BackSort || mapObj.layer == (int)MapObj.Layer.Sort)
			{
				// The index is the object's position in mapObjList. The comparer uses it to break
				// ties, so objects at equal depth keep their list order.
				ret.Add(new SortMapObj(mapObj, i));
			}
		}

		// Y座標でソートするレイヤー同士で前後関係も変わるのでＸ軸はなし
		ret.Sort(new SortMapObj.Comparer());
		return ret;
	}

	public List<MapObj> GetBossMapObjList()
	{
		var ret = new List<MapObj>();
		for (var i = 0; i < mapObjList.Count; i++)
		{
			var mapObj = mapObjList[i];
			if (mapObj.layer == (int)MapObj.Layer.FriendBoss || mapObj.layer == (int)MapObj.Layer.FoeBoss)
			{
				ret.Add(mapObj);
			}
		}
		return ret;
	}

	//=========================================================================
	// アセット情報
	//

	/// <summary>
	/// マップBGデータ取得
	/// </summary>
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/MapBgData/";
	}

	/// <summary>
	/// マップBGデータバイナリ取得
	/// </summary>
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/MapBgDataBin/";
	}

	public static string GetAssetName(uint mapBgId)
	{
		return "MapBg_" + mapBgId;
	}

	//=========================================================================
	// マップBG情報部
	//

	/// <summary>
	/// マップBGアセットパス取得
	/// </summary>
	public static string GetAssetPath(uint mapBgId)
	{
		return GetAssetPath(GetAssetName(mapBgId));
	}
	/// <summary>
	/// For example, id 12 gives "Assets/SourceResources/MapBgData/MapBg_12.prefab".
	/// </summary>
	public static string GetAssetPath(string name)
	{
		return GetAssetDir() + name + ".prefab";
	}

	/// <summary>
	/// マップBGバイナリファイルパス取得
	/// ストリーミングアセット基準
	/// </summary>
	public static string GetBinPath(uint mapBgId)
	{
		// For example, id 12 gives "mapbgdatabin/mapbg_12.bytes"; the whole path is lowercased,
		// unlike the asset path.
		return ("MapBgDataBin/" + GetAssetName(mapBgId) + ".bytes").ToLower();
	}

	/// <summary>
	/// マップBGバイナリファイル名
	/// ストリーミングアセット基準
	/// </summary>
	public static string GetBinName(uint mapBgId)
	{
		return (GetAssetName(mapBgId) + ".bytes").ToLower();
	}

	/// <summary>
	/// パッケージ用JSON出力先のアセット名
	/// </summary>
	public static string GetPackingAssetName()
	{
		return "MapBg";
	}

	/// <summary>
	/// パッケージ用バイナリデータのパス名
	/// </summary>
	public static string GetPackingBinPath()
	{
		return ("MapBgDataBin/" + GetPackingAssetName()).ToLower();
	}

	/// <summary>
	/// パッケージ用バイナリデータのファイル名
	/// </summary>
	public static string GetPackingBinName()
	{
		return GetPackingAssetName().ToLower();
	}
}
