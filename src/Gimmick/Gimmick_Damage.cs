/*
 * Handler that adds its param1 damage to each unit it hits on turns where use is allowed, and
 * lists itself for a later grant. It is the only handler here that reports getTrapType as true.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_Damage : StatusSupport, IGimmick
    {
        int damage;

        protected override Color color { get { return Effect.cGimmickColor_Damage; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return true; } }

        public bool isSupport { get { return false; } }
        public Effect.Type effectType { get { return Effect.Type.Damage; } }

        protected override void InitStatus(Data data)
        {
            damage = data.param1;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            if (!isUseValid) return;

            foreach (CharacterUnit unit in GetHitUnits())
            {
                // Flags trap damage only for a positive amount from a handler not marked as a map
                // gimmick. The |= keeps an earlier true until DamageRefresh clears it.
                if (0 < damage) unit.gRes.isTrapDamage |= !status.isMapGimmick;

                // Added even when zero or negative.
                unit.gRes.damage += damage;
                unit.gRes.gimmicks.Add(this);
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_Damage, damage);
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
