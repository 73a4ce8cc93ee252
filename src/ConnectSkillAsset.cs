/*
 * Component holding the list of connect skills, with fixed project paths for its prefab, binary
 * and TSV forms. Clone returns a new list of per-skill copies, so callers can change entries
 * without touching the asset.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ConnectSkillAsset : MonoBehaviour
{
	public List<ConnectSkill> connectSkill = new List<ConnectSkill>();

	public static string GetAssetPath(){ return GetAssetDir() + GetAssetName(); }
	public static string GetAssetDir(){ return "Assets/SourceResources/UnitData/"; }
	public static string GetAssetName(){ return "ConnectSkill.prefab"; }
	
	public static string GetBinSavePath(){ return GetBinDir() + GetBinName(); }
	public static string GetBinDir(){ return "Assets/ImportAssets/UnitDataBin/"; }
	public static string GetBinName(){ return "ConnectSkill.bytes"; }
	
	/// <summary>
	/// The Assets/../ prefix climbs one level above the Assets folder.
	/// </summary>
	public static string GetTSVPath(){ return "Assets/../TsvData/" + GetTSVName(); }
	public static string GetTSVName(){ return "ConnectSkillList.tsv";}

	public List<ConnectSkill> Clone()
	{
		var ret = new List<ConnectSkill>();
		foreach( var skill in connectSkill )
		{
			ret.Add( skill.Clone() );
		}
		return ret;
	}

}
