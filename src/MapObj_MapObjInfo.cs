/*
 * Describes one placed map object as serializable data, with its layer stored as an int that
 * follows the order of Layer and layerNames. Clone is memberwise, and the only reference field is
 * an immutable string. SortMapObj pairs an object with its index in the source list, and its
 * Comparer orders first by layer, then by y + baseLine, then by that index. MapObjInfo holds only
 * a baseLine value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マップオブジェクトクラス
/// </summary>

[System.Serializable]
public class MapObj
{
	public enum Format
	{
		Texture,		// 通常画像
		SpriteStudio,	// SpriteStudio
		/// <summary>
		/// Sprite is an alias with the same value as Texture, 0.
		/// </summary>
		Sprite = Texture,
	}

	public enum Layer
	{
		Back,			// 最背面
		Floor,			// 床面(地面と床の境はここを指定)
		BackSort,		// 背面ソートオブジェクト
		Sort,			// ソートオブジェクト
		Front,			// ユニットより前にある常に前面に表示するオブジェクト
		FriendBoss,		// 味方ボス
		FoeBoss,		// 敵ボス
	}
	
	public string	action = string.Empty;	// アニメーション名
	public int		x;						// 配置X座標
	public int		y;						// 配置Y座標		
	public int baseLine;					// ソート時の調整座標(基本は足元が接地する仕様なので、足先まで高さを設定)
	public bool		isEffect;				// エフェクトかどうか
	public bool		isSpriteStudio;			// SpriteStudioかどうか
	public bool		isFlip;					// 左右反転させるかどうか
	public bool		isBackMapObj;			// 背景フラグ
	public int		mapObjId;				// 背景ID
	public int		mapGimmickId;			// ギミックID
	public int		layer;					// レイヤーID( 0:最背面, 1:床面, 2:背面, 3:ソートオブジェクト, 4:前面, 5:味方ボス, 6:敵ボス )


	public static string[] GetLayerNames()
	{
		return layerNames;
	}

	public MapObj Clone()
	{
		MapObj info = (MapObj)MemberwiseClone();
		return info;
	}

	private static string[] layerNames = new string[]
	{
		"最背面",
		"床面",
		"背面",
		"ソート",
		"前面",
		"味方ﾎﾞｽ",
		"敵ボス",
	};
}

// マップオブジェクト設定情報管理クラス
public class MapObjInfo
{
	// ==============================================
	// メンバー変数
	// ==============================================
	public int		baseLine;		// 足元がマップチップに合わない場合は、手動調整が必要

	// ==============================================
	// 初期化メソッド
	// =============================================
	public MapObjInfo(int baseLine)
	{
		this.baseLine = baseLine;
	}
}

/// <summary>
/// マップオブジェクトのソート用データ
/// </summary>
public class SortMapObj
{
	public MapObj mapObj;
	public int index;

	public SortMapObj(MapObj mapObj, int index)
	{
		this.mapObj = mapObj;
		this.index = index;
	}

	/// <summary>
	/// 比較機能
	/// </summary>
	public class Comparer : IComparer<SortMapObj>
	{
		public int Compare(SortMapObj a, SortMapObj b)
		{
			// レイヤーで前後関係を判定
			// 同レイヤーのオブジェクト同士はY座標で重なる場合は強制的に前後関係を判定
			if (a.mapObj.layer == b.mapObj.layer)
			{
				// When a.y + a.baseLine is 320 and b.y + b.baseLine is 310 on the same layer, the
				// result is positive, so b sorts before a. Equal depths fall back to list index,
				// which keeps their order stable.
				if (a.mapObj.y + a.mapObj.baseLine == b.mapObj.y + b.mapObj.baseLine)
				{
					return a.index - b.index;
				}
				return (a.mapObj.y + a.mapObj.baseLine) - (b.mapObj.y + b.mapObj.baseLine);
			}
			// Layers differ here, so the lower layer number sorts first; for example, BackSort (2)
			// comes before Sort (3).
			return a.mapObj.layer - b.mapObj.layer;
		}
	}
}
