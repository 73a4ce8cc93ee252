using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// パッシブ効果種別
	/// </summary>
	public enum PassiveType
	{
		None	= 0x00000000,	//!< ベースライン
		Field	= 0x00000001,	//!< ゲームフィールド適用型
		Buddy	= 0x00000002,	//!< フレンドチーム適用型
		Ability	= 0x00000004,	//!< アビリティ適用型
		Connect	= 0x00000008,	//!< コネクト適用型
		Full	= 0x000000ff,	//!< フルスロットル
	}

	// 以下　外部保存不要

	/// <summary>
	/// キャラクターへの攻撃ヒットタイプ
	/// </summary>
	public enum ComHitType
	{
		Strengthen,	//!< 強化
		Heal,		//!< 回復
		Damage,		//!< ダメージ
		SpecialDamage,	//!< 固定ダメージ
		Killer,			//!< キラー
		Dispel,		//!< 解除
		BadStatus,	//!< 状態異常
		BadAttack,	//!< 攻撃力低下
		Chain,		//!< 火力系（チェイザー）
		Gimmick,	//!< ギミック
		Change,		//!< 順番入れ替え 
		None,
		Max
	}
}
