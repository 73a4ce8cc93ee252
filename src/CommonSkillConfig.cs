using UnityEngine;

//変更してはいけない・・・
[System.Serializable]
public class CommonSkillConfig
{
	// ---------------------------
	// 定数(定数なので外部から変更不可)
	// ---------------------------

	/// <summary>
	/// 効果数の定義.
	/// </summary>
	public static readonly int StateParamListMax = 5;
	/// <summary>
	/// At most one limiting condition per skill.
	/// </summary>
	public static readonly int LimitedListMax = 1;	

	/// <summary>
	/// The numeric values index EffectNum, so values must stay contiguous from zero.
	/// </summary>
	public enum EffectType
	{
		HpUp = 0,
		HpPlusUp = 1,
		AtkUp = 2,
		AtkPlusUp = 3,
		ChakraMapMoves = 4,
		Avoidance = 5,
		Immune = 6,
		AtkRange = 7,
		DiseaseRate = 8,
		ChakraUp = 9,
		AttrDamageCut = 10,
		/// <summary>
		/// An entry added here needs a matching entry in EffectNum at the same index.
		/// </summary>
		ComboRate = 11,//コンボスキル用
		StartChakra = 12,
		AffDamageUp = 13,
	}
	/// <summary>
	/// 効果パラメータ数リスト.
	/// [効果タイプ数] = {パラメータ数}.
	/// </summary>
	public static readonly int[] EffectNum = new int[]
	{
		1, // 0:HpUp.
		1, // 1:HpPlusUp.
		1, // 2:AtkUp.
		1, // 3:AtkPlusUp.
		1, // 4:ChakraMapMoves.
		1, // 5:Avoidance.
		1, // 6:Immune.
		1, // 7:AtkRang.
		1, // 8:DiseaseRate.
		1, // 9:ChakraUp.
		2, // 10:AttrDamageCut
		1, // 11:ComboRate
		1, // 12:StartChakra
		2, // 13:AffDamageUp
	};
	
	/// <summary>
	/// 解除タイプ.
	/// </summary>
	public enum ImmuneType
	{
		/// <summary>
		/// The values here are stored numbers, so the existing ones must not be renumbered.
		/// </summary>
		DownAtk    = 0,  // デバフ攻撃（抵抗は"ATTACK_BUFF_RATE"で判定）
		SlipDamage = 1,  // ダメージ接続
		NotHealHp  = 2,  // 回復禁止
		NotAction  = 3,  // 行動不能（抵抗は"CONTROL_RATE"で判定）
		NotSkill   = 4,  // スキル不能（抵抗は"COOLTIME"値で判定）
		NotChange  = 5,  // リーダー変更不能
		NotHealChakra = 6,  // チャクラ回復不能
	}
	/// <summary>
	/// 演算子タイプ.
	/// </summary>
	public enum LimitedType
	{
		/// <summary>
		/// Starts at 1; ConnectSkill uses And as its default.
		/// </summary>
		And = 1,
		Or = 2,
		Not = 3,
	}
	/// <summary>
	/// 条件タイプ.
	/// </summary>
	public enum StateType
	{
		/// <summary>
		/// Starts at 1; ConnectSkill uses Range as its default.
		/// </summary>
		Range = 1,
		Attribute = 2,
		Affiliation = 3,
		Rarity = 4,
	}
}
