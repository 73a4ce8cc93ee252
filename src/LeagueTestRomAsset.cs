/*
 * Loads league data through Unity's Resources.Load, which takes a path relative to a Resources
 * folder and without an extension. Each data group has a *Resource method for that call, plus Dir,
 * File and Path helpers that point at the same prefab under Assets/Resources. The loaders read the
 * data component off the prefab. Season and param data come back as the asset's own objects, while
 * league, title and ranking lists come back as cloned copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueTestRomAsset {

	// シーズン情報
	public static string SeasonDataResource()
	{
		// Strips .prefab so that Resources.Load receives LeagueData/LeagueSeasonData.
		return "LeagueData/" + LeagueTestRomAsset.SeasonDataName().Replace(".prefab","");
	}
	
	public static string SeasonDataPath()
	{
		return SeasonDataDir() + SeasonDataName();
	}
	
	public static string SeasonDataDir()
	{
		return "Assets/Resources/LeagueData/";
	}
	
	public static string SeasonDataName()
	{
		return "LeagueSeasonData.prefab";
	}

	// リーグ情報
    public static string LeagueDataResource()
    {
        return "LeagueData/LeagueLeague";
    }

    public static string LeagueDataPath()
    {
		return LeagueDataDir() + LeagueDataFile() + ".prefab";
    }

    public static string LeagueDataDir()
    {
        return "Assets/Resources/LeagueData/";
    }

    public static string LeagueDataFile()
    {
        return "LeagueLeague";
    }


	// 称号
	public static string TitleDataResource()
	{
		return "LeagueData/LeagueTitle";
	}

	public static string TitleDataPath()
	{
		return TitleDataDir() + TitleDataFile() + ".prefab";
	}
	
	public static string TitleDataDir()
	{
		return "Assets/Resources/LeagueData/";
	}
	
	public static string TitleDataFile()
	{
		return "LeagueTitle";
    }


	// ランキング
	public static string RankingDataResource(uint id)
	{
		// id 7 gives LeagueRankingData/LeagueRanking_7, matching RankingDataPath(7) under
		// Assets/Resources.
		return "LeagueRankingData/" + RankingDataFile() + id;
	}

	public static string RankingDataPath(uint id)
	{
		return RankingDataDir() + RankingDataFile() + id + ".prefab";
	}
	
	public static string RankingDataDir()
	{
		return "Assets/Resources/LeagueRankingData/";
	}
	
	public static string RankingDataFile()
	{
		return "LeagueRanking_";
    }


    // パフォーマンス
    public static string ParamDataResource()
    {
		return "LeagueData/LeagueParamData";
    }

    public static string ParamDataPath()
    {
		return ParamDataDir() + ParamDataName();
    }

    public static string ParamDataDir()
    {
        return "Assets/Resources/LeagueData/";
    }

    public static string ParamDataName()
    {
        return "LeagueParamData.prefab";
    }




	// リソースから読み込み
	
	// シーズン
	public static List<LeagueSeasonData> LoadLeagueSeasonDatas()
	{
		// Returns null when the prefab or its LeagueSeasonDataAsset is missing. Otherwise it
		// returns the prefab's list itself, so a caller's edits change that loaded object.
		GameObject originalGameObject = Resources.Load(LeagueTestRomAsset.SeasonDataResource()) as GameObject;
		if (originalGameObject != null)
		{
			LeagueSeasonDataAsset leagueSeasonDataAsset = originalGameObject.GetComponent<LeagueSeasonDataAsset>();
			if(leagueSeasonDataAsset != null)
			{
				return leagueSeasonDataAsset.leagueSeasonDatas;
			}
		}
		return null;
    }

    // リーグ情報
    public static List<LeagueLeagueData> LoadLeagueDatas()
    {
        GameObject originalGameObject = Resources.Load(LeagueTestRomAsset.LeagueDataResource()) as GameObject;
        // There is no null check: if Resources.Load finds no prefab, GetComponent is called on
        // null and a NullReferenceException is thrown. LoadTitleDatas and LoadRankingDatas behave
        // the same way.
        LeagueLeagueAsset leagueLeagueAsset = originalGameObject.GetComponent<LeagueLeagueAsset>();

        var ret = new List<LeagueLeagueData>();
        // Each entry is cloned, so callers can edit the result without altering the loaded prefab.
        foreach (var leagueLeagueData in leagueLeagueAsset.leagueLeagues) {
            ret.Add(leagueLeagueData.Clone());
        }

        return ret;
    }

	
	public static List<LeagueTitleData> LoadTitleDatas(){
		GameObject originalGameObject = Resources.Load(LeagueTestRomAsset.TitleDataResource()) as GameObject;
		LeagueTitleAsset leagueTitleAsset = originalGameObject.GetComponent<LeagueTitleAsset>();
		
		var ret = new List<LeagueTitleData>();
		foreach (var leagueTitleData in leagueTitleAsset.leagueTitles) {
			ret.Add(leagueTitleData.Clone());
		}
		
		return ret;
	}


	public static List<LeagueRankingData> LoadRankingDatas(uint id)
	{

		GameObject originalGameObject = Resources.Load(LeagueTestRomAsset.RankingDataResource(id)) as GameObject;
		LeagueRankingAsset leagueRankingAsset = originalGameObject.GetComponent<LeagueRankingAsset>();

		var ret = new List<LeagueRankingData>();
		foreach (var leagueRankingData in leagueRankingAsset.leagueRankings) {
			ret.Add(leagueRankingData.Clone());
		}
		return ret;

	}

    

    public static LeagueParamData LoadLeagueParamData()
    {
		GameObject originalGameObject = Resources.Load(LeagueTestRomAsset.ParamDataResource()) as GameObject;
		if (originalGameObject != null)
		{
			LeagueParamDataAsset leagueParamAsset = originalGameObject.GetComponent<LeagueParamDataAsset>();
			if(leagueParamAsset != null)
			{
				// Like the season loader, this hands back the asset's own LeagueParamData; calling
				// Clone on it before editing keeps the loaded prefab unchanged.
				return leagueParamAsset.leagueParamData;
			}
		}
		return null;
    }
}
