/*
 * Maps the roll list's scroll position to the current PvP team. Awake records the starting x and
 * sets max to the team count. Update skips frames while a scene transit runs and skips the first
 * qualifying frame after OnEnable resets isInit. After that it converts the scroll x into a
 * zero-based target. When the target differs from the current team, it sets the current team to
 * target + 1 and invokes the callback registered through SettingTeamNoFinished.
 */
using System;
using UnityEngine;

public class ArenaLocationRollListAdviser : RollListAdviser {
  public float rate;

  public float defaultWidth { get; private set; }

  public bool isInit;
  private System.Action fihished;

  public override void Awake() {
    base.Awake();

    defaultWidth = scrollView.localPosition.x;
    rate = ed.getPvPTeamCount / itemSize;
    max = ed.getPvPTeamCount;
  }

  public void SettingTeamNoFinished(System.Action _callback){
    fihished = _callback;
  }


  void OnEnable(){
    isInit = false;
  }

  public void Update() {
    if (SingleObject<SceneManager>.isInstance) {
      if (SingleObject<SceneManager>.instance.isTransiting) return;
    } else {
      return;
    }
    if (springPanel.isActiveAndEnabled && isInit) {
      Vector3 rate = scrollView.localPosition;
      double tempValue = Math.Round(rate.x / itemSize, 1);
      var modNo = (int)(tempValue % max);
      // C# % keeps the sign. With x = -2 * itemSize, modNo is -2 and target is 2. With x =
      // itemSize and five teams, modNo 1 becomes 1 - 5 = -4, so target is 4.
      target = Mathf.Abs(modNo <= 0 ? modNo : modNo - ed.getPvPTeamCount);

      // サーバー同期していない場合のみ
      var curTeamNo = ed.getCurrentPvPTeamNo - 1;
      // ed's team number is one-based and target is zero-based, hence the -1 above and the +1
      // below.
      if (curTeamNo != target) {
        int id = target + 1;
        ed.SetCurrentPvPTeam(id);
        if(fihished!=null){
          fihished();
        }
      }
    } else {
      isInit = true;
    }
  }
  
  /// <summary>
  /// Updates target from the scroll position but returns the zero-based current team from ed, not
  /// target.
  /// </summary>
  public int GetDeckIndex(){
        Vector3 rate = scrollView.localPosition;
      double tempValue = Math.Round(rate.x / itemSize, 1);
      var modNo = (int)(tempValue % max);
      target = Mathf.Abs(modNo <= 0 ? modNo : modNo - ed.getPvPTeamCount);
    var curTeamNo = ed.getCurrentPvPTeamNo - 1;
    return curTeamNo;
  }
}
