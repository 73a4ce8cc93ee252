/*
 * Defines league season entries and keeps them in a list on a MonoBehaviour prefab, with helpers
 * for its prefab, .bytes, TSV and resource paths. GetAssetName and GetBinName here already include
 * their extensions.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[System.Serializable]
public class LeagueSeasonData
{
    /// <summary>
    /// Never assigned here, so it is 0 unless set elsewhere. seasonId takes its value when each
    /// instance is created, so a later change affects only new instances.
    /// </summary>
    public static uint InvalidSeasonId;
    public enum SeasonType
    {
        Off,
        On,
    }

    public uint seasonId = InvalidSeasonId;
    public string name = "_";
    public string nameLangId = "_";
    public uint stageId = 1000;
    public SeasonType seasonType = SeasonType.Off;
    public uint favourSeasonId = 0;

    public int titleRewardAssetNameId = 0;
    public int rankingRewardAssetNameId = 0;
    public int leagueTitleResetAssetNameId = 0;

    public string titleRewardAssetName = "_";
    public string rankingRewardAssetName = "_";
    public string leagueTitleResetAssetName = "_";

    public bool isNewInputDecision = false; // 決定の時新入力かどうか
    public bool isNewInputState = false;    // 決定の時の入力受付状態かどうか  falseが入力を新規に受付られない状態 trueは受付られるよ

    public LeagueSeasonData() { }

    public LeagueSeasonData Clone() {
        // A shallow copy suffices because all fields are value types, an enum or strings.
        LeagueSeasonData clone = (LeagueSeasonData)this.MemberwiseClone();
        return clone;
    }
}

[System.Serializable]
public class LeagueSeasonDataAsset : MonoBehaviour
{

    public List<LeagueSeasonData> leagueSeasonDatas = new List<LeagueSeasonData>();

    // アセット便利
    public static string GetAssetPath()
    {
        return GetAssetDir() + GetAssetName();
    }

    public static string GetAssetDir()
    {
        return "Assets/SourceResources/LeagueData/";
    }

    public static string GetAssetName()
    {
        return "LeagueSeasonData.prefab";
    }

    public static string GetBinSavePath()
    {
        return GetBinDir() + GetBinName();
    }

    public static string GetBinDir()
    {
        return "Assets/ImportAssets/LeagueDataBin/";
    }

    public static string GetBinName()
    {
        return "LeagueSeasonData.bytes";
    }

    public static string GetTSVPath()
    {
        // Resolves to Assets/../TsvData/LeagueSeasonData.tsv, the TsvData folder beside Assets.
        return "Assets/../TsvData/" + GetTSVName();
    }

    public static string GetTSVName()
    {
        return "LeagueSeasonData.tsv";
    }

    public static string GetResourcePath()
    {
        // LeagueDataBin/LeagueSeasonData.bytes has no Assets/ prefix, unlike GetBinSavePath.
        return GetResourceDir() + GetResourceName();
    }

    public static string GetResourceDir()
    {
        return "LeagueDataBin/";
    }

    public static string GetResourceName()
    {
        return "LeagueSeasonData.bytes";
    }
}
