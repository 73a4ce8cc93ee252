/*
 * Keeps lists of LeagueCPUData grouped by region id on a Unity component, plus fixed paths for its
 * prefab, TSV and binary files. LeagueCPUList acts like a map from region id to list, but stores
 * its pairs in a List of LeagueCPUKeyAndValue, which Unity serializes where a Dictionary would be
 * skipped. Its Add method and IEnumerable implementation let the field initializer use
 * collection-initializer syntax to start with regions 1 and 2. Lookups scan the pairs in order and
 * use the first one whose id matches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 
/// リーグのCPUデータアセット
/// 
/// </summary>
[System.Serializable]
public class LeagueCPUAsset : MonoBehaviour
{
 #region
 [System.Serializable]
 public class LeagueCPUKeyAndValue
 {
  public int regionId;
  public List<LeagueCPUData> Value;

  public LeagueCPUKeyAndValue()
  {
   this.regionId = 0;
   this.Value = new List<LeagueCPUData>();
  }
  public LeagueCPUKeyAndValue(int _regionId, List<LeagueCPUData> _value)
  {
   this.regionId = _regionId;
   this.Value = _value;
  }
 }
 [System.Serializable]
 public class LeagueCPUList : IEnumerable
 {
  public List<LeagueCPUKeyAndValue> _lists = new List<LeagueCPUKeyAndValue>();

  public LeagueCPUList()
  {
   _lists = new List<LeagueCPUKeyAndValue>();
  }

  public List<LeagueCPUData> this[int _regionId]
  {
   set
   {
    // The setter replaces the list of an existing region or appends a new pair, so it never adds a
    // second pair for the same region id.
    if (_lists.Exists(_data => _data.regionId == _regionId))
    {
     _lists.Find(_data => _data.regionId == _regionId).Value = value;
    }
    else
    {
     _lists.Add(new LeagueCPUKeyAndValue(_regionId, value));
    }
   }
   get
   {
    if (null == _lists)
    {
     // A missing region returns a new empty list that is not stored, so adding items to it does
     // not change this collection; assign through the setter instead.
     return new List<LeagueCPUData>();
    }
    var find = _lists.Find(_data => _data.regionId == _regionId);
    if (null == find)
    {
     return new List<LeagueCPUData>();
    }
    return find.Value;
   }
  }

  public List<int> Keys
  {
   get
   {
    // Keys and Values both build new lists in insertion order on each call, so Keys[i] and
    // Values[i] belong to the same pair.
    var keys = new List<int>();
    for (int index = 0; index < _lists.Count; index++)
    {
     keys.Add(_lists[index].regionId);
    }
    return keys;
   }
  }

  public List<List<LeagueCPUData>> Values
  {
   get
   {
    var values = new List<List<LeagueCPUData>>();
    for (int index = 0; index < _lists.Count; index++)
    {
     values.Add(_lists[index].Value);
    }
    return values;
   }
  }

  public IEnumerator GetEnumerator()
  {
   for (int index = 0; index < _lists.Count; ++index)
   {
    yield return _lists[index];
   }
  }

  public void Add(int _regionId, List<LeagueCPUData> _value)
  {
   // Unlike the indexer setter, Add appends without checking, so a repeated region id creates a
   // second pair that the getter never returns, because Find stops at the first.
   this._lists.Add(new LeagueCPUKeyAndValue(_regionId, _value));
  }

  public int Count
  {
   get
   {
    if (null == _lists)
    {
     return 0;
    }
    return _lists.Count;
   }
  }
 }


 #endregion

 public LeagueCPUList leagueCPUDatas = new LeagueCPUList()
  {
   { 1, new List<LeagueCPUData>() },
   { 2, new List<LeagueCPUData>() },
 };

 /// <summary>
 /// アセットファイル名
 /// </summary>
 public static string GetAssetFile()
 {
  return "LeagueCPU";
 }

 /// <summary>
 /// アセットパスを取得する
 /// </summary>
 public static string GetAssetPath()
 {
  return LeagueCPUAsset.GetResourcesPath() + GetAssetFile() + ".prefab";
 }

 /// <summary>
 /// インポート用アセットパスを取得する
 /// </summary>
 public static string GetResourcesPath()
 {
  return "Assets/SourceResources/LeagueCPU/";
 }

 /// <summary>
 /// tsvファイルパス
 /// </summary>
 public static string TsvFilePath(string _language)
 {
  // Example: TsvFilePath("ja") gives "Assets/../TsvData/LeagueCPU/LeagueCPU_ja.tsv".
  return "Assets/../TsvData/LeagueCPU/" + GetAssetFile() + "_" + _language + ".tsv";
 }

 /// <summary>
 /// バイナリファイルパスを取得する
 /// </summary>
 public static string GetBinSavePath()
 {
  return LeagueCPUAsset.GetBinDir() + LeagueCPUAsset.GetBinName();
 }

 /// <summary>
 /// パス・ディレクトリを取得
 /// </summary>
 public static string GetBinDir()
 {
  return "Assets/ImportAssets/LeagueDataBin/";
 }

 /// <summary>
 /// ファイル名を取得
 /// </summary>
 public static string GetBinName()
 {
  return "LeagueCPU.bytes";
 }
}


/// <summary>
/// リーグのCPUデータ
/// </summary>
[System.Serializable]
public class LeagueCPUData
{
 /// <summary>
 /// プレイヤーID
 /// </summary>
 public uint id = 1;
 /// <summary>
 /// ユーザー名
 /// </summary>
 public string userName = "NARUTO";
 /// <summary>
 /// ランク 
 /// </summary>
 public uint rank = 1;

 /// <summary>
 /// キャラクターID配列
 /// </summary>
 public uint[] chara_id = new uint[6];
 /// <summary>
 /// キャラクターレベル配列
 /// </summary>
 public uint[] chara_level = new uint[6];
 /// <summary>
 /// 幸運配列
 /// </summary>
 public uint[] chara_luck = new uint[6];

 public uint rankPoint;
 public uint titleId;
 public uint titlePoint;
 public bool isPractuceGame = false;

 public int languageId = 1;

 /// <summary>
 /// 複製します
 /// </summary>
 public LeagueCPUData Clone()
 {
  LeagueCPUData ld = this.MemberwiseClone() as LeagueCPUData;
  // New arrays of six are made so the clone does not share character arrays with the original;
  // each source array must hold at least six items or the copy throws, and any items past the
  // sixth are dropped.
  ld.chara_id = new uint[6];
  ld.chara_level = new uint[6];
  ld.chara_luck = new uint[6];
  for (int i = 0; i < 6; i++)
  {
   ld.chara_id[i] = this.chara_id[i];
   ld.chara_level[i] = this.chara_level[i];
   ld.chara_luck[i] = this.chara_luck[i];
  }
  ld.languageId = this.languageId;
  return ld;
 }
}
