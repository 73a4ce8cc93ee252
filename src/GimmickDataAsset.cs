/*
 * Keeps gimmick entries as a serializable list on a MonoBehaviour. It also builds the fixed paths
 * for the prefab (Assets/SourceResources/GimmickData/GimmickData.prefab), its .bytes file under
 * Assets/ImportAssets/GimmickDataBin/, and the TsvData folder beside Assets.
 */
using UnityEngine;
using System.Collections.Generic; // これは必須

[System.Serializable]
public class GimmickData
{
    public int typeId = 0;
    public bool enabled = true;
    public int imageId = 1;
    public string titleLangId = "_";
    public string textLangId = "_";

    public GimmickData() { }

    public GimmickData Clone()
    {
        // A shallow copy is enough here because all fields are value types or immutable strings.
        GimmickData clone = (GimmickData)this.MemberwiseClone();
        return clone;
    }
}

[System.Serializable]
public class GimmickDataAsset : MonoBehaviour {

    public List<GimmickData> gimmickDatas = new List<GimmickData>();

    public static string GetAssetBinDir()
    {
        return "Assets/ImportAssets/GimmickDataBin/";
    }

    public static string GetAssetDir()
    {
        return "Assets/SourceResources/GimmickData/";
    }

    public static string GetAssetFile()
    {
        return "GimmickData";
    }

    public static string GetTSVDir()
    {
        return "Assets/../TsvData/";
    }

    public static string GetAssetPath()
    {
        return GetAssetDir() + GetAssetFile() + ".prefab";
    }

    public static string GetAssetBinPath()
    {
        return GetAssetBinDir() + GetAssetFile() + ".bytes";
    }

}
