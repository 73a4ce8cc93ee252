/*
 * Defines league title entries, keeps them in a list on a MonoBehaviour prefab, and builds the
 * prefab, .bytes, TSV and resource paths named LeagueTitle. Clone hands out per-entry copies, and
 * GetLeagueTitleId reads a numeric id back out of a prefab file name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class LeagueTitleData {
	public uint titleId = 0;
	public uint leagueId = 0;

	public string title = string.Empty;
	public string titleLangId = string.Empty;
	public string detailLangId = string.Empty;	
	public uint titlePoint = 0;
	public uint penaltyCount = 0;
	public uint penaltyTitleId = 0;

    public LeagueTitleData() { }

    public LeagueTitleData Clone() {
        // A shallow copy suffices because every field is a value type or a string.
        LeagueTitleData clone = (LeagueTitleData)this.MemberwiseClone();
        return clone;
    }

}

[System.Serializable]
public class LeagueTitleAsset : MonoBehaviour{

    public List<LeagueTitleData> leagueTitles = new List<LeagueTitleData>();

    public static string GetAssetDir()
    {
        return "Assets/SourceResources/LeagueData/";
    }

    public static string GetAssetFile()
    {
        return "LeagueTitle";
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
		return "LeagueTitle.tsv";
    }

	public static string GetTSVDirTitle()
	{
		return LeagueTitleAsset.GetTSVDir();
	}

    public static string GetAssetTSVPath()
    {
        return (GetTSVDir() + GetTSVFile());
    }

	public static string GetTSVFileTitle(){
		return "LeagueTitle.tsv";
	}	
	
	public static string GetTSVFileReward(uint id)
	{
		// id 5 gives LeagueTitleReward_5, without an extension.
		return "LeagueTitleReward_" + id;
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
		return "LeagueTitle.bytes";
    }

	public static string GetPrefix()
	{
		// Carries a trailing underscore, while GetLeagueTitleId searches for GetAssetFile's
		// "LeagueTitle" without one.
		return "LeagueTitle_";
	}

    public static string GetAssetPath(string name)
    {
        return GetAssetDir() + name + ".prefab";
    }
	
	public static string GetAssetPath()
	{
        return GetAssetDir() + GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath()
    {
        return GetAssetBinDir() + GetAssetName() + ".bytes";
    }

    public static string GetAssetBinDir()
    {
        return "Assets/ImportAssets/LeagueDataBin/";
    }
    	
	public static string GetAssetName(){
    	return "LeagueTitle";
	}


    public List<LeagueTitleData> Clone()
    {
        var ret = new List<LeagueTitleData>();

        // Each entry is cloned, so editing the result leaves leagueTitles unchanged.
        foreach (var data in leagueTitles) {
            ret.Add(data.Clone());
        }

        return ret;
    }


    public static uint GetLeagueTitleId(string file_name)
    {
        // Takes the digits after the first "LeagueTitle" up to ".prefab", so
        // ".../LeagueTitle3.prefab" returns 3. A name such as LeagueTitle_3.prefab leaves "_3",
        // and uint.Parse throws a FormatException. A name lacking ".prefab" makes Remove throw.
        string search_string = LeagueTitleAsset.GetAssetFile();
        int index = file_name.IndexOf(search_string);

        string file = file_name.Remove(0, index + search_string.Length);

        index = file.IndexOf(".prefab");
        file = file.Remove(index);

        return uint.Parse(file);

    }

}
