/*
 * Heal-type scripts. The abstract base sets the shared answers (hitType Heal, support true, no
 * damage, no gimmick) and leaves every hook empty, with CalculateInfo returning false. Each
 * subclass fills only the hooks that fit its passiveMask. Script_Heal (Full) writes to the field,
 * buddy, ability and connect buffs and the damage info; Script_ChakraHeal (Field) writes to the
 * field and the damage info; the rest (Ability) write only to AbilityBuff.Info. The amount is read
 * from slot 0.
 */
using UnityEngine;

namespace BattleScript
{
	// 回復系の親クラス
	public abstract class ScriptType_Heal : DetailScript
	{
		// 攻撃コマンド
		public override ComHitType hitType
		{
			get { return ComHitType.Heal; }
		}

		// 支援か？
		public override bool support
		{
			get { return true; }
		}

		// ダメージか？
		public override bool isDamage
		{
			get { return false; }
		}

		// 早発可能か？
		public override bool isChain
		{
			get { return false; }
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

		// ギミック設置か？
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
			get { return -1; }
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
			// ここには来ないはず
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
			// False means nothing was written into info; Script_Heal and Script_ChakraHeal
			// override this to fill heal or chakra and return true.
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

	// 回復
	public class Script_Heal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.Heal; } }
		/// <summary>
		/// This is the one subclass here that overrides all of FieldSetup, BuddySetup,
		/// AbilitySetup, ConnectSetup and CalculateInfo.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Full; } }
		public override string RegexFormat( PassiveType type )
		{
			return @".*体力を{0}回復";
		}

		/// <summary>
		/// Replaces the base -1 with 0, the first option in the base comment's list.
		/// </summary>
		public override int buddyTextIdx { get { return 0; } }
		public override void FieldSetup( CharacterUnit owner, FieldBuff.Info field )
		{
			// GetLevelT fills both ends of the field's heal range from slot 0 through out
			// parameters, so both fields are replaced rather than accumulated.
			GetLevelT( 0, out field.fromHeal, out field.toHeal );
		}
		public override void BuddySetup( BuddyBuff.Info buddy )
		{
			// Assigns a new EntangledInt, so a second call replaces the buddy heal instead of
			// adding to it, unlike the += used for ability and connect.
			buddy.heal = new EntangledInt( Fix( 0 ) );
		}
		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			// Accumulates, so several heal abilities on one unit add up: amounts of 100 and 50
			// raise the total by 150.
			ability.heal += Fix( 0 );
		}
		public override void ConnectSetup( ConnectBuff.Info connect )
		{
			connect.heal += Fix( 0 );
		}
		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Stores the fixed amount from slot 0 and returns true to report that info was filled.
			info.heal = Fix( 0 );
			return true;
		}
		public override string DumpFormat()
		{
			return "HPを{0}（固定値）回復する";
		}
		public override int requiredValueCnt { get { return 1; } }
	}

	// 回復
	public class Script_ChakraHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.ChakraHeal; } }
		/// <summary>
		/// With the Field mask, only FieldSetup and CalculateInfo are overridden; the ability and
		/// buddy hooks stay empty.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Field; } }
		public override string RegexFormat( PassiveType type )
		{
			return @".*チャクラゲージを{0}回復";
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			info.chakra = Fix( 0 );
			return true;
		}

		public override void FieldSetup( CharacterUnit owner, FieldBuff.Info field )
		{
			// Same from/to pattern as Script_Heal, but writing the chakra range.
			GetLevelT( 0, out field.fromChakra, out field.toChakra );
		}
		public override string DumpFormat()
		{
			return "チャクラ目盛を{0}（固定値）回復する";
		}
		public override int requiredValueCnt { get { return 1; } }
	}

	// 次マップ回復
	public class Script_NextMapHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.NextMapHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*マップ移動時)(?=.*体力)(?=.*{0}回復)";
		}

		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			// += lets several sources stack the amount restored on the next map move.
			ability.nextMapHeal += Fix( 0 );
		}
		public override string DumpFormat()
		{
			return "マップ移動時に体力を{0}（固定値）回復する";
		}
		public override int requiredValueCnt { get { return 1; } }
	}

	// 次マップチャクラ回復
	public class Script_NextMapChakra : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.NextMapChakra; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*マップ移動時)(?=.*チャクラゲージ)(?=.*{0}回復)";
		}

		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			ability.nextMapChakra += Fix( 0 );
		}
		public override string DumpFormat()
		{
			return "マップ移動時にチャクラを{0}（固定値）回復する";
		}		
		public override int requiredValueCnt { get { return 1; } }
	}

	// ダメージを受けた時にチャクラ回復
	public class Script_DamagedChakraHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.DamagedChakraHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*ダメージ)(?=.*チャクラ)(?=.*{0}回復)";
		}

		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			// Each source adds its own ValuePer entry, pairing the chance from slot 0 (read with
			// Rate) with the fixed amount from slot 1. Entries are kept separately, not summed.
			ability.damagedChakraHeal.Add( new ValuePer( Rate( 0 ), Fix( 1 ) ) );
		}
		public override string DumpFormat()
		{
			return "ダメージを受けた時に時に{0} %の確率でチャクラを{1}（固定値）回復する";
		}		
		/// <summary>
		/// Two values: the chance in slot 0 and the amount in slot 1, matching {0} and {1} in
		/// DumpFormat.
		/// </summary>
		public override int requiredValueCnt { get { return 2; } }
	}

	// 撤退時に回復（味方全員）
	public class Script_DefeatedHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.DefeatedHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat( PassiveType type )
		{
			// Script_DefeatedHeal and Script_DefeatedFrontHeal share this pattern with
			// Script_Heal; the class, not the text, decides which buff field gets the value.
			return @".*体力を{0}回復";
		}

		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			// Accumulates into defeatedHeal; Script_DefeatedFrontHeal uses the separate
			// defeatedFrontHeal field, so the two totals never mix.
			ability.defeatedHeal += Fix( 0 );
		}
		public override string DumpFormat()
		{
			return "自身が撤退時に残りの全ての味方を{0}回復";
		}
		public override int requiredValueCnt { get { return 1; } }
	}

	// 撤退時に回復（前衛のみ）
	public class Script_DefeatedFrontHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.DefeatedFrontHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat( PassiveType type )
		{
			return @".*体力を{0}回復";
		}

		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			ability.defeatedFrontHeal += Fix( 0 );
		}
		public override string DumpFormat()
		{
			return "自身が撤退時に残りの前衛の味方を{0}回復";
		}
		public override int requiredValueCnt { get { return 1; } }
	}
}
