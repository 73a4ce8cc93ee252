/*
 * Keeps a list of MultiStampData entries on a Unity component, with prefab and binary paths that
 * share the base name MultiStamp. Clone hands out copies of the entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// マルチスタンプのアセットデータです
/// </summary>
[System.Serializable]
public class MultiStampAsset : MonoBehaviour
{
 public List<MultiStampData> list = new List<MultiStampData>();

 public static string GetAssetBinDir()
 {
  return "Assets/ImportAssets/MultiStampBin/";
 }

 public static string GetAssetDir()
 {
  return "Assets/SourceResources/MultiStamp/";
 }

 public static string GetAssetName()
 {
  return "MultiStamp";
 }

 public static string GetAssetPath()
 {
  return MultiStampAsset.GetAssetDir() + MultiStampAsset.GetAssetName() + ".prefab";
 }

 public static string GetAssetBinPath()
 {
  return MultiStampAsset.GetAssetBinDir() + MultiStampAsset.GetAssetName() + ".bytes";
 }

 private void Start()
 { }
 private void Update()
 { }
 /// <summary>
 /// Each entry is copied with MultiStampData.Clone, and its fields are ints and strings, so the
 /// returned list can be edited without touching this component's list.
 /// </summary>
 public List<MultiStampData> Clone()
 {
  List<MultiStampData> list = new List<MultiStampData>();
  for (int i = 0; i < this.list.Count; i++)
  {
   list.Add(this.list[i].Clone());
  }
  return list;
 }
}
/// <summary>
/// マルチスタンプのデータです
/// </summary>
[System.Serializable]
public class MultiStampData
{
 public int id;
 public int category;
 public string languageId = string.Empty;
 public int imageId;
 public int enabled = 1;
 public int startRank = 20;

 /// <summary>
 /// Wraps the integer enabled flag: the setter writes 1 or 0, and the getter is true only for
 /// exactly 1, so any other stored value reads as disabled.
 /// </summary>
 public bool isEnable
 {
  set { this.enabled = ((value) ? (1) : (0)); }
  get { return (this.enabled == 1); }
 }

 public MultiStampData()
 { }
 public MultiStampData Clone()
 {
  MultiStampData data = (MultiStampData)this.MemberwiseClone();
  return data;
 }
}
