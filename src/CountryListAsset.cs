/*
 * Keeps a serializable list of per-country entries on a Unity component and supplies fixed project
 * paths for its prefab and binary data. GetAssetPath joins the source directory and prefab name,
 * giving Assets/SourceResources/CountryList/CountryList.prefab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 国データを集めたアセット
/// </summary>
public class CountryListAsset : MonoBehaviour
{
 /// <summary>
 /// 国の設定データパックの詳細
 /// </summary>
 [System.Serializable]
 public class CountryAssetData
 {
  public int id;
  public string name;
  public string language;
  public string english;
  public string code;
  public string price_code;
  public bool isUse;

  /// <summary>
  /// Sets every field explicitly, so a new entry starts with id 0, empty strings rather than null,
  /// and isUse false.
  /// </summary>
  public CountryAssetData()
  {
   this.id = 0;
   this.name = string.Empty;
   this.language = string.Empty;
   this.english = string.Empty;
   this.code = string.Empty;
   this.price_code = string.Empty;
   this.isUse = false;
  }
 }

 /// <summary>
 /// 国のリスト
 /// </summary>
 public List<CountryAssetData> list = new List<CountryAssetData>();

 public static string GetAssetBinDir()
 {
  return "Assets/ImportAssets/CountryListBin/";
 }

 public static string GetAssetDir()
 {
  return "Assets/SourceResources/CountryList/";
 }

 public static string GetAssetName()
 {
  return "CountryList.prefab";
 }

 public static string GetAssetPath()
 {
  return CountryListAsset.GetAssetDir() + CountryListAsset.GetAssetName();
 }
}
