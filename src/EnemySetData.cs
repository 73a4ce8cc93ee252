/*
 * Enemy set for one stage: a wave list plus gem drop and tower reward values, with static helpers
 * that build its JSON source path and lowercased binary names from an id.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySetData
{
	public int gemDropNormal;
	public int gemDropRare;
	public int gemDropSpecial;
	
	public int towerGemNormal;
	public int towerGemRare;
	public int towerGemSpecial;	
	public int towerExp;

	public List<WaveInfo> enemySet = new List<WaveInfo>();

	public EnemySetData(){}

	public EnemySetData( List<WaveInfo> enemySet )
	{
		// Keeps the caller's list itself, so later changes to that list show here.
		this.enemySet = enemySet;
	}

	public EnemySetData Clone()
	{
		EnemySetData clone = new EnemySetData();
		foreach( var wave in enemySet )
		{
			// Each wave is copied through WaveInfo.Clone and the reward fields are copied by
			// value, so the copy shares no list with this one.
			clone.enemySet.Add( wave.Clone() );
		}

		clone.gemDropNormal = this.gemDropNormal;
		clone.gemDropRare = this.gemDropRare;
		clone.gemDropSpecial = this.gemDropSpecial;
		
		clone.towerGemNormal = this.towerGemNormal;
		clone.towerGemRare = this.towerGemRare;
		clone.towerGemSpecial = this.towerGemSpecial;

        clone.towerExp = this.towerExp;

        return clone;
	}

	public static string GetAssetDir()
	{
		return "Assets/../TsvData/EnemySetData/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/EnemySetDataBin/";
	}

	public static string GetAssetName( int enemySetId )
	{
		return "EnemySet_" + enemySetId.ToString();
	}

	public static string GetAssetPath( int enemySetId )
	{
		return GetAssetPath( GetAssetName( enemySetId ) );
	}

	public static string GetAssetPath( string name )
	{
		// For id 5 this gives "Assets/../TsvData/EnemySetData/EnemySet_5.json".
		return GetAssetDir() + name + ".json";
	}

	public static string GetBinPath( int enemySetId )
	{
		// Lowercased, so id 5 gives "enemysetdatabin/enemyset_5.bytes"; GetBinName is the same
		// string without the folder.
		return ("EnemySetDataBin/" + GetAssetName( enemySetId ) + ".bytes").ToLower();
	}

	public static string GetBinName( int enemySetId )
	{
		return (GetAssetName( enemySetId ) + ".bytes").ToLower();
	}

	public static string GetPackingAssetName()
	{
		return "EnemySet";
	}

	public static string GetPackingBinPath()
	{
		// Gives "enemysetdatabin/enemyset", with no file extension.
		return ("EnemySetDataBin/" + GetPackingAssetName()).ToLower();
	}

	public static string GetPackingBinName()
	{
		return GetPackingAssetName().ToLower();
	}
}
