/*
 * Agility-up potion with a sprite per level and firefly particles. Using it sends status, level
 * and flipped map position to the result callback and moves the potion to Visible.
 */
using UnityEngine;

using static GameBattle.GameUtility;

namespace BattleItem
{
    public class SpeedUp : BattleItemPotion
    {
        protected override string cNormalImage { get { return "06_agility_up_s"; } }
        protected override string cRareImage { get { return "06_agility_up_m"; } }
        protected override string cSRareImage { get { return "06_agility_up_l"; } }

        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.FireFly; } }

        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.SpeedUp; } }

        public override void UseItem()
        {
            if (resultCall == null) return;

            resultCall(status, level, mapPosition.FlipY());
            // Leaving Default makes isUseItem false. Base Update then deletes the potion once
            // SetActiveCheck(false) succeeds and its particle has stopped.
            phase = PotionPhase.Visible;
            particle.maxEmit = 1;
            particle.Stop();
        }
    }
}
