/*
 * Serializable per-boss settings: an id, a boost switch, HP percent thresholds and one BossBoost;
 * Clone is shallow, so copies share that boost object.
 */
using UnityEngine;

[System.Serializable]
public class BossList
{
	public int			bossId;
	public bool			boostEnabled;	// 設定されている場合だけブーストが有効になる

	public int			warningHpRate = 50; // %
	public int			dangerHpRate = 20;	// %


	public BossBoost boost = new BossBoost();

	public BossList()
	{
	}

	public BossList Clone()
	{
		BossList ret = (BossList)this.MemberwiseClone();

		return ret;
	}

}
