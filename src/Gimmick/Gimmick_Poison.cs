/*
 * Handler that adds its param1 amount to the poison total of each unit it hits on turns where use
 * is allowed, and lists itself for a later grant. Reset folds that total into totalDamage together
 * with plain damage.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_Poison : StatusSupport, IGimmick
    {
        int poison;

        protected override Color color { get { return Effect.cGimmickColor_Poison; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return false; } }
        public Effect.Type effectType { get { return Effect.Type.Damage; } }

        protected override void InitStatus(Data data)
        {
            poison = data.param1;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            if (!isUseValid) return;

            foreach (CharacterUnit unit in GetHitUnits())
            {
                // Like the damage handler, it flags trap damage for a positive amount from a
                // handler not marked as a map gimmick, even though its getTrapType is false.
                if (0 < poison) unit.gRes.isTrapDamage |= !status.isMapGimmick;

                unit.gRes.poison += poison;
                unit.gRes.gimmicks.Add(this);
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_Poison, poison);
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
