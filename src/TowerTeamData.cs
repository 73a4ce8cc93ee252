/*
 * Holds one tower team: its number and six member character numbers, where 0 marks an empty slot.
 * The constructor and Initialize zero every field, and ValidTeam is true when at least one member
 * is set.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TowerTeamData
{
	public uint teamNo;

	public ulong member1CharaNo;
	public ulong member2CharaNo;
	public ulong member3CharaNo;
	public ulong member4CharaNo;
	public ulong member5CharaNo;
	public ulong member6CharaNo;

	public TowerTeamData()
	{
		Initialize();
	}

	public void Initialize()
	{
		teamNo = 0;

		member1CharaNo = 0;
		member2CharaNo = 0;
		member3CharaNo = 0;
		member4CharaNo = 0;
		member5CharaNo = 0;
		member6CharaNo = 0;
	}

	public bool ValidTeam()
	{
		return member1CharaNo > 0 ||
			member2CharaNo > 0 ||
			member3CharaNo > 0 ||
			member4CharaNo > 0 ||
			member5CharaNo > 0 ||
			member6CharaNo > 0;
	}
}
