/*
 * Stores the text of rules documents keyed by country code, platform slot and language code, and
 * groups six such document sets in a MonoBehaviour along with fixed asset and TSV paths. A lookup
 * in GetTextData walks the RulesDataParam list for a matching code, picks the platform slot by
 * index, then the language entry, and yields its text. GetData instead grows the platform list and
 * adds empty entries for every in-use language from the external language list, so it changes the
 * data it reads. Each Clone rebuilds the nested lists so a copy shares no list with its source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 規約
[System.Serializable]
public class RulesDataParam
{
	public string code;

	[System.Serializable]
	public class Paramlanguage
	{
		public string language;
		public string text;
	}

	/// <summary>
	/// Android is 0 and iOS is 1, matching platformName and the slot indexes that GetTextData maps
	/// to.
	/// </summary>
	public enum Platform
	{
		Android,
		iOS,
	}

	[System.Serializable]
	public class ParamPlatform
	{
		public List<Paramlanguage> language = new List<Paramlanguage>();

		/// <summary>
		/// Builds new Paramlanguage objects entry by entry, so edits to the clone's texts never
		/// reach the source.
		/// </summary>
		public ParamPlatform Clone()
		{
			ParamPlatform data = (ParamPlatform)MemberwiseClone ();

			//クローン作成
			data.language = new List<Paramlanguage>();
			for(int i=0; i<language.Count; i++){
				Paramlanguage add = new Paramlanguage ();
				add.language = language [i].language;
				add.text = language [i].text;
				data.language.Add (add);
			}

			return data;
		}
	}

	public static string[] platformName = new string[2] { "Android","iOS" };

	public List<ParamPlatform> platform = new List<ParamPlatform>();
	public bool isUse;

    public RulesDataParam()
    {
    }

   	public RulesDataParam Clone()
	{
		// MemberwiseClone carries code and isUse over; the platform list is then replaced because
		// the shallow copy would share it.
		RulesDataParam data = (RulesDataParam)MemberwiseClone ();

		//クローン作成
		data.platform = new List<RulesDataParam.ParamPlatform>();
		for(int i=0; i<platform.Count; i++){
			data.platform.Add (this.platform [i].Clone());
		}

		return data;
	}

	/// <summary>
	/// Returns the entry for languageIdx in the given platform slot, creating the slot and any
	/// missing language entries first.
	/// </summary>
	public Paramlanguage GetData(int platformIdx, string languageIdx)
	{
		//存在していない言語リストを作成する
		while(platform.Count < platformIdx+1){
			platform.Add (new ParamPlatform());
		}

		foreach (LanguageListAsset.LanguageAssetData asset in SingleObject<ExternalData>.instance.rm.getLanguageList.Values)
		{
			// Only languages flagged isUse get entries; the others are never added here.
			if (!asset.isUse) {
				continue;
			}

			// Entries that already exist keep their text, so repeated calls add no duplicates; new
			// ones start with empty text.
			if( platform[platformIdx].language.Find(
				(Paramlanguage list)=> {
				return list.language == asset.code;
			}) == null)
			{
				Paramlanguage add = new Paramlanguage ();
				add.language = asset.code;
				add.text = string.Empty;
				platform [platformIdx].language.Add (add);
			}
		}

		// Yields null when languageIdx is not among the entries, for instance a language not
		// flagged isUse.
		return platform [platformIdx].language.Find (
			(Paramlanguage list)=> {
				return list.language == languageIdx;
			});
	}
}

// 規約
[System.Serializable]
public class RulesData
{
	public List<RulesDataParam> list = new List<RulesDataParam>();

    public RulesData()
    {
    }

	public RulesData Clone()
	{

		RulesData data = new RulesData ();

		//クローン作成
		for(int i=0; i<list.Count; i++){
			RulesDataParam add = new RulesDataParam ();
			//言語リストのクローン作成
			add = list[i].Clone ();

			//クローン作成
			data.list.Add (add);
		}

		return data;
	}

	/// <summary>
	/// Returns the text of the first entry whose country code, platform slot and language all
	/// match, or "NO DATA" when none does or an exception is thrown.
	/// </summary>
	public string GetTextData(string _contryCode, int _platformIdx, string _language)
	{
		try{

			// Only the two TextPlatform values are remapped to 0 and 1; any other number is used
			// as the slot index as given.
			switch (_platformIdx) {
			case (int)TextArrangementManager.TextPlatform.ANDROID:	_platformIdx = 0; break;
			case (int)TextArrangementManager.TextPlatform.IOS:		_platformIdx = 1; break;
			}

			for(int i=0; i<list.Count; i++){

				//現在要求されていない言語の場合は無視する
				RulesDataParam param = list [i];

				RulesDataParam.ParamPlatform pf = null;
				// Entries with too few platform slots are skipped instead of indexed out of range.
				if (_platformIdx < param.platform.Count)
				{
					pf = param.platform[_platformIdx];
				}

				if (pf != null && param.code == _contryCode) {
					int max = pf.language.Count;
					for (int j = 0; j < max; ++j) { 
						if (pf.language[j].language == _language) {
							return pf.language[j].text;
						}
					}
				}
			}
		}catch(Exception){
		}

		return "NO DATA";
	}
}

// 規約クラス
[Serializable]
public class RulesDataAsset : MonoBehaviour 
{
	public RulesDataMaster master = new RulesDataMaster();

	[Serializable]
	public class RulesDataMaster
	{
		/// <summary>
		/// Each field is a separate document set with the same country, platform and language
		/// layout.
		/// </summary>
		public RulesData agreementData = new RulesData();
		public RulesData quotientData = new RulesData();
		public RulesData settlementData = new RulesData();
		public RulesData privacyPolicyData = new RulesData();
		public RulesData rightsExpressionData = new RulesData();
		public RulesData currencyData = new RulesData();

		public RulesDataMaster()
		{
			agreementData			= new RulesData();
			quotientData			= new RulesData();
			settlementData			= new RulesData();
			privacyPolicyData		= new RulesData();
			rightsExpressionData	= new RulesData();
			currencyData			= new RulesData();
		}
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/RulesBin/";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/Rules/";
	}

	public static string GetAssetFile()
	{
		return "Rules";
	}

    public static string GetTSVDir()
    {
        return "Assets/../TsvData/";
    }

	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/Rules/Rules.prefab" from the three getters above.
		return GetAssetDir()+GetAssetFile()+".prefab";
	}
}
