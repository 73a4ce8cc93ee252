/*
 * Attack-down potion: it picks a sprite for each level and uses blue-flame particles. On use it
 * reports its status, level and flipped map position through the result callback, then stops its
 * particle.
 */
using UnityEngine;

using static GameBattle.GameUtility;

namespace BattleItem
{
    public class AtkDown : BattleItemPotion
    {
        protected override string cNormalImage { get { return "06_attack_down_s"; } }
        protected override string cRareImage { get { return "06_attack_down_m"; } }
        protected override string cSRareImage { get { return "06_attack_down_l"; } }

        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.BlueFlame; } }

        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.AtkDown; } }

        public override void UseItem()
        {
            // If SetCallback has not run there is no receiver, so the potion stays in Default and
            // isUseItem keeps returning true.
            if (resultCall == null) return;

            resultCall(status, level, mapPosition.FlipY());
            phase = PotionPhase.Visible;
            particle.maxEmit = 1;
            particle.Stop();
        }
    }
}
