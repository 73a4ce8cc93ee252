/*
 * Handler that adds the param1 chakra amount to units it hits. It uses each unit's
 * isLastChakraHeal flag so that a unit other than the current buddy gains from only one such
 * handler while the flag is set.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_ChakraHeal : StatusSupport, IGimmick
    {
        int chakra;

        protected override Color color { get { return Effect.cGimmickColor_ChakraHeal; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return true; } }
        public Effect.Type effectType { get { return Effect.Type.Heal; } }

        protected override void InitStatus(Data data)
        {
            chakra = data.param1;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            foreach (CharacterUnit unit in GetHitUnits())
            {
                // The current buddy passes every time, so two handlers of 10 give it 20. Another
                // unit with the flag clear gets 10 from the first handler only.
                if ((CharacterUnit)currentBuddy == unit || !unit.buff.isLastChakraHeal)
                {
                    unit.gRes.chakra += chakra;
                    unit.buff.isLastChakraHeal = true;
                    unit.gRes.gimmicks.Add(this);
                }

                // Marked for each hit unit, whether or not chakra was added.
                unit.gRes.isChakraHeal = true;
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_ChakraHeal, chakra);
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
