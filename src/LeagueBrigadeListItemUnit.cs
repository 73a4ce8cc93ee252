/*
 * Fills one unit slot of a brigade team item. SetState builds the slot's icon, clears it, and then
 * shows either an empty slot or the character's stats. The resolved unit is kept in the public
 * unit field, which the team item reads for its connect-skill check.
 */
using UnityEngine;

//============================================================
//ユニットアイコン
public class LeagueBrigadeListItemUnit : ListItemUnitBase
{
    public UILabel detailLabel;
    /// <summary>
    /// Null when the slot is empty or when the icon returned no unit.
    /// </summary>
    public Unit unit;

    public LeagueBrigadeListItemUnit()
    {
    }

    public void SetState(int _index, Net.CharaData _charaData, bool _isLongPress, ExternalData _ed)
    {
        CreateUnitIcon(_index);

        ResetState();
        ResetDetail();
        // The last argument sets the change-position flag to true for every slot.
        SetUnitIcon(_charaData, _isLongPress, true);
    }

    public override void ResetState()
    {
        base.ResetState();
    }

    private void ResetDetail()
    {
        detailLabel.text = string.Empty;
    }

    private void SetUnitIcon(Net.CharaData _charaData, bool _isLongPress, bool _isChangePosition)
    {
        //ユニットがいない
        if (_charaData == null)
        {
            // Null data and ids below 1 both show the slot as ejected and clear unit, so the team
            // item treats the slot as empty.
            unitIconBase.SetEject(true, -1);
            this.unit = null;
            return;
        }
        if (_charaData.chara_id < 1)
        {
            unitIconBase.SetEject(true, -1);
            this.unit = null;
            return;
        }

        bool isExsistedChara = ed.IsExsistCharaData(_charaData.chara_no);
        bool isLongPress = _isLongPress ? true : false;
        // The returned unit drives every stat label below; a null result returns early and leaves
        // those labels untouched by this call.
        this.unit = unitIconBase.EditUnitData(isExsistedChara, isLongPress, _isChangePosition, _charaData, false, true, InfiniteScrollItemBase.SortType.Level, null, null, 1u);

        if (this.unit == null)
        {
            return;
        }

        CircleData circleData = ed.GetCircleData(unit.circleNormalId);

        uint level = _charaData.chara_level;
        // The battle mode is set to League before any stat values are computed.
        ed.paramMode = GameConfig.BattleMode.League;
        HpValue.text = UnitBase.GetHpWithPlusAndAbility(unit, level, _charaData).ToString();
        AttackValue.text = UnitBase.GetAtkWithPlusAndAbility(unit, level, _charaData).ToString();
        // Reach text is the localised name of the circle data for the unit's normal circle.
        ReachValue.text = ed.GetLanguageData(circleData.langId);
        LuckValue.text = _charaData.luck.ToString();
        speedValue.text = UnitBase.GetAgiWithPlusAndAbility(unit, level, _charaData).ToString();
        ed.SetUnitCost(CostValue, unit, _charaData);

        ChangeStatusColor(_charaData, unit);
    }

    private void ChangeStatusColor(Net.CharaData _charaData, Unit _unit)
    {
        Color defaultColor = new Color32(255, 255, 255, 255);

        // Both branches of each check assign the same white, so the HP, attack and luck labels
        // always end up white.
        if (this.unit.GetMaxLevel(_charaData) == _charaData.chara_level)
        {
            HpValue.color = defaultColor;
            AttackValue.color = defaultColor;
        }
        else
        {
            HpValue.color = defaultColor;
            AttackValue.color = defaultColor;
        }

        if (_charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString())
        {
            LuckValue.color = defaultColor;
        }
        else
        {
            LuckValue.color = defaultColor;
        }
    }
}
