/*
 * Drives the team panel of the arena location screen. SetDeckMembers fills the player's team from
 * ed, and SetOpponentDeckMembers fills slots from an opponent's member dictionary. Each first sets
 * ed.arenaDeckType, which then decides whether TeamNumberAnchor shows. The tab handlers store the
 * tab type in ed and reapply it. The left and right buttons move the roll list's centered child
 * with wraparound. The connect skill button opens a detail window for the filled slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArenaListItem : LanguageUtil {
  private static Action<Action> atl;

  public GameObject teamNoObject;

  /// <summary>
  /// Wrap bound for the left and right buttons; it must equal the number of decks in the roll list.
  /// </summary>
  public int arenaListMax = 5;

  public UILabel deckNo;

  public UILabel totalHp;

  public TabItemPvP TabItem;

  public GameObject TeamNumberAnchor;

  public GameObject UnitListObjectAnchor;

  public UISprite LeftButton;

  public UISprite RightButton;

  /// <summary>
  /// Resolved from sm.GetNowSceneCache on every access.
  /// </summary>
  public ManagerPageBase _mpb
  {
    get
    {
      return sm.GetNowSceneCache();
    }
  }

  /// <summary>
  /// Holds the connect-skill notice objects, while stats are written to TabItem.itemUnits; both are
  /// indexed by the same slot number 0 to 2.
  /// </summary>
  public ArenaLocationListItemUnit[] itemUnits = new ArenaLocationListItemUnit[3];

  public void SetDeckMembers(int _team_no) {
    
    ed.arenaDeckType = ExternalData.ArenaDeckType.Location;
    int max = ed.getPvPTeamCount;
    // Gives "<team name>/<team count>".
    deckNo.text = ed.GetPvPTeamName((uint)_team_no) + "/" + max.ToString();

    totalHp.text = ed.GetPvPTeamTotalHp((uint)_team_no).ToString();

    var charaNos = ed.GetPvPTeamCharaNos((uint)_team_no);
    for (int j = 0; j < 3; j++) {
      Net.CharaData charaStatus = null;
      // A UnityException from the lookup leaves charaStatus null, and SetState then shows an
      // empty, ejected slot.
      try {
        ulong charaNo = charaNos[j];
        charaStatus = ed.GetPlayerCharaData(charaNo);
      } catch (UnityException) {
      }

      TabItem.itemUnits[j].SetState(j, charaStatus, ed);
    }

    switch (ed.arenaDeckType) {
    case ExternalData.ArenaDeckType.Location:
      TeamNumberAnchor.SetActive(true);
      break;
    case ExternalData.ArenaDeckType.Ohter:
      TeamNumberAnchor.SetActive(false);
      break;
    }

    TabItem.SetState(ed.tabItemTypePvPLocation);
    
    // Connect skills are evaluated only for the currently selected team.
    if(ed.getCurrentPvPTeamNo == _team_no){
      //コネクトスキルを叶えているかの判定
      List<Unit> units = new List<Unit>();
      foreach (var unit in TabItem.itemUnits) {
        if (unit && unit._unit.id != 0) {
          units.Add(unit._unit);
        }
      }
      // Only a full team of three non-empty units is checked.
      if(units.Count == 3){
        for (int count = 0; count < 3; count++) {
          //自分がねらっているコネクトスキルが、自分以外2人と同時に揃ってるか
          List<Unit> otherUnit = new List<Unit>();
          for (int i = 0; i < 3; i++) {
            if (count == i) continue;
            otherUnit.Add(units[i]);
          }
          // After the first non-zero skill that matches, the notice is set on and later skills are
          // not checked. For example, skills {0, a, b} skip 0, set the notice off if a misses,
          // then set it on if b matches.
          bool isFlg = false;
          for (int i = 0; i < units[count].connectSkills.Length; i++) {
            if (units[count].connectSkills[i] == 0) continue;
            Unit[] connectUnits;
            connectUnits = ed.ConnectSkillMatch(units[count].connectSkills[i], otherUnit.ToArray());
            if(!isFlg){
              if(connectUnits.Length > 0){
                if(itemUnits[count].GetComponent<ArenaLocationListItemUnit>().connectSkillNoticeObj){
                  GameObject go = itemUnits[count].GetComponent<ArenaLocationListItemUnit>().connectSkillNoticeObj;
                  go.GetComponent<UnitIconBase>().SetConnectSkillNoticeObj(true);
                }
                isFlg = true;
              }else{
                if(itemUnits[count].GetComponent<ArenaLocationListItemUnit>().connectSkillNoticeObj){
                  GameObject go = itemUnits[count].GetComponent<ArenaLocationListItemUnit>().connectSkillNoticeObj;
                  go.GetComponent<UnitIconBase>().SetConnectSkillNoticeObj(false);
                }
              }
            }
          } 
        }
      }
     // Runs for the current team even when fewer than three units were found.
     cm.PlayConnectSkillAnimPvPTeam();
     units.Clear();
    }
  }

  public void SetOpponentDeckMembers(Dictionary<string, Net.PvPMemberCharaData> _teamCharas) {
    ed.arenaDeckType = ExternalData.ArenaDeckType.Ohter;
    
    List<Net.CharaData> charas = new List<Net.CharaData>();
    // Slot order follows the dictionary's enumeration order of Values.
    foreach (var charaData in _teamCharas.Values) {
      charas.Add(new Net.CharaData(charaData));
    }

    // Pads to three entries with empty CharaData; for example, one member gets two padding
    // entries, which SetState shows as ejected slots.
    for (int i = 0; i < 3; i++) {
      if(charas.Count < i+1){
        charas.Add(new Net.CharaData());
      }
    }

    // The whole list, padding included, goes to the total HP calculation.
    totalHp.text = ed.GetPvPOpponentTeamTotalHp(charas).ToString();
    for (int j = 0; j < 3; j++) {
      TabItem.itemUnits[j].SetState(j, charas[j], ed);
    }

    switch (ed.arenaDeckType) {
      case ExternalData.ArenaDeckType.Location:
        TeamNumberAnchor.SetActive(true);
        break;
      case ExternalData.ArenaDeckType.Ohter:
        TeamNumberAnchor.SetActive(false);
        break;
    }
    TabItem.SetState(ed.tabItemTypePvPLocation);
  }

  public void UpdateTabType() {
    TabItem.SetState(ed.tabItemTypePvPLocation);

    // The position change button is enabled on the Parameter tab and grayed out on the FieldSkill
    // tab.
    switch (ed.tabItemTypePvPLocation){
      case ExternalData.TabItemTypePvPLocation.Parameter:
        _mpb.arenaPageManager.dataPageArenaLocation.CbsUnitPositionChangeButton.ChangeGrayOutMode(false);
        break;
      case ExternalData.TabItemTypePvPLocation.FieldSkill:
        _mpb.arenaPageManager.dataPageArenaLocation.CbsUnitPositionChangeButton.ChangeGrayOutMode(true);
        break;
    }
  }

  public void OnClickParameterTab() {
    
    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
    ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.Parameter;

    UpdateTabType();
  }

  public void OnClickFieldSkillTab() {
    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
    ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.FieldSkill;

    UpdateTabType();
  }

  public void OnClickDeckLeftButton() {
    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);

    var nowIndex = _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.target;
    var targetIndex = nowIndex - 1;
    // Wraps left from 0 to arenaListMax - 1, which is 4 with the default of 5.
    if (targetIndex < 0) targetIndex = arenaListMax - 1;

    _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.SetCenterChild(targetIndex);
  }

  public void OnClickDeckRightButton() {
    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);

    var nowIndex = _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.target;
    var targetIndex = nowIndex + 1;
    // Wraps right from arenaListMax - 1 back to 0.
    if (targetIndex >= arenaListMax) targetIndex = 0;

    _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.SetCenterChild(targetIndex);
  }

  public void OnClickConnectSkillButton(){
    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
        
    List<Unit> units =  new List<Unit>();
    foreach(var unit in TabItem.itemUnits){
      // Slots with a null component or a unit id of 0 are skipped, so the window receives only
      // filled slots.
      if(unit && unit._unit.id != 0){
        units.Add(unit._unit);
      }
    }
    _mpb.cm.OpenNested1Window(CommonManager.CommonNestedWindowType.TeamConnectSkillDetail,
    closeDialog => {
      closeDialog();
    }, units, CommonManager.TeamConnectSkillDetailType.TeamFront);
  }
}
