/*
 * Heal potion with its own sprites and clean particles. On use it reports a position taken from
 * imagePosition and scaled by half the screen height, then turns its rise particle into a splash.
 */
using UnityEngine;

using static GameBattle.GameUtility;

namespace BattleItem
{
    public class Heal : BattleItemPotion
    {
        protected override string cNormalImage { get { return "06_kusurhi_s"; } }
        protected override string cRareImage { get { return "06_kusurhi_m"; } }
        protected override string cSRareImage { get { return "06_kusurhi_l"; } }

        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Clean; } }

        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Heal; } }

        public override void UseItem()
        {
            if (resultCall == null) return;

            resultCall(status, level, imagePosition * gm.ScreenHeight * 0.5f);
            phase = PotionPhase.Visible;
            riseCP.emitType = BattleParticle.ParticleType.Splash;
            riseCP.minSize = 10;
            riseCP.maxScalar = 20;
            riseCP.maxScalar = 3;
            // Clearing status makes the base TurnUpdate return at once, so a used heal potion no
            // longer counts down or levels up.
            status = null;
        }
    }
}
