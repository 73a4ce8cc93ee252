/*
 * Stores translated text as rows of LanguageString, where a row with an id and a line count starts
 * a block of consecutive rows that make up one multi-line text. LanguageStringPrefix indexes those
 * rows by id and reads a block back either as an array or as one newline-joined string.
 * LanguageStringAsset holds the data on a component and turns the shared static language and
 * prefix into prefab, binary and TSV paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 翻訳文字列アセットパラメータ
/// </summary>
public class LanguageStringParams
{
 /// <summary>
 /// プレフィックス
 /// </summary>
 public static string[] prefix = new string[] { "UI", "STAGE", "MISSION", "SKILL", "SSKILL", "CHARA", "CODENAME", "SKILLTYPE", "SKILLDETAIL", "SSKILLDETAIL", "STORY" };

 public enum LANGUAGE
 {
  ja, en, ko, zh, SCH, de, fr, es, it,  pl, pt, ru, no, sv, da, nl, fi, el, et, lt, sk, sl, th, ms, id,
 }

 /// <summary>
 /// Kept in the same order as the LANGUAGE enum, so casting an enum value to int indexes its code
 /// here; for example (int)LANGUAGE.SCH is 4 and language[4] is "SCH".
 /// </summary>
 public static string[] language = new string[]
 {
  "ja", "en", "ko", "zh", "SCH", "de", "fr", "es", "it", "pl", "pt", "ru", "no", "sv", "da", "nl", "fi", "el", "et", "lt", "sk", "sl", "th", "ms", "id"
 };
}

/// <summary>
/// 翻訳文字列
/// </summary>
[System.Serializable]
public class LanguageString
{
 public string id = string.Empty;
 public int lines = 0;
 public string languageString = string.Empty;

 public LanguageString()
 {
 }

 public LanguageString Clone()
 {
  LanguageString ls = base.MemberwiseClone() as LanguageString;

  return ls;
 }

 /// <summary>
 /// An entry is invalid when it has no id or a line count of 0.
 /// </summary>
 public bool IsInvalid()
 {
  return (this.id.Length == 0 || this.lines == 0);
 }
}

/// <summary>
/// 使用用プレフィックス
/// </summary>
[System.Serializable]
public class LanguageStringPrefix
{
 /// <summary>
 /// 翻訳文字列リスト
 /// </summary>
 public List<LanguageString> lss = new List<LanguageString>();

 /// <summary>
 /// Maps each id to the position in lss of the row that heads its text; CreateDictionaryIndex must
 /// rebuild it whenever lss changes.
 /// </summary>
 public Dictionary<string, int> dicIndex = new Dictionary<string, int>();

 public LanguageStringPrefix()
 {
 }

 /// <summary>
 /// 検索用のDictionaryを作る
 /// </summary>
 public void CreateDictionaryIndex()
 {
  this.dicIndex.Clear();
  // index counts every row, including rows with no id, so stored positions match lss; a repeated
  // id makes Dictionary.Add throw ArgumentException.
  int index = 0;

  foreach (LanguageString ls in this.lss)
  {
   if (ls.id != string.Empty)
   {
    this.dicIndex.Add(ls.id, index);
   }

   index++;
  }
 }

 /// <summary>
 /// 複製する
 /// </summary>
 public LanguageStringPrefix Clone()
 {
  LanguageStringPrefix lsp = new LanguageStringPrefix();

  foreach (LanguageString ls in this.lss)
  {
   lsp.lss.Add(ls.Clone());
  }

  // The index is rebuilt, so it matches the clone's own list.
  lsp.CreateDictionaryIndex();

  return lsp;
 }

 /// <summary>
 /// 翻訳文字列を取得する
 /// </summary>
 public string[] GetStrings(string id)
 {
  int index;
  if (this.dicIndex.TryGetValue(id, out index))
  {
   List<string> list = new List<string>();

   // 改行文字数
   int line = this.lss[index].lines;

   for (int i = 0; i < line; i++)
   {
    list.Add(this.lss[index + i].languageString);
   }

   return list.ToArray();
  }

  // An unknown id yields a one-element array holding an empty string, not an empty array.
  return new string[] { string.Empty };
 }

 /// <summary>
 /// 複数行を改行で結合する
 /// </summary>
 public string GetCombinedString(string id)
 {
  int index;
  if (this.dicIndex.TryGetValue(id, out index))
  {
   string str = string.Empty;

   int line = this.lss[index].lines;

   // Rows are joined with "\n" between them, so that example gives row 3's text, a newline, then
   // row 4's text.
   for (int i = 0; i < line; i++)
   {
    if (i > 0)
    {
     str += "\n";
    }

    str += this.lss[index + i].languageString;
   }

   return str;
  }
  return string.Empty;
 }
}

[System.Serializable]
public class LanguageStringData
{
 public LanguageStringPrefix dataLsd = new LanguageStringPrefix();

 public LanguageStringData()
 {
 }

 public LanguageStringData Clone()
 {
  LanguageStringData lsd = new LanguageStringData();

  lsd.dataLsd = this.dataLsd.Clone();

  return lsd;
 }
}

/// <summary>
/// 翻訳文字列管理用アセット
/// </summary>
[System.Serializable]
public class LanguageStringAsset : MonoBehaviour
{
 /// <summary>
 /// デフォルトProjectでの選択言語（日本語）
 /// </summary>
 public static LanguageStringParams.LANGUAGE language = LanguageStringParams.LANGUAGE.ja;

 /// <summary>
 /// アセットの場所を取得
 /// </summary>
 public static string GetAssetDir()
 {
  return "Assets/SourceResources/Language/";
 }

 /// <summary>
 /// ファイル名を取得
 /// </summary>
 public static string GetAssetName()
 {
  return LanguageStringAsset.GetAssetName(LanguageStringAsset.language);
 }

 public static string GetAssetName(LanguageStringParams.LANGUAGE lang)
 {
  // Example: with language ja and prefix "LanguageString" this gives
  // "ja/String/LanguageString.prefab", and GetAssetPath prepends Assets/SourceResources/Language/.
  return lang.ToString() + "/String/" + LanguageStringAsset.prefix + ".prefab";
 }

 public static string GetAssetPath()
 {
  return LanguageStringAsset.GetAssetPath(LanguageStringAsset.language);
 }

 public static string GetAssetPath(LanguageStringParams.LANGUAGE lang)
 {
  return LanguageStringAsset.GetAssetDir() + LanguageStringAsset.GetAssetName(lang);
 }

 public static string GetDefaultLanguagePath(LanguageStringParams.LANGUAGE lang)
 {
  return string.Format("Language/{0}/String/{1}", lang.ToString(), LanguageStringAsset.prefix);
 }

 /*
  * ソースデータ
  * TSV形式
  * 列数　ID 行数 日本語
  * .
  * .
  * .
  * 
  */

 public LanguageStringData lsd = new LanguageStringData();

 /// <summary>
 /// バイナリファイルのリネームルール prefixらしい
 /// </summary>
 public static string prefix = "LanguageString";


 public static string GetBinDir(string _prefix)
 {
  return "Assets/ImportAssets/Language/" + _prefix + "/StringBin/";
 }

 //ソースTsvの場所
 public static string GetTSVDir()
 {
  return "Assets/../TsvData/LanguageString/";
 }

 public static string GetTSVAssetsDir()
 {
  return "TsvData/LanguageString/";
 }

 public static string GetTSVName()
 {
  // Built from the static prefix and language, so changing either moves every derived path; with
  // the defaults this is "LanguageString_ja.tsv".
  return LanguageStringAsset.prefix + "_" + LanguageStringAsset.language.ToString() + ".tsv";
 }

 public static string GetTSVPath()
 {
  return LanguageStringAsset.GetTSVDir() + LanguageStringAsset.GetTSVName();
 }
}
