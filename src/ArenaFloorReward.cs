using System;

/// <summary>
/// アリーナの階層報酬 1 階分（アセットから読む）
/// </summary>
[Serializable]
public class ArenaFloorReward : RewardCommon
{
	public int floor;			// この階に着いたらもらえる
	public int apt;				// この階に要るアリーナポイント
	public bool feature;		// 目玉報酬
}
