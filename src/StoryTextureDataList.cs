/*
 * Describes story textures grouped into packs. Each CombinedStoryTexture names one texture by path
 * and name, and each CombinedStoryTextureData gathers such textures under a pack asset name.
 * StoryTextureDataList holds the pack list together with static helpers that build the list's
 * source and binary paths.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CombinedStoryTexture
{
    public string path;
    public string name;

    public CombinedStoryTexture() { }
    public CombinedStoryTexture(string path, string name)
    {
        this.path = path;
        this.name = name;
    }
}

[System.Serializable]
public class CombinedStoryTextureData
{
    public string assetName;
    public List<CombinedStoryTexture> storyTextures;

    public CombinedStoryTextureData() { }
    /// <summary>
    /// Stores the given list reference itself, so later changes to that list show in this pack.
    /// </summary>
    public CombinedStoryTextureData(string assetName, List<CombinedStoryTexture> storyTextures)
    {
        this.assetName = assetName;
        this.storyTextures = storyTextures;
    }
}



/// <summary>
/// ストーリーのテクスチャデータを管理するリスト
/// </summary>
[System.Serializable]
public class StoryTextureDataList : MonoBehaviour
{
    // 他ファイルと結合パックにして一つのファイルとして書き出し、ダウンロードするテクスチャ用パック群
    public List<CombinedStoryTextureData> textureDatas = new List<CombinedStoryTextureData>();

    /// <summary>
    /// ストーリーのテクスチャデータリストのパスを返す
    /// </summary>
    /// <returns>ストーリーのテクスチャデータリストのパス</returns>
    public static string GetAssetPath()
    {
        // Combines directory, name and extension, giving
        // Assets/SourceResources/StoryTextureDataList/StoryTextureDataList.prefab.
        return GetAssetDir() + GetAssetName() + ".prefab";
    }

    /// <summary>
    /// ストーリーのテクスチャデータリスト書き出し先パスを返す
    /// </summary>
    /// <returns>ストーリーのテクスチャデータリスト書き出し先パス</returns>
    public static string GetAssetBinPath()
    {
        // Gives Assets/ImportAssets/StoryTextureDataListBin/StoryTextureDataList.bytes. The binary
        // copy shares the asset name but uses a separate directory and extension.
        return GetAssetBinDir() + GetAssetName() + ".bytes";
    }

    /// <summary>
    /// アセットパスを返す
    /// </summary>
    /// <returns>アセットパス</returns>
    public static string GetAssetDir()
    {
        return "Assets/SourceResources/StoryTextureDataList/";
    }

    /// <summary>
    /// ストーリーのテクスチャデータリスト書き出し先パスを返す
    /// </summary>
    /// <returns>アセットBinパス</returns>
    public static string GetAssetBinDir()
    {
        return "Assets/ImportAssets/StoryTextureDataListBin/";
    }

    /// <summary>
    /// ストーリーのテクスチャデータリスト名を返す
    /// </summary>
    /// <returns>アセット名</returns>
    public static string GetAssetName()
    {
        return "StoryTextureDataList";
    }
}
