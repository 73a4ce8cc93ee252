/*
 * Component holding the boss list, plus static helpers that join fixed folder and file names into
 * the prefab path and the binary path, for example GetBinSavePath gives
 * "Assets/ImportAssets/BossBattleBin/BossList.bytes".
 */
using UnityEngine;

[System.Serializable]
public class BossListAsset : MonoBehaviour
{
	public BossListData bld = new BossListData();

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/BossBattle/";
	}

	public static string GetAssetName()
	{
		return "BossList.prefab";
	}

	public static string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	public static string GetBinDir()
	{
		return "Assets/ImportAssets/BossBattleBin/";
	}

	public static string GetBinName()
	{
		return "BossList.bytes";
	}
}
