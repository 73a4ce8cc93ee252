/*
 * Plain serializable data for one skill. Clone gives an independent copy, because every field is a
 * value type, an enum or an immutable string.
 */
using System;

/// <summary>
/// 術・奥義のデータ
/// </summary>
[Serializable]
public class Skill
{
	/// <summary>
	/// 効果を及ぼす相手
	/// </summary>
	public enum TargetType
	{
		EnemyAll = 0,	//!< 敵全体
		Enemy,			//!< 敵単体
		MineAll,		//!< 味方全体
		Mine,			//!< 味方単体
		MineNoSelf,		//!< 自分以外の味方
		Self,			//!< 自分
		All,			//!< 敵味方全体
		AllNoSelf,		//!< 自分以外の全体
	}

	public uint id = 0;

	/// <summary>スキル名翻訳文字列ID</summary>
	public string langNameID = string.Empty;

	/// <summary>効果説明</summary>
	public string explanation = string.Empty;

	/// <summary>効果スクリプト（BattleScript.Param で読む）</summary>
	public string script = string.Empty;

	/// <summary>効果ターン数（スクリプトにターンが無いときに使う）</summary>
	public int turn = 0;

	public TargetType targetType = TargetType.EnemyAll;

	/// <summary>範囲（CircleData）のID</summary>
	public uint circleId = 0;

	/// <summary>設置するギミックの優先ID。無ければ-1。</summary>
	public int skillBoneId = -1;

	public Skill Clone()
	{
		// MemberwiseClone copies every field, so changing a field on the clone never alters the
		// original.
		return (Skill)MemberwiseClone();
	}
}
