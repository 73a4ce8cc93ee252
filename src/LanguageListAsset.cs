/*
 * Follows the same layout as the country list for languages: a serializable list of per-language
 * entries plus fixed paths. GetAssetPath gives
 * Assets/SourceResources/LanguageList/LanguageList.prefab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 翻訳リストを集めたアセット
/// </summary>
public class LanguageListAsset : MonoBehaviour
{
 /// <summary>
 /// 言語の設定データパックの詳細
 /// </summary>
 [System.Serializable]
 public class LanguageAssetData
 {
  public int id;
  public string name;
  public string language;
  public string english;
  public string code;
  public bool isUse;

  /// <summary>
  /// Every string field starts empty rather than null and isUse starts false, matching the country
  /// entry defaults except price_code, which this type lacks.
  /// </summary>
  public LanguageAssetData()
  {
   this.id = 0;
   this.name = string.Empty;
   this.language = string.Empty;
   this.english = string.Empty;
   this.code = string.Empty;
   this.isUse = false;
  }
 }

 /// <summary>
 /// 言語のリスト
 /// </summary>
 public List<LanguageAssetData> list = new List<LanguageAssetData>();

 public static string GetAssetBinDir()
 {
  return "Assets/ImportAssets/LanguageListBin/";
 }

 public static string GetAssetDir()
 {
  return "Assets/SourceResources/LanguageList/";
 }

 public static string GetAssetName()
 {
  return "LanguageList.prefab";
 }

 public static string GetAssetPath()
 {
  return LanguageListAsset.GetAssetDir() + LanguageListAsset.GetAssetName();
 }
}
