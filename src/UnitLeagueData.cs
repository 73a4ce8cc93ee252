/*
 * Holds the per-unit values that replace the normal ones in league battles, one record per unit
 * id, filled from an asset.
 */
using System;

/// <summary>
/// リーグ戦でだけ変わるユニットの値(アセットから読む)
/// </summary>
[Serializable]
public class UnitLeagueData
{
	public uint id;
	public uint l_start_chakura;
	public uint l_ChakuraMax;
	public uint l_ChakuraGaugeMax;
	public uint l_fieldSkillId;
	public uint l_buddySkillId;
	public uint l_circleNormalId;
	public uint l_skillId;
	public uint l_sSkillId;
	public int l_abilityStartLevel;
	/// <summary>
	/// The arrays start empty rather than null, so a record without these lists still gives
	/// zero-length arrays.
	/// </summary>
	public uint[] l_ability = new uint[0];
	public uint l_boostSkillId;
	public uint l_boostSSkillId;
	public uint l_boostFieldSkillId;
	public uint l_boostBuddySkillId;
	public uint[] l_connectSkills = new uint[0];
}
