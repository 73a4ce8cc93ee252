/*
 * Each name here is a script keyword: Param matches it ignoring case and builds the class
 * Script_<name>, while None (0) is always rejected.
 */
namespace BattleScript
{
	/// <summary>
	/// 効果パターン。スクリプトではこの名前で効果を書き、Script_名前 のクラスが処理する。
	/// </summary>
	public enum ScriptType
	{
		None = 0,

		// 回復
		Heal,
		ChakraHeal,
		NextMapHeal,
		NextMapChakra,
		DamagedChakraHeal,
		DefeatedHeal,
		DefeatedFrontHeal,

		// 特効
		AtkDownKiller,
		SlipKiller,
		HealBindKiller,
		BindKiller,
		SkillBindKiller,
		ChangeBindKiller,

		// 解除
		NextMapDispel,

		// 反撃
		CounterSkill,

		// ギミック設置
		GimmickPoison,
		GimmickChakraDmg,
		GimmickDamage,
		GimmickBurst,
		GimmickHeal,
		GimmickAttrBoost,
		GimmickBarrier,
		GimmickScapeGoat,
		GimmickChakraHeal,
		GimmickChangeBind,
		GimmickBind,
		GimmickInvalid,

		// 攻撃
		Attack,
	}
}
