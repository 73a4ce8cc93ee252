/*
 * Makes a SkillInfo report the Secret attack type instead.
 */
namespace GameBattle
{
	/** 秘奥義操作用クラス */
	public class SecretInfo : SkillInfo
	{
		protected override CharacterBase.UseAttackType atkType { get { return CharacterBase.UseAttackType.Secret; } }
	}
}
