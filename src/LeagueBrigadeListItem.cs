/*
 * Shows one brigade team as a page of the rolling team list. SetItem maps a team index to a
 * LeagueBrigadeTeam held by the page manager, fetches that team's character data and fills in the
 * team name, total HP and six unit slots. For the team that matches ed.getCurrentNinkaiTeamNo, it
 * also checks connect skills among the three leader slots and sets each leader's notice flag. The
 * left and right buttons shift the list's centre by one item through the roll list adviser. The
 * connect-skill button opens the detail view for this item's team.
 */
using UnityEngine;

public class LeagueBrigadeListItem : LanguageUtil
{
    public UILabel teamNoLabel;
    public UILabel teamTotalHpLabel;
    public LeagueBrigadeListItemUnit[] itemUnits;
    public UIGrid unitGrid;

    /// <summary>
    /// Position of this item among the page manager's list items; the roll list adviser reads it to
    /// decide which team each item shows relative to the centred item.
    /// </summary>
    [System.NonSerialized]
    public ManagerPageBase mpb;
    [System.NonSerialized]
    public int itemIndex;
    /// <summary>
    /// Index into the page manager's brigadeTeams from the last SetItem call; the connect-skill
    /// button and the adviser's centre search both read it.
    /// </summary>
    [System.NonSerialized]
    public int teamIndex;

    /// <summary>
    /// Cell width that SetUnitGrid hands to the unit grid.
    /// </summary>
    private float unitWidth = 225;

    public LeagueBrigadeListItem()
    {
        // Six slots, matching the fixed loop in SetTeamUnits.
        this.itemUnits = new LeagueBrigadeListItemUnit[6];
    }

    public void SetItem(int _teamIndex)
    {
        this.gameObject.name = _teamIndex.ToString();
        this.teamIndex = _teamIndex;
        LeagueBrigadeTeam brigadeTeam = mpb.leaguePageManager.brigadeTeams[_teamIndex];
        SetTeamUnits(brigadeTeam.teamNo, GetCharaDatas(brigadeTeam), brigadeTeam.isChangePosition);
    }

    private System.Collections.Generic.List<Net.CharaData> GetCharaDatas(LeagueBrigadeTeam brigadeTeam)
    {
        return ed.GetLeagueTeamCharaDatas(brigadeTeam.teamNo);
    }

