/*
 * Holds per-title league rewards for one season on a Unity component, where each
 * LeagueTitleRewardData pairs a title id with a list of LeagueReward items. Prefab and TSV paths
 * vary with the season id, while the binary file name stays the same.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class LeagueTitleRewardData
{
 public uint titleId;
 public List<LeagueReward> reward = new List<LeagueReward>();

 public LeagueTitleRewardData()
 {
  this.titleId = 0;
 }
 public LeagueTitleRewardData(uint _id)
 {
  this.titleId = _id;
 }

 public LeagueTitleRewardData Clone()
 {
  LeagueTitleRewardData data = (LeagueTitleRewardData)this.MemberwiseClone();
  // The reward list is replaced by a new list of cloned items, so the copy does not share it with
  // the original.
  data.reward = new List<LeagueReward>();
  foreach (LeagueReward item in reward)
  {
   data.reward.Add(item.Clone());
  }
  return data;
 }
}

[System.Serializable]
public class LeagueTitleReward : MonoBehaviour
{
 public uint seasonId;
 public List<LeagueTitleRewardData> data = new List<LeagueTitleRewardData>();

 public LeagueTitleReward() { }
 public LeagueTitleReward(List<LeagueTitleRewardData> list)
 {
  data = list;
 }

 public static string GetAssetDir()
 {
  return "Assets/SourceResources/LeagueTitleRewardData/";
 }

 public static string GetAssetFile(uint seasonId)
 {
  // Example: season 3 gives "LeagueTitleReward_3", so GetAssetPath returns
  // Assets/SourceResources/LeagueTitleRewardData/LeagueTitleReward_3.prefab.
  return "LeagueTitleReward_" + seasonId;
 }

 public static string GetAssetPath(uint seasonId)
 {
  return GetAssetDir() + GetAssetFile(seasonId) + ".prefab";
 }

 public static string GetAssetTSVPath(uint seasonId)
 {
  return "Assets/../TsvData/LeagueTitle/LeagueTitleReward_" + seasonId + ".tsv";
 }

 public static string GetAssetBinPath()
 {
  return "Assets/ImportAssets/LeagueDataBin/";
 }

 public static string GetAssetName()
 {
  return "LeagueTitleRewardDataList.bytes";
 }

 public static string GetResourcePath()
 {
  // Gives the relative path "LeagueDataBin/LeagueTitleRewardDataList.bytes" with no Assets prefix,
  // unlike GetAssetBinPath, which returns only a directory under Assets/ImportAssets.
  return GetResourceDir() + GetResourceName();
 }

 public static string GetResourceDir()
 {
  return "LeagueDataBin/";
 }

 public static string GetResourceName()
 {
  return "LeagueTitleRewardDataList.bytes";
 }

 public void SetData(List<LeagueTitleRewardData> list)
 {
  data = list;
 }

 /// <summary>
 /// Returns deep copies, while SetData keeps the caller's list reference.
 /// </summary>
 public List<LeagueTitleRewardData> GetData()
 {
  List<LeagueTitleRewardData> list = new List<LeagueTitleRewardData>();
  foreach (LeagueTitleRewardData tlrd in data)
  {
   list.Add(tlrd.Clone());
  }
  return list;
 }
}
