using System;

/// <summary>
/// プレイヤーランクの表 1 行(ランクは 1 から)
/// </summary>
[Serializable]
public class RankTableData
{
	public int rank;
	public int exp;				// 次のランクまでの経験値
	public int totalExp;		// このランクを終えるまでの累計経験値
	public uint stamina;
	public int cost;
}