    private void SetTeamUnits(int teamNo, System.Collections.Generic.List<Net.CharaData> charaDatas, bool _isChangePosition = false)
    {
        // The label joins the team name, a localised string and the league team count with no
        // separator.
        teamNoLabel.text = string.Format("{0}{1}{2}", ed.GetLeagueTeamName(teamNo), ed.GetLanguageData("comnon_name_464"), ed.leagueTeamCount);
        teamTotalHpLabel.text = ed.GetLeagueTeamHP(teamNo).ToString();

        for (int index = 0; index < 6; ++index)
        {
            Net.CharaData charaData = null;
            try
            {
                // A list shorter than six throws here, and the catch leaves charaData null, so the
                // slot is shown as empty.
                charaData = charaDatas[index];
            }
            catch (System.Exception)
            {
            }

            // The change-position flag goes into the unit's long-press parameter.
            itemUnits[index].SetState(index, charaData, _isChangePosition, ed);
        }

        SetUnitGrid();

        // Connect-skill notices are evaluated only for the team that matches
        // ed.getCurrentNinkaiTeamNo.
        if (ed.getCurrentNinkaiTeamNo == teamNo)
        {
            System.Collections.Generic.List<Unit> useConSkillUnitList = new System.Collections.Generic.List<Unit>();
            for (int listIndex = 0; listIndex < itemUnits.Length; listIndex++)
            {
                // Slots with no unit, or with a unit whose id is 0, are left out, so the count
                // stays below three.
                if (itemUnits[listIndex].unit != null && itemUnits[listIndex].unit.id != 0)
                {
                    switch (listIndex)
                    {
                        case 0: //リーダー
                        case 2: //サブリーダー
                        case 4: //サブリーダー２
                            useConSkillUnitList.Add(itemUnits[listIndex].unit);
                            break;
                    }
                }
            }
            // Checks run only when all three leader slots hold units; if any is missing, no notice
            // flag is touched here.
            if (useConSkillUnitList.Count == 3)
            {
                // Each leader takes a turn as the base and the other two become the targets; for
                // example, base 1 (slot 2) is matched against the units from slots 0 and 4.
                for (int baseIndex = 0; baseIndex < 3; baseIndex++)
                {
                    System.Collections.Generic.List<Unit> targetUnitList = new System.Collections.Generic.List<Unit>();
                    for (int targetIndex = 0; targetIndex < 3; targetIndex++)
                    {
                        if (baseIndex == targetIndex)
                        {
                            continue;
                        }
                        targetUnitList.Add(useConSkillUnitList[targetIndex]);
                    }
                    bool existConSkill = false; //Matchしたかどうか
                    for (int skillIndex = 0; skillIndex < useConSkillUnitList[baseIndex].connectSkills.Length; skillIndex++)
                    {
                        // Skill ids of 0 are skipped and never matched.
                        if (useConSkillUnitList[baseIndex].connectSkills[skillIndex] == 0)
                        {
                            continue;
                        }
                        Unit[] matchedUnitAry = ed.ConnectSkillMatch(useConSkillUnitList[baseIndex].connectSkills[skillIndex], targetUnitList.ToArray());

                        //マッチするコネクトスキルが存在する場合は通知を非表示
                        if (!existConSkill)
                        {
                            // The first matching skill passes true to the notice and sets
                            // existConSkill, which stops later skills from changing it; a
                            // non-match seen before that passes false.
                            if (matchedUnitAry.Length > 0)
                            {
                                // baseIndex * 2 turns a position in the three-unit list back into
                                // slot 0, 2 or 4; this holds because the units were added in slot
                                // order.
                                if (this.itemUnits[(baseIndex * 2)].GetComponent<LeagueBrigadeListItemUnit>().connectSkillNoticeObj)
                                {
                                    GameObject connectSkillObj = this.itemUnits[(baseIndex * 2)].GetComponent<LeagueBrigadeListItemUnit>().connectSkillNoticeObj;
                                    connectSkillObj.GetComponent<UnitIconBase>().SetConnectSkillNoticeObj(true);
                                }
                                existConSkill = true;
                            }
                            else
                            {
                                if (this.itemUnits[(baseIndex * 2)].GetComponent<LeagueBrigadeListItemUnit>().connectSkillNoticeObj)
                                {
                                    GameObject connectSkillObj = this.itemUnits[(baseIndex * 2)].GetComponent<LeagueBrigadeListItemUnit>().connectSkillNoticeObj;
                                    connectSkillObj.GetComponent<UnitIconBase>().SetConnectSkillNoticeObj(false);
                                }
                            }
                        }
                    }
                }
            }
            // Called whenever this is the current team, even when the three-leader check was
            // skipped.
            cm.PlayConnectSkillAnimRtPvPTeam();
        }
    }

    private void SetUnitGrid()
    {
        unitGrid.cellWidth = unitWidth;
        unitGrid.enabled = true;
        Vector3 pos = new Vector3(-36, -31);
        unitGrid.transform.localPosition = pos;
    }

    public void OnClickTeamLeftButton()
    {
        // Clicks are ignored while the adviser reports that the clip offset changed within the
        // last two frames.
        if (mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.isRollListStatic)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Steps from the current centre item; SetCenterChild wraps the index, so moving left from
        // item 0 reaches the last child.
        int teamIndex = mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.GetCenterItemIndex();
        mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.SetCenterChild(teamIndex - 1);
    }

    public void OnClickTeamRightButton()
    {
        if (mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.isRollListStatic)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        int teamIndex = mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.GetCenterItemIndex();
        mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.SetCenterChild(teamIndex + 1);
    }

	public void OnClickConnectSkillButton()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Uses the team index stored by the most recent SetItem call.
        LeagueBrigadeTeam brigadeTeam = mpb.leaguePageManager.brigadeTeams[this.teamIndex];
        mpb.leaguePageManager.OpenConnectSkillDetail(brigadeTeam.teamNo);
	}
}
