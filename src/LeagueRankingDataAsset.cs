/*
 * Holds one set of ranking brackets, each with its reward list, on a MonoBehaviour prefab. It
 * builds prefab, .bytes, TSV and resource names that embed a numeric ranking-set id. The Clone
 * methods copy down to each LeagueReward so a copy can be changed freely, while SetData stores the
 * given list as is.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LeagueRankingData {

	public uint rankingId = 0;
	public uint frameId = 0;

	public uint rankingStart = 1;
	public uint rankingEnd = 1;
	public uint rankingStartGlobal = 1;
	public uint rankingEndGlobal = 1;

	public List<LeagueReward> rewards = new List<LeagueReward>();

    public LeagueRankingData() { }

    public LeagueRankingData Clone() {

		LeagueRankingData clone = (LeagueRankingData)this.MemberwiseClone();
		// 配列だからシャローコピーを防ぐ
		clone.rewards = new List<LeagueReward>();
		// Each reward is cloned through LeagueReward.Clone, which also copies its units array.
		foreach(var reward in rewards){
			clone.rewards.Add(reward.Clone());
		}

        return clone;
    }

};


[System.Serializable]
public class LeagueRankingAsset : MonoBehaviour{

	public uint leagueRankingsId = 0;
	
	// オブジェクトデータ
	public List<LeagueRankingData> leagueRankings = new List<LeagueRankingData>();

	public static string GetAssetDir()
	{
        return "Assets/SourceResources/LeagueRankingData/";
	}

	public static string GetAssetFile()
	{
        return "LeagueRanking_";
	}


	// 開発アセット用
	public static string GetAssetPath(uint id)
	{
        // This builds the .bytes path: id 7 gives
        // Assets/ImportAssets/LeagueRankingDataBin/LeagueRanking_7.bytes, while
        // GetResourcesPath(7) gives the prefab under SourceResources.
        return ("Assets/ImportAssets/LeagueRankingDataBin/" + GetAssetFile() + id + ".bytes");
	}

	public static string GetResourcesPath(uint id)
	{
		return GetAssetDir() + GetAssetFile() + id + ".prefab";
	}

    public static string GetTSVDir()
    {
        return "Assets/../TsvData/";
    }	
	
	public static string GetTSVFile(uint id)
	{
		return "LeagueRanking_" + id + ".tsv";
	}
	
	public static string GetTSVDirReward()
	{
		return LeagueRankingAsset.GetTSVDir() + "LeagueRanking/";
	}
	
	/// <summary>
	/// GetTSVFileRanking(3, 7) gives LeagueRanking_3_7.tsv; GetTSVFileReward builds the same name
	/// without the extension.
	/// </summary>
	public static string GetTSVFileRanking(uint leagueRankingsId, uint id){
		return "LeagueRanking_" + leagueRankingsId + "_" + id + ".tsv";
	}
	
	public static string GetTSVFileReward(uint leagueRankingsId, uint id)
	{
		return "LeagueRanking_" + leagueRankingsId + "_" + id;
	}

	// リソースdir型
	public static string GetResourcePath(uint id)
	{
		return GetResourceDir() + GetAssetFile() + id;
	}
	
	public static string GetResourceDir()
	{
		return "LeagueRankingDataBin/";
    }

	public static string GetPrefix()
	{
		return "LeagueRanking_";
	}

	public static string GetAssetPath(string name){
		return LeagueRankingAsset.GetAssetDir() + name + ".prefab";
	}
	

    public List<LeagueRankingData> Clone()
    {
        List<LeagueRankingData> ret = new List<LeagueRankingData>();

        foreach (var data in leagueRankings) {
            ret.Add(data.Clone());
        }

        return ret;
    }

	public static uint GetLeagueRankingsId(string file_name) {

		// Parses the digits after the first "LeagueRanking_" up to ".prefab", so
		// ".../LeagueRanking_7.prefab" returns 7. A name without ".prefab", or without digits in
		// that spot, throws.
		string search_string = LeagueRankingAsset.GetAssetFile ();
		int index = file_name.IndexOf (search_string);

		string file = file_name.Remove (0, index + search_string.Length);

		index = file.IndexOf (".prefab");
		file = file.Remove (index);
		
		return uint.Parse (file);
		
	}

    public void SetData(List<LeagueRankingData> list)
    {
        // Stores the caller's list itself, not a copy, and leaves leagueRankingsId unchanged.
        this.leagueRankings = list;
    }
}
