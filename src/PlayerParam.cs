/*
 * Player parameter settings: a component holding PlayerParamInfo with its asset paths, a rank
 * range carrying three Exponent values, and a rank range naming a multi floor.
 */
using UnityEngine;
using System;


public class PlayerParam : MonoBehaviour
{
	public PlayerParamInfo playerParamInfo = new PlayerParamInfo();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/PlayerData/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/PlayerDataBin/";
	}

	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/PlayerData/PlayerParam.prefab".
		return GetAssetDir() + "PlayerParam.prefab";
	}

	public static string GetBinName()
	{
		return "PlayerDataBin/playerParam";
	}
}

[System.Serializable]
public class RankRange
{
	public int startRank;	
	public int endRank;

	public Exponent expParam = new Exponent();
	public Exponent staminaParam = new Exponent();

	public Exponent costParam = new Exponent();

	public RankRange(){}

	// idは順番かえないで
    public Exponent this[ int type]
    {
        get
        {
            // Any other type, such as 3 or -1, also returns expParam.
            switch( type )
            {
            case 0: return expParam;
            case 1: return staminaParam;
            case 2: return costParam;
            }

            return expParam;
        }
    }

    public RankRange Clone()
    {
        RankRange clone = (RankRange)this.MemberwiseClone();
        // Each Exponent is cloned so the copy's parameters are separate from this one.
        clone.expParam = this.expParam.Clone();
        clone.staminaParam = this.staminaParam.Clone();
        clone.costParam = this.costParam.Clone();

        return clone;
    }
}

/// <summary>
/// マルチフロア解放条件設定に利用するプレイヤーランクのデータを保存
/// </summary>
[System.Serializable]
public class MultiFloorRange
{
	public	int			startRank;	
	public	int			endRank;
	
	public string		floorName;	

	public MultiFloorRange(){}

    /// <summary>
    /// shallow copy method.
    /// </summary>
    public MultiFloorRange Clone()
	{      
        // Fields are ints and a string, so the shallow copy is independent.
        MultiFloorRange clone = (MultiFloorRange)this.MemberwiseClone();

        return clone;
	}

}
