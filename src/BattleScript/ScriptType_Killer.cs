/*
 * Killer scripts raise damage when the target is in a given state. The abstract base marks them as
 * chain-capable damage with a Full passive mask, and registers each instance in the passive's
 * atkBuffs list. Every subclass checks one flag on target.buff and takes two values: slot 0 is the
 * rate when the state holds, and slot 1 the rate otherwise. CalculateInfo picks one of the two for
 * the damage info. CalculateStatus adds to otherRate only when the state holds, and only the part
 * of slot 0 above 1.
 */
using UnityEngine;

namespace BattleScript
{
	// 特効
	public abstract class ScriptType_Killer : DetailScript
	{
		// 要求Passive
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// 攻撃コマンド
		public override ComHitType hitType
		{
			get { return ComHitType.Killer; }
		}

		// 支援か？
		public override bool support
		{
			get { return true; }
		}

		// ダメージか？
		public override bool isDamage
		{
			get { return true; }
		}

		// 早発可能か？
		public override bool isChain
		{
			get { return true; }
		}

		// 対象共通化か？
		public override bool isShare
		{
			get { return false; }
		}

		// 刺客回避か？
		public override bool isProtectSensor
		{
			get { return false; }
		}

		// 付与する特殊行動値の量
		public override int getExCounter
		{
			get { return 0; }
		}

		// 付与する特殊行動値の種類
		public override int getExCounterID
		{
			get { return -1; }
		}

		// ギミック設置
		public override bool isGimmick
		{
			get { return false; }
		}

		// 設置するギミックID
		public override int gimmickId
		{
			get { return -1; }
		}

		// 設置するギミック情報
		public override Gimmick.Data gimmick
		{
			get { return null; }
		}

		// 交代時 0:削除、1:引き継ぎ、2: 解除
		public override int buddyTextIdx
		{
			// Unlike the gimmick and heal bases, which return -1, killers return 0 here.
			get { return 0; }
		}

		// ターン数を引き継ぐか？
		public override int isTurnIndex
		{
			get { return -1; }
		}

		// 必要な設定値
		public override int requiredValueCnt
		{
			get { return 0; }
		}

		// PvPのタイマー設定か？
		public override bool isPvPTimer
		{
			get { return false; }
		}

		// Passive更新
		public override void PassiveUpdate( PassiveType type, PassiveStatus passive )
		{
			// Registers the script instance itself in passive.atkBuffs; this is the only hook the
			// base implements.
			passive.atkBuffs.Add( this );
		}

		// 戦場反映
		public override void FieldSetup( CharacterUnit owner, FieldBuff.Info field )
		{
			// ここには来ないはず
		}

		// 交代反映
		public override void BuddySetup( BuddyBuff.Info buddy )
		{
			// ここには来ないはず
		}

		// 特性反映
		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			// ここには来ないはず
		}

		// コネクト効果適用
		public override void ConnectSetup( ConnectBuff.Info connect )
		{
			// ここには来ないはず
		}

		// コネクト効果更新
		public override void ConnectUpdate( CharacterUnit owner )
		{
			// ここには来ないはず
		}

