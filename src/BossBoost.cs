/*
 * Describes one boss battle effect as a type, a turn count and one value, and can be serialized as
 * data. IsBoostTypeAtTurn separates the types that last over turns from the one-shot ones.
 * GetImmuneMask packs debuff kinds into the bit mask that an immunity effect keeps in boostParam1.
 */
using System;

/// <summary>
/// ボス戦効果の性能（種類・ターン・値）
/// </summary>
[Serializable]
public class BossBoost
{
	/// <summary>
	/// 効果の種類
	/// </summary>
	public enum BoostType
	{
		None = 0,
		NoUseChakra,		//!< チャクラ消費なし
		HealHp,				//!< 毎ターン回復
		ImmuneDebuff,		//!< デバフ免疫
		DoubleHealChakra,	//!< チャクラ回復量倍
		MultiplyDamage,		//!< 与ダメージ倍率
		Barrier,			//!< ダメージバリア
		FullHeal,			//!< 全快
		FullChakra,			//!< チャクラ全快
	}

	/// <summary>
	/// 免疫にするデバフ。boostParam1 に GetImmuneMask のビットで持つ。
	/// </summary>
	public enum ImmuneType
	{
		DownAtk = 0,	//!< 攻撃力ダウン
		SlipDamage,		//!< スリップダメージ
		NotHealHp,		//!< 体力回復不能
		NotAction,		//!< 行動不能
		NotSkill,		//!< 術不能
		NotChange,		//!< 交代不能
		NotHealChakra,	//!< チャクラ回復不能
		Decelerator,	//!< 速度ダウン
	}

	public BoostType boostType = BoostType.None;

	/// <summary>
	/// 効果ターン。負の値は無期限。
	/// </summary>
	public int boostTurn = 0;

	/// <summary>
	/// 効果値（回復量、倍率％、バリア量、免疫マスク）
	/// </summary>
	public int boostParam1 = 0;

	public BossBoost Clone()
	{
		// Every field is an enum or an int, so the shallow copy shares nothing with the source.
		return (BossBoost)MemberwiseClone();
	}

	/// <summary>
	/// ターン経過で続く効果か（それ以外は一度発動すると消える）
	/// </summary>
	public bool IsBoostTypeAtTurn()
	{
		switch (boostType)
		{
			case BoostType.NoUseChakra:
			case BoostType.HealHp:
			case BoostType.ImmuneDebuff:
			case BoostType.DoubleHealChakra:
			case BoostType.MultiplyDamage:
				return true;
		}
		// None, Barrier, FullHeal and FullChakra land here.
		return false;
	}

	/// <summary>
	/// 免疫の種類をビットマスクにする
	/// </summary>
	public static int GetImmuneMask(params ImmuneType[] immuneTypes)
	{
		int mask = 0;
		foreach (var t in immuneTypes)
		{
			// DownAtk (bit 0) and NotSkill (bit 4) give 1 | 16 = 17, and a repeated kind leaves
			// the mask unchanged.
			mask |= 1 << (int)t;
		}
		return mask;
	}
}
