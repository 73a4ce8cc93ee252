/*
 * Chakra-recovery potion, plus an ExtraChakra variant that inherits its particles and use
 * behaviour. ExtraChakra reports ExChakra and shows one sprite at every level. On use, the result
 * callback gets the status, level and flipped map position, and the particle is capped at one emit
 * and stopped.
 */
using UnityEngine;

using static GameBattle.GameUtility;

namespace BattleItem
{
    public class HealChakra : BattleItemPotion
    {
        protected override string cNormalImage { get { return "06_chakura_recovery_s"; } }
        protected override string cRareImage { get { return "06_chakura_recovery_m"; } }
        protected override string cSRareImage { get { return "06_chakura_recovery_l"; } }

        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Chakra; } }

        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Chakra; } }

        public override void UseItem()
        {
            if (resultCall == null) return;

            resultCall(status, level, mapPosition.FlipY());
            phase = PotionPhase.Visible;
            particle.maxEmit = 1;
            particle.Stop();
        }
    }

    /// <summary>
    /// Only the sprite names and the reported type differ from HealChakra, and the same sprite is
    /// used for Normal, Rare and SRare.
    /// </summary>
    public class ExtraChakra : HealChakra
    {
        protected override string cNormalImage { get { return "06_chakura_recovery_single_max"; } }
        protected override string cRareImage { get { return cNormalImage; } }
        protected override string cSRareImage { get { return cNormalImage; } }

        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.ExChakra; } }
    }
}
