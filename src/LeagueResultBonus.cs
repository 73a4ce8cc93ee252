/*
 * Defines lookup tables and data rows for league result bonuses. LeagueResultBonusConfig holds
 * static label tables: arrays whose position 0 is the unselected label, and dictionaries keyed by
 * numeric codes, many of whose keys are the lower bound of the range their label names.
 * LeagueResultBonusData is one bonus row of six unsigned fields. The LeagueResultBonus component
 * keeps a list of these rows together with the paths of its prefab, its single TSV file and its
 * binary file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeagueResultBonusConfig
{
 /// <summary>
 /// Position 0 of each array is the unselected label; string_result_type positions 1 to 3 hold the
 /// same labels as result_type keys 1 to 3.
 /// </summary>
 public static string[] string_point_type = { "未選択", "称号ポイント", "ランクポイント", "武闘コイン", "経験値" };
 public static string[] string_bonus_type = { "未選択", "基本値", "所属リーグボーナス", "連撃ボーナス", "連勝ボーナス", "勝利ターンボーナス", "対戦相手称号ボーナス", "リーグ昇格ボーナス", "運ボーナス", "昇格失敗" };
 public static string[] string_result_type = { "未選択", "勝利", "敗北", "引き分け" };

 public static Dictionary<uint, string> result_type = new Dictionary<uint, string>()
 {
  { ((uint)1), "勝利" },
  { ((uint)2), "敗北" },
  { ((uint)3), "引き分け" },
 };
 public static Dictionary<uint, string> base_segment = new Dictionary<uint, string>()
 {
  { ((uint)1), "通常戦" },
  { ((uint)2), "ギブアップ" },
  { ((uint)3), "通信切断" },
  { ((uint)4), "昇格戦" },
 };
 public static Dictionary<uint, string> league_segment = new Dictionary<uint, string>()
 {
  { ((uint)1), "アカデミー" },
  { ((uint)2), "下忍" },
  { ((uint)3), "中忍" },
  { ((uint)4), "上忍" },
  { ((uint)5), "里長" },
  { ((uint)6), "人柱力" },
  { ((uint)7), "六道仙人" },
 };
 /// <summary>
 /// Each key is the lowest count in the range its label names; for example key 11 labels the 11 to
 /// 15 range and key 41 the open range from 41 up.
 /// </summary>
 public static Dictionary<uint, string> attacks_segment = new Dictionary<uint, string>()
 {
  { ((uint)1), "1〜4連撃" },
  { ((uint)5), "5〜10連撃" },
  { ((uint)11), "11〜15連撃" },
  { ((uint)16), "16〜20連撃" },
  { ((uint)21), "21〜25連撃" },
  { ((uint)26), "26〜30連撃" },
  { ((uint)31), "31〜35連撃" },
  { ((uint)36), "36〜40連撃" },
  { ((uint)41), "41連撃〜" },
 };
 /// <summary>
 /// Ranges here start at 0, so key 0 covers counts 0 and 1 and key 2 the 2 to 5 range.
 /// </summary>
 public static Dictionary<uint, string> wins_segment = new Dictionary<uint, string>()
 {
  { ((uint)0), "0〜1勝" },
  { ((uint)2), "2〜5勝" },
  { ((uint)6), "6〜10勝" },
  { ((uint)11), "11〜15勝" },
  { ((uint)16), "16〜20勝" },
  { ((uint)21), "21〜25勝" },
  { ((uint)26), "26〜30勝" },
  { ((uint)31), "31〜35勝" },
  { ((uint)36), "36〜40勝" },
  { ((uint)41), "41〜45勝" },
  { ((uint)46), "46〜50勝" },
  { ((uint)51), "51勝〜" },
 };
 public static Dictionary<uint, string> turns_segment = new Dictionary<uint, string>()
 {
  { ((uint)1), "1行動" },
  { ((uint)2), "2行動" },
  { ((uint)3), "3行動" },
  { ((uint)4), "4〜5行動" },
  { ((uint)6), "6〜10行動" },
  { ((uint)11), "11〜15行動" },
  { ((uint)16), "16〜20行動" },
  { ((uint)21), "21行動〜" },
 };
 /// <summary>
 /// Key n labels a title n steps higher, and key 0 covers the same title or lower.
 /// </summary>
 public static Dictionary<uint, string> enemys_segment = new Dictionary<uint, string>()
 {
  { ((uint)0), "同じ称号以下" },
  { ((uint)1), "1つ上の称号" },
  { ((uint)2), "2つ上の称号" },
  { ((uint)3), "3つ上の称号" },
  { ((uint)4), "4つ上の称号" },
  { ((uint)5), "5つ上の称号" },
  { ((uint)6), "6つ上の称号" },
  { ((uint)7), "7つ上の称号" },
  { ((uint)8), "8つ上の称号" },
  { ((uint)9), "9つ上の称号" },
  { ((uint)10), "10つ上の称号" },
 };
 /// <summary>
 /// Uses the same seven keys and labels as league_segment.
 /// </summary>
 public static Dictionary<uint, string> upgrade_segment = new Dictionary<uint, string>()
 {
  { ((uint)1), "アカデミー" },
  { ((uint)2), "下忍" },
  { ((uint)3), "中忍" },
  { ((uint)4), "上忍" },
  { ((uint)5), "里長" },
  { ((uint)6), "人柱力" },
  { ((uint)7), "六道仙人" },
 };
 public static Dictionary<uint, string> luck_segment = new Dictionary<uint, string>()
 {
  { ((uint)1), "運ボーナス" },
 };
}

[System.Serializable]
public class LeagueResultBonusData
{
 public uint id;
 public uint pointType;
 public uint bonusType;
 public uint resultType;
 public uint segment;
 public uint bonusValue;

 public LeagueResultBonusData()
 {
  this.id = 0;
  this.pointType = 0;
  this.bonusType = 0;
  this.resultType = 0;
  this.segment = 0;
  this.bonusValue = 0;
 }
 /// <summary>
 /// Only the id comes from the argument; every other field starts at 0, as in the parameterless
 /// constructor.
 /// </summary>
 public LeagueResultBonusData(uint _id)
 {
  this.id = _id;
  this.pointType = 0;
  this.bonusType = 0;
  this.resultType = 0;
  this.segment = 0;
  this.bonusValue = 0;
 }
 public LeagueResultBonusData Clone()
 {
  // All fields are value types, so this shallow copy is fully independent of the original.
  LeagueResultBonusData data = (LeagueResultBonusData)this.MemberwiseClone();
  return data;
 }
}

[System.Serializable]
public class LeagueResultBonus : MonoBehaviour
{
 public List<LeagueResultBonusData> data = new List<LeagueResultBonusData>();

 public LeagueResultBonus() { }
 public LeagueResultBonus(List<LeagueResultBonusData> list)
 {
  // The caller's list is stored, not copied, so later changes to it show through; SetData behaves
  // the same way.
  data = list;
 }

 public static string GetAssetDir()
 {
  return "Assets/SourceResources/LeagueData/";
 }

 public static string GetAssetFile()
 {
  return "LeagueResultBonus";
 }

 public static string GetAssetPath()
 {
  return GetAssetDir() + GetAssetFile() + ".prefab";
 }

 public static string GetAssetTSVPath()
 {
  return "Assets/../TsvData/LeagueResultBonus.tsv";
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
  return "LeagueResultBonus.bytes";
 }

 public void SetData(List<LeagueResultBonusData> list)
 {
  data = list;
 }

 public List<LeagueResultBonusData> Clone()
 {
  // Returns a new list of cloned rows, so edits to the result leave data untouched.
  List<LeagueResultBonusData> list = new List<LeagueResultBonusData>();
  foreach (LeagueResultBonusData pingedData in data)
  {
   list.Add(pingedData.Clone());
  }
  return list;
 }
}
