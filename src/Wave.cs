using System;

/// <summary>
/// 出現した敵一体の編成情報（中断データにも保存される）
/// </summary>
[Serializable]
public class Wave
{
	/// <summary>マップの敵編成の何番目か（ドロップの報告に使う）</summary>
	public int index;
	public WaveInfo info = new WaveInfo();
	/// <summary>出現したときに抽選したドロップの有無</summary>
	public bool drop;

	public Wave()
	{
	}

	public Wave(int index, WaveInfo info)
	{
		this.index = index;
		this.info = info;
		// The drop is drawn once when the wave is made, so a resumed battle keeps the result.
		drop = UnityEngine.Random.Range(0, 1000) < info.dropRate;
	}
}
