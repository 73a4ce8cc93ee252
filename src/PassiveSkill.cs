/*
 * Describes passive and buddy skills and imports them from tab-separated text. PassiveSkill holds
 * one skill's ids, state values and scripts. Its explanation is made of parts joined by '/': Split
 * takes them apart, and GetPassiveSkillDefaultExplanation builds them from the assists that
 * PassiveSkillAssist.CreateAssists returns. PassiveSkillList.Import turns TSV text into a skill
 * list and reports problems through errorList, and static helpers name the prefab and binary paths
 * for the passive, buddy and field lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// パッシブスキルデータ
/// </summary>
[System.Serializable]
public class PassiveSkill
{
 /// <summary>
 /// パッシブスキルID
 /// </summary>
 public uint id = 0;

 public int state = 0;

 public int stateParam = 0;

 public int stateParam2 = 0;

 public int limited = 0;

 /// <summary>
 /// パッシブスキル名日本語
 /// </summary>
 public string nameJP = string.Empty;

 /// <summary>
 /// パッシブスキル名翻訳文字列ID
 /// </summary>
 public string nameLangId = string.Empty;

 /// <summary>
 /// パッシブスキルスクリプト
 /// </summary>
 public string script = string.Empty;

 public string secondScript = string.Empty;

 /// <summary>
 /// パッシブスキル効果説明
 /// </summary>
 public string explanation = string.Empty;

 /// <summary>
 /// パッシブスキル効果翻訳文字列ID
 /// </summary>
 public string explanationLangId = string.Empty;

 public uint circleId = 0;

 public PassiveSkill()
 { }

 public PassiveSkill Clone()
 {
  PassiveSkill p = (PassiveSkill)this.MemberwiseClone();

  return p;
 }

 public string[] Split()
 {
  return Split(explanation);
 }

 public static string[] Split(string _explanation)
 {
  // A string with no '/' gives a one-element array, and an empty explanation gives one empty
  // string rather than an empty array.
  return _explanation.Split('/');
 }

 public static string GetPassiveSkillDefaultExplanation(
  string script,
  int stateType, int param1, int param2, int limitedType,
  PlayerParamInfo playerParamInfo,
  Dictionary<uint, Unit> units)
 {
  // Casts the raw integers to the State and Limited enums and forwards to the typed overload.
  return GetPassiveSkillDefaultExplanation(
   script,
   (PassiveSkillAssist.State)stateType, param1, param2, (PassiveSkillAssist.Limited)limitedType,
   playerParamInfo,
   units
  );
 }

 public static string GetPassiveSkillDefaultExplanation(
  string script, 
  PassiveSkillAssist.State stateType, int param1, int param2, PassiveSkillAssist.Limited limitedType,
  PlayerParamInfo playerParamInfo,
  Dictionary<uint, Unit> units)
 {
  var assists = PassiveSkillAssist.CreateAssists(script, stateType, param1, param2, limitedType);
  var list = new List<string>();
  foreach (var assist in assists)
  {
   list.Add(assist.GetPassiveSkillExplanationJP(playerParamInfo, units));
  }

  // Parts are joined with "/", so assist texts "A" and "B" give "A/B", which Split turns back into
  // two parts unless a part itself contains '/'.
  return string.Join("/", list.ToArray());
 }
}

/// <summary>
/// パッシブスキル/バディスキルのリスト
/// </summary>
[System.Serializable]
public class PassiveSkillList : MonoBehaviour
{
 /// <summary>
 /// パッシブスキル/バディスキル
 /// </summary>
 public List<PassiveSkill> passiveSkills;

 /// <summary>
 /// 設定データのtsv解析
 /// </summary>
 public static List<PassiveSkill> Import(string serial, ref  List<string> errorList, bool circleId = false)
 {
  Dictionary<uint, Unit> units = null;

  List<PassiveSkill> list = new List<PassiveSkill>();

  // シートを改行コードで区切ってImport
  string[] strSheets = serial.Replace("\r", string.Empty).Split('\n');
  // Carriage returns were removed before splitting on line feeds, so CRLF and LF input give the
  // same rows; row 0 is the header that names each column.
  if (0 < strSheets.Length)
  {
   string[] rows = strSheets[0].Split('\t');

   // Rows start at 1 to skip the header; loop_row is the row's index with the header counted as 0,
   // and it is the number shown in error messages.
   for (int loop_row = 1; loop_row < strSheets.Length; loop_row++)
   {
    // 空文字は飛ばす
    if (strSheets[loop_row] == string.Empty)
     continue;

    string[] columns = strSheets[loop_row].Split('\t');

    // パッシブスキル情報
    PassiveSkill passiveSkill = new PassiveSkill();

    // データ解析
    for (int loop_column = 0; loop_column < columns.Length; loop_column++)
    {
     // 見出しの無い列は読まない
     if (loop_column >= rows.Length)
     {
      // Cells past the header width are dropped, and headers that match no case below are ignored,
      // so a missing column leaves that field at its default.
      break;
     }

     string str = columns[loop_column];

     #region

     try
     {
      switch (rows[loop_column])
      {
       case "id":
        passiveSkill.id = uint.Parse(str);
        break;
       case "nameJP":
        passiveSkill.nameJP = string.Empty;
        break;
       case "nameLangId":
        passiveSkill.nameLangId = str;
        break;
       case "script":
        passiveSkill.script = str;
        break;
       case "secondScript":
        passiveSkill.secondScript = str;
        break;
       case "explanation":
        passiveSkill.explanation = string.Empty;
        break;
       case "explanationLangId":
        passiveSkill.explanationLangId = str;
        break;
       case "state":
        passiveSkill.state = int.Parse(str);
        break;
       case "stateParam":
        passiveSkill.stateParam = int.Parse(str);
        break;
       case "stateParam2":
        passiveSkill.stateParam2 = int.Parse(str);
        break;
       case "limited":
        passiveSkill.limited = int.Parse(str);
        break;
       case "circleId":
        // The circleId column is read only when the caller asks for it; otherwise circleId stays
        // 0.
        if (circleId)
         passiveSkill.circleId = uint.Parse(str);
        break;
      }
     }
     catch (System.Exception)
     {
      // A cell that fails to parse ends the whole import: the current row is discarded, and the
      // rows accepted so far are returned with one error added. errorList must not be null.
      string error = string.Format("パッシブスキル「{0}」のカラムに「{1}」をインポートすることができませんでした\nパッシブスキルのインポートを終了します\n({2}行目)\n", rows[loop_column], str, loop_row);
      errorList.Add(error);
      return list;
     }

     #endregion
    }

    // 重複チェック
    var sameSkill = list.Find(skill => skill.id == passiveSkill.id);
    // When an id repeats, the first skill is kept and the later one is reported and skipped; a row
    // with no id column gets id 0, so it clashes with any other such row.
    if (sameSkill != null)
    {
     var error = string.Format("スキル「{0}」と「{1}」のスキルID「{2}」が重複しています\n\t{1}の登録をスキップします\n", sameSkill.nameLangId, passiveSkill.nameLangId, sameSkill.id);
     errorList.Add(error);
    }
    else
    {
     list.Add(passiveSkill);
    }
   }
  }

  return list;
 }

 /// <summary>
 /// ユニットアセットがあるフォルダを取得
 /// </summary>
 public static string GetAssetDir()
 {
  return "Assets/SourceResources/UnitData/";
 }

 /// <summary>
 /// ユニットのバイナリがあるフォルダを取得
 /// </summary>
 public static string GetAssetBinDir()
 {
  return "Assets/ImportAssets/UnitDataBin/";
 }

 public static string GetPrefixPassive()
 {
  return "PassiveSkillList";
 }
 public static string GetPrefixBuddy()
 {
  return "BuddySkillList";
 }
 public static string GetPrefixField()
 {
  return "FieldSkillList";
 }

 /// <summary>
 /// All three lists share the same folders and differ only by prefix; for example, GetBinPathBuddy
 /// gives Assets/ImportAssets/UnitDataBin/BuddySkillList.bytes.
 /// </summary>
 public static string GetAssetPathPassive()
 {
  return PassiveSkillList.GetAssetDir() + PassiveSkillList.GetPrefixPassive() + ".prefab";
 }
 public static string GetBinPathPassive()
 {
  return PassiveSkillList.GetAssetBinDir() + PassiveSkillList.GetPrefixPassive() + ".bytes";
 }
 public static string GetAssetPathBuddy()
 {
  return PassiveSkillList.GetAssetDir() + PassiveSkillList.GetPrefixBuddy() + ".prefab";
 }
 public static string GetBinPathBuddy()
 {
  return PassiveSkillList.GetAssetBinDir() + PassiveSkillList.GetPrefixBuddy() + ".bytes";
 }
 public static string GetAssetPathField()
 {
  return PassiveSkillList.GetAssetDir() + PassiveSkillList.GetPrefixField() + ".prefab";
 }
 public static string GetBinPathField()
 {
  return PassiveSkillList.GetAssetBinDir() + PassiveSkillList.GetPrefixField() + ".bytes";
 }
}
