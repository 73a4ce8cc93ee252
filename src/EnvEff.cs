/*
 * Holds one placed map effect as plain serializable data. The layer and blend fields are ints
 * whose values follow the order of the Layer and Blend enums, and that same order is used by the
 * static name tables. Clone returns a memberwise copy, and since every field is a value type, the
 * copy shares no state with the original.
 */
using UnityEngine;

/// <summary>
/// マップエフェクトクラス
/// </summary>

[System.Serializable]
public class EnvEff
{
	/// <summary>
	/// Count is 3, the number of real layers, which matches the length of layerNames.
	/// </summary>
	public enum Layer
	{
		Back,	// 背面
		Floor,	// 床面
		Front,	// 前面
		Count,
	}
	public enum Blend
	{
		Mix,
		Add,
		Sub,
	}

	public int x;			// 配置X座標
	public int y;			// 配置Y座標
	public int mapObjId;	// オブジェクトID
	public int layer;
	public int w;			// デフォルトW
	public int h;			// デフォルトH
	public int scale;		// 子背景スケール
	public int vu;			// テクスチャU
	public int vv;			// テクスチャV 
	public int left;		// 左
	public int right;		// 右
	public int top;			// 上
	public int bottom;		// 下
	public Color32 color;	// 色
	public int blend;		// 透過

	public bool isMove;

	public int mx;

	public int my;

	public int mtx;

	public int mty;

	public static string[] GetLayerNames()
	{
		return layerNames;
	}

	public static string[] GetBlendNames()
	{
		return blendNames;
	}

	public static string[] GetBlendShaderNames()
	{
		return blendShaderNames;
	}

	public EnvEff Clone()
	{
		EnvEff info = (EnvEff)MemberwiseClone();
		return info;
	}

	private static string[] layerNames = new string[]
	{
		"背面",
		"床面",
		"前面",
	};

	private static string[] blendNames = new string[]
	{
		"混合",
		"加算",
		"減算",
	};

	/// <summary>
	/// Entries follow the Blend order, so blendShaderNames[(int)Blend.Add] is the additive shader.
	/// </summary>
	private static string[] blendShaderNames = new string[]
	{
		"UnlitPMA/Transparent Colored",
		"Unlit/Additive Vertex Colored",
		"Unlit/Subtraction Vertex Colored",
	};
}
