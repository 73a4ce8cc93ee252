/*
 * Collects, per unit, what gimmick handlers apply in a turn. Handlers add amounts and flags and
 * list themselves in gimmicks. Refresh grants the listed handlers, Reset folds net damage into
 * totalDamage and clears the rest, and DamageRefresh clears that total and isTrapDamage.
 */
using System.Collections.Generic;

namespace Gimmick
{
    public class GimmickResult
    {
        public int poison;
        public int chakra;
        public bool changeBind;
        public bool bind;
        public int damage;
        public int heal;
        public bool valid = true;
        public int barrier;
        public bool isTrapDamage;
        public bool isChakraDamage;
        public bool isChakraHeal;
        public List<IGimmick> gimmicks = new List<IGimmick>();

        public int totalDamage { get; private set; }

        public GimmickResult()
        {
            totalDamage = 0;
        }

        public void Reset()
        {
            // For example, poison 10, damage 20 and heal 5 add 25. This must run before the fields
            // are zeroed.
            totalDamage += poison + damage - heal;

            poison = 0;
            chakra = 0;
            changeBind = false;
            bind = false;
            damage = 0;
            heal = 0;
            valid = true;
            barrier = 0;

            isChakraDamage = false;
            isChakraHeal = false;

            gimmicks.Clear();
        }

        public void Refresh()
        {
            // Passes the current valid flag, so Reset, which sets it back to true, must not run
            // first.
            for (int i = gimmicks.Count - 1; 0 <= i; --i)
            {
                gimmicks[i].CheckGrant(valid);
            }

            gimmicks.Clear();
        }

        public void DamageRefresh()
        {
            totalDamage = 0;
            isTrapDamage = false;
        }
    }
}
