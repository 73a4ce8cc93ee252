/*
 * Handler for a passive attribute boost. The percent in param1 becomes a fraction. Instead of
 * acting in TurnUpdate, it adds that fraction to a hit unit's passive status through PassiveSet.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_AttrBoost : StatusSupport, IGimmick
    {
        float boost;

        protected override Color color { get { return Effect.cGimmickColor_AttrBoost; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        /// <summary>
        /// Counts as support only for a positive boost; a zero or negative param1 makes it false.
        /// </summary>
        public bool isSupport { get { return 0 < boost; } }
        public Effect.Type effectType { get { return Effect.Type.Buff; } }

        protected override void InitStatus(Data data)
        {
            boost = data.param1 / 100f;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            // Turns the fraction back into a percent: param1 150 gives boost 1.5 and shows 150%.
            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_AttrBoost, (boost * 100f) + "%");
        }

        public void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps)
        {
            if (!isHit(unit, unit.mapPosition)) return;

            ps.gp.attrBoost += boost;
        }

        public void CheckGrant(bool valid)
        {
            if (!valid) return;

            Grant();
        }
    }
}
