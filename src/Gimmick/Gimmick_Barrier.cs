/*
 * Handler that, on a turn where use is allowed, adds its param1 barrier amount to each unit it
 * hits. It also lists itself in that unit's result so Refresh can grant it later.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_Barrier : StatusSupport, IGimmick
    {
        int barrier;

        protected override Color color { get { return Effect.cGimmickColor_Barrier; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return true; } }
        public Effect.Type effectType { get { return Effect.Type.Buff; } }

        protected override void InitStatus(Data data)
        {
            barrier = data.param1;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            // When isUseValid is false, no unit gets barrier and the handler is not listed, so it
            // is not granted that turn.
            if (!isUseValid) return;

            foreach (CharacterUnit unit in GetHitUnits())
            {
                // Adds rather than sets, so two barriers of 30 on one unit give 60.
                unit.gRes.barrier += barrier;
                unit.gRes.gimmicks.Add(this);
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_Barrier, barrier);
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
