/*
 * Handler that adds its param1 amount to the heal total of each unit it hits on turns where use is
 * allowed. It lists itself so Refresh can grant it.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_Heal : StatusSupport, IGimmick
    {
        int heal;

        protected override Color color { get { return Effect.cGimmickColor_Heal; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return true; } }
        public Effect.Type effectType { get { return Effect.Type.Heal; } }

        protected override void InitStatus(Data data)
        {
            heal = data.param1;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            // Returning here also keeps the handler out of the gimmicks list, so no grant follows.
            if (!isUseValid) return;

            foreach (CharacterUnit unit in GetHitUnits())
            {
                // Reset later subtracts this total from the running damage; for example, heal 30
                // against damage 10 lowers totalDamage by 20.
                unit.gRes.heal += heal;
                unit.gRes.gimmicks.Add(this);
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_Heal, heal);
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
