/*
 * Marks an ability that clears debuffs on the next map move: AbilitySetup sets nextMapDispel,
 * while Reset and CalculateInfo both return false.
 */
namespace BattleScript
{
	// 次マップまで弱体化を解除	
	public class Script_NextMapDispel : ScriptType_Dispel
	{
		public override ScriptType type
		{
			get { return ScriptType.NextMapDispel; }
		}
		public override PassiveType passiveMask
		{
			get { return PassiveType.Ability; }
		}
		public override string RegexFormat( PassiveType type )
		{
			// The second lookahead is an alternation, so either keyword satisfies it alongside the
			// first term.
			return @"^(?=.*弱体効果)(?=.*解除|.*回復)";
		}

		public override bool support
		{
			get { return true; }
		}

		protected override bool Reset( BattleCompute.BuffStatus buff )
		{
			return false;
		}

		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			return false; // 保険
		}

		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			ability.nextMapDispel = true;
		}

		public override string DumpFormat()
		{
			return "マップ移動時に弱体効果を全て回復する";
		}
	}
}
