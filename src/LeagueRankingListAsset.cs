/*
 * Groups several ranking lists under one rankingId each and keeps them all on a single
 * MonoBehaviour prefab. That prefab is stored as LeagueRankingDataList.prefab under
 * SourceResources and as LeagueRankingDataList.bytes in the shared LeagueDataBin folder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class LeagueCombinedRankingData {
    public uint rankingId = 0;
    public List<LeagueRankingData> rankingDatas;

    /// <summary>
    /// Leaves rankingDatas null; only the two-argument constructor sets it.
    /// </summary>
    public LeagueCombinedRankingData()
    {
    }

    public LeagueCombinedRankingData(uint rankingId, List<LeagueRankingData> rankingDatas)
    {
        this.rankingId = rankingId;
        // The given list is stored by reference, so later changes to it show up here.
        this.rankingDatas = rankingDatas;
    }
}

[System.Serializable]
public class LeagueRankingListAsset : MonoBehaviour
{
    public List<LeagueCombinedRankingData> rankingDatas = new List<LeagueCombinedRankingData>();

    public static string GetAssetPath()
    {
        return GetAssetDir() + GetAssetName() + ".prefab";
    }

    public static string GetAssetBinPath()
    {
        return GetAssetBinDir() + GetAssetName() + ".bytes";
    }

    public static string GetAssetDir()
    {
        return "Assets/SourceResources/LeagueRankingDataList/";
    }

    public static string GetAssetBinDir()
    {
        return "Assets/ImportAssets/LeagueDataBin/";
    }

    public static string GetAssetName()
    {
        return "LeagueRankingDataList";
    }

    public static string GetResourcePath()
    {
        return "LeagueDataBin/" + GetResourceName();
    }

    public static string GetResourceName()
    {
        return "LeagueRankingDataList.bytes";
    }
}
