/*
 * Attack-up potion: gives BattleItemPotion its three sprite names, the fire particle texture and
 * the AtkUp potion type.
 */
using UnityEngine;
using GameBattle;

namespace BattleItem
{
	public class AtkUp : BattleItemPotion
	{
		public AtkUp() { }
		protected override string cNormalImage { get { return "06_attack_up_s"; } }
		protected override string cRareImage { get { return "06_attack_up_m"; } }
		protected override string cSRareImage { get { return "06_attack_up_l"; } }
		protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Fire; } }
		public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.AtkUp; } }
		/// <summary>
		/// Without a result callback nothing happens. Otherwise it reports status, level and the
		/// Y-flipped map position, then moves to Visible and stops the particle.
		/// </summary>
		public override void UseItem()
		{
			if (this.resultCall == null) { return; }
			this.resultCall.Invoke(this.status, this.level, Vector2Extensions.FlipY(this.mapPosition));
			this.phase = PotionPhase.Visible;
			this.particle.maxEmit = 1;
			this.particle.Stop();
		}
	}
}
