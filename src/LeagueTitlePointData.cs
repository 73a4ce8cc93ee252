/*
 * Holds title point settings as flat fields: base points for the normal and promoted cases, ten
 * comboPercent values defaulting to 100, ten comboStart/comboEnd pairs, and five titleBonus
 * values. Each group is numbered from 0, and the comboStart and comboEnd fields default to 0.
 */
using UnityEngine;

[System.Serializable]
public class LeagueTitlePointData
{
    public uint basePointNormal = 0; // 普通
    public uint basePointPromoted = 0; // 昇格

    // 旧計算式
    public uint comboPercent0 = 100;
    public uint comboPercent1 = 100;
    public uint comboPercent2 = 100;
    public uint comboPercent3 = 100;
    public uint comboPercent4 = 100;

    public uint comboPercent5 = 100;
    public uint comboPercent6 = 100;
    public uint comboPercent7 = 100;
    public uint comboPercent8 = 100;
    public uint comboPercent9 = 100;

    // 新計算式
    public uint comboStart0 = 0;
    public uint comboStart1 = 0;
    public uint comboStart2 = 0;
    public uint comboStart3 = 0;
    public uint comboStart4 = 0;

    public uint comboStart5 = 0;
    public uint comboStart6 = 0;
    public uint comboStart7 = 0;
    public uint comboStart8 = 0;
    public uint comboStart9 = 0;

    public uint comboEnd0 = 0;
    public uint comboEnd1 = 0;
    public uint comboEnd2 = 0;
    public uint comboEnd3 = 0;
    public uint comboEnd4 = 0;

    public uint comboEnd5 = 0;
    public uint comboEnd6 = 0;
    public uint comboEnd7 = 0;
    public uint comboEnd8 = 0;
    public uint comboEnd9 = 0;

    public uint titleBonus0 = 0; // 新計算式
    public uint titleBonus1 = 0;
    public uint titleBonus2 = 0;
    public uint titleBonus3 = 0;
    public uint titleBonus4 = 0;

    public LeagueTitlePointData() { }

    public LeagueTitlePointData Clone() {
        // Every field is a uint, so this shallow copy is fully independent of the source.
        LeagueTitlePointData clone = (LeagueTitlePointData)this.MemberwiseClone();
        return clone;
    }
}
