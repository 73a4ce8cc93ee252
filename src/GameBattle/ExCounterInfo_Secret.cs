/*
 * Runs SecretInfo in ExCounter mode with no default cut-in label. It targets the live units of
 * targetDeck and restores the Attack type on Destroy.
 */
using System.Collections.Generic;

namespace GameBattle
{
	/** EX耐性の無いExカウンターバージョンSecretInfo */
	public class ExCounterInfo_Secret : SecretInfo
	{
		protected override bool IsExCounterMode { get { return true; } }
		protected override string getDefaultCutInLabel { get { return string.Empty; } }
		
		protected override void SearchCheck ()
		{
			// targets and _noBlindTargets share one list, so removing dead units also removes them
			// from _noBlindTargets. Walking backwards stops RemoveAt from skipping the element
			// that shifts into the freed index.
			targets = _noBlindTargets = new List<CharacterUnit>(targetDeck);
			for ( var i = targets.Count - 1; i >= 0; i-- )
				if ( !targets[i].isAlive )
					targets.RemoveAt(i);
		}
		
		public override void Destroy()
		{
			if ( targets.Count != 0 )
				unit.buff.CurrentReset();
			
			unit.attackType = CharacterBase.UseAttackType.Attack;
			base.Destroy ();
		}
	}
}
