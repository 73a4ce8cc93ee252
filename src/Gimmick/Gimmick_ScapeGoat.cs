/*
 * Handler that converts the param1 percent to a fraction and, through PassiveSet, adds it to the
 * scapeGoat value of a hit unit's passive status. TurnUpdate does nothing.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public class Gimmick_ScapeGoat : StatusSupport, IGimmick
    {
        float scapeGoat;

        protected override Color color { get { return Effect.cGimmickColor_ScapeGoat; } }
        protected override IGimmick gimmick { get { return this; } }
        protected override bool getTrapType { get { return false; } }

        /// <summary>
        /// Always counts as support, unlike the attribute boost, which depends on the sign of its
        /// value.
        /// </summary>
        public bool isSupport { get { return true; } }
        public Effect.Type effectType { get { return Effect.Type.Buff; } }

        protected override void InitStatus(Data data)
        {
            scapeGoat = data.param1 / 100f;
        }

        public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
        {
        }

        public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
        {
            if (!isHit(unit, mapPosition)) return null;

            return TextToGimmickFormat(GameBattle.GameUtility.GimmickLabel_ScapeGoat, (scapeGoat * 100f) + "%");
        }

        public void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps)
        {
            if (!isHit(unit, unit.mapPosition)) return;

            // Adds rather than sets, so two handlers of 20 on one unit give 0.4.
            ps.gp.scapeGoat += scapeGoat;
        }

        public void CheckGrant(bool valid)
        {
            if (!valid) return;

            Grant();
        }
    }
}
