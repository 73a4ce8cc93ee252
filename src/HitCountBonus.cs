/*
 * Component holding hit-count bonus rows (a hit count and three gem amounts), with a prefab path
 * helper and a Clone that returns copied rows as a plain list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HitCountBonus : MonoBehaviour
{
	public List< HitCountBonusData > hitCountBonusData = new List<HitCountBonusData>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/HitCountBonusData/";
	}

	public static string GetAssetFile()
	{
		return "HitCountBonus";
	}

	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/HitCountBonusData/HitCountBonus.prefab".
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	public List< HitCountBonusData > Clone()
	{
		List< HitCountBonusData > clone = new List< HitCountBonusData >();

		foreach( var data in hitCountBonusData )
		{
			clone.Add( data.Clone() );
		}

		return clone;
	}
}

[System.Serializable]
public class HitCountBonusData
{
	public int		hit_count;
	public int		nor_gem;
	public int		rare_gem;
	public int		sp_gem;
	
	public HitCountBonusData()
	{
		// New rows start at one hit with no gems.
		this.hit_count		= 1;
		this.nor_gem		= 0;
		this.rare_gem		= 0;
		this.sp_gem			= 0;
	}
	
	// shallow copy methode.
	public HitCountBonusData Clone()
	{
		// All fields are ints, so this shallow copy is fully independent.
		HitCountBonusData clone = (HitCountBonusData)this.MemberwiseClone();
		return clone;
	}
}
