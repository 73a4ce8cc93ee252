/*
 * Computes the HP, attack and speed shown on screen for a unit at a given level. Each value is the
 * level value from Unit plus the owned plus value, adjusted by the buffs of the abilities learned
 * so far. GetAbility builds a new AbilityBuff from the learned abilities' script strings on every
 * call, so each stat query reads the ability data again.
 */
using UnityEngine;
using BattleScript;

/// <summary>
/// 画面に出すユニットのステータス（レベルの値＋プラス値＋習得済みアビリティ）
/// </summary>
public static class UnitBase
{
	public static int GetHpWithPlusAndAbility(Unit unit, uint level, Net.CharaData charaData)
	{
		return unit.GetHp(level) + (int)charaData.plus_s + GetAbility(unit, charaData).hpRise;
	}

	public static int GetAtkWithPlusAndAbility(Unit unit, uint level, Net.CharaData charaData)
	{
		return unit.GetAtk(level) + (int)charaData.plus_a + GetAbility(unit, charaData).viewAtkRise;
	}

	public static int GetAgiWithPlusAndAbility(Unit unit, uint level, Net.CharaData charaData)
	{
		AbilityBuff ability = GetAbility(unit, charaData);
		// The ability rate applies to the level value plus the plus value, the fixed bonus is
		// added after that, and the total is rounded up. For example, (100 + 10) * 1.05 + 0 =
		// 115.5, which becomes 116.
		return Mathf.CeilToInt((unit.GetSpeed(level) + charaData.plus_sp) * ability.viewSpdRate + ability.viewSpdFix);
	}

	/// <summary>戦闘と同じく、習得数とユニットのアビリティ数の小さい方だけ読む</summary>
	static AbilityBuff GetAbility(Unit unit, Net.CharaData charaData)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		// abilityID.Length is included in the minimum, so the loop never indexes past the array
		// even when the counts are larger.
		int count = Mathf.Min((int)unit.abilityCount, (int)charaData.ability_count, unit.abilityID.Length);
		if (count <= 0) { return new AbilityBuff(string.Empty); }
		string[] scripts = new string[count];
		for (int i = 0; i < count; ++i) {
			AbilitySkill skill = ed.GetAbilitySkill(unit.abilityID[i]);
			// An ability ID with no skill data adds an empty script.
			scripts[i] = skill != null ? skill.script : string.Empty;
		}
		return new AbilityBuff(scripts);
	}
}
