/*
 * A component that carries one MapBgInfo on a GameObject.
 */
using System;
using UnityEngine;

/// <summary>
/// マップ背景情報データ
/// </summary>
[Serializable]
public class MapBgData : MonoBehaviour
{
	public MapBgInfo		mapBgInfo;

	public MapBgData()
	{
	}
}
