/*
 * Holds helper-character entries in two serializable lists, one per region, along with the TSV
 * column names and asset paths used for them. AssistantCharacterAsset is a MonoBehaviour whose
 * data field owns an AssistantCharacterData. Readers go through that object's
 * assistantCharacterDatas property, which picks the Japanese or overseas list from ExternalData's
 * region_code on every read. Each entry is an AssistantCharacter and is copied with Clone.
 */
using UnityEngine;
using System.Collections.Generic; // これは必須

[System.Serializable]
public class AssistantCharacter
{
    public string playerName = "_";
    public uint rank = 1;
    public uint title_id = 0;
    public uint chara_id = 0;
    public uint chara_level = 1;
    public uint luck = 1;
    public uint plus_s = 0;
    public uint plus_a = 0;
    public uint plus_sp = 0;
    public uint ability_count = 0;
    public uint exlimit_count = 0;
    public int stageId = 0;
    public uint friend_point = 5;

    public int stageIdListIndex = 0;
    public uint titleIdListIndex = 0;
    public uint charaIdListIndex = 0;

    /// <summary>
    /// The constructor runs after the field initializers, so a new instance starts with rank,
    /// chara_level and luck at 0 rather than the 1 on their declarations; friend_point stays 5 and
    /// playerName stays "_".
    /// </summary>
    public AssistantCharacter() {
        playerName = "_";
        rank = 0;
        title_id = 0;
        chara_id = 0;
        chara_level = 0;
        luck = 0;
        plus_s = 0;
        plus_a = 0;
        plus_sp = 0;
        ability_count = 0;
        exlimit_count = 0;
        stageId = 0;
        friend_point = 5;

        stageIdListIndex = 0;
        titleIdListIndex = 0;
        charaIdListIndex = 0;
    }

    public AssistantCharacter Clone()
    {
        // MemberwiseClone is shallow, but every field is a value type or an immutable string, so
        // the copy shares nothing that can change.
        AssistantCharacter clone = (AssistantCharacter)this.MemberwiseClone();
        return clone;
    }
}

[System.Serializable]
public class AssistantCharacterData
{
    public List<AssistantCharacter> assistantCharacterDatas_jp = new List<AssistantCharacter>();
    public List<AssistantCharacter> assistantCharacterDatas_en = new List<AssistantCharacter>();
    public List<AssistantCharacter> assistantCharacterDatas
    {
        get
        {
            // The Japanese list is the fallback when no ExternalData instance exists. When one
            // exists, region_code 1 keeps that list and any other code, such as 2, switches to the
            // _en list. The list object itself is returned, not a copy.
            var asst = assistantCharacterDatas_jp;
            if (SingleObject<ExternalData>.isInstance)
            {
                if (SingleObject<ExternalData>.instance.userInfo.region_code == 1)
                {
                    // 日本版
                    asst = assistantCharacterDatas_jp;
                }
                else
                {
                    // 海外版
                    asst = assistantCharacterDatas_en;
                }
            }
            return asst;
        }
    }

    public AssistantCharacterData()
    {
        assistantCharacterDatas_jp = new List<AssistantCharacter>();
        assistantCharacterDatas_en = new List<AssistantCharacter>();
    }
}

[System.Serializable]
public class AssistantCharacterAsset : MonoBehaviour {

    //====================================================

	public static string[] tsvCategorys = new string[]{
		// 入力項目
		"stage_id",
        "playerName",
        "rank",
        "title_id",
        "chara_id",
        "chara_level",
        "luck",
        "plus_s",
        "plus_a",
        "plus_sp",
        "ability_count",
        "exlimit_count",
        "friend_point",
	};

    //====================================================

	// アサインするのは絶対こっち

    // 日本語または北米が入る予定
	public AssistantCharacterData data = new AssistantCharacterData();

    //====================================================



	// ここからアセット便利系
	public static string GetAssetDir()
	{
        return "Assets/SourceResources/HelperData/";
	}

	public static string GetAssetFile()
	{
        return "AssistantCharacterData";
	}

    public static string GetAssetPath()
	{
		// Yields Assets/SourceResources/HelperData/AssistantCharacterData.prefab; GetAssetBinPath
		// builds the .bytes counterpart under Assets/ImportAssets/HelperDataBin/.
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	public static string GetAssetBinDir()
	{
        return "Assets/ImportAssets/HelperDataBin/";
	}

	public static string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}


}
