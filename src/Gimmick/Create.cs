/*
 * Maps a gimmick Type to a new handler object, one new instance per call, so callers never share
 * handler state between gimmicks. Each enum member has its own case.
 */
using System;

namespace Gimmick
{
    public static class Create
    {
        public static IGimmick Get(Type gimmickType)
        {
            switch (gimmickType)
            {
                case Type.Poison: return new Gimmick_Poison();
                case Type.ChakraDmg: return new Gimmick_ChakraDmg();
                case Type.ChangeBind: return new Gimmick_ChangeBind();
                case Type.Bind: return new Gimmick_Bind();
                case Type.Damage: return new Gimmick_Damage();
                case Type.Heal: return new Gimmick_Heal();
                case Type.AttrBoost: return new Gimmick_AttrBoost();
                case Type.Invalid: return new Gimmick_Invalid();
                case Type.Barrier: return new Gimmick_Barrier();
                case Type.ScapeGoat: return new Gimmick_ScapeGoat();
                case Type.ChakraHeal: return new Gimmick_ChakraHeal();
            }

            // Any value outside the listed members, such as a cast integer, falls back to a poison
            // handler rather than null.
            return new Gimmick_Poison();
        }
    }
}
