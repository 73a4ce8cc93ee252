/*
 * Fills in the mission header for a selected mission. Only the panel that matches the mission's
 * category is shown, and every group gets the same stage label. Story and hard show the mission's
 * name, event and trial show the localized title from its mission info, and tower shows one fixed
 * language key. The optional callback is kept and run when the sub-mission detail button is
 * clicked.
 */
using UnityEngine;

public class MissionSubject : LanguageUtil
{
    [System.Serializable]
    public class Param
    {
        public UILabel stage;
        public UILabel mission;
    }

    public GameObject storyMissionObject;
    public GameObject hardMissionObject;
    public GameObject eventMissionObject;
    public GameObject trialMissionObject;
    public GameObject towerMissionObject;
    public GameObject subMissionDetailButton;
    public MissionSubject.Param storyMissionParam;
    public MissionSubject.Param hardMissionParam;
    public MissionSubject.Param eventMissionParam;
    public MissionSubject.Param trialMissionParam;
    public MissionSubject.Param towerMissionParam;
    public System.Action callback;

    /// <summary>
    /// ミッションデータの設定.
    /// </summary>
    /// <param name="_selectMissionData"></param>
    /// <param name="_callback"> いる時だけに.</param>
    public void SetMissionData(SelectMissionData _selectMissionData, System.Action _callback = null)
    {
        // Category 0 shows story, 1 event, 2 hard, 3 tower and 4 trial; any other value hides all
        // five panels.
        this.storyMissionObject.SetActive(_selectMissionData.category == 0);
        this.hardMissionObject.SetActive(_selectMissionData.category == 2);
        this.eventMissionObject.SetActive(_selectMissionData.category == 1);
        this.trialMissionObject.SetActive(_selectMissionData.category == 4);
        this.towerMissionObject.SetActive(_selectMissionData.category == 3);
        // The detail button appears only when a callback is given, because clicking it does
        // nothing without one.
        this.subMissionDetailButton.SetActive(_callback != null);

        var mission_info = ed.GetMissionInfo((uint)_selectMissionData.mission_id);

        // D2 pads to at least two digits: stage_public_id 3 and publicID 7 give "STAGE 03-07",
        // while 123 stays "123".
        string stage_str = string.Format("STAGE {0:D2}-{1:D2}", _selectMissionData.stage_public_id, mission_info.publicID);
        // Labels of every group are written, not only the visible one; the Unity object check
        // skips labels left unassigned.
        if (this.storyMissionParam.stage)
        {
            this.storyMissionParam.stage.text = stage_str;
        }

        if (this.storyMissionParam.mission)
        {
            this.storyMissionParam.mission.text = _selectMissionData.name;
        }

        if (this.hardMissionParam.stage)
        {
            this.hardMissionParam.stage.text = stage_str;
        }

        if (this.hardMissionParam.mission)
        {
            this.hardMissionParam.mission.text = _selectMissionData.name;
        }

        if (this.eventMissionParam.stage)
        {
            this.eventMissionParam.stage.text = stage_str;
        }

        if (this.eventMissionParam.mission)
        {
            var missionInfo = ed.GetMissionInfo((uint)_selectMissionData.mission_id);
            this.eventMissionParam.mission.text = ed.GetLanguageData(missionInfo.langMissionTitleId);
        }

        if (this.trialMissionParam.stage)
        {
            this.trialMissionParam.stage.text = stage_str;
        }

        if (this.trialMissionParam.mission)
        {
            var missionInfo = ed.GetMissionInfo((uint)_selectMissionData.mission_id);
            this.trialMissionParam.mission.text = ed.GetLanguageData(missionInfo.langMissionTitleId);
        }

        if (this.towerMissionParam.stage)
        {
            this.towerMissionParam.stage.text = stage_str;
        }

        if (this.towerMissionParam.mission)
        {
            this.towerMissionParam.mission.text = ed.GetLanguageData("common_name_561");
        }

        // Replaces any earlier callback; passing null clears it, so a later click does nothing.
        this.callback = _callback;
    }

    /// <summary>
    /// サブミッション詳細ボタンが押された時の処理.
    /// </summary>
    public void OnClickSubMissionDetail()
    {
        if (this.callback != null)
        {
            this.callback();
        }
    }
}
