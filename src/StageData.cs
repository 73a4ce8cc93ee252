/*
 * Serializable record of one stage, with its mission ids in missionList; StageInfo groups these
 * records by category.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ステージ 1 つ分のデータ
/// </summary>
[Serializable]
public class StageData
{
	public int id;
	public int publicID;
	public GameConfig.StageCategory category;
	public int subCategory;					// StageInfo.SubCategory の値
	public string langStageNameId = string.Empty;
	public int imageId;
	public bool isUnitDropAdress;			// ユニットの入手先として一覧に出す
	public List<uint> missionList = new List<uint>();
}