		// ダメージ情報を計算（subjectがCharacterUnit or Skill）
		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// False is the fallback when no rate check is supplied; all six subclasses here
			// override it.
			return false;
		}

		// ダメージ情報を計算（subjectがCharacterUnit or Skill）
		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			// ここには来ないはず
		}

		// ダメージ情報を計算（通常 -> 早発）
		public override void CalculateChainStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			// ここには来ないはず
		}
	}
	
	// 攻撃力ダウン特効
	public class Script_AtkDownKiller : ScriptType_Killer
	{
		// 効果パターン
		public override ScriptType type
		{
			get { return ScriptType.AtkDownKiller; }
		}

		// 正規表現
		public override string RegexFormat( PassiveType type )
		{
			// Only {0}, the in-state rate, appears in the pattern; the slot 1 rate has no
			// placeholder.
			return @"^(?=.*攻撃力ダウン状態)(?=.*{0}倍)";
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Picks slot 0 when isAtkDown holds and slot 1 otherwise. For example, values 2.0 and
			// 1.0 give dmgRate 2.0 against such a target and 1.0 against any other.
			info.dmgRate = target.buff.isAtkDown() ? Rate(0) : Rate(1);
			return true;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			// Only the part of slot 0 above 1 is added, clamped at 0: a rate of 1.5 adds 0.5, a
			// rate of 0.8 adds nothing, and slot 1 plays no part here.
			if ( target.buff.isAtkDown() ) status.otherRate += Mathf.Max( 0, Rate( 0 ) - 1 );
		}

		public override string DumpFormat()
		{
			return "攻撃力{1}倍で攻撃。 対象が『攻撃力ダウン特効』だった場合、攻撃力{0}倍で攻撃";
		}

		/// <summary>
		/// Slot 0 is the in-state rate and slot 1 the normal rate, matching {0} and {1} in
		/// DumpFormat.
		/// </summary>
		public override int requiredValueCnt { get { return 2; } }
	}

	// スリップダメージ特効
	public class Script_SlipKiller : ScriptType_Killer
	{
		// 効果パターン
		public override ScriptType type
		{
			get { return ScriptType.SlipKiller; }
		}

		// 正規表現
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*スリップダメージ状態)(?=.*{0}倍)";
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Same selection as the attack-down killer, keyed on isSlip.
			info.dmgRate = target.buff.isSlip() ? Rate(0) : Rate(1);
			return true;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			if ( target.buff.isSlip() ) status.otherRate += Mathf.Max( 0, Rate( 0 ) - 1 );
		}

		public override string DumpFormat()
		{
			return "攻撃力{1}倍で攻撃。 対象が『スリップダメージ特効』だった場合、攻撃力{0}倍で攻撃";
		}

		public override int requiredValueCnt { get { return 2; } }
	}

	// 体力回復不能特効
	public class Script_HealBindKiller : ScriptType_Killer
	{
		// 効果パターン
		public override ScriptType type
		{
			get { return ScriptType.HealBindKiller; }
		}

		// 正規表現
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*体力回復不能状態)(?=.*{0}倍)";
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Keyed on isHealBind; otherwise identical to the other killers.
			info.dmgRate = target.buff.isHealBind() ? Rate(0) : Rate(1);
			return true;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			if ( target.buff.isHealBind() ) status.otherRate+= Mathf.Max( 0, Rate( 0 ) - 1 );
		}

		public override string DumpFormat()
		{
			return "攻撃力{1}倍で攻撃。 対象が『体力回復不能特効』だった場合、攻撃力{0}倍で攻撃";
		}

		public override int requiredValueCnt { get { return 2; } }
	}

	// 行動不能特効
	public class Script_BindKiller : ScriptType_Killer
	{
		// 効果パターン
		public override ScriptType type
		{
			get { return ScriptType.BindKiller; }
		}

		// 正規表現
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*行動不能状態)(?=.*{0}倍)";
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Keyed on isBind.
			info.dmgRate = target.buff.isBind() ? Rate(0) : Rate(1);
			return true;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			if ( target.buff.isBind() ) status.otherRate += Mathf.Max( 0, Rate( 0 ) - 1 );
		}

		public override string DumpFormat()
		{
			return "攻撃力{1}倍で攻撃。 対象が『行動不能特効』だった場合、攻撃力{0}倍で攻撃";
		}

		public override int requiredValueCnt { get { return 2; } }
	}

	// 術不能特効
	public class Script_SkillBindKiller : ScriptType_Killer
	{
		// 効果パターン
		public override ScriptType type
		{
			get { return ScriptType.SkillBindKiller; }
		}

		// 正規表現
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*術不能状態)(?=.*{0}倍)";
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Keyed on isSkillBind.
			info.dmgRate = target.buff.isSkillBind() ? Rate(0) : Rate(1);
			return true;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			if ( target.buff.isSkillBind() ) status.otherRate += Mathf.Max( 0, Rate( 0 ) - 1 );
		}

		public override string DumpFormat()
		{
			return "攻撃力{1}倍で攻撃。 対象が『術不能特効』だった場合、攻撃力{0}倍で攻撃";
		}

		public override int requiredValueCnt { get { return 2; } }
	}

	// 交代不能特効
	public class Script_ChangeBindKiller : ScriptType_Killer
	{
		// 効果パターン
		public override ScriptType type
		{
			get { return ScriptType.ChangeBindKiller; }
		}

		// 正規表現
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*交代不能状態)(?=.*{0}倍)";
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Keyed on isChangeBind.
			info.dmgRate = target.buff.isChangeBind() ? Rate(0) : Rate(1);
			return true;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			if ( target.buff.isChangeBind() ) status.otherRate += Mathf.Max( 0, Rate( 0 ) - 1 );
		}

		public override string DumpFormat()
		{
			return "攻撃力{1}倍で攻撃。 対象が『交代不能特効』だった場合、攻撃力{0}倍で攻撃";
		}

		public override int requiredValueCnt { get { return 2; } }
	}
}
