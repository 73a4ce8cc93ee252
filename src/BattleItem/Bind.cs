/*
 * Bind potion: supplies BattleItemPotion with three sprite names, the flash particle texture and
 * the Bind potion type.
 */
using UnityEngine;
using GameBattle;

namespace BattleItem
{
	public class Bind : BattleItemPotion
	{
		public Bind() { }
		protected override string cNormalImage { get { return "06_Icon_koudouhunou"; } }
		protected override string cRareImage { get { return "06_Icon_taisei_koudouhunou"; } }
		protected override string cSRareImage { get { return "06_TyakuraGageBg_baddy_w"; } }
		protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Flash; } }
		public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Bind; } }
		/// <summary>
		/// Does nothing without a result callback. Otherwise it passes status, level and the
		/// Y-flipped map position to it, then switches to Visible and stops the particle.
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
