/*
 * Drives the tutorial overlay and the popups it owns. It registers seven pages once the scene
 * manager is initialized, turns each TutorialData step into mask, focus, collider and cursor calls
 * on TutorialManager, and shows navigation messages in alternating left and right windows.
 * Description and news popups are picked for the current or given destination, with
 * previousDescriptionNo and previousNewsNo keeping each id from repeating until the destination
 * changes. The rank and other achievement windows share rankAchievementProgress, sceneString and
 * dataPageBeginnerAchievement with the beginner pages, and the click handlers claim rewards over
 * the network before opening the next window, while Update tries each frame to show the next
 * queued achievement telop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;
using Net;

public partial class TutorialPageManager : ManagerPageBase
{
	[Serializable]
	public class DataTutorialCommon
	{
		public UILabel debugTutorialProgress;

		public NaviMessageWindow naviMessageWindowLeft;


		public NaviMessageWindow naviMessageWindowRight;
	}

	public const float TUTORIAL_MESSAGE_HEIGHT = 300f;

	/// <summary>
	/// Enabled by SetTouchEventCollider only for category 2 steps.
	/// </summary>
	public BoxCollider touchEventCollider;

	/// <summary>
	/// Turned on while a message window opens and after a touch advances the tutorial;
	/// SetTouchEventCollider and CloseDescriptionEvent turn it off.
	/// </summary>
	public BoxCollider touchMaskCollider;

	/// <summary>
	/// Parent of the tutorial overlay (mask, focus frames, collider and cursor).
	/// </summary>
	public Transform contents;

	public TutorialManager tutorial
	{
		get
		{
			return SingleObject<TutorialManager>.instance;
		}
	}

	public Transform rootPageNaviCharaMessageLeft;

	public Transform rootPageNaviCharaMessageRight;

	public Transform rootPageDescriptionDisplay;

	public Transform rootPageBeginnerAchievement;

	public Transform rootPageBeginnerDescription;

	public Transform rootPageAchievementTelop;

	public Transform rootPageAchievementRewardConfirm;

	public PageNaviCharaMessageLeft pageNaviCharaMessageLeft;

	public PageNaviCharaMessageRight pageNaviCharaMessageRight;

	public PageDescriptionDisplay pageDescriptionDisplay;

	public PageBeginnerAchievement pageBeginnerAchievement;

	public PageBeginnerDescription pageBeginnerDescription;

	public PageAchievementTelop pageAchievementTelop;

	public PageAchievementRewardConfirm pageAchievementRewardConfirm;

	/// <summary>
	/// Keeps OpenNaviMessageWindowCoroutine from running twice at once.
	/// </summary>
	protected bool isRunning;

	public DataTutorialCommon dataTutorialCommon;

	public DataPageDescription dataPageDescription;

	public DataPageBeginnerAchievement dataPageBeginnerAchievement;

	public DataPageBeginnerDescription dataPageBeginnerDescription;

	public DataPageAchievementTelop dataPageAchievementTelop;

	public DataPageAchievementRewardConfirm dataPageAchievementRewardConfirm;

	public DataDescriptionCommon dataDescriptionCommon;

	/// <summary>
	/// Ids already shown for previousTransitMode; each list is cleared when its method sees a
	/// different destination, so each item opens at most once per destination.
	/// </summary>
	private List<int> previousDescriptionNo = new List<int>();

	private List<int> previousNewsNo = new List<int>();

	private TransitMode previousTransitMode = TransitMode.Common_None;

	/// <summary>
	/// Progress for the category in achievementRank; set by OpenRankAchievementWindow and
	/// OpenNextRankAchievement and read by the beginner pages.
	/// </summary>
	public ExternalData.AchievementProgress rankAchievementProgress;

	private int achievementRank;

	[HideInInspector]
	public string sceneString;

	[HideInInspector]
	public List<uint> reserveAchievementTelop = new List<uint>();

	/// <summary>
	/// Set true after a successful reward claim from a beginner achievement page.
	/// </summary>
	public bool needAchievementListInit;

	/// <summary>
	/// Mask, focus and collider all use the step's focus rectangle, with x converted by
	/// SetTutorialPivot. Focus frames are rebuilt on every call: the old ones are destroyed, the
	/// main one is added when isFocus is set, and each focusList entry is added with its emphasis.
	/// A collider exists only for category 3; any other category destroys it.
	/// </summary>
	private void SetTutorialData(TutorialManager _tm, TutorialData _tutorialData)
	{
		if (_tutorialData.isMask != 0)
		{
			_tm.maskAlpha = _tutorialData.focusMaskAlpha;
			float maskX = SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetMask(contents, new Rect(maskX, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight), _tutorialData.focusMaskAlpha);
		}
		else
		{
			_tm.DestroyMask();
		}
		_tm.DestroyFocus();
		if (_tutorialData.isFocus != 0)
		{
			_tm.offset = 35f;
			float focusX = SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetFocus(contents, new Rect(focusX, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight), 0);
		}
		foreach (FocusDataParam focus in _tutorialData.focusList)
		{
			_tm.SetFocus(contents, focus.GetRect(), focus.emphasis);
		}
		if (_tutorialData.category == 3)
		{
			float colliderX = SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetCollider(contents, new Rect(colliderX, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight));
		}
		else
		{
			_tm.DestroyCollider();
		}
		if (_tutorialData.isCursor != 0)
		{
			// The cursor moves 40 units along the direction TutorialDataAsset derives from
			// cursorPos, between the pivot-converted from and to points.
			_tm.movingRangeX = 40f * TutorialDataAsset.CursorDirectionX(_tutorialData.cursorPos);
			_tm.movingRangeY = 40f * TutorialDataAsset.CursorDirectionY(_tutorialData.cursorPos);
			float cursorFromX = SetTutorialPivot(_tutorialData.cursorFromX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			float cursorToX = SetTutorialPivot(_tutorialData.cursorToX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetCursor(contents, new Vector2(cursorFromX, _tutorialData.cursorFromY), new Vector2(cursorToX, _tutorialData.cursorToY), TutorialDataAsset.CursorRotation(_tutorialData.cursorPos));
		}
		else
		{
			_tm.DestroyCursor();
		}
		// Footer icon colors follow the step whenever CommonManager exists.
		if (SingleObject<CommonManager>.isInstance)
		{
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconColorEach(_tutorialData.footerIcon);
		}
	}

	/// <summary>
	/// Converts an x measured from a screen edge into a centered x. The half width is the virtual
	/// height times the larger of the real and virtual aspect ratios, halved: height 1000 and ratio
	/// 0.5 give 250, so Left with 20 yields -230 and Right with -20 yields 230. Other pivots keep
	/// x.
	/// </summary>
	private float SetTutorialPivot(float tutorialX, TutorialDataAsset.FocusPivot pivot)
	{
		float aspectRatio = Mathf.Max((float)Screen.width / (float)Screen.height, SystemConfig.virtualScreenWidth / SystemConfig.virtualScreenHeight);
		float result = tutorialX;
		float halfScreenWidth = SystemConfig.virtualScreenHeight * aspectRatio / 2f;
		switch (pivot)
		{
		case TutorialDataAsset.FocusPivot.Left:
			result = halfScreenWidth * -1f + tutorialX;
			break;
		case TutorialDataAsset.FocusPivot.Right:
			result = halfScreenWidth + tutorialX;
			break;
		}
		return result;
	}

	/// <summary>
	/// Start runs as a coroutine: it waits for SceneManager.isInitialize, then creates and
	/// registers all pages, removes the debug progress label, enters Tutorial_None and marks the
	/// manager ready.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SceneManager.isInitialize)
		{
			yield return null;
		}
		touchEventCollider.enabled = false;
		touchMaskCollider.enabled = false;
		isRunning = false;
		pages.AddPage(pageNaviCharaMessageLeft = new PageNaviCharaMessageLeft(this, rootPageNaviCharaMessageLeft));
		pages.AddPage(pageNaviCharaMessageRight = new PageNaviCharaMessageRight(this, rootPageNaviCharaMessageRight));
		pages.AddPage(pageDescriptionDisplay = new PageDescriptionDisplay(this, rootPageDescriptionDisplay));
		pages.AddPage(pageBeginnerAchievement = new PageBeginnerAchievement(this, rootPageBeginnerAchievement));
		pages.AddPage(pageBeginnerDescription = new PageBeginnerDescription(this, rootPageBeginnerDescription));
		pages.AddPage(pageAchievementTelop = new PageAchievementTelop(this, rootPageAchievementTelop));
		pages.AddPage(pageAchievementRewardConfirm = new PageAchievementRewardConfirm(this, rootPageAchievementRewardConfirm));
		if (dataTutorialCommon.debugTutorialProgress != null)
		{
			UnityEngine.Object.DestroyObject(dataTutorialCommon.debugTutorialProgress.gameObject);
			dataTutorialCommon.debugTutorialProgress = null;
		}
		TransitPage(TransitMode.Tutorial_None);
		isReady = true;
	}

	/// <summary>
	/// Top, Center and Bottom apply the step the same way; SetTouchEventCollider applies it too, so
	/// a step with another naviEntry still takes effect.
	/// </summary>
	public void OpenNaviTutorialData(TransitParam _transitParam, TutorialData _tutorialData)
	{
		switch ((TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry)
		{
		case TutorialDataAsset.TutorialNaviEntry.Top:
			SetTutorialData(tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Center:
			SetTutorialData(tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Bottom:
			SetTutorialData(tutorial, _tutorialData);
			break;
		}
		CloseNaviWindow();
		SetTouchEventCollider(_tutorialData);
	}

	/// <summary>
	/// Alternates sides: while the left page is shown the right one opens, and otherwise the left
	/// one opens.
	/// </summary>
	private void SetNaviMessage(TutorialManager _tutorial, TutorialData _tutorialData)
	{
		switch (transitMode)
		{
		case TransitMode.Tutorial_NaviMessageLeft:
			pageNaviCharaMessageRight.Open();
			dataTutorialCommon.naviMessageWindowRight.SetNaviMessage(_tutorial, _tutorialData);
			break;
		case TransitMode.Tutorial_NaviMessageRight:
			pageNaviCharaMessageLeft.Open();
			dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage(_tutorial, _tutorialData);
			break;
		default:
			pageNaviCharaMessageLeft.Open();
			dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage(_tutorial, _tutorialData);
			break;
		}
		SetTutorialProgressText();
	}

	public void OpenNaviMessageWindow(TransitParam _transitParam, TutorialData _tutorialData)
	{
		touchMaskCollider.enabled = true;
		// A step without image, name or text has no message and goes straight to
		// OpenNaviTutorialData.
		if (String.IsNullOrEmpty(_tutorialData.navigateImage) || String.IsNullOrEmpty(_tutorialData.naviNameLangId) || String.IsNullOrEmpty(_tutorialData.navigateLangId))
		{
			OpenNaviTutorialData(_transitParam, _tutorialData);
			return;
		}
		// Each branch closes a message page, which transits to Tutorial_None, and destroys the
		// current overlay; the transit mask collider then blocks input until the coroutine
		// finishes.
		switch (transitMode)
		{
		case TransitMode.Tutorial_NaviMessageLeft:
			pageNaviCharaMessageRight.Close();
			tutorial.Destroy();
			break;
		case TransitMode.Tutorial_NaviMessageRight:
			pageNaviCharaMessageLeft.Close();
			tutorial.Destroy();
			break;
		default:
			pageNaviCharaMessageLeft.Close();
			tutorial.Destroy();
			break;
		}
		if (SingleObject<CommonManager>.isInstance)
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider(true);
		}
		touchEventCollider.enabled = false;
		StartCoroutine(OpenNaviMessageWindowCoroutine(_transitParam, _tutorialData));
	}

	public IEnumerator OpenNaviMessageWindowCoroutine(TransitParam _transitParam, TutorialData _tutorialData)
	{
		// A call made while another runs ends here without showing its message.
		if (isRunning)
		{
			yield break;
		}
		isRunning = true;
		// Waits half a second of real time with footer icons disabled, then for a current scene
		// manager whose pages are all in.
		float startTime = Time.realtimeSinceStartup + 0.5f;
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled(false);
		while (startTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		ManagerPageBase nowManager = SingleObject<SceneManager>.instance.GetNowSceneCache();
		while (nowManager == null)
		{
			nowManager = SingleObject<SceneManager>.instance.GetNowSceneCache();
			yield return null;
		}
		while (!nowManager.IsAllPageIn())
		{
			yield return null;
		}
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled(true);
		// Top, Center and Bottom place both windows at y 300, 0 and -300 before the side is
		// chosen.
		switch ((TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry)
		{
		case TutorialDataAsset.TutorialNaviEntry.Top:
			dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0f, 300f);
			dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0f, 300f);
			SetNaviMessage(tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Center:
			dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0f, 0f);
			dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0f, 0f);
			SetNaviMessage(tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Bottom:
			dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0f, -300f);
			dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0f, -300f);
			SetNaviMessage(tutorial, _tutorialData);
			break;
		}
		// Touch handling and the transit mask are restored only after the message pages stop
		// animating.
		while (isTweenActive())
		{
			yield return null;
		}
		SetTouchEventCollider(_tutorialData);
		if (SingleObject<CommonManager>.isInstance)
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider(false);
		}
		isRunning = false;
	}

	/// <summary>
	/// Only category 2 enables the touch collider; the mask collider is always turned off here
	/// before the step is applied.
	/// </summary>
	public void SetTouchEventCollider(TutorialData _tutorialData)
	{
		touchMaskCollider.enabled = false;
		if (_tutorialData.category == 4)
		{
			touchEventCollider.enabled = false;
		}
		else
		{
			touchEventCollider.enabled = (_tutorialData.category == 2);
		}
		SetTutorialData(tutorial, _tutorialData);
		SetTutorialProgressText();
	}

	public void SetTutorialProgressText()
	{
	}

	/// <summary>
	/// A description opens only when it matches the mode and is enabled, is under its play limit
	/// (count 0 means once, a positive count is the limit, a negative one sets none), fits the
	/// country setting (1 needs a Japan ROM, 2 any other), is open in the external data, passes the
	/// rank and league title check and passes VersionUtility.CompareTo against the app version.
	/// </summary>
	private bool IsOpenDescriptionState(DescriptionDisplayData data, TransitMode _mode)
	{
		if (data.isTransitMode(_mode) && data.enabled)
		{
			int playDescriptionCount = ed.userInfo.GetPlayDescriptionCount(data.id);
			bool isOnceOnly = data.count == 0;
			bool hasPlayLimit = data.count > 0;
			if (hasPlayLimit && playDescriptionCount >= data.count)
			{
				return false;
			}
			if (isOnceOnly && playDescriptionCount >= 1)
			{
				return false;
			}
			switch (data.country)
			{
			case 1:
				if (!SystemConfig.isJapanRom)
				{
					return false;
				}
				break;
			case 2:
				if (SystemConfig.isJapanRom)
				{
					return false;
				}
				break;
			}
			if (!ed.IsDescriptionOpen(data.id))
			{
				return false;
			}
			// With no selected league data the title points count as 0.
			RtPvPData selectedLeaguePlayerLeagueData = ed.selectedLeaguePlayerLeagueData;
			uint titlePt = 0u;
			if (selectedLeaguePlayerLeagueData != null)
			{
				titlePt = selectedLeaguePlayerLeagueData.title_pt;
			}
			if (!data.IsSubState(ed.getPlayerRank, ed.GetLeagueTitleID(titlePt)))
			{
				return false;
			}
			string version = VersionInfo.Load().Version;
			string appVersion = data.appVersion;
			if (!VersionUtility.CompareTo(appVersion, version, 3))
			{
				return false;
			}
			return true;
		}
		return false;
	}

	public bool IsOpenDescription(TransitMode _mode)
	{
		foreach (DescriptionDisplayData enableDescriptionDisplayData in ed.getEnableDescriptionDisplayDataList)
		{
			if (IsOpenDescriptionState(enableDescriptionDisplayData, _mode))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Destination 1100 never opens a description. Otherwise the first eligible description not yet
	/// shown for this destination opens and is remembered, so returning to it skips that one.
	/// </summary>
	public bool OpenDescriptionWindow(TransitParam _transitParam)
	{
		DescriptionDisplayData descriptionDisplayData = null;
		if (previousTransitMode != (TransitMode)_transitParam.to)
		{
			previousDescriptionNo.Clear();
		}
		previousTransitMode = (TransitMode)_transitParam.to;
		foreach (DescriptionDisplayData enableDescriptionDisplayData in ed.getEnableDescriptionDisplayDataList)
		{
			if (_transitParam.to == 1100 || !IsOpenDescriptionState(enableDescriptionDisplayData, (TransitMode)_transitParam.to))
			{
				continue;
			}
			if (previousDescriptionNo.Contains(enableDescriptionDisplayData.id))
			{
				continue;
			}
			previousDescriptionNo.Add(enableDescriptionDisplayData.id);
			descriptionDisplayData = enableDescriptionDisplayData;
			break;
		}
		if (descriptionDisplayData == null)
		{
			return false;
		}
		pageDescriptionDisplay.Open(descriptionDisplayData);
		return true;
	}

	private bool IsOpenNewsState(NewsData data, TransitMode _mode)
	{
		// The mode must have a positive news id; the entry's play count and IsNewsOpen are then
		// checked with the same count rule as descriptions.
		if (ed.GetNewsId((uint)_mode) > 0)
		{
			int playNewsCount = ed.userInfo.GetPlayNewsCount(data.news_id);
			bool isOnceOnly = data.count == 0;
			bool hasPlayLimit = data.count > 0;
			if (hasPlayLimit && playNewsCount >= data.count)
			{
				return false;
			}
			if (isOnceOnly && playNewsCount >= 1)
			{
				return false;
			}
			if (!ed.IsNewsOpen(data.news_id))
			{
				return false;
			}
			return true;
		}
		return false;
	}

	public bool OpenNewsWindow(TransitParam _transitParam)
	{
		NewsData newsDataParam = null;
		if (previousTransitMode != (TransitMode)_transitParam.to)
		{
			previousNewsNo.Clear();
		}
		previousTransitMode = (TransitMode)_transitParam.to;
		NewsData newsData = ed.GetNewsData(_transitParam.to);
		if (IsOpenNewsState(newsData, (TransitMode)_transitParam.to) && !previousNewsNo.Contains((int)newsData.news_id))
		{
			previousNewsNo.Add((int)newsData.news_id);
			newsDataParam = newsData;
		}
		if (newsDataParam == null)
		{
			return false;
		}
		SingleObject<WebViewManager>.instance.wvpm.OpenNewsDetailWebview(newsDataParam.news_id);
		return true;
	}

	/// <summary>
	/// False while any enabled description for the current destination is missing from the played
	/// list; true otherwise, including when none applies.
	/// </summary>
	public bool isNowPlayDescriptionNo
	{
		get
		{
			foreach (DescriptionDisplayData enableDescriptionDisplayData in ed.getEnableDescriptionDisplayDataList)
			{
				if (enableDescriptionDisplayData.isTransitMode((TransitMode)ed.transitParam.to) && !ed.userInfo.playDescriptionNo.Contains(enableDescriptionDisplayData.id))
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Like OpenNewsWindow for the current destination. When nothing opens, or when the news opened
	/// is closed, the next queued popup action is dequeued so the popup chain keeps moving.
	/// </summary>
	public void OpenNowNewsWindow()
	{
		NewsData newsDataParam = null;
		if (previousTransitMode != (TransitMode)ed.transitParam.to)
		{
			previousNewsNo.Clear();
		}
		previousTransitMode = (TransitMode)ed.transitParam.to;
		NewsData newsData = ed.GetNewsData(ed.transitParam.to);
		if (IsOpenNewsState(newsData, (TransitMode)ed.transitParam.to) && !previousNewsNo.Contains((int)newsData.news_id))
		{
			previousNewsNo.Add((int)newsData.news_id);
			newsDataParam = newsData;
		}
		if (newsDataParam == null)
		{
			um.DequeuePOPUP_Action();
			return;
		}
		SingleObject<WebViewManager>.instance.wvpm.OpenNewsDetailWebview(newsDataParam.news_id, () => um.DequeuePOPUP_Action());
	}

	/// <summary>
	/// Same choice as OpenDescriptionWindow(TransitParam) for the current destination, without the
	/// 1100 rule; when nothing opens, the next queued popup action runs instead.
	/// </summary>
	public void OpenNowDescriptionWindow()
	{
		DescriptionDisplayData descriptionDisplayData = null;
		if (previousTransitMode != (TransitMode)ed.transitParam.to)
		{
			previousDescriptionNo.Clear();
		}
		previousTransitMode = (TransitMode)ed.transitParam.to;
		foreach (DescriptionDisplayData enableDescriptionDisplayData in ed.getEnableDescriptionDisplayDataList)
		{
			if (IsOpenDescriptionState(enableDescriptionDisplayData, (TransitMode)ed.transitParam.to))
			{
				if (previousDescriptionNo.Contains(enableDescriptionDisplayData.id))
				{
					continue;
				}
				previousDescriptionNo.Add(enableDescriptionDisplayData.id);
				descriptionDisplayData = enableDescriptionDisplayData;
				break;
			}
		}
		if (descriptionDisplayData == null)
		{
			um.DequeuePOPUP_Action();
		}
		else
		{
			pageDescriptionDisplay.Open(descriptionDisplayData);
		}
	}

	/// <summary>
	/// Unlike the destination-based lookup, this and the id overload ignore eligibility, play
	/// counts and previous ids; the first matching entry opens.
	/// </summary>
	public bool OpenDescriptionWindow(TransitMode _mode)
	{
		DescriptionDisplayData descriptionDisplayData = ed.descriptionDisplayDataList.Find((DescriptionDisplayData data) => data.pageData.transitModeList.Contains(_mode));
		if (descriptionDisplayData == null)
		{
			return false;
		}
		pageDescriptionDisplay.Open(descriptionDisplayData);
		return true;
	}

	public bool OpenDescriptionWindow(int descriptionId)
	{
		DescriptionDisplayData descriptionDisplayData = ed.descriptionDisplayDataList.Find((DescriptionDisplayData data) => data.id == descriptionId);
		if (descriptionDisplayData == null)
		{
			return false;
		}
		pageDescriptionDisplay.Open(descriptionDisplayData);
		return true;
	}

	public void OpenDescriptionWindow(string _title, string _text)
	{
		pageDescriptionDisplay.Open(_title, _text);
	}

	public void ClearPreviousDescriptionNo()
	{
		previousDescriptionNo.Clear();
	}

	/// <summary>
	/// The list is fetched first; the callback and the scene load happen only on an OK response.
	/// </summary>
	public void OpenAchievementTopPage(Action _callback = null)
	{
		nm.AchievementList(delegate(CommonData res)
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				if (_callback != null)
				{
					_callback();
				}
				sm.LoadScene(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu, false, false, null);
			}
		});
	}

	/// <summary>
	/// Does nothing while a transit webview is open or the web view manager is missing. State 1
	/// with now at most 1 shows the category's intro text with two buttons; now equal to max shows
	/// the final achievement without rewards; otherwise the current one opens with rewards.
	/// </summary>
	public void OpenRankAchievementWindow(int _achievemtCategory)
	{
		if (!SingleObject<WebViewManager>.isInstance || SingleObject<WebViewManager>.instance.wvpm == null || SingleObject<WebViewManager>.instance.wvpm.isOpenTransitWebview)
		{
			return;
		}
		achievementRank = _achievemtCategory;
		rankAchievementProgress = ed.getAchievementProgress(achievementRank);
		// A fresh data object carrying only the category, so the beginner pages' category checks
		// see it until OpenAchievement replaces it.
		dataPageBeginnerAchievement.achievementData = new ShinobiAchievementsData();
		dataPageBeginnerAchievement.achievementData.category = _achievemtCategory;
		if (rankAchievementProgress.now <= 1 && rankAchievementProgress.state == 1)
		{
			string achievementDescriptionId = ed.GetAchievementDescriptionId(_achievemtCategory);
			pageBeginnerDescription.OpenAchievementDescription(achievementDescriptionId, 2);
		}
		else if (rankAchievementProgress.now == rankAchievementProgress.max)
		{
			pageBeginnerDescription.OpenRankAchievement(false);
		}
		else
		{
			pageBeginnerAchievement.OpenRankAchievement();
		}
	}

	/// <summary>
	/// Always shows the intro text, with no web view or progress checks.
	/// </summary>
	public void OpenRankAllAchievementWindow(int _achievemtCategory)
	{
		achievementRank = _achievemtCategory;
		dataPageBeginnerAchievement.achievementData = new ShinobiAchievementsData();
		dataPageBeginnerAchievement.achievementData.category = _achievemtCategory;
		string achievementDescriptionId = ed.GetAchievementDescriptionId(_achievemtCategory);
		pageBeginnerDescription.OpenAchievementDescription(achievementDescriptionId, 2);
	}

	public bool OpenAchievementDescription(int descriptionId)
	{
		DescriptionDisplayData descriptionDisplayData = ed.descriptionDisplayDataList.Find((DescriptionDisplayData data) => data.id == descriptionId);
		if (descriptionDisplayData == null)
		{
			return false;
		}
		pageBeginnerDescription.OpenAchievementDescription(descriptionDisplayData, 2);
		return true;
	}

	public void OpenAchievementWindow(ShinobiAchievementsData achievementData, bool isRewardEnable = false)
	{
		pageBeginnerAchievement.OpenAchievement(achievementData, isRewardEnable);
	}

	public override void Awake()
	{
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		// Telop checks run every frame after the base page update.
		OpenAchievementTelop();
	}

	public void CloseNaviWindow()
	{
		TransitPage(TransitMode.Tutorial_None);
	}

	/// <summary>
	/// Advances only once both message windows are fully in, turning on the mask collider first so
	/// further touches are blocked.
	/// </summary>
	public void OnClickTouchEvent()
	{
		if (isTouchEvent())
		{
			SingleObject<TutorialManager>.instance.tpm.touchMaskCollider.enabled = true;
			SingleObject<TutorialManager>.instance.tpm.ed.NextLocalTutorial();
			SingleObject<TutorialManager>.instance.PlayTutorialEvent();
		}
	}

	/// <summary>
	/// Also true when neither message root is active, so waiting callers keep waiting while no
	/// message is shown.
	/// </summary>
	public bool isTweenActive()
	{
		if (!rootPageNaviCharaMessageLeft.gameObject.activeSelf && !rootPageNaviCharaMessageRight.gameObject.activeSelf)
		{
			return true;
		}
		if (rootPageNaviCharaMessageLeft.GetComponent<Tween>().IsActive)
		{
			return true;
		}
		if (rootPageNaviCharaMessageRight.GetComponent<Tween>().IsActive)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// False while an active message root's tween phase is below 1.
	/// </summary>
	public bool isTouchEvent()
	{
		if (rootPageNaviCharaMessageLeft.gameObject.activeSelf && rootPageNaviCharaMessageLeft.GetComponent<Tween>().getPhase < 1f)
		{
			return false;
		}
		if (rootPageNaviCharaMessageRight.gameObject.activeSelf && rootPageNaviCharaMessageRight.GetComponent<Tween>().getPhase < 1f)
		{
			return false;
		}
		return true;
	}

	public void OnClickDescriptionEvent()
	{
		if (isOpenDescriptionDisplay)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			// On the last entry the display closes and CloseDescriptionEvent continues; otherwise
			// it advances one entry.
			if (pageDescriptionDisplay.isDescriptionEnd())
			{
				pageDescriptionDisplay.Close();
				StartCoroutine(CloseDescriptionEvent());
			}
			else
			{
				pageDescriptionDisplay.NextDescriptionPage();
			}
		}
	}

	/// <summary>
	/// Waits until the display's tween phase returns to 0 and the page reports closed, then removes
	/// the mask. On Home_Home the next home description is tried; elsewhere TutorialManager
	/// continues its description event.
	/// </summary>
	public IEnumerator CloseDescriptionEvent()
	{
		Tween tweenDescriptionDisplay = rootPageDescriptionDisplay.GetComponent<Tween>();
		if ((bool)tweenDescriptionDisplay)
		{
			while (tweenDescriptionDisplay.getPhase > 0f)
			{
				yield return null;
			}
		}
		while (pageDescriptionDisplay.isOpenDescription)
		{
			yield return null;
		}
		touchMaskCollider.enabled = false;
		SingleObject<TutorialManager>.instance.DestroyMask();
		switch ((TransitMode)ed.transitParam.to)
		{
		case TransitMode.Home_Home:
			OpenNowDescriptionWindow();
			break;
		default:
			SingleObject<TutorialManager>.instance.PlayDescriptionDisplayEvent();
			break;
		}
	}

	public void OnClickDescriptionPrevious()
	{
		pageDescriptionDisplay.PreviousDescriptionPage();
	}

	public void OnClickDescriptionNext()
	{
		pageDescriptionDisplay.NextDescriptionPage();
	}

	public bool isOpenDescriptionDisplay
	{
		get
		{
			return transitMode == TransitMode.Tutorial_DescriptionDisplay;
		}
	}

	public bool IsOpenDescriptionPage()
	{
		if (isOpenDescriptionDisplay)
		{
			return true;
		}
		return false;
	}

	public bool IsOpenAchievementPage()
	{
		if (transitMode == TransitMode.Tutorial_BeginnerDescription || transitMode == TransitMode.Tutorial_BeginnerAchievement)
		{
			return true;
		}
		return false;
	}

	public bool IsOpenAchievementRewardConfirm()
	{
		if (transitMode == TransitMode.Tutorial_AchievementRewardConfirm)
		{
			return true;
		}
		return false;
	}

	public void OnClickRankAchievementClose()
	{
		PageBeginnerDescription closePage = GetBeginnerAchievementPage();
		// A category other than 1 just closes the open beginner page, first fetching the list and
		// loading the achievements scene when the description page is the open one.
		if (dataPageBeginnerAchievement.achievementData != null && dataPageBeginnerAchievement.achievementData.category != 1)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			if (closePage == pageBeginnerDescription)
			{
				OpenAchievementTopPage(delegate
				{
					if (closePage != null)
					{
						closePage.Close();
					}
				});
			}
			else if (closePage != null)
			{
				closePage.Close();
			}
			return;
		}
		// For category 1 the page closes and the home button updates; state 3 then claims the
		// reward and opens the next rank achievement on success, state 1 opens the next one
		// directly.
		if (rankAchievementProgress != null && rankAchievementProgress.state == 3)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		}
		else
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		}
		if (closePage != null)
		{
			closePage.Close();
		}
		HomeManager homeManager = (HomeManager)sm.GetSceneCache(SceneList.SceneHome);
		if (homeManager != null)
		{
			homeManager.UpdateHomeBeginnerAchievementButton(rankAchievementProgress);
		}
		if (rankAchievementProgress == null)
		{
			return;
		}
		if (rankAchievementProgress.state == 3)
		{
			ShinobiAchievementsData achievementData = ed.achievementsDataList.Find((ShinobiAchievementsData data) => (ulong)data.id == (ulong)rankAchievementProgress.id);
			List<uint> achievementIdList = new List<uint>();
			achievementIdList.Add((uint)achievementData.id);
			nm.AchievementGet(achievementIdList, delegate(CommonData getRes)
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)getRes.status_code))
				{
					OpenNextRankAchievement();
					if (homeManager != null)
					{
						homeManager.UpdateHomePresentBoxButton();
					}
				}
			});
		}
		else if (rankAchievementProgress.state == 1)
		{
			OpenNextRankAchievement();
		}
	}

	public void OnClickAchievementRewardConfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		pageAchievementRewardConfirm.Close();
	}

	/// <summary>
	/// Refreshes the list and reloads progress for achievementRank. now equal to max shows the
	/// final achievement and closes an open home popup; if that fails during the league tutorial
	/// battle, a completion dialog offers the league. Otherwise the next one opens with rewards and
	/// the home popup updates. When nothing opened, the system collider is turned off.
	/// </summary>
	public void OpenNextRankAchievement()
	{
		nm.AchievementList(delegate(CommonData res)
		{
			if (!NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				return;
			}
			rankAchievementProgress = ed.getAchievementProgress(achievementRank);
			if (rankAchievementProgress != null)
			{
				bool isOpened;
				HomeManager homeManager = (HomeManager)sm.GetSceneCache(SceneList.SceneHome);
				if (rankAchievementProgress.now == rankAchievementProgress.max)
				{
					isOpened = pageBeginnerDescription.OpenRankAchievement(false);
					if (homeManager != null && ed.beginnerPopupState == ExternalData.AchievementPopupState.opened)
					{
						homeManager.beginnerAchievementsPopup.Close();
					}
					if (!isOpened && ed.isTargetLeagueTutorialBattle)
					{
						cm.OpenCommonExDialog(CommonManager.CommonDialogType.BeginnerAchievementComplete, delegate(Action closeDialogYes)
						{
							closeDialogYes();
							SingleObject<UIManager>.instance.OnClickLeague();
						}, delegate(Action closeDialogNo)
						{
							closeDialogNo();
						});
						return;
					}
				}
				else
				{
					isOpened = pageBeginnerAchievement.OpenRankAchievement();
					if (homeManager != null)
					{
						homeManager.UpdateBeginnerAchievementPopup(rankAchievementProgress);
					}
				}
				if (!isOpened)
				{
					cm.pageManager.dataPageCommon.SystemColliderEnable(false);
				}
			}
		});
	}

	public void OnClickBeginnerAchievementCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// The page closes, its close callback is cleared, and its Close is passed to
		// DequeuePOPUP_Action.
		PageBeginnerDescription beginnerAchievementPage = GetBeginnerAchievementPage();
		if (beginnerAchievementPage != null)
		{
			beginnerAchievementPage.Close();
			beginnerAchievementPage.ClearCloseCallback();
			um.DequeuePOPUP_Action(beginnerAchievementPage.Close);
		}
	}

	public void OnClickBeginnerAchievementJump()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		PageBeginnerDescription beginnerAchievementPage = GetBeginnerAchievementPage();
		if (beginnerAchievementPage != null)
		{
			beginnerAchievementPage.Close();
		}
		um.LoadSceneFromString(sceneString);
	}

	public void OnClickAchievementReceive()
	{
		// With no achievement data the page just closes. Otherwise the claim is sent; on success a
		// category other than 1 opens the reward confirmation with the reward labels plus
		// system_564 text, category 1 closes the page, and needAchievementListInit is set.
		if (dataPageBeginnerAchievement.achievementData == null)
		{
			PageBeginnerDescription beginnerAchievementPage = GetBeginnerAchievementPage();
			if (beginnerAchievementPage != null)
			{
				beginnerAchievementPage.Close();
			}
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		List<uint> achievementIdList = new List<uint>();
		achievementIdList.Add((uint)dataPageBeginnerAchievement.achievementData.id);
		nm.AchievementGet(achievementIdList, delegate(CommonData getRes)
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)getRes.status_code))
			{
				PageBeginnerDescription receivedPage = GetBeginnerAchievementPage();
				if (receivedPage != null)
				{
					if (dataPageBeginnerAchievement.achievementData.category != 1)
					{
						string rewardText = receivedPage.rewardString + ed.GetLanguageData("system_564");
						pageAchievementRewardConfirm.Open(rewardText, receivedPage.receiveRewards, null);
					}
					else
					{
						receivedPage.Close();
					}
					needAchievementListInit = true;
				}
			}
		});
	}

	public void PlayStampSE()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_LOGIN_MARK, SingleObject<ExternalData>.instance.getSEVolume);
	}

	/// <summary>
	/// Prefers the description page when both are on; null when neither is.
	/// </summary>
	public PageBeginnerDescription GetBeginnerAchievementPage()
	{
		if (pageBeginnerDescription.isOn)
		{
			return pageBeginnerDescription;
		}
		if (pageBeginnerAchievement.isOn)
		{
			return pageBeginnerAchievement;
		}
		return null;
	}

	public void OpenAchievementTelop()
	{
		// Returns early while the queue is empty, the destination is below 1100, a dialog or any
		// of these pages is on or animating, telops are disabled, or one of the listed scenes is
		// current.
		if (reserveAchievementTelop.Count == 0 || ed.transitParam.to < 1100 || cm.isOpenCommonDialogOpen || ed.isDisableTelop || pageAchievementTelop.isOn || pageAchievementTelop.isTweensOn() || pageDescriptionDisplay.isOn || pageDescriptionDisplay.isTweensOn() || pageBeginnerAchievement.isOn || pageBeginnerAchievement.isTweensOn() || pageBeginnerDescription.isOn || pageBeginnerDescription.isTweensOn() || ed.transitParam.scene == SceneList.SceneGachaResult.ToStringFromEnum() || ed.transitParam.scene == SceneList.SceneGashaView.ToStringFromEnum() || ed.transitParam.scene == SceneList.SceneBattle.ToStringFromEnum() || ed.transitParam.scene == SceneList.SceneBattleLoader.ToStringFromEnum() || ed.transitParam.scene == SceneList.SceneStoryPlayer.ToStringFromEnum() || ed.transitParam.scene == SceneList.SceneAchievements.ToStringFromEnum())
		{
			return;
		}
		// These destinations never show a telop; then a missing scene manager, pages not all in,
		// or a running fade also defer it.
		switch (ed.transitParam.to)
		{
		case 1301u:
		case 1302u:
		case 1303u:
		case 1304u:
		case 1305u:
		case 1611u:
		case 3508u:
		case 3703u:
		case 3736u:
			return;
		}
		ManagerPageBase nowSceneCache = SingleObject<SceneManager>.instance.GetNowSceneCache();
		if (nowSceneCache == null || !nowSceneCache.IsAllPageIn() || cm.systemFade.InOperation())
		{
			return;
		}
		// Received achievements are removed from the back so the remaining indices stay valid.
		for (int index = reserveAchievementTelop.Count - 1; index >= 0; index--)
		{
			if (ed.IsReceiveAchievement(reserveAchievementTelop[index]))
			{
				reserveAchievementTelop.RemoveAt(index);
			}
		}
		if (reserveAchievementTelop.Count == 0)
		{
			return;
		}
		ShinobiAchievementsData achievemenstInfo = ed.achievementsDataList.Find((ShinobiAchievementsData data) => (ulong)data.id == (ulong)reserveAchievementTelop[0]);
		// A category 1 head opens the beginner achievement popup and leaves the queue, except in
		// battle result, unit detail and league result scenes or when that popup is disabled; then
		// the first later entry of another category is shown instead and the head stays queued.
		if (achievemenstInfo.category == 1)
		{
			if (ed.transitParam.scene != SceneList.SceneBattleResult.ToString() && ed.transitParam.scene != SceneList.SceneUnitDetail.ToString() && ed.transitParam.scene != SceneList.SceneLeagueResult.ToString() && !ed.isDisableBeginnerAchievement)
			{
				um.OpenBeginnerAchievement();
				reserveAchievementTelop.RemoveAt(0);
				return;
			}
			for (int i = 1; i < reserveAchievementTelop.Count; i++)
			{
				ShinobiAchievementsData nextAchievementsData = ed.achievementsDataList.Find((ShinobiAchievementsData data) => (ulong)data.id == (ulong)reserveAchievementTelop[i]);
				if (nextAchievementsData.category != 1)
				{
					pageAchievementTelop.Open(reserveAchievementTelop[i]);
					reserveAchievementTelop.RemoveAt(i);
					break;
				}
			}
		}
		else
		{
			pageAchievementTelop.Open(reserveAchievementTelop[0]);
			reserveAchievementTelop.RemoveAt(0);
		}
	}

	public void AddAchievementTelop(List<uint> openList)
	{
		// Appends as given, duplicates included.
		reserveAchievementTelop.AddRange(openList);
	}

	/// <summary>
	/// The navigation message pages are not counted.
	/// </summary>
	public bool isOn()
	{
		if (pageAchievementTelop.isOn || pageDescriptionDisplay.isOn || pageBeginnerAchievement.isOn || pageBeginnerDescription.isOn || pageAchievementRewardConfirm.isOn)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Closes each open page; each Close transits to Tutorial_None.
	/// </summary>
	public void AllClose()
	{
		if (pageAchievementTelop.isOn)
		{
			pageAchievementTelop.Close();
		}
		if (pageDescriptionDisplay.isOn)
		{
			pageDescriptionDisplay.Close();
		}
		if (pageBeginnerAchievement.isOn)
		{
			pageBeginnerAchievement.Close();
		}
		if (pageBeginnerDescription.isOn)
		{
			pageBeginnerDescription.Close();
		}
		if (pageAchievementRewardConfirm.isOn)
		{
			pageAchievementRewardConfirm.Close();
		}
	}

	public void ResetCloseLink()
	{
		if (pageDescriptionDisplay.isOn)
		{
			pageDescriptionDisplay.ResetCloseLink();
		}
		if (pageBeginnerAchievement.isOn)
		{
			pageBeginnerAchievement.ResetCloseLink();
		}
		if (pageBeginnerDescription.isOn)
		{
			pageBeginnerDescription.ResetCloseLink();
		}
	}

	/// <summary>
	/// Checks the description display, then the achievement page, then the description page; empty
	/// when none is on.
	/// </summary>
	public string GetCloseLinkString()
	{
		if (pageDescriptionDisplay.isOn)
		{
			return pageDescriptionDisplay.closeLink;
		}
		if (pageBeginnerAchievement.isOn)
		{
			return pageBeginnerAchievement.closeLink;
		}
		if (pageBeginnerDescription.isOn)
		{
			return pageBeginnerDescription.closeLink;
		}
		return string.Empty;
	}
}
