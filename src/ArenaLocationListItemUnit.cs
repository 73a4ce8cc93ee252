/*
 * Fills one team slot. SetState creates the icon and treats missing data, a chara_id below 1 or a
 * null unit from EditUnitData as an empty slot shown ejected. Otherwise it writes the HP, attack,
 * reach, cost and luck labels and stores the Unit in _unit, where ArenaListItem reads it for
 * connect skill checks. ResetState replaces _unit with a new Unit, so an emptied slot does not
 * keep the previous unit.
 */
using UnityEngine;

public class ArenaLocationListItemUnit : ListItemUnitBase {
  public Unit _unit;
  public void SetState(int _index, Net.CharaData _charaData, ExternalData _ed) {
    CreateUnitIcon(_index);

    if(_charaData == null || _charaData.chara_id < 1){
      ResetState();
      unitIconBase.SetEject(true);
      return;
    }
    bool profile = true;
    var unit = unitIconBase.EditUnitData(true, profile, true, _charaData, false, true);
    if (unit == null) {
      ResetState();
      unitIconBase.SetEject(true);
      return;
    }
    var level = _charaData.chara_level;
    HpValue.text = UnitBase.GetHpWithPlusAndAbility(unit, level, _charaData).ToString();
    AttackValue.text = UnitBase.GetAtkWithPlusAndAbility(unit, level, _charaData).ToString();
    var normalId = unit.circleNormalId;
    // The reach text is the language entry of the circle data found by the unit's circleNormalId.
    var cd = ed.GetCircleData(normalId);
    ReachValue.text = ed.GetLanguageData(cd.langId);
    ed.SetUnitCost(CostValue, unit, (Net.CharaUnitData)_charaData);
    LuckValue.text = _charaData.luck.ToString();

    ChangeStatusColor(_charaData,unit);
    _unit = unit;
  }
  public void SetTabItem(ExternalData.TabItemTypePvPLocation _tabItemType) {
    switch (_tabItemType) {
      case ExternalData.TabItemTypePvPLocation.Parameter:
        unitIconAnchor.SetActive(true);
        ParamterParent.SetActive(true);
        OtherParent.SetActive(false);
        break;

      case ExternalData.TabItemTypePvPLocation.FieldSkill:
        unitIconAnchor.SetActive(false);
        ParamterParent.SetActive(false);
        OtherParent.SetActive(true);
        break;
    }
  }

  public override void ResetState() {
    _unit = new Unit();
    base.ResetState();
  }

  /// <summary>
  /// Each branch sets the labels to opaque white (255, 255, 255, 255).
  /// </summary>
  public void ChangeStatusColor(Net.CharaData _charaData,Unit unit)
  {
    var color = new Color32(0xFF,0xFF,0xFF,0xFF);

    if(unit.GetMaxLevel(_charaData) == _charaData.chara_level)
    {
      HpValue.color = color;
      AttackValue.color = color;
    }
    else
    {
      HpValue.color = color;
      AttackValue.color = color;
    }

    // unit.rare must be a valid index into GameConfig.rareLuckValues.
    if(_charaData.luck.ToString() == GameConfig.rareLuckValues[unit.rare].ToString())
    {
      LuckValue.color = color;
    }
    else
    {
      LuckValue.color = color;
    }
  }
}
