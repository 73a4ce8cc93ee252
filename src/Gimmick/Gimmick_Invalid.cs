/*
 * Handler that cancels other gimmicks on units it hits. In TurnUpdate it clears the unit's valid
 * flag, which makes the other handlers skip their grant. In PassiveSet it clears the passive
 * status's valid flag.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_Invalid : StatusSupport, IGimmick
    {
        protected override Color color { get { return Effect.cGimmickColor_Invalid; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return true; } }
        public Effect.Type effectType { get { return Effect.Type.Buff; } }

        protected override void InitStatus(Data data)
        {
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            // Ignores isUseValid, so the cancel applies on every turn update.
            foreach (CharacterUnit unit in GetHitUnits())
            {
                unit.gRes.valid = false;
                unit.gRes.gimmicks.Add(this);
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_Invalid);
        }

        public void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps)
        {
            if (!isHit(unit, unit.mapPosition)) return;

            ps.gp.valid = false;
        }

        public void CheckGrant(bool valid)
        {
            // Ignores valid. The same TurnUpdate that lists this handler also sets valid to false,
            // so checking it would block this handler's own grant.
            Grant();
        }
    }
}
