/*
 * Serializable holder for a mission's drop-complete targets: drop unit IDs and rare-reward IDs,
 * both empty by default.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ドロップコンプリートの対象(マップごとのドロップユニットと激レア報酬)
/// </summary>
[Serializable]
public class MissionDropCompleteInfo
{
	public uint[] dropUnits = new uint[0];
	public List<uint> luckDropRewards = new List<uint>();
}
