/*
 * Serializable data for one ability, with a shallow copy helper.
 */
using System;

/// <summary>
/// アビリティ（特性）のデータ
/// </summary>
[Serializable]
public class AbilitySkill
{
	public uint id = 0;

	/// <summary>アビリティ名翻訳文字列ID</summary>
	public string nameLangId = string.Empty;

	/// <summary>アイコンの種類</summary>
	public int iconType = 0;

	/// <summary>効果スクリプト（BattleScript.AbilityBuff で読む）</summary>
	public string script = string.Empty;

	/// <summary>
	/// MemberwiseClone copies all four fields; strings are immutable, so the copy can be edited
	/// without touching the source.
	/// </summary>
	public AbilitySkill Clone()
	{
		return (AbilitySkill)MemberwiseClone();
	}
}
