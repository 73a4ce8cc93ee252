/*
 * Holds the list of league definitions on a MonoBehaviour prefab and builds the paths for its
 * prefab, .bytes, TSV and resource forms, all named LeagueLeague. Clone gives callers a list of
 * per-entry copies, and GetLeagueLeaguesId recovers a numeric id from a prefab file name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class LeagueLeagueData
{
	public uint leagueId = 0;
	
	public string leagueName = string.Empty;
	public string leagueNameLangId = string.Empty;
	public string detailLangId = string.Empty;

	public int losingStreak = -1;
	public int cpu1stlosingStreak = -1;

    public bool cpu1stTime = false;
	public uint titleId = 0;
	public string mapList = string.Empty;

    public LeagueLeagueData() { }

    public LeagueLeagueData Clone() {
        LeagueLeagueData clone = (LeagueLeagueData)this.MemberwiseClone();
        return clone;
    }

}

[System.Serializable]
public class LeagueLeagueAsset : MonoBehaviour
{
    public List<LeagueLeagueData> leagueLeagues = new List<LeagueLeagueData>();

	public static string GetAssetDir()
	{
        return "Assets/SourceResources/LeagueData/";
	}

	public static string GetAssetFile()
	{
		return "LeagueLeague";
	}

    public static string GetResourcesPath()
    {
        return GetAssetDir() + GetAssetFile() + ".prefab";
    }

    public static string GetTSVDir()
    {
        return "Assets/../TsvData/";
    }

	public static string GetTSVFile()
	{
		return "LeagueLeague.tsv";
	}

	public static string GetTSVDirReward()
	{
		return LeagueLeagueAsset.GetTSVDir();
	}

	public static string GetTSVFileLeague(){
		return "LeagueLeague.tsv";
	}
	
	public static string GetTSVFileReward()
	{
		return "LeagueLeague";
	}

	// リソースdir型
	public static string GetResourcePath()
	{
		return GetResourceDir() + GetResourceName();
	}
	
	public static string GetResourceDir()
	{
		return "LeagueDataBin/";
	}
	
	public static string GetResourceName()
	{
		return "LeagueLeague.bytes";
	}

	public static string GetPrefix()
	{
		return "LeagueLeague";
	}

	public static string GetAssetPath(string name){
		return LeagueLeagueAsset.GetAssetDir() + name + ".prefab";
	}
	
	public static string GetAssetPath()
	{
		return LeagueLeagueAsset.GetAssetDir() + LeagueLeagueAsset.GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath()
    {
        return LeagueLeagueAsset.GetAssetBinDir() + LeagueLeagueAsset.GetAssetName() + ".bytes";
    }

    public static string GetAssetBinDir()
    {
        return "Assets/ImportAssets/LeagueDataBin/";
    }
    	
	public static string GetAssetName(){
    	return "LeagueLeague";
	}


    /// <summary>
    /// Each entry is cloned, so editing the returned list or its items leaves leagueLeagues
    /// untouched.
    /// </summary>
    public List<LeagueLeagueData> Clone()
    {
        List<LeagueLeagueData> ret = new List<LeagueLeagueData>();

        foreach (var data in leagueLeagues) {
            ret.Add(data.Clone());
        }

        return ret;
    }


	public static uint GetLeagueLeaguesId(string file_name) {
		
		// Takes the text between the first "LeagueLeague" and the following ".prefab", so
		// ".../LeagueLeague12.prefab" leaves "12" and returns 12. A name without ".prefab" makes
		// Remove throw. A name with no digits there, such as LeagueLeague.prefab, makes uint.Parse
		// throw a FormatException.
		string search_string = LeagueLeagueAsset.GetAssetFile ();
		int index = file_name.IndexOf (search_string);

		string file = file_name.Remove (0, index + search_string.Length);

		index = file.IndexOf (".prefab");
		file = file.Remove (index);
		
		return uint.Parse (file);
		
	}


}
