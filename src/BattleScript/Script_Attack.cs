/*
 * A damage effect with one multiplier value, written as "attack:x<multiplier>". Its only working
 * hook is CalculateInfo, which hands the multiplier on as the damage rate. It can chain and is not
 * a support effect.
 */
namespace BattleScript
{
	/// <summary>
	/// 攻撃。スクリプト "attack:x倍率"（通常攻撃は "attack:x1"）で、攻撃力の{0}倍のダメージを与える。
	/// </summary>
	public class Script_Attack : DetailScript
	{
		public override ScriptType type { get { return ScriptType.Attack; } }
		public override PassiveType passiveMask { get { return PassiveType.None; } }
		public override ComHitType hitType { get { return ComHitType.Damage; } }
		public override bool support { get { return false; } }
		public override bool isDamage { get { return true; } }
		public override bool isChain { get { return true; } }
		public override bool isShare { get { return false; } }
		public override bool isProtectSensor { get { return false; } }
		public override int getExCounter { get { return 0; } }
		public override int getExCounterID { get { return -1; } }
		public override bool isGimmick { get { return false; } }
		public override int gimmickId { get { return -1; } }
		public override Gimmick.Data gimmick { get { return null; } }
		public override int buddyTextIdx { get { return -1; } }
		public override int isTurnIndex { get { return -1; } }
		/// <summary>
		/// One value, the multiplier at index 0.
		/// </summary>
		public override int requiredValueCnt { get { return 1; } }
		public override bool isPvPTimer { get { return false; } }

		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*攻撃力{0}倍)";
		}

		public override string DumpFormat()
		{
			// GetDumpText fills {0} with Rate(0) at the current level.
			return "攻撃力{0}倍で攻撃";
		}

		public override void PassiveUpdate( PassiveType type, PassiveStatus passive ) { }
		public override void FieldSetup( CharacterUnit owner, FieldBuff.Info field ) { }
		public override void BuddySetup( BuddyBuff.Info buddy ) { }
		public override void AbilitySetup( AbilityBuff.Info ability ) { }
		public override void ConnectSetup( ConnectBuff.Info connect ) { }
		public override void ConnectUpdate( CharacterUnit owner ) { }

		// 倍率をダメージ率にする（ダメージは CharacterUnitCompute が攻撃力・防御・相性から計算する）
		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// A missing multiplier gives 0. Example: "attack:x1~2" at level 0.5 gives 1.5.
			info.dmgRate = Rate( 0 );
			// Returns true once dmgRate is set, while the dispel and counter effects return false.
			return true;
		}

		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) { }
		public override void CalculateChainStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) { }
	}
}
