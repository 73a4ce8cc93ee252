/*
 * A support effect that gives the target a counter-ready state. Value 0 is the special-action
 * amount and value 1 the counter skill ID, both exposed through the ExCounter properties.
 * CalculateInfo changes nothing. The description shows both values through DumpFormat.
 */
using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// 反撃初打スキル。対象に反撃待ちを付ける（実際の反撃は ExCounterInfo_* が行う）。
	/// {0} は付与する特殊行動値（チャクラ）、{1} は反撃技のスキルID。
	/// </summary>
	public class Script_CounterSkill : DetailScript
	{
		public override ScriptType type { get { return ScriptType.CounterSkill; } }
		public override PassiveType passiveMask { get { return PassiveType.None; } }
		public override ComHitType hitType { get { return ComHitType.Strengthen; } }
		public override bool support { get { return true; } }
		public override bool isDamage { get { return false; } }
		public override bool isChain { get { return false; } }
		public override bool isShare { get { return false; } }
		public override bool isProtectSensor { get { return false; } }

		// 付与する特殊行動値の量（1以上で反撃初打になる）
		public override int getExCounter { get { return Mathf.Max( 1, Fix( 0 ) ); } }

		// 付与する特殊行動値の種類（反撃技のスキルID）
		public override int getExCounterID { get { return FixOrDefault( 1, -1 ); } }

		public override bool isGimmick { get { return false; } }
		public override int gimmickId { get { return -1; } }
		public override Gimmick.Data gimmick { get { return null; } }
		public override int buddyTextIdx { get { return -1; } }
		public override int isTurnIndex { get { return -1; } }
		/// <summary>
		/// Two values: the amount at index 0 and the skill ID at index 1.
		/// </summary>
		public override int requiredValueCnt { get { return 2; } }
		public override bool isPvPTimer { get { return false; } }

		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*反撃)";
		}

		public override string DumpFormat()
		{
			return "チャクラ{0}で反撃する（反撃技ID {1}）";
		}

		public override void PassiveUpdate( PassiveType type, PassiveStatus passive ) { }
		public override void FieldSetup( CharacterUnit owner, FieldBuff.Info field ) { }
		public override void BuddySetup( BuddyBuff.Info buddy ) { }
		public override void AbilitySetup( AbilityBuff.Info ability ) { }
		public override void ConnectSetup( ConnectBuff.Info connect ) { }
		public override void ConnectUpdate( CharacterUnit owner ) { }

		// 反撃待ちの設定は CharacterUnitCompute が行う
		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Returns false and leaves info untouched.
			return false;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) { }
		public override void CalculateChainStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) { }
	}
}
