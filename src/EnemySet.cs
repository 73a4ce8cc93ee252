/*
 * Serializable enemy formation candidate with a per-mille rate; Clone returns a shallow copy.
 */
using System;

/// <summary>
/// マップに置く敵編成の候補（編成IDと千分率の出現率）
/// </summary>
[Serializable]
public class EnemySet
{
	public int enemySetId;
	/// <summary>出現率（千分率、1000で必ず）</summary>
	public int rate = 1000;

	public EnemySet()
	{
	}

	public EnemySet Clone()
	{
		return (EnemySet)MemberwiseClone();
	}
}
