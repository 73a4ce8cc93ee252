/*
 * Handler with no parameters that marks every unit it hits as bound in that unit's gimmick result.
 * It lists itself there for a later grant.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_Bind : StatusSupport, IGimmick
    {
        protected override Color color { get { return Effect.cGimmickColor_Bind; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        public bool isSupport { get { return false; } }
        public Effect.Type effectType { get { return Effect.Type.Debuff; } }

        protected override void InitStatus(Data data)
        {
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
            // Unlike the damage and heal handlers, it ignores isUseValid, so the bind lands on
            // every turn update.
            foreach (CharacterUnit unit in GetHitUnits())
            {
                unit.gRes.bind = true;
                unit.gRes.gimmicks.Add(this);
            }
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_Bind);
        }

        public void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps)
        {
        }

        public void CheckGrant(bool valid)
        {
            // The grant is skipped when the unit's result was marked invalid.
            if (!valid) return;

            Grant();
        }
    }
}
