/*
 * Runs the achievements scene. Start waits for common initialization, registers seven pages, each
 * bound to its root Transform, closes the connection, and fades the scene. In the fade callback it
 * transits to the start page chosen by CheckStartTransitMode, with Achievements_PageTopMenu as the
 * default, and only then sets isReady. Each page reports through isOnTransitMode which transit
 * modes it belongs to. The header claims four modes, so it stays up beside the list and
 * apply-confirm pages. Both list pages share one deferred fill path through inheritance and a flag
 * on TutorialManager. Reloads go through PageReload, which stores the target mode and transits
 * back to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsPageManager : ManagerPageBase {
  public Transform rootPageTopMenu;

  public Transform rootPageListHeader;

  public Transform rootPageListNotAchieved;

  public Transform rootPageListAchieved;

  public Transform rootPageApplyRewardConfirm;

  public Transform rootPageRewardConfirm;

  public Transform rootPageReloadPage;

  /// <summary>
  /// Kept so that ReloadPage can forward to the same instance that is registered in pages.
  /// </summary>
  private PageReload pageReload;

  /// <summary>
  /// Serializable groups of inspector references that the nested page classes reach through ampm.
  /// </summary>
  [Serializable]
  public class DataPageTopMenu {
    public Transform InfiniteScroll;

    public InfiniteScrollAchievementsCategoryList achievementsCategoryList;

    public void UpdateItems() {
      achievementsCategoryList.UpdateItems();
    }
  }

  [Serializable]
  public class DataPageListNotAchieved {
    public Transform InfiniteScroll;

    public InfiniteScrollAchievementsRewardList achievementsRewardList;

    public GameObject MessageBox;

    public UILabel MessageLabel;
  }

  [Serializable]
  public class DataPageListHeader {
    public UILabel completeNum;

    public CommonButtonSetting notAchieveButtom;

    public GameObject notAchieveObject;

    public CommonButtonSetting achieveButtom;

    public GameObject achieveObject;
  }

  /// <summary>
  /// Reuses the not-achieved layout type; PageListAchieved reads this field instead of
  /// dataPageListNotAchieved.
  /// </summary>
  public DataPageListNotAchieved dataPageListAchieved;

  public DataPageListHeader dataPageListHeader;

  public DataPageListNotAchieved dataPageListNotAchieved;

  public DataPageTopMenu dataPageTopMenu;

  /// <summary>
  /// Runs as a coroutine, yielding one frame at a time until SceneManager.isInitializeCommon is
  /// set, so no page is built before common data exists.
  /// </summary>
  private IEnumerator Start() {
    while (!SceneManager.isInitializeCommon) yield return null;

    pages.AddPage(new PageTopMenu(this, rootPageTopMenu));
    pages.AddPage(new PageListHeader(this, rootPageListHeader));
    pages.AddPage(new PageListNotAchieved(this, rootPageListNotAchieved));
    pages.AddPage(new PageListAchieved(this, rootPageListAchieved));
    pages.AddPage(new PageApplyRewardConfirm(this, rootPageApplyRewardConfirm));
    pages.AddPage(new PageRewardConfirm(this, rootPageRewardConfirm));
    // Also stored in pageReload, because ReloadPage must reach this same registered instance.
    pages.AddPage(pageReload = new PageReload(this, rootPageReloadPage));

    cm.ConnectClose();
    // isReady becomes true only inside this fade callback, after the first TransitPage call.
    cm.SceneFadeOut(delegate {
      TransitPage(CheckStartTransitMode(TransitMode.Achievements_PageTopMenu, ed.transitParam));
      isReady = true;
    });

    yield break;
  }

  public override void Awake() {
    base.Awake();
    SetParam(SceneList.SceneAchievements);
  }

  public void OnDestroy() {
  }

  protected override void Update() {
    base.Update();
  }

  public void OnClickCloseApplyRewardConfirm() {
    sm.LoadScene();
  }

  public void OnClickCloseRewardConfirm() {
    sm.LoadScene();
  }

  public void OnClickNotAchieve() {
    // The select sound plays on every click; only the transit itself is skipped when
    // ed.transitParam.to equals 3602.
    SingleObject<AudioManager>.instance.SE_UI_play(
        AudioManager.SE_Type.SE_SELECT,
        SingleObject<ExternalData>.instance.getSEVolume,
        false);
    if (ed.transitParam.to != 3602) sm.TransitTo(TransitMode.Achievements_PageListNotAchieved);
  }

  public void OnClickAchieve() {
    SingleObject<AudioManager>.instance.SE_UI_play(
        AudioManager.SE_Type.SE_SELECT,
        SingleObject<ExternalData>.instance.getSEVolume,
        false);
    // The transit is skipped when ed.transitParam.to equals 3603.
    if (ed.transitParam.to != 3603) sm.TransitTo(TransitMode.Achievements_PageListAchieved);
  }

  /// <summary>
  /// Forwards to pageReload; the call is dropped while a previous reload is still pending.
  /// </summary>
  public void ReloadPage(TransitMode _mode) {
    pageReload.ReloadPage(_mode);
  }

  /// <summary>
  /// Every override only calls base, so this page adds nothing beyond tying its root to
  /// Achievements_PageApplyRewardConfirm.
  /// </summary>
  public class PageApplyRewardConfirm : PageBase {
    public PageApplyRewardConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    public override void Start() {
      base.Start();
    }

    public override void End() {
      base.End();
    }

    public override void Update() {
      base.Update();

      if (isOnChanged && isOn) {
      }

      if (isTweensOnChanged && !isTweensOn()) {
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_PageApplyRewardConfirm == transitMode;
    }

    protected override void OnChange(bool isOn) {
      base.OnChange(isOn);
    }
  }

  /// <summary>
  /// Inherits the deferred fill from PageListNotAchieved's Start and Update, and overrides
  /// Initialize to fill from dataPageListAchieved, passing false and using the "system_785" text.
  /// </summary>
  public class PageListAchieved : PageListNotAchieved {
    public PageListAchieved(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    private DataPageListNotAchieved pageListAchieved { get { return ampm.dataPageListAchieved; } }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_PageListAchieved == transitMode;
    }

    public override void Initialize() {
      pageListAchieved.achievementsRewardList.Initialize(mpb.ed.getAchievementsDataList, false);
      // The message is formatted only when the list is empty, but MessageBox is toggled either
      // way, so it hides again once entries exist.
      var empty = pageListAchieved.achievementsRewardList.achievementsRewards.Count == 0;
      if (empty) {
        var category = mpb.ed.GetLanguageData(mpb.ed.getAchievementCategoryTitleId);
        pageListAchieved.MessageLabel.text = string.Format(mpb.ed.GetLanguageData("system_785"), category);
      }
      pageListAchieved.MessageBox.SetActive(empty);
    }
  }

  public class PageListHeader : PageBase {
    public PageListHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    private DataPageListHeader dataListAchieved { get { return ampm.dataPageListHeader; } }

    /// <summary>
    /// Fills the completion label from compValues. For example, {10, 4} gives "4/10", while
    /// categories 5 and 9 show only "4" and also hide both tab objects.
    /// </summary>
    public override void Start() {
      base.Start();
      var category = ampm.ed.achieveCategory;
      var compValues = ampm.ed.GetAchievementsComplete(category);
      if (category == 5 || category == 9) {
        dataListAchieved.completeNum.text = string.Format("{0}", compValues[1]);
      } else {
        dataListAchieved.completeNum.text = string.Format("{0}/{1}", compValues[1], compValues[0]);
      }

      // transitToAchieved picks the button styles: when it is true, the not-achieved button is
      // SMALL_GRAY and the achieved one LARGE_BLUE_NEW. The second argument gets the flag for the
      // first button and its negation for the second.
      var transitToAchieved = ampm.ed.transitParam.to == 3602;
      dataListAchieved.notAchieveButtom.SetButtonType(transitToAchieved ?
            CommonButtonSetting.ButtonType.SMALL_GRAY :
            CommonButtonSetting.ButtonType.LARGE_BLUE_NEW,
          transitToAchieved);

      if (category == 5 || category == 9) {
        dataListAchieved.notAchieveObject.SetActive(false);
        dataListAchieved.achieveObject.SetActive(false);
      } else {
        dataListAchieved.notAchieveObject.SetActive(true);
        dataListAchieved.achieveObject.SetActive(true);
        dataListAchieved.achieveButtom.SetButtonType(
            transitToAchieved ?
            CommonButtonSetting.ButtonType.LARGE_BLUE_NEW :
            CommonButtonSetting.ButtonType.SMALL_GRAY,
            !transitToAchieved, false);
      }
    }

    public override void End() {
      base.End();
    }

    public override void Update() {
      base.Update();

      if (isOnChanged && isOn) {
      }

      if (isTweensOnChanged && !isTweensOn()) {
      }
    }

    /// <summary>
    /// Matching four modes keeps the header on while either list or the apply confirmation is
    /// shown.
    /// </summary>
    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_PageListHeader == transitMode
             || TransitMode.Achievements_PageListAchieved == transitMode
             || TransitMode.Achievements_PageListNotAchieved == transitMode
             || TransitMode.Achievements_PageApplyRewardConfirm == transitMode;
    }

    protected override void OnChange(bool isOn) {
      base.OnChange(isOn);
    }
  }

  public class PageListNotAchieved : PageBase {
    public PageListNotAchieved(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    private DataPageListNotAchieved pageListNotAchieved { get { return ampm.dataPageListNotAchieved; } }

    public override void Start() {
      base.Start();
      // Only raises the shared flag. The list is filled on a later Update, once the page is on, so
      // Initialize runs once per Start rather than every frame.
      SingleObject<TutorialManager>.instance.tpm.needAchievementListInit = true;
    }

    public override void End() {
      base.End();
    }

    public override void Update() {
      base.Update();

      // The flag lives on the TutorialManager singleton, so it is shared with PageListAchieved and
      // with anything else that reads tpm.
      if (isOn && SingleObject<TutorialManager>.instance.tpm.needAchievementListInit) {
        Initialize();
        SingleObject<TutorialManager>.instance.tpm.needAchievementListInit = false;
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_PageListNotAchieved == transitMode;
    }

    protected override void OnChange(bool isOn) {
      base.OnChange(isOn);
    }

    /// <summary>
    /// Virtual so that PageListAchieved can swap the data block, the boolean argument (true here)
    /// and the empty-list message key.
    /// </summary>
    public virtual void Initialize() {
      pageListNotAchieved.achievementsRewardList.Initialize(mpb.ed.getAchievementsDataList, true);
      var empty = pageListNotAchieved.achievementsRewardList.achievementsRewards.Count == 0;
      if (empty) {
        var category = mpb.ed.GetLanguageData(mpb.ed.getAchievementCategoryTitleId);
        pageListNotAchieved.MessageLabel.text = string.Format(mpb.ed.GetLanguageData("system_786"), category);
      }
      pageListNotAchieved.MessageBox.SetActive(empty);
    }
  }

  public class PageLockRewardConfirm : PageBase {
    public PageLockRewardConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    public override void Start() {
      base.Start();
    }

    public override void End() {
      base.End();
    }

    public override void Update() {
      base.Update();

      if (isOnChanged && isOn) {
      }

      if (isTweensOnChanged && !isTweensOn()) {
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_PageLockRewardConfirm == transitMode;
    }

    protected override void OnChange(bool isOn) {
      base.OnChange(isOn);
    }
  }

  /// <summary>
  /// Reloads in two steps: ReloadPage stores the target and transits here, then Update transits to
  /// the stored target once this page turns on.
  /// </summary>
  public class PageReload : PageBase {
    public PageReload(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    /// <summary>
    /// Pending target; Transit_NONE means no reload is in flight.
    /// </summary>
    private TransitMode mode;

    public override void Start() {
      base.Start();
    }

    public override void End() {
      base.End();
    }

    public override void Update() {
      base.Update();

      if (isOnChanged && isOn) {
        mpb.sm.TransitTo(mode);
      }

      // Clearing mode after the tweens end lets the next ReloadPage call through.
      if (isTweensOnChanged && !isTweensOn()) {
        mode = TransitMode.Transit_NONE;
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_ReloadPage == transitMode;
    }

    protected override void OnChange(bool isOn) {
      base.OnChange(isOn);
    }

    public void ReloadPage(TransitMode _mode) {
      // While a reload is pending, further calls are dropped, so the first target is not
      // overwritten.
      if (mode == TransitMode.Transit_NONE) {
        mode = _mode;
        mpb.sm.TransitTo(TransitMode.Achievements_ReloadPage);
      }
    }
  }

  public class PageRewardConfirm : PageBase {
    public PageRewardConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    public override void Start() {
      base.Start();
    }

    public override void End() {
      base.End();
    }

    public override void Update() {
      base.Update();

      if (isOnChanged && isOn) {
      }

      if (isTweensOnChanged && !isTweensOn()) {
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_PageRewardConfirm == transitMode;
    }

    protected override void OnChange(bool isOn) {
      base.OnChange(isOn);
    }
  }

  public class PageTopMenu : PageBase {
    public PageTopMenu(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

    private DataPageTopMenu pageTopMenu { get { return ampm.dataPageTopMenu; } }

    public override void Start() {
      base.Start();
      // Starts the achievement popup queues each time the top menu page starts.
      mpb.um.POPUP_StartAchievementQueues();
    }

    public override void End() {
      base.End();
    }

    public override void Update() {
      base.Update();

      // Rebuilds the category list from the no-tutorial category data each time the page turns on.
      if (isOnChanged && isOn) {
        pageTopMenu.achievementsCategoryList.Initialize(mpb.ed.achievementsCategoryDataListNoTutorial);
      }

      if (isTweensOnChanged && !isTweensOn()) {
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.Achievements_PageTopMenu == transitMode;
    }

    protected override void OnChange(bool isOn) {
      base.OnChange(isOn);
    }
  }
}
