/*
 * Handler that takes the param1 chakra amount from units it hits. It uses each unit's
 * isLastChakraDamage flag so that, apart from the current buddy, a unit loses chakra from only one
 * such handler while that flag is set.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_ChakraDmg : StatusSupport, IGimmick
    {
        int chakra;

        protected override Color color { get { return Effect.cGimmickColor_ChakraDmg; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return false; } }
        public Effect.Type effectType { get { return Effect.Type.Damage; } }

        protected override void InitStatus(Data data)
        {
            chakra = data.param1;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            foreach (CharacterUnit unit in GetHitUnits())
            {
                // Example: two handlers of 10 act on a unit with the flag clear. The first takes
                // 10 and sets the flag, and the second skips. The current buddy would lose 20.
                if ((CharacterUnit)currentBuddy == unit || !unit.buff.isLastChakraDamage)
                {
                    unit.gRes.chakra -= chakra;
                    unit.buff.isLastChakraDamage = true;
                    unit.gRes.gimmicks.Add(this);
                }

                // Set for every hit unit, even when the amount was skipped.
                unit.gRes.isChakraDamage = true;
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            // Returns an empty string, not null, for a unit it does not hit.
            if (!isHit(unit, mapPosition)) return string.Empty;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_ChakraDmg, chakra);
        }

        public void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps)
        {
        }

        public void CheckGrant(bool valid)
        {
            if (!valid) return;

            Grant();
        }
    }
}
