/*
 * Supplies display colors for gimmicks. Four private colors are keyed by the coarse Effect.Type
 * that each handler reports through effectType. There is also one public color per gimmick kind,
 * which each handler returns from its color override.
 */
using System;
using UnityEngine;

namespace Gimmick
{
    public static class Effect
    {
        /// <summary>
        /// These four are reached only through GetColor.
        /// </summary>
        static readonly Color BuffColor = new Color32(0xcc, 0x44, 0x00, 0xff);   // ffcc4400
        static readonly Color DebuffColor = new Color32(0x22, 0x44, 0xbb, 0xff);   // ff2244bb
        static readonly Color HealColor = new Color32(0x00, 0x88, 0x44, 0xff);   // ff008844
        static readonly Color DamageColor = new Color32(0x77, 0x00, 0xbb, 0xff);   // ff7700bb

        public static readonly Color cGimmickColor_Poison = new Color32(0x88, 0x33, 0xdd, 0xff);
        public static readonly Color cGimmickColor_ChakraDmg = new Color32(0x22, 0x99, 0xbb, 0xff);
        public static readonly Color cGimmickColor_ChangeBind = new Color32(0xbb, 0x77, 0x44, 0xff);
        public static readonly Color cGimmickColor_Bind = new Color32(0x44, 0x66, 0xaa, 0xff);
        public static readonly Color cGimmickColor_Damage = new Color32(0xaa, 0x22, 0x88, 0xff);
        public static readonly Color cGimmickColor_Heal = new Color32(0x33, 0xff, 0x44, 0xff);
        public static readonly Color cGimmickColor_AttrBoost = new Color32(0xff, 0x00, 0x00, 0xff);
        public static readonly Color cGimmickColor_Invalid = new Color32(0x33, 0x33, 0x44, 0xff);
        public static readonly Color cGimmickColor_Barrier = new Color32(0xff, 0xff, 0x00, 0xff);
        public static readonly Color cGimmickColor_ScapeGoat = new Color32(0x99, 0xee, 0xbb, 0xff);
        /// <summary>
        /// Holds the same channel values as the ScapeGoat color, so those two kinds draw
        /// identically.
        /// </summary>
        public static readonly Color cGimmickColor_ChakraHeal = new Color32(0x99, 0xee, 0xbb, 0xff);

        /// <summary>
        /// A coarse category, separate from Gimmick.Type. Several gimmick kinds map to each member
        /// through their effectType property.
        /// </summary>
        public enum Type
        {
            Buff = 0,
            Debuff,
            Heal,
            Damage,
        }

        public static Color GetColor(Type t)
        {
            switch (t)
            {
                case Type.Buff: return BuffColor;
                case Type.Debuff: return DebuffColor;
                case Type.Heal: return HealColor;
                case Type.Damage: return DamageColor;
            }

            // Values outside the four members, such as a cast integer, get Color.blue instead of
            // throwing.
            return Color.blue;
        }
    }
}
