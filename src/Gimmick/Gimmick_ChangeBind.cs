/*
 * Handler with no parameters that sets the changeBind flag on each unit it hits and lists itself
 * for a later grant. It mirrors the bind handler but writes a separate flag.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_ChangeBind : StatusSupport, IGimmick
    {
        protected override Color color { get { return Effect.cGimmickColor_ChangeBind; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return false; } }
        public Effect.Type effectType { get { return Effect.Type.Debuff; } }

        protected override void InitStatus(Data data)
        {
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            // Runs regardless of isUseValid, so the flag is set on every turn update for every hit
            // unit.
            foreach (CharacterUnit unit in GetHitUnits())
            {
                unit.gRes.changeBind = true;
                unit.gRes.gimmicks.Add(this);
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_ChangeBind);
        }

        public void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps)
        {
        }

        public void CheckGrant(bool valid)
        {
            // No grant while the unit's result is invalid.
            if (!valid) return;

            Grant();
        }
    }
}
