/*
 * Runs screen transitions for the Unity app as a singleton. The public LoadScene and TransitTo
 * overloads start LoadSceneCoroutine, which fetches banners, may divert to the on-demand screen
 * and uploads edited teams through CheckSceneEvent. LateLoadSceneCoroutineBase then applies its
 * guards and either switches pages inside the current scene or calls moveNextScene, _LoadScene and
 * PlaySceneEvent to swap scenes. Loaded scenes stay cached by name in scenes and are hidden,
 * reactivated or unloaded as the user moves, while backScenes, nowScene and tempScene record where
 * the user is and came from. The Android back key enters through Update and BackAction, which runs
 * a registered handler, closes an overlay or reloads with SceneList.Back. A transit mask and
 * isTransitBackButton go up at the start of a transition and the completion callback lowers them,
 * so the coroutines' early exits invoke that callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton through SingleObject, which supplies instance and isInstance; the getters below reach
/// the other managers through their own singletons.
/// </summary>
public class SceneManager : SingleObject<SceneManager> {
	public const int BACK_SCENE_CACHE_MAX = 20;
	const int MULTI_DOWNLOAD_MAX = 10;

	#region パケット操作フラグ
	/// <summary>
	/// 次のシーンを検知しています。
	/// </summary>
	public bool isMoveNext = false;
	#endregion

	/// <summary>
	/// 前画面を保持
	/// </summary>
	public bool isPreCommonPage = false;

	/// <summary>
	/// 共通画面を保持
	/// </summary>
	public bool isCommonPage = false;

	/// <summary>
	/// 通常の戻るボタンの処理中
	/// </summary>
	bool isBack = false;

	/// <summary>
	/// 通信中ウィンドウを表示したか
	/// </summary>
	public bool isConnectOpen = false;

	/// <summary>
	/// 戻るボタンを制御する
	/// </summary>
	public bool isTransitBackButton = false;

	/// <summary>
	/// Raised by LateLoadSceneCoroutineWrap before LateLoadSceneCoroutineBase starts and lowered
	/// when it ends. It covers the fade and moveNextScene, but not PlaySceneEvent, which _LoadScene
	/// starts without waiting for it.
	/// </summary>
	public bool isTransiting = false;

	/// <summary>
	/// マルチ専用のタップコントロールを設定する
	/// </summary>
	public static bool isSetMultiTap = false;

	#region 遷移系
	//遷移情報
	public TransitParam nowScene = new TransitParam(); //現在のシーン
	/// <summary>
	/// Holds the scene that _LoadScene just replaced. PlaySceneEvent and UnloadUnusedAssets read it
	/// as the scene being left.
	/// </summary>
	public TransitParam tempScene = new TransitParam(); //一時僅かの間保存されるシーン
	/// <summary>
	/// 戻るボタンが押された時の処理設定
	/// </summary>
	System.Action<System.Action> backKeyWindowCallback = null;

	//戻り管理
	/// <summary>
	/// 遷移のスタック
	/// </summary>
	public Stack<TransitParam> backScenes = new Stack<TransitParam>();

	//シーンをキャッシュする記録
	Dictionary<string, ManagerPageBase> scenes = new Dictionary<string, ManagerPageBase>();
	#endregion

	/// <summary>
	/// Shared cache for isInitialize, isInitializePreCommon and isInitializeCommon. Once any of the
	/// three finds its managers ready, the flag becomes true and all three return true from then on
	/// without checking again.
	/// </summary>
	static bool _isInitialize = false;
	System.Action tutorialProgressCallback = null;

	#region 登録済みのデバイスを使用してセーブデータを読み込む関数を返す。
	/// <summary>
	/// Returns slot 0 in every case.
	/// </summary>
	public int DefaultSaveSlot{get{return 0;}}
	#endregion

	#region PageManage　PM専用のReturn
	/// <summary>
	/// Sets only the flag that BackAction checks. SetTransitMaskCollider calls this together with
	/// the collider, so the back key stays blocked for as long as the mask is up.
	/// </summary>
	public void SetTransitBackButton(bool _enabled) {
		isTransitBackButton = _enabled;
	}
	#endregion

	public ExternalData ed { get{ return ExternalData.instance; } }
	public NetworkManager nm { get{ return NetworkManager.instance; } }
	/// <summary>
	/// Creates the ProjectManager on first access when none exists, unlike the plain getters around
	/// it, which return whatever instance currently exists.
	/// </summary>
	public ProjectManager pm { get{ if (!ProjectManager.isInstance) { ProjectManager.Create(); } return ProjectManager.instance; } }
	public CommonManager cm { get{ return CommonManager.instance; } }
	/// <summary>
	/// Same create-on-demand rule as pm, for SystemTextManager; BackAction and the label-contents
	/// lookups rely on stm.stpm through this getter.
	/// </summary>
	public SystemTextManager stm { get{ if (!SystemTextManager.isInstance) { SystemTextManager.Create(); } return SystemTextManager.instance; } }
	public PurchaseManager purchase { get { return PurchaseManager.instance; } }
	public TutorialManager tm { get { return TutorialManager.instance; } }
	public AudioManager am { get { return AudioManager.instance; } }
	public WebViewManager wvm { get { return WebViewManager.instance; } }
	public ResourceManager rm { get { return ResourceManager.instance; } }

	/// <summary>
	/// BackAction asks this after its guards. While a handler is set, the back key runs that
	/// handler instead of any navigation or dialog closing.
	/// </summary>
	public bool IsExistBackKeyCallback() {
		return backKeyWindowCallback != null;
	}

	public void SetBackKeyCallback(System.Action _callback) {
		// Adapts a parameterless handler to the Action<Action> form. The close action passed in by
		// UseBackKeyCallback is ignored, so this handler has to close its own window if it needs
		// to.
		SetBackKeyCallback((System.Action data) => {
			_callback();
		});
	}

	/// <summary>
	/// Replaces any earlier handler, because only one is held. It stays until ClearBackKeyCallback
	/// runs, which PlaySceneEvent also does when entering SceneNotes.
	/// </summary>
	public void SetBackKeyCallback(System.Action<System.Action> _callback) {
		backKeyWindowCallback = _callback;
	}

	public void ClearBackKeyCallback() {
		backKeyWindowCallback = null;
	}

	/// <summary>
	/// Does not clear the handler after calling it, so the same handler answers every later back
	/// press until it is cleared.
	/// </summary>
	public void UseBackKeyCallback() {
		if (backKeyWindowCallback != null) {
			if (CommonManager.isInstance) {
				// The handler receives CommonManager's CloseDialog as the way to close the current
				// dialog. Without a CommonManager it receives null and must not invoke it.
				backKeyWindowCallback(CommonManager.instance.CloseDialog);
			} else {
				backKeyWindowCallback(null);
			}
		}
	}


	/// <summary>
	/// Makes sure a ProjectManager exists as soon as this singleton wakes, before Start or the
	/// first Update.
	/// </summary>
	protected void Awake() {
		if (!ProjectManager.isInstance) {
			ProjectManager.Create();
		}
	}

	/// <summary>
	/// 指定シーンか
	/// </summary>
	/// <param name="_scene"></param>
	/// <returns></returns>
	public static bool IsExsistNowScene(SceneList _scene) {
		// Scene names are stored as strings in TransitParam, so the enum is converted with
		// ToStringFromEnum before comparing.
		if (instance.nowScene != null && instance.nowScene.scene == _scene.ToStringFromEnum()) {
			return true;
		}
		return false;
	}

	public static bool isInitialize {
		get {
			if (!_isInitialize) {
				// Checks only that the five core singletons exist; the shared flag keeps the
				// result once it is true.
				_isInitialize = 
					SceneManager.isInstance &&
						ProjectManager.isInstance &&
						AudioManager.isInstance &&
						ExternalData.isInstance &&
						ResourceManager.isInstance;
			}
			return _isInitialize;
		}
	}

	public static bool isInitializePreCommon {
		get {
			if (!_isInitialize) {
				// Adds PreCommonManager and isPreCommonPage to the core check. If another getter
				// already set the shared flag, these extra conditions are not evaluated.
				_isInitialize = SceneManager.isInstance &&
						ProjectManager.isInstance &&
						AudioManager.isInstance &&
						ExternalData.isInstance &&
						ResourceManager.isInstance &&
						PreCommonManager.isInstance &&
						SceneManager.instance.isPreCommonPage;
			}
			return _isInitialize;
		}
	}

	public static bool isInitializeCommon {
		get {
			if (!_isInitialize) {
				// Adds the common-page managers and isCommonPage to the core check, again skipped
				// once the shared flag is true.
				_isInitialize = SceneManager.isInstance &&
						ProjectManager.isInstance &&
						CommonManager.isInstance &&
						SystemTextManager.isInstance &&
						PurchaseManager.isInstance &&
						TutorialManager.instance &&
						AudioManager.isInstance &&
						ExternalData.isInstance &&
						ResourceManager.isInstance &&
						SceneManager.instance.isCommonPage;
			}
			return _isInitialize;
		}
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
		// The back key is polled only on Android, on key release; other platforms have to call
		// BackAction or AndroidBackKeyAction themselves.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				AndroidBackKeyAction();
			}
		}

		// Runs every frame on all platforms to keep the frame-rate timer and the league matching
		// mask current.
		UpdateFrameRate();
	}

	/// <summary>
	/// すべての画面で遷移ボタンを呼ぶ為に制御
	/// </summary>
	public bool isTransitBackButtonWebview {
		get {
			// True when there is no WebViewManager or no webview page manager. The back key is
			// blocked here only when a webview page manager exists and reports false.
			return !WebViewManager.isInstance || wvm.wvpm == null || wvm.wvpm.isTransitBackButtonWebview;
		}
	}

	/// <summary>
	/// 戻るボタンの処理
	/// </summary>
	public void BackAction() {
		// Each guard drops the press silently, and any single failing guard ends the call.
		// Example: while a scene swaps, SetTransitMaskCollider(true) has set isTransitBackButton,
		// so presses are ignored until the completion callback lowers it.
		if (ed.isLeagueMatchingMask) return;
		if (!IsAndroidBackKey()) return;
		if (!IsAndroidBackKeyTransitMode()) return;
		if (!OnBakground_NotAndroidBackKey()) return;
		if (isConnectOpen) return;
		if (isTransitBackButton) return;
		if (!isTransitBackButtonWebview) return;
		if (ed.isLocationMovePositionUnitIconBase) return;
		if (ed.isMatched) return;
		// During a tutorial the back key works only while the tutorial's common dialog is open.
		if (ed.isTutorialOpen && !cm.isOpenTutorialCommonDialogOpen) return;

		// 戻るボタンが押された時の挙動があった場合は戻るボタン処理をしない
		if (IsExistBackKeyCallback()) {
			// A registered handler takes priority over closing dialogs, tutorial pages or
			// navigating.
			UseBackKeyCallback();
			return;
		}


		// 共通ダイアログが開いている場合には
		// そのダイアログだけを閉じる
		if (cm.isOpenCommonDialogOpen) {
			// Closes only the open common dialog; the scene and page stay where they are.
			cm.CloseDialog();
			return;
		}

		// 説明ページが開いている場合には
		// 説明ページだけを閉じる
		if ((SingleObject<TutorialManager>.isInstance && tm.IsOpenDescriptionPage())) {
			if (tm.tpm != null) {
				tm.tpm.OnClickDescriptionEvent();
			}
			// Returns even when tpm is null, so an open description page swallows the press either
			// way.
			return;
		}

		// 実績がページが開いている場合には
		// 実績ページだけを閉じる
		if ((SingleObject<TutorialManager>.isInstance && tm.IsOpenAchievementPage())) {
			if (tm.tpm != null) {
				tm.tpm.OnClickRankAchievementClose();
			}
			return;
		}

		// 実績報酬確認が開いている場合には
		// 実績報酬確認だけを閉じる
		if ((SingleObject<TutorialManager>.isInstance && tm.IsOpenAchievementRewardConfirm())) {
			if (tm.tpm != null) {
				tm.tpm.OnClickAchievementRewardConfirm();
			}
			return;
		}

		//マッチング成功時、マッチングページから戻れなくさせる
		if (ed.transitParam.to == (uint)TransitMode.League_MySelectLeagueTeamFormationSetting ||
		    ed.transitParam.to == (uint)TransitMode.League_OtherSelectLeagueTeamFormationSetting)
		{
			// After a match is found, the league page can set isStopBackAction to freeze the back
			// key on the two formation screens.
			var leaguePage = GetNowSceneCache();
			if (leaguePage != null && leaguePage.leaguePageManager != null && leaguePage.leaguePageManager.isStopBackAction)
				return;
		}

		// マッチング中はキャンセルボタンで戻ってもらう
		if (ed.transitParam.to == (uint)TransitMode.League_MySelectLeagueTeamFormationSetting_Matching ||
		    ed.transitParam.to == (uint)TransitMode.League_MySelectLeagueTeamFormationSetting_Authentication)
		{
			var leaguePage = GetNowSceneCache();
			// マッチング中のキャンセルボタン処理を呼び出す
			if (leaguePage != null && leaguePage.leaguePageManager != null)
			{
				// Cancelling the matching does not return; the press continues into the normal
				// back navigation below.
				leaguePage.leaguePageManager.OnClickMatching_CancelMatchingButton();
			}
		}


		if(nowScene != null) {
			// Looks up label contents keyed by the current transit. Its transitParam, when
			// present, names where back leads from this page.
			SceneLabelContentsAsset nextLabelContentsAsset = stm.stpm.GetLabelContentsData( (TransitMode)ed.transitParam.to);

			// The cancel sound plays before the transition starts, at the stored SE volume.
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume ,false);



			if(nextLabelContentsAsset != null) {
				// Back through the label's target counts as a back key, and the multiplayer leave
				// flow runs when the current page is one of the three standby pages that
				// IsMultPlayStandBy lists.
				LoadScene(
					nextLabelContentsAsset.transitParam,
					_isBackKey : true,
					_LeaveMultiPlay : IsMultPlayStandBy((TransitMode)ed.transitParam.to));
			} else {
				// null binds to LoadScene(Action), because that overload needs no default
				// arguments while the TransitParam overload does. That overload goes through the
				// SceneList.Back path, which pops backScenes or falls back to Home.
				LoadScene(null);
			}
		}
	}

	/// <summary>
	/// SceneManager中だけにある共通ダイアログを閉じる
	/// </summary>
	/// <returns></returns>
	private bool CloseDialog() {
		// Only the payment-item common page is handled: it confirms with OK and reports true. Any
		// other mode, or a null transitParam, returns false without closing anything.
		if (ed.transitParam == null) return false;
		TransitMode nowTransitMode = cm.pageManager.transitMode;
		switch (nowTransitMode) {
			case TransitMode.Common_PaymentItem:
				CommonManager.instance.pageManager.OnClickPaymentItemOk();
				return true;
		}
		return false;
	}

	public void AndroidBackKeyAction() {
		BackAction();
	}

	/// <summary>
	/// 遷移マスク中か
	/// </summary>
	bool isTransitMask() {
		// Reads whether the common page's transit mask is enabled, and is false without a
		// CommonManager; AppleCloseTransit uses it during tutorials.
		if (!CommonManager.isInstance) return false;
		return cm.pageManager.dataPageCommon.transitMask.enabled;
	}

	/// <summary>
	/// ゲーム終了処理（予約はしている）
	/// </summary>
	public void ApplicationQuit() {
		Application.Quit();
	}

	/// <summary>
	/// Moves to another transit mode inside the scene currently shown, because the scene is taken
	/// from nowScene.
	/// </summary>
	public void TransitTo(TransitMode _from,
	                      bool _isBackKey = false,
	                      bool _LeaveMultiPlay = false) {
		TransitTo(_from, _isBackKey, _LeaveMultiPlay, null);
	}

	public void TransitTo(TransitMode _from, System.Action _startCallback) {
		TransitTo(_from, false, false, _startCallback);
	}

	void TransitTo(TransitMode _from,
	               bool _isBackKey,
	               bool _LeaveMultiPlay,
	               System.Action _startCallback) {
		// Reuses the current scene, so LateLoadSceneCoroutineBase takes its same-scene branch and
		// only switches pages, unless no scene is cached yet.
		LoadScene(nowScene.scene.ToEnumFromString(),
		          _from,
		          _isBackKey,
		          _LeaveMultiPlay,
		          _startCallback);
	}

	/// <summary>
	/// Waits only when the target transit closes the system-text header, polling once per frame
	/// until all header pages for that transit are out.
	/// </summary>
	IEnumerator WaitSystemTextCloseHeader(TransitMode _transitMode) {
		if (SystemTextManager.isInstance && stm.stpm.IsCloseHeader(_transitMode)) {
			while (!stm.stpm.pages.IsAllPageOut(_transitMode)) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Turns the input-blocking collider and the back-button block on or off together. Without a
	/// CommonManager it does nothing, so the back-button flag is not changed either.
	/// </summary>
	public void SetTransitMaskCollider(bool _enabled) {
		if (!CommonManager.isInstance) return;
		cm.SetTransitMaskCollider(_enabled);
		SetTransitBackButton(_enabled);
	}

	/// <summary>
	/// False without a CommonManager, matching SetTransitMaskCollider's no-op in that case.
	/// </summary>
	public bool isTransitMaskCollider {
		get {
			if (!CommonManager.isInstance) return false;
			return cm.getTransitMaskCollider;
		}
	}

	/// <summary>
	/// 普通の戻るボタンによるシーン戻り
	/// </summary>
	public bool isSceneBack {
		// Reflects the last LateLoadSceneCoroutineBase run: it is reset to false at its start and
		// set true only when that run resolved a SceneList.Back request.
		get {
			return isBack;
		}
	}

	/// <summary>
	/// 報酬支払い系共通のダイアログ
	/// </summary>
	/// <returns><c>true</c>, if reward payment dialog was ised, <c>false</c> otherwise.</returns>
	public bool IsRewardPaymentDialog() {
		// True for the three battle-result payment pages. nowScene.to is a raw uint, so each enum
		// value is cast for the comparison.
		if (nowScene == null) return false;
		switch (nowScene.to) {
		case (uint)TransitMode.BattleResult_PaymentItemReward:
		case (uint)TransitMode.BattleResult_PaymentItem:
		case (uint)TransitMode.BattleResult_PaymentDropCompleteReward:
			return true;
		}
		return false;
	}

	/// <summary>
	/// オンデマンドダウンロードし終わった時点にリターンするパラメータ
	/// </summary>
	class OnDemandParam
	{
		public bool _enabled;
		public SceneList _nextSceneName;
		public TransitMode _nextTransit;
		public bool _isBackKey;
		public bool _LeaveMultiPlay;
		public System.Action _startCallback;
		public System.Action _callback;
		public uint _data;
	}
	/// <summary>
	/// Request saved when an on-demand download diverts a transition. ReturnOnDemand replays it
	/// once the download screen is done or has failed.
	/// </summary>
	private OnDemandParam onDemandParam = new OnDemandParam();
	/// <summary>
	/// Copy of the latest transition request, refreshed by each LoadSceneCoroutine run while
	/// _enabled is false. UpdateLastOnDemandParam freezes it by setting _enabled, and
	/// ReturnLastOnDemand replays it.
	/// </summary>
	private OnDemandParam lastOnDemandParam = new OnDemandParam();

	/// <summary>
	/// Sets _enabled so LoadSceneCoroutine stops overwriting the record, and replaces only the
	/// target transit; scene name, flags and callbacks stay as last recorded.
	/// </summary>
	public void UpdateLastOnDemandParam(TransitMode transitMode) {
		lastOnDemandParam._enabled = true;
		lastOnDemandParam._nextTransit = transitMode;
	}
	public void ReturnOnDemand() {
		InternalReturnOnDemand(ref onDemandParam);
	}
	public void ReturnLastOnDemand() {
		InternalReturnOnDemand(ref lastOnDemandParam);
	}

	/// <summary>
	/// Clears _enabled before starting the coroutine, so a second call replays nothing.
	/// OnDemandParam is a class, so ref only selects which of the two records is used.
	/// </summary>
	private void InternalReturnOnDemand(ref OnDemandParam param) {
		if (param._enabled == true) {
			param._enabled = false;
			// Replays the full LoadSceneCoroutine, so the banner, on-demand and team-upload checks
			// all run again for the saved target.
			StartCoroutine(LoadSceneCoroutine(param._nextSceneName
			                                  , param._nextTransit
			                                  , param._isBackKey
			                                  , param._LeaveMultiPlay
			                                  , param._startCallback
			                                  , param._callback
			                                  , param._data
			                                  ));
		}
	}


	#region TransitParam
	/// <summary>
	/// データをそのままに現在のScene（Prefab）を更新する。
	/// UI表示更新を行いたい場合等に使用する。
	/// BackKeyとして実行される為、使用時は注意。
	/// </summary>
	public void LoadScene(System.Action _callback = null) {
		// SceneList.Back with Transit_NONE makes LateLoadSceneCoroutineBase work out the
		// destination from label contents or the back stack. The caller's callback runs before the
		// mask is lowered.
		StartCoroutine(LoadSceneCoroutine(SceneList.Back, TransitMode.Transit_NONE,false,false,()=>{},
						() => {
							if(_callback != null) {
								_callback.Invoke();
							}
							SetTransitMaskCollider(false);
						}));
	}

	public void LoadScene(TransitParam _param,
	                      bool _isBackKey = false,
	                      bool _LeaveMultiPlay = false) {
		// Converts the TransitParam's scene name to the enum and forwards its data. _param must
		// not be null here.
		StartCoroutine(LoadSceneCoroutine(_param.scene.ToEnumFromString(),
                                    (TransitMode)_param.to,
                                    _isBackKey,
		                            _LeaveMultiPlay,
				() => {
		},
				() => {
					SetTransitMaskCollider(false);
				},
				_param.data));
	}

	/// <summary>
	/// ユニークな遷移処理
	/// </summary>
	public void LoadScene(SceneList _nextSceneName,
	                      TransitMode _nextTransit,
	                      bool _isBackKey = false,
	                      bool _LeaveMultiPlay = false,
	                      System.Action _startCallback = null) {
		// Passes data 0 and a completion callback that only lowers the transit mask.
		StartCoroutine(LoadSceneCoroutine(_nextSceneName,
		                                  _nextTransit,
		                                  _isBackKey,
		                                  _LeaveMultiPlay,
		                                  _startCallback,
		                                  () => {
		                                      SetTransitMaskCollider(false);
		                                  },
		                                  0));
	}

	/// <summary>
	/// Front half of a transition. It raises the mask, handles the multiplayer-leave shortcut,
	/// waits for banners, diverts to the on-demand screen when needed, remaps league transits and
	/// runs CheckSceneEvent. On success it hands off to LateLoadSceneCoroutineWrap without waiting
	/// for it.
	/// </summary>
	IEnumerator LoadSceneCoroutine(SceneList _nextSceneName,
	                               TransitMode _nextTransit,
	                               bool _isBackKey,
	                               bool _LeaveMultiPlay,
	                               System.Action _startCallback,
	                               System.Action _callback,
	                               uint _data = 0
	)
	{
		// The mask and the back-button block go up before any wait, so back presses are ignored
		// while banners and uploads are awaited.
		SetTransitMaskCollider(true);
		// LeaveMultiPlay loads the destination itself after its dialog, with _LeaveMultiPlay
		// false, so this run stops here.
		if (_LeaveMultiPlay) {
			LeaveMultiPlay(_nextSceneName,
			               _nextTransit,
			               _isBackKey,
			               _callback);
			_callback();
			yield break;
		}

		#region オンデマンド
		// ロード直前に遷移用banner情報を取得する
		bool isBanneroaded = false;
		// The listed targets fetch their banners before the page opens; any other transit marks
		// the banner step done at once.
		switch (_nextTransit) {
		case TransitMode.Mission_Event_Stage:
		case TransitMode.Mission_Event_StageReload:
		case TransitMode.Mission_Event_Mission:

		case TransitMode.Mission_Event_Stage_Trial:
		case TransitMode.Mission_Event_StageReload_Trial:
		case TransitMode.Mission_Event_Mission_Trial:

		case TransitMode.Mission_PlayMode:

		case TransitMode.Evolve_Top:
		case TransitMode.ExceedLimit_Top:
		case TransitMode.BlazingEvolve_Top:
		case TransitMode.RevertEvolve_Top:
			SystemOnDemand.instance.DownloadBanner(() => {
				isBanneroaded = true;
			},
				GameConfig.BannerType.EventMission
			);
			break;
		case TransitMode.Gasha_Top:
		case TransitMode.TicketGasha_Top:
			SystemOnDemand.instance.DownloadBanner(() => {
				isBanneroaded = true;
			}, GameConfig.BannerType.GashaBanner, GameConfig.BannerType.GashaTopBanner);
			break;

		case TransitMode.Tower_Top:
			SystemOnDemand.instance.DownloadBanner(() => {
				isBanneroaded = true;
			}, GameConfig.BannerType.TowerMission);
			break;
		case TransitMode.League_Top:
			SystemOnDemand.instance.DownloadBanner(() => {
				isBanneroaded = true;
			}, GameConfig.BannerType.League);
			break;

		default:
			isBanneroaded = true;
			break;
		}
		// Polls each frame until the download callback sets the flag.
		yield return new WaitWhile(() => !isBanneroaded);
		

	     // The success lambda writes this coroutine's own parameters, which are captured. The
	     // steps below therefore use the on-demand screen target once the lambda has run, and the
	     // original request is kept in onDemandParam.
	     if(OnDemandManager.IsOnDemand(_nextTransit)) {
			// OnDemandManager経由でオンデマンドダウンロードする
			OnDemandManager.OnDemand(_nextTransit, () =>{
				// オンデマンド終了時通知パラメータの退避
				onDemandParam._enabled = true;
				onDemandParam._nextSceneName = _nextSceneName;
				onDemandParam._nextTransit = _nextTransit;
				onDemandParam._isBackKey = _isBackKey;
				onDemandParam._LeaveMultiPlay = _LeaveMultiPlay;
				onDemandParam._startCallback = _startCallback;
				onDemandParam._callback = _callback;
				onDemandParam._data = _data;

				// 本来の遷移をオンデマンド画面の遷移に切り替え
				_nextSceneName	= SceneList.SceneOnDemand;
				// Switching to OnDemand_Top with a mask-only callback means the original
				// completion callback is not run now; ReturnOnDemand runs it later with the
				// replayed request.
				_nextTransit	= TransitMode.OnDemand_Top;
				_isBackKey		= false;
				_LeaveMultiPlay	= false;
				_startCallback	= ()=>{};
				_callback		= ()=>{ SetTransitMaskCollider(false); };
				_data			= 0u;
			}, () => {	// オンデマンド失敗時処理
				// On failure ReturnOnDemand is called at once. It replays whatever onDemandParam
				// holds if its _enabled flag is set.
				ReturnOnDemand();
			},null);

		}

		// オンデマンド後の遷移かをチェックする為、最後にシーン遷移処理が呼ばれた情報もクラスに保存する
		if(false == lastOnDemandParam._enabled) {
			// Records the request as it stands after any on-demand swap, so a diverted request is
			// stored with the on-demand screen as its target.
			lastOnDemandParam._nextSceneName = _nextSceneName;
			lastOnDemandParam._nextTransit = _nextTransit;
			lastOnDemandParam._isBackKey = _isBackKey;
			lastOnDemandParam._LeaveMultiPlay = _LeaveMultiPlay;
			lastOnDemandParam._startCallback = _startCallback;
			lastOnDemandParam._callback = _callback;
			lastOnDemandParam._data = _data;
		}
		#endregion

		// パネルリトライ時、走らせないトランジットを探して置き換え
		_nextTransit = ReplaceNextTransit(_nextTransit);

		// ReplaceNextTransit runs just before this, so CheckSceneEvent and the later stages see
		// the remapped league transit. The failure branch lowers the mask without running the
		// completion callback.
		yield return StartCoroutine(CheckSceneEvent(_nextSceneName,
		                                            _nextTransit,

				() => {
			// The start callback runs only after the team uploads succeeded, just before the
			// second half begins.
			if (_startCallback != null) {
				_startCallback();
			}
			// Started, not awaited: this coroutine ends while the second half runs on its own.
			StartCoroutine(LateLoadSceneCoroutineWrap(_nextSceneName,
	    	                                          _nextTransit,
	        	                                      _isBackKey,
	            	                                  _LeaveMultiPlay,
	                	                              _callback,
	                    	                          _data));
		},

				() => {
					SetTransitMaskCollider(false);
				}
		));
	}

	/// <summary>
	/// On resume the day check runs against the current transit, and IsNextDay may open the dialog
	/// that sends the user to boot or connect.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(!pause) {
			IsNextDay((TransitMode)ed.transitParam.to);
		}
	}

	/// <summary>
	/// 次の遷移先によって置き換える場合に指定
	/// </summary>
	/// <returns>The next transit.</returns>
	/// <param name="nextTransit">Next transit.</param>
	TransitMode ReplaceNextTransit(TransitMode nextTransit) {
		// リーグ以外のトランジットが走った場合
		if ((int)nextTransit >= 1000) {
			// Transit values of 1000 and above update the league lock state, passing true only for
			// Title_Title.
			ed.updateLeagueLockState((nextTransit == TransitMode.Title_Title) ? true : false);
		}

		// リーグ画面なら
		switch (nextTransit) {
			// League_Top is remapped to one of four pages by lock state. Example: Locked gives
			// League_TopLocked, and a state not listed falls through and keeps League_Top.
			case TransitMode.League_Top:
				switch (ed.leagueLockState) {
					case ExternalData.LeagueLockState.NotAchieved:	// ゲート未到達
						return TransitMode.League_TopNotAchieved;
					case ExternalData.LeagueLockState.Achievement:
						return TransitMode.League_TopAchievementBeginner;
					case ExternalData.LeagueLockState.Locked:		// ロック中
						return TransitMode.League_TopLocked;
					case ExternalData.LeagueLockState.Unlock:		// アンロック中
						return TransitMode.League_TopUnlock;
				}
				break;
			case TransitMode.League_BrigadeTeam:
				if (ed.leagueLockState == ExternalData.LeagueLockState.Locked ||
				    ed.leagueLockState == ExternalData.LeagueLockState.Achievement)
				{
					return TransitMode.League_BrigadeTeamLocked;
				}
				break;
			case TransitMode.League_ChangeTeamPosition:
				if (ed.leagueLockState == ExternalData.LeagueLockState.Locked)
				{
					return TransitMode.League_ChangeTeamPositionLocked;
				}
				break;
			case TransitMode.LeagueResult_Reward:
				if (!ed.isCompleteLeagueTutorialBattle)
				{
					return TransitMode.LeagueResult_TutorialBattle;
				}
				break;
		}

		return nextTransit;
	}

	/// <summary>
	/// Wraps the second half so isTransiting is true while it runs.
	/// </summary>
	IEnumerator LateLoadSceneCoroutineWrap(SceneList _nextSceneName,
	                                       TransitMode _nextTransit,
	                                       bool _isBackKey,
	                                       bool _LeaveMultiPlay,
	                                       System.Action _callback,
	                                       uint _data = 0)
	{
		isTransiting = true;
		yield return StartCoroutine(LateLoadSceneCoroutineBase(
										_nextSceneName,
										_nextTransit,
										_isBackKey,
										_LeaveMultiPlay,
										_callback,
										_data));
		isTransiting = false;
	}
#endregion
	/// <summary>
	/// Second half of a transition. Each early exit calls _callback so the mask drops; the
	/// remaining path either switches pages inside the current scene or ends in moveNextScene,
	/// which swaps scenes.
	/// </summary>
	IEnumerator LateLoadSceneCoroutineBase(SceneList _nextSceneName,
	                                   TransitMode _nextTransit,
	                                   bool _isBackKey,
	                                   bool _LeaveMultiPlay,
	                                   System.Action _callback,
	                                   uint _data = 0) {
		SetTransitMaskCollider(true);
		// isBack is a field so moveNextScene, _LoadScene and isSceneBack can see whether this run
		// resolved a back request.
		isBack = false;

		// アップデートが入っていた場合に更新ができる場所にいない場合はState_Updateするために更新が入ったことをユーザーへ知らせてTitleに移動する
		if (nm.CheckRevisionUpdate() && IsGameDataUpdateScene()) {
			// A pending revision update in one of the IsGameDataUpdateScene scenes replaces the
			// transition with a dialog. Confirming resets the update flag and reboots to Boot_Top.
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
									(System.Action dialogYes) => {
				dialogYes();

				nm.ResetUpdateRevision();
				SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top
												, false
												, false
												, null);
			});
			_callback();
			yield break;
		}

		// チームコスト枠に関するチャック
		if (IsCurrentTeamCostOverLocationClose(_nextTransit)) {
			// The cost check looks at the current page inside Location and at the target; the
			// dialog it opens replaces the transition.
			_callback();
			yield break;
		}

		//日付が切り替わっていたらタイトルに飛ばす
		if (IsNextDay(_nextTransit)) {
			// IsNextDay opens its dialog itself and returns true only when it did, so the
			// transition is dropped in favour of that dialog.
			_callback();
			yield break;
		}

		// 画面遷移で留意点が合った場合
		// ミッション、グリモア、タワーへ画面遷移する時はフレンド一覧の更新を行う
		if (_nextSceneName == SceneList.SceneMission ||
		    _nextSceneName == SceneList.SceneLocation ||
		    _nextSceneName == SceneList.SceneTower) {
			// Skipped when coming from battle or gacha results or going to the Location_Top pages.
			// When the list is full, the callback is handed to CheckCharaListFull and is not
			// called here.
			if(nowScene.scene != SceneList.SceneBattleResult.ToStringFromEnum() &&
			   nowScene.scene != SceneList.SceneGachaResult.ToStringFromEnum() &&
			   _nextTransit != TransitMode.Location_Top &&
			   _nextTransit != TransitMode.Location_Top_ChangePosition &&
			   UIManager.instance.CheckCharaListFull(_callback))
			{
				yield break;
			}
		}

		// Runs the description-page click handler whenever a tutorial page manager exists, before
		// any of the branches below.
		if(SingleObject<TutorialManager>.isInstance && TutorialManager.instance.tpm) {
			TutorialManager.instance.tpm.OnClickDescriptionEvent();
		}

		// ウェブビューが開かれてバックボタンが押された時の処理
		if(SingleObject<WebViewManager>.isInstance && 
		   SingleObject<WebViewManager>.instance.wvpm != null &&
		   SingleObject<WebViewManager>.instance.wvpm.isOpenTransitWebview) {
			// The screen size from the webview manager and a fixed webview rectangle are passed to
			// IsBackWebPage. When it reports no back page, the webview closes; either way the
			// scene does not change.
			int w		= wvm.w;
			int h		= wvm.h;
			int ww		= 680;
			int wh		= 650;

			if(!wvm.IsBackWebPage(ww,wh
			                      , 0
			                      , WebViewManager.getWebviewPositionY
			                      ,w,h
			                      )) {
				SingleObject<WebViewManager>.instance.wvpm.CloseWebview();
			}

			_callback();
			yield break;
		}

		// 年齢確認画面遷移時にダイアログを表示していたら閉じる
		if(SingleObject<PurchaseManager>.isInstance) {
			switch(_nextTransit) {
			case TransitMode.Battle_Shop_AgeConfirm:
			case TransitMode.Battle_Shop_AgeReconfirm:
			case TransitMode.Battle_Shop_AgeError:
			case TransitMode.Battle_Shop_AgeRegistryComplete:
			case TransitMode.Battle_Shop_JewellPurchase:
			case TransitMode.Battle_Shop_JewellPaymentBonus:
			case TransitMode.Battle_Shop_ParentAgreePaymentConfirm:
				break;
			case TransitMode.Shop_AgeConfirm:
			case TransitMode.Shop_AgeReconfirm:
			case TransitMode.Shop_AgeError:
			case TransitMode.Shop_AgeRegistryComplete:
			case TransitMode.Shop_JewellPurchase:
			case TransitMode.Shop_JewellPaymentBonus:
			case TransitMode.Shop_ParentAgreePaymentConfirm:
				break;
			// Shop and battle-shop age and jewel pages keep the purchase window open; any other
			// target closes it first.
			default:
				if(purchase && purchase.ppm) {
					purchase.ppm.ClosePurchase();
				}
				break;
			}
		}

		// マルチプレイでの切断処理
		if (_LeaveMultiPlay) {
			LeaveMultiPlay(_nextSceneName,
			               _nextTransit,
			               _isBackKey,
			               _callback);
			_callback();
			yield break;
		}

		// Back request: the real destination is decided here and written into ed.transitParam,
		// _nextSceneName and _nextTransit.
		if (_nextSceneName.ToStringFromEnum() == SceneList.Back.ToStringFromEnum()) {
			// On Title or Home, or in a tutorial with the mask up, back asks to leave instead of
			// navigating. Home offers a return to title unless the chara-list-full dialog is open;
			// the other cases offer to quit the app.
			if (AppleCloseTransit()) {
				if (ed.transitParam.scene == SceneList.SceneHome.ToStringFromEnum()) {
					if(!cm.isOpenCharaListFullDialog) {
						cm.OpenCommonDialog(CommonManager.CommonDialogType.TitleConfirmationMove,
						                    (System.Action closeDialogYes) => {
							closeDialogYes();
							LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						}, (System.Action closeDialogNo) => {
							closeDialogNo();
						});
						_callback();
						yield break;
					}
				} else {
					cm.OpenCommonDialog(CommonManager.CommonDialogType.ApplicationQuit,
					                    (System.Action closeDialogYes) => {
						closeDialogYes();
						Application.Quit();
					}, (System.Action closeDialogNo) => {
						closeDialogNo();
						});
					_callback();
					yield break;
				}
			}

			// シーン遷移準備
			// 共通ダイアログを閉じる
			if (CommonManager.isInstance && cm.pageManager != null) {
				// Closes any open common page unless it is idle or already leaving.
				switch (cm.pageManager.transitMode) {
					case TransitMode.Common_None:
					case TransitMode.Common_Out:
						break;
					default:
						cm.CloseDialog();
						break;
				}
			}

			// Label contents for the page being left give its fixed back target; without one, the
			// request's own scene and transit are used.
			SceneLabelContentsAsset nextLabelContentsAsset = stm.stpm.GetLabelContentsData((TransitMode)nowScene.to);
			TransitParam nextParam = null;

			if(nextLabelContentsAsset != null) {
				nextParam = nextLabelContentsAsset.transitParam;
			} else {
				nextParam = new TransitParam(_nextSceneName, _nextTransit);
			}

			//WebViewのリドローリング処理を追加
			if(SingleObject<WebViewManager>.instance.wvpm.OnRedrawWebview()) {
			}

			// A nonzero to means a concrete target; otherwise the back stack decides, with
			// Home_Home when it is empty. Example: with a Mission page on top of a Home page, the
			// Mission entry is popped and becomes the target.
			if (nextParam.to != 0) {
				ed.transitParam = nextParam;
				_nextSceneName = ed.transitParam.scene.ToEnumFromString();
				_nextTransit = (TransitMode)ed.transitParam.to;
			} else {
				if (backScenes.Count < 1) {
					ed.transitParam = new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
					
					_nextSceneName = ed.transitParam.scene.ToEnumFromString();
					_nextTransit = (TransitMode)ed.transitParam.to;
				} else {
					//バックキー
					ed.transitParam = backScenes.Pop();
					
					_nextSceneName = ed.transitParam.scene.ToEnumFromString();
					_nextTransit = (TransitMode)ed.transitParam.to;
				}
			}
			// Marks this run as back, so the entry is not pushed again and moveNextScene takes its
			// back branch.
			isBack = true;
		}

		//テキスト読み込みが終わっているか確認
		yield return StartCoroutine(WaitSystemTextCloseHeader(_nextTransit));

		// Same-scene moves switch pages in the cached scene manager without loading anything. This
		// is skipped while no scene is cached yet.
		if (_nextSceneName.ToStringFromEnum() == nowScene.scene && !IsFirstScene()) {
			//同じシーンへの移動はすぐに実行する
			if (ed.transitParam.to != (uint)_nextTransit || isBack) {
				ed.transitParam = new TransitParam(_nextSceneName, _nextTransit);
				
				// Back moves, and leaving the sort and filter pages listed in IsAddBackScene, add
				// no history.
				if (!isBack && IsAddBackScene()) {
					AddBackSceneEvent(ed.transitParam.scene.ToEnumFromString());
				}

				// チームの情報に更新があった場合にタイミングがハードイベントに合わせるのはよくないかもしれない
				// てことでアリーナやタワーを変更された場合にハードの時間を参照してしまう仕様は検討の上修正を行う

				#region PVP
				// ここで　PvPチーム構成が変更されている場合にはデータを送りサーバデータの更新も行う
				if (_nextSceneName.ToStringFromEnum().Equals(SceneList.SceneArena.ToStringFromEnum()) &&
				    _nextTransit == TransitMode.Arena_Top) {
					bool isConnect = false;
					// Uploads only when the PvP team differs from its cached copy.
					if (ed.ModifiedCharaTeamPvPData()) {
						// The coroutine waits on both the success and error callbacks. Only a good
						// status code commits the cache and saves the player's slot.
						nm.TeamPvP(ed.userInfo.playerData.u_chara_team_pvp,
						           (Net.CommonData res) => {
							if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code)) {
								ed.CacheCharaTeamPvPData();
								ed.userInfo.Save();
								ed.isMemberChange = false;
							}
							isConnect = true;
						},
						           (string text) => {
							isConnect = true;
						});
						while (!isConnect) {
							yield return null;
						}
					}
				}
				#endregion
				
				#region TOWER
				if(_nextSceneName.ToStringFromEnum().Equals(SceneList.SceneTower.ToStringFromEnum())) {
					if(_nextTransit == TransitMode.Tower_Top || _nextTransit == TransitMode.Tower_ConfirmTeam) {
						// Tower team edits are committed locally, without a server call.
						if (ed.ModifiedCharaTeamTowerData()) {
							ed.CacheCharaTeamTowerData();
							ed.userInfo.Save();
							ed.isMemberChange = false;
						}
					}
				}
				#endregion
				
				#region TransitMode
				// Uses the cached manager of the current scene; TransitPage performs the visible
				// page switch.
				ManagerPageBase nowManager = GetSceneCache(nowScene.scene);
				nowManager.TransitPage(_nextTransit);
				if (SystemTextManager.isInstance) { stm.stpm.OpenHeader(); }

				nowScene = ed.transitParam;
				SmartBeat.SmartBeatBehaviour.instance.SetExtraDataTransitId();

				_callback();

				// BGM is chosen from a fresh TransitParam built from nowScene, with data 0.
				PlaySceneBGM(new TransitParam(nowScene.scene, (TransitMode)nowScene.to, 0));
				yield break;
				#endregion
			} else {
				//直前Transitと同じ場合は、上を呼び出して終わり
				ManagerPageBase nowManager = GetNowSceneCache();
				// Same transit again: the page is told to enter its current transit once more.
				if(nowManager != null) {
					nowManager.TransitPage((TransitMode)nowScene.to);
				}
				_callback();
				yield break;
			}
		} else {
			// A different scene: ed.transitParam becomes the target before moveNextScene reads it.
			ed.transitParam = new TransitParam(_nextSceneName, _nextTransit);
		}

		// ユーザーが機能に以上があった場合を踏まえて強制的にタイトルへ移動をさせるロジックを作る
		// 戻るボタン以外で来るようだったらシーン遷移のロジックを作り直す
		yield return StartCoroutine(moveNextScene(isBack, ed.transitParam,
		                               _callback));
	}


	/// <summary>
	/// Scene-swap step guarded by isMoveNext. The early exit for a swap already in progress calls
	/// _callback without clearing the flag; the other exits clear it and call _callback.
	/// </summary>
	IEnumerator moveNextScene(bool _isBack, TransitParam _param,
						 System.Action _callback) {
		if (isMoveNext) {
			_callback();
			yield break;
		}
		isMoveNext = true;

		ManagerPageBase nowManager = GetSceneCache(nowScene.scene);
		
		if (_isBack) {
			// On back, if the common page is not already in, it is moved in, and isMoveNext is set
			// back to false at this point.
			if(CommonManager.isInstance && cm.pageManager.transitMode != TransitMode.Common_In) {
				if (nowManager != null &&
				    CommonManager.isInstance && nowManager.cm.pageManager != null) {
					nowManager.cm.pageManager.TransitPage(TransitMode.Common_In);
				}
				isMoveNext = false;
			}

			// A back target with an empty scene name ends the transit without loading.
			if(_param != null && string.IsNullOrEmpty(_param.scene)) {
				isMoveNext = false;
				_callback();
				yield break;
			}
			
		}

		if(_param == null) {
			isMoveNext = false;
			_callback();
			yield break;
		}

		//シーンを読み込む前に
		//今あるシーンのトランジットを閉じる
		if (nowManager != null) {
			// Transit_NONE starts the outgoing page animation, and the loop waits each frame until
			// all pages of that manager are out.
			nowManager.TransitPage(TransitMode.Transit_NONE);
			while (!nowManager.pages.IsAllPageOut(nowManager.transitMode)) {
				yield return null;
			}
		}

		// Without a CommonManager, or with its fade effect enabled, the scene fades before
		// loading; otherwise it loads at once.
		if (!CommonManager.isInstance ||
		    (CommonManager.isInstance && cm.isFadeEffect)) {
			//webへの対応 遷移前にフェード開始
			yield return StartCoroutine(fadeCoroutine(_isBack, _param,
				_callback));
		} else {
			_LoadScene(_isBack, _param, _callback);
		}
	}


	IEnumerator fadeCoroutine(bool _isBack, TransitParam _param,
						 System.Action _callback) {
		// Without a CommonManager there is nothing to wait for, and the load proceeds in the same
		// frame.
		bool wait = true;
		if (CommonManager.isInstance) {
			cm.SceneFadeIn(() => {
				wait = false;
			});
		} else {
			wait = false;
		}
		while (wait) {
			yield return null;
		}

		_LoadScene(_isBack, _param, _callback);
	}

	/// <summary>
	/// 戻り用のシーンスタックをクリアする
	/// </summary>
	public void ClearBackScene() {
		// Empties history, so the next back request without a label target goes to Home_Home.
		backScenes.Clear();
	}

	/// <summary>
	/// 実際のシーンロード処理
	/// </summary>
	/// <param name="_isBack"></param>
	/// <param name="_param"></param>
	/// <param name="_callback"></param>
	private void _LoadScene(bool _isBack, TransitParam _param,
							  System.Action _callback) {
		#region Input編集
		// Input state is dropped before the swap; PlaySceneEvent's callback or SetSceneObject
		// recreates it when needed.
		InputManager.Delete();
		#endregion

		#region Sceneの切り替え
		ManagerPageBase _mpb = null;
		if (!_isBack) {
			//普通に進むとき
			if(_param != null && !string.IsNullOrEmpty(_param.scene)) {
				// The filter looks at the target scene in ed.transitParam, but AddBackScene pushes
				// nowScene, the page being left. Example: from a Home page to SceneTitle nothing
				// is pushed; to SceneMission the Home page is pushed if its to is above 999.
				AddBackSceneEvent(ed.transitParam.scene.ToEnumFromString());
			}

			// The scene being left stays loaded but its root GameObject is deactivated, so it can
			// be reactivated later instead of reloaded.
			if (nowScene != null) {
				if (IsSceneCacheExists(nowScene.scene)) {
					_mpb = GetSceneCache(nowScene.scene);
					_mpb.gameObject.SetActive(false);
				}
			}

			//タブが切り替え/リザルトでの切り替え/Skillのキャッシュを外す
			//else if bac == true の時のif文に入ると戻して最後に入るので、ここでは外す必要は無い
			TransitioningToResetData (_param);

			PlaySceneBGM(_param);
			SettingSceneLayer(_param);

			// tempScene and nowScene are set before PlaySceneEvent, which reads both to decide
			// which cached scenes to unload.
			tempScene = nowScene;
			nowScene = _param;
		} else {
			//バックのとき
			if (nowScene == null ||
			     string.IsNullOrEmpty(nowScene.scene)) {
				// Back with no current scene ends here, clearing isMoveNext so later swaps are not
				// blocked.
				isMoveNext = false;
				_callback();
				return;
			}

			//現在表示しているシーンのGameObjectをアクティブOFFにしておく
			if (nowScene != null) {
				// Same steps as the forward branch, except that no history is pushed.
				if (IsSceneCacheExists(nowScene.scene)) {
					_mpb = GetSceneCache(nowScene.scene);
					_mpb.gameObject.SetActive(false);
				}
			}
			
			//タブが切り替え/リザルトでの切り替え/Skillのキャッシュを外す
			//else if bac == true の時のif文に入ると戻して最後に入るので、ここでは外す必要は無い
			TransitioningToResetData (_param);
			
			PlaySceneBGM(_param);
			SettingSceneLayer(_param);
			
			tempScene = nowScene;
			nowScene = _param;
		}

		SmartBeat.SmartBeatBehaviour.instance.SetExtraDataTransitId();

		// The target becomes active only after PlaySceneEvent has unloaded scenes, freed assets
		// and prepared resources.
		StartCoroutine(PlaySceneEvent(_param,
			() => {
				//遷移先を決めて、アクティブにしておく
				if (IsSceneCacheExists(_param.scene)) {
					// Cached targets are reactivated; others are loaded additively, so the scenes
					// already open stay loaded.
					_mpb = GetSceneCache(_param.scene);
					_mpb.gameObject.SetActive(true);
				} else {
					UnityEngine.SceneManagement.SceneManager.LoadScene (_param.scene, LoadSceneMode.Additive);
				}
				
				// _mpb holds the target's manager when it was cached; otherwise it still holds
				// whatever the hide step assigned, or null.
				if (_mpb != null) {
					//staticになったとはいえ、毎回入力情報を削除して新しく作り直す処理を入れているため
					//画面遷移時にinputがNULLになりバグるため、使うかどうかは未定なので、
					//暫定的に直接いれておく。
					if(InputManager.getInstance == null) {
						InputManager.Create();
					}
					// The input manager is recreated if _LoadScene deleted it, then bound to the
					// camera's VirtualResolution component.
					InputManager.getInstance.SetVR(_mpb.mainCamera.GetComponent<VirtualResolution>());
				}
				if (SystemTextManager.isInstance) { stm.stpm.OpenHeader(); }
				
				// Clearing isMoveNext here is what lets the next moveNextScene run.
				isMoveNext = false;
				_callback();
			}));
	}
	#endregion

	/// <summary>
	/// リストらを更新
	/// </summary>
	public void AddBackScene() {
		// Only transits above 999 are recorded. Example: a nowScene.to of 1500 is pushed, while
		// 999 is not.
		if (nowScene.to > 999) {
			backScenes.Push (nowScene);
		}
	}

	#region TutorialData
	public TutorialData getNowPlayTutorialData {
		get {
			// Null when there is no tutorial list or the index has passed its end.
			if(ed.getCurrentTutorialList != null && ed.tutorialIndex < ed.getCurrentTutorialList.Count ) {
				return ed.getCurrentTutorialList[ed.tutorialIndex];
			}
			return null;
		}
	}

	/// <summary>
	/// チュートリアル終わりのTutorialDataを返します。
	/// </summary>
	public TutorialData getEndTutorialData {
		get {
			if(ed.getCurrentTutorialList != null) {
				// Returns the first entry with the END category, or null when none has it.
				foreach(var data in ed.getCurrentTutorialList) {
					if(data.category == (int)TutorialData.Status.END) {
						return data;
					}
				}
			}
			return null;
		}
	}
	#endregion

	#region Scene Info
	/// <summary>
	/// シーンに応じたリソースデータを準備します。
	/// </summary>
	/// <returns>The resource data.</returns>
	/// <param name="_nextScene">Next scene.</param>
	IEnumerator SceneLoadResourceData(TransitParam _nextScene) {
		// When PlaySceneEvent calls this, nowScene already equals _nextScene, so both switches
		// here look at the scene being entered.
		if (_nextScene != null) {
			switch (_nextScene.scene) {
			case "SceneBoot":
			case "SceneConnect":
			case "SceneDownLoader":
			case "SceneOnDemand":
			case "SceneTitle":
			case "SceneHome":
			case "SceneGacha":
				break;
			case "SceneBattle":
			case "SceneStoryPlayer":
				break;
			case "SceneGashaView":
				break;
			case "SceneBattleResult":
				break;
			case "SceneUnitDetail":
				break;
			case "SceneArena":
			case "SceneMission":
			case "SceneTower":
			case "SceneLeague":
				// Entering any of these four scenes clears the new-character, material and album
				// lists.
				ed.userInfo.newCharas.Clear();
				ed.userInfo.newCharaMaterials.Clear();
				ed.userInfo.newAlbums.Clear();
				break;
			default:
				break;
			}

			// ミッション画面時にオンデマンドのBanner画像を先読み
			if (_nextScene.scene == "SceneMission") {
				// Mission waits for the banner textures to be combined before the scene appears;
				// any other scene frees them.
				yield return StartCoroutine(ed.rm.LoadBannerTextureCombiner(null));
			} else {
				ed.rm.ClearBannerTextureCombiner();
			}
		}

		// Entering Gacha, OtherMenu, Shop or Nekobaa resets the mission play mode; the other
		// listed scenes change nothing.
		if (nowScene != null) {
			switch (nowScene.scene) {
			case "SceneBoot":
			case "SceneTitle":
				break;
			case "SceneConnect":
			case "SceneDownLoader":
			case "SceneOnDemand":
				break;
			case "SceneBattleLoader":
			case "SceneBattle":
			case "SceneStoryPlayer":
				break;
			case "SceneHome":
				break;
			case "SceneGacha":
				ed.ResetMissionPlayMode ();
				break;
			case "SceneOtherMenu":
			case "SceneShop":
			case "SceneNekobaa":
				ed.ResetMissionPlayMode ();
				break;
			}
		}
	}

	/// <summary>
	/// シーン遷移開始タイミングで呼び出したい処理を記述
	/// </summary>
	/// <param name="_nextScene">Next transit.</param>
	public void TransitioningToResetData (TransitParam _nextScene) {
		// Resets stage data when the target's TransitModeParamData asks for it. Without
		// ExternalData, or without an entry, nothing happens.
		if (!ExternalData.isInstance) { return; }
		TransitModeParamData transit = ed.GetTransitModeDataList(_nextScene.to);
		if (transit == null) { return; }
		
		//ステージデータをリセットしておく
		if (transit.isResetStageData == true) {
			ed.ResetStageData();
		}
	}
	/// <summary>
	/// Picks BGM for any scene despite its name. PlaySceneBGM skips SceneBattle, so the battle case
	/// runs only when this is called directly.
	/// </summary>
	public void PlayBattleSceneBGM(TransitParam _nextScene) {
		// ユニークBGMがあれば優先させる
		string uniqueBgm = ed.GetBGMOpen(_nextScene);
		// A per-transit BGM from ExternalData overrides all the scene rules below.
		if (!string.IsNullOrEmpty(uniqueBgm)) {
			am.BGMPlay(uniqueBgm, ed.getBgmVolume, true);
			return;
		}

		// Loading and story scenes leave the current BGM playing.
		switch(_nextScene.scene.ToEnumFromString()) {
		case SceneList.SceneBoot:
		case SceneList.SceneConnect:
		case SceneList.SceneDownLoader:
		case SceneList.SceneOnDemand:
		case SceneList.SceneBattleLoader:
		case SceneList.SceneStoryPlayer:
		case SceneList.SceneLauncher:
		case SceneList.SceneNotes:
			break;

		case SceneList.SceneBattle:
			// A stage-specific battle track wins. Otherwise the track follows the battle mode and,
			// for normal battles, the mission category.
			string _bgmName3 = ed.GetUniqueBttleBGM(ed.stageId, ed.battleMode, GameConfig.BattleType.Battle);
			if (!string.IsNullOrEmpty(_bgmName3)) {
				am.BGMPlay(_bgmName3, ed.getBgmVolume, true);
			} else {
				switch(ed.battleMode) {
				case GameConfig.BattleMode.PvP:
					am.BGMPlay("bgm_4_battle_pvp", ed.getBgmVolume, true);
					break;
				case GameConfig.BattleMode.League:
					bool isAdjustTitlePromotedBattle = false;
					isAdjustTitlePromotedBattle |= (ed.myLeagueTeam != null && ed.myLeagueTeam.isTitlePromotedBattle);
					isAdjustTitlePromotedBattle |= (ed.otherLeagueTeam != null && ed.otherLeagueTeam.isTitlePromotedBattle);
					// The rank variant plays when either league team is in a title-promotion
					// battle.
					am.BGMPlay((!isAdjustTitlePromotedBattle) ? "BGM_014_battle_butou" : "BGM_014_battle_butou_rank", ed.getBgmVolume, true);
					break;
				case GameConfig.BattleMode.Tower:
					am.BGMPlay("BGM_013_battle_shinobi", ed.getBgmVolume, true);
					break;
				default:
					// Categories that are not listed start no new track.
					switch((GameConfig.StageCategory)ed.userInfo.selectMissionData.category) {
					case GameConfig.StageCategory.Story:
					case GameConfig.StageCategory.Hard:
						am.BGMPlay("bgm_5_battle_normal", ed.getBgmVolume, true);
						break;
					case GameConfig.StageCategory.Event:
					case GameConfig.StageCategory.Trial:
						am.BGMPlay("bgm_012_battle_event", ed.getBgmVolume, true);
						break;
					}
					break;
				}
			}
			break;
		case SceneList.SceneTitle:
			am.BGMPlay("BGM_2_tittle", ed.getBgmVolume, true);
			break;
		case SceneList.SceneArena:
			am.BGMPlay("bgm_3_menu_pvp", ed.getBgmVolume, true);
			break;
		case SceneList.SceneTower:
		case SceneList.SceneHome:
		case SceneList.SceneBattleResult:
		case SceneList.SceneMission:
		case SceneList.SceneLeagueResult:
			am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume, true);
			break;
		case SceneList.SceneLeague:
			am.BGMPlay("BGM_014_butou_top", ed.getBgmVolume, true);
			break;

		default:
			// Scenes without their own case choose by transit. Arena pages use the PvP menu track;
			// league pages, or team-change pages reached from a league page in league mode, use
			// the league track; anything else uses the home track.
			if(_nextScene.to == (uint)TransitMode.Arena_Top ||
			   _nextScene.to == (uint)TransitMode.Arena_Location ||
			   _nextScene.to == (uint)TransitMode.Arena_Location_Top_ChangePosition) {
				am.BGMPlay("bgm_3_menu_pvp", ed.getBgmVolume, true);
			} else if(_nextScene.to == (uint)TransitMode.League_PrepareResult ||
			          _nextScene.to == (uint)TransitMode.League_Matching ||
			          _nextScene.to == (uint)TransitMode.League_FromBattleWinResultTeamInfo ||
			          _nextScene.to == (uint)TransitMode.League_Top ||
			          ((_nextScene.to == (uint)TransitMode.UnitDetail_ChangeTeam_Main ||
			            _nextScene.to == (uint)TransitMode.UnitDetail_ChangeTeam_Support) &&
				         (nowScene.to == (uint)TransitMode.League_PrepareResult ||
				          nowScene.to == (uint)TransitMode.League_Matching ||
				          nowScene.to == (uint)TransitMode.League_FromBattleWinResultTeamInfo ||
				          nowScene.to == (uint)TransitMode.League_Top) &&
				         ed.paramMode == GameConfig.BattleMode.League)) {
				am.BGMPlay("BGM_014_butou_top", ed.getBgmVolume, true);
			} else {
				am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume, true);
			}
			break;
		}
	}

	public void PlaySceneBGM(TransitParam _nextScene) {
		// Battle BGM is not started on scene entry.
		if (_nextScene.scene == SceneList.SceneBattle.ToStringFromEnum())
			return;
		PlayBattleSceneBGM(_nextScene);
	}
	#endregion

	/// <summary>
	/// The sort and filter pages are not recorded, so back skips over them.
	/// </summary>
	public bool IsAddBackScene() {
		switch ((TransitMode)nowScene.to) {
		case TransitMode.Unit_TypeSort:
		case TransitMode.Unit_TypeFilter:
			return false;
		}
		return true;
	}

	/// <summary>
	/// BACK用シーンを格納
	/// </summary>
	public void AddBackSceneEvent(SceneList scene) {
		// Entering these scenes records nothing for the page being left.
		switch(scene) {
		case SceneList.SceneBoot:
		case SceneList.SceneConnect:
		case SceneList.SceneDownLoader:
		case SceneList.SceneTitle:
		case SceneList.SceneGachaResult:
		case SceneList.SceneGashaView:
		case SceneList.SceneDebugAPI:
			// Do not add stack.
			break;
		default:
			AddBackScene();
			break;
		}
	}

	/// <summary>
	/// マルチプレイでの切断処理
	/// </summary>
	/// <param name="_nextSceneName">Next scene name.</param>
	/// <param name="_nextTransit">Next transit.</param>
	/// <param name="_isBackKey">If set to <c>true</c> is back key.</param>
	/// <param name="_callback">Callback.</param>
	public void LeaveMultiPlay(SceneList _nextSceneName,
	                           TransitMode _nextTransit,
	                           bool _isBackKey,
	                           System.Action _callback) {
		// Without a CommonManager nothing happens, and _callback is not called.
		if (CommonManager.isInstance) {
			if (nowScene == null) {
				return;
			}

			// Pages other than the six listed disconnect and continue without asking.
			if (nowScene.to != (uint)TransitMode.Location_Top_mission_Host_standby &&
				nowScene.to != (uint)TransitMode.Location_Top_mission_Guest_standby &&
				nowScene.to != (uint)TransitMode.Location_Top_mission_Guest_mode_standby &&
				nowScene.to != (uint)TransitMode.Friend_Top_FriendInviteMailList &&
				nowScene.to != (uint)TransitMode.MailBox_MailEdit &&
				nowScene.to != (uint)TransitMode.UnitDetail_ChangeTeam_Main) {
				DisconnectMultiPlay();
				_callback();
				// Loads with _LeaveMultiPlay false, so this call does not come back into the leave
				// flow.
				LoadScene(_nextSceneName,_nextTransit);
				return;
			}
			// On the listed pages the user confirms first; No keeps the room and only runs
			// _callback.
			cm.OpenCommonDialog(CommonManager.CommonDialogType.LeaveMultiPlayRoomConfirmation,
			                    (System.Action closeDialogYes) => {
				closeDialogYes();
				switch((TransitMode)nowScene.to) {
				case TransitMode.Location_Top_mission_Host_standby:
				case TransitMode.Friend_Top_FriendInviteMailList:
				case TransitMode.MailBox_MailEdit:
					DisconnectMultiPlay();
					break;
				case TransitMode.Location_Top_mission_Guest_standby:
				case TransitMode.Location_Top_mission_Guest_mode_standby:
					// A guest pressing back only leaves the room and marks the friend multi page
					// for re-initialisation; any other exit stops the connection.
					if (_isBackKey) {
						ExitGames.Client.MultiplayCode.MultiplayManager.instance.LeaveRoom();
						UIManager.instance.isInitializedPageFriendMulti = false;
					} else {
						DisconnectMultiPlay();
					}
					break;
				}
				_callback();
				LoadScene(_nextSceneName, _nextTransit);
			}, (System.Action closeDialogNo) => {
				closeDialogNo();
				_callback();
			});
		}
	}

	/// <summary>
	/// マルチプレイ接続を切断
	/// </summary>
	public void DisconnectMultiPlay() {
		// Stops the connection and clears the player list only when a client is connected.
		if (ExitGames.Client.MultiplayCode.MultiplayManager.isInstance &&
		    ExitGames.Client.MultiplayCode.MultiplayManager.instance.Client.IsConnected) {
			ExitGames.Client.MultiplayCode.MultiplayManager.instance.ConnectStop();
			ed.ResetMultiPlayerListData ();
		}
	}

	/// <summary>
	/// シーン遷移が走る際に走らせるイベント
	/// </summary>
	IEnumerator CheckSceneEvent(SceneList _nextSceneName, TransitMode _nextTransit
		, System.Action _succeeded, System.Action _failed) {
			
		// Starts true so that a transit with nothing to upload succeeds.
		bool isResult = true;

		#region PVP
		if (nowScene != null) {
			bool isConnect = false;
			// The tutorial move from Unit to Location uploads the mission team first and continues
			// only on a good status. This branch ends the coroutine either way.
			if (ed.isTutorialOpen &&
					_nextSceneName == SceneList.SceneLocation &&
					nowScene.scene == SceneList.SceneUnit.ToStringFromEnum()) {
				nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission,
				(Net.CommonData res) => {
					if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code)) {
						ed.CacheCharaTeamMissionData();
						ed.userInfo.Save();
						ed.isMemberChange = false;
						isResult = true;
					} else {
						isResult = false;
					}
					isConnect = true;
				},
				(string text) => {
				});
				while (!isConnect) {
					yield return null;
				}
				
				if (isResult) {
					_succeeded();
				}
				yield break;
			}

			// ミッションに対するチーム情報の変更があった場合にデータを送信する処理
			// cost error以外で処理が終わったらisOpenが閉じてthen以下の処理を進める
			bool isModifiedCharaTeamMissionData = ed.ModifiedCharaTeamMissionData();
			// The modification flags are all read before any upload runs, so a save made by an
			// earlier upload in this run does not change which uploads follow.
			bool isModifiedCharaTeamPvPData = ed.ModifiedCharaTeamPvPData();
			bool isModifiedCharaTeamLeagueData = ed.ModifiedCharaTeamLeagueData();
			#region Team
			// 更新が無いならそのままシーンを写す
			// アリーナ系の時は使用しないので、更新は不必要
			if ((_nextSceneName != SceneList.SceneBoot &&

			    _nextSceneName != SceneList.Back &&

			    _nextSceneName != SceneList.SceneOnDemand &&

			    _nextSceneName != SceneList.SceneUnit &&

			    _nextSceneName != SceneList.SceneLocation &&
			    _nextSceneName != SceneList.SceneLeague &&
			    _nextSceneName != SceneList.SceneArena &&
			    _nextSceneName != SceneList.SceneUnitDetail) ||

				   (_nextTransit == TransitMode.League_Top ||
				     _nextTransit == TransitMode.League_TopNotAchieved)

			    )
			{
				// 休日モードにする必要があるならここに移動させる
				// デッキ情報がない場合はメインから投げ直してもらって作った物のチェックで処理を走らせる

				if(isModifiedCharaTeamMissionData) {
					// Uploads run when the target scene is outside the listed team-editing scenes,
					// or when the target is the league top. Each upload shows the connecting
					// window and waits for its reply.
					cm.ConnectOpen(null);
					nm.TeamMission(
						ed.userInfo.playerData.u_chara_team_mission,
					(Net.CommonData res) => {
						if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code)) {
							ed.CacheCharaTeamMissionData();
							ed.userInfo.Save();
							ed.isMemberChange = false;
							isResult = true;
						} else {
							isResult = false;
						}
						isConnect = true;
					},
					(string text) => {
						// A transport error closes the window and fails the transit; a rejected
						// status fails it without closing the window here.
						cm.ConnectClose();
						isResult = false;
						isConnect = true;
					});
					while (!isConnect) {
						yield return null;
					}
				}

				if (isModifiedCharaTeamPvPData) {
					cm.ConnectOpen(null);
					nm.TeamPvP(ed.userInfo.playerData.u_chara_team_pvp,
					(Net.CommonData res) => {
						if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code)) {
							ed.CacheCharaTeamPvPData();
							ed.userInfo.Save();
							ed.isMemberChange = false;
							isResult = true;
						} else {
							isResult = false;
						}
						isConnect = true;
					},
					(string text) => {
						cm.ConnectClose();
						isResult = false;
						isConnect = true;
					});
					while (!isConnect) {
						yield return null;
					}
				}

				if (isModifiedCharaTeamLeagueData) {
					cm.ConnectOpen(null);
					nm.TeamRtPvP(ed.userInfo.playerData.u_chara_team_rtpvp,
					(Net.CommonData res) => {
					// League teams are checked with the league status rule instead of the mission
					// cost rule.
					if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
						ed.CacheCharaTeamLeagueData();
						ed.userInfo.Save();
						ed.isMemberChange = false;
						isResult = true;
					} else {
						isResult = false;
					}
					isConnect = true;
					},
					(string text) => {
						cm.ConnectClose();
						isResult = false;
						isConnect = true;
					});
					while (!isConnect) {
						yield return null;
					}
				}
				// A move within this scene starts no start page to close the uploads' connecting display.
				if (isConnect && isResult && _nextSceneName.ToStringFromEnum() == nowScene.scene) {
					cm.ConnectClose();
				}
			}
			#endregion
		}
		#endregion

		// Failure runs _failed, which lowers the mask without moving.
		if (isResult) {
			_succeeded();
		} else {
			_failed();
		}
	}
	
	/// <summary>
	/// シーン遷移が走る際に走らせるイベント
	/// </summary>
	IEnumerator PlaySceneEvent(TransitParam _nextScene, System.Action _callback) {
		// Sets the battle parameter mode, the common background and the multi-tap flag for the
		// scene being entered.
		switch (_nextScene.scene) {
		#region　メニューフラグを外す
		case "SceneBoot":
		case "SceneBattle":
		case "SceneStoryPlayer":
		case "SceneBattleLoader":
			// Boot, battle, story and battle-loader scenes hide the common background.
			if (CommonManager.isInstance) { cm.SetEnableBackground(false, _nextScene); }
			isSetMultiTap = true;
			break;
		#endregion
			
		#region　menuフラグを保持
		case "SceneNotes":
		case "SceneTitle":
		case "SceneDownLoader":
		case "SceneOnDemand":
		case "SceneConnect":
		case "SceneHome":
		case "SceneBattleResult":
			ed.paramMode = GameConfig.BattleMode.Normal;
			if (CommonManager.isInstance) { cm.SetEnableBackground(true, _nextScene); }
			isSetMultiTap = true;
			break;
		#endregion
			
		#region　menuのフラグあり、パラメータ別の表記に戻す
		case "SceneArena":
			ed.paramMode = GameConfig.BattleMode.PvP;
			if (CommonManager.isInstance) { cm.SetEnableBackground(true, _nextScene); }
			break;
		#endregion
			
		#region　menuのフラグあり、ノーマルモード
		case "SceneMix":
		case "SceneEvolve":
		case "SceneTower":
		case "SceneSkillViewer":
		case "SceneNekobaa":
		case "SceneAchievements":
			ed.paramMode = GameConfig.BattleMode.Normal;
			if (CommonManager.isInstance) { cm.SetEnableBackground(true, _nextScene); }
			break;
		#endregion
			
		#region　menuのフラグあり、リーグモード
		case "SceneLeague":
			ed.paramMode = GameConfig.BattleMode.League;
			if (CommonManager.isInstance) { cm.SetEnableBackground(true, _nextScene); }
			break;
		#endregion
			
		#region　menuのフラグあり、アリーナからの遷移
		case "SceneLocation":
			ed.paramMode = GameConfig.BattleMode.Normal;
			if (CommonManager.isInstance) { cm.SetEnableBackground(true, _nextScene); }
			isSetMultiTap = false;
			break;
		#endregion

		default:
			if (CommonManager.isInstance) { cm.SetEnableBackground(true, _nextScene); }
			isSetMultiTap = true;
			break;
		}

		// tempScene is the scene just left. Leaving on-demand or the skill viewer unloads it;
		// leaving battle unloads every cached scene and clears history.
		if (tempScene != null) {
			switch (tempScene.scene) {
			// シーンロードであれば対象シーンを削除
			case "SceneOnDemand":
				{
					string[] keyList = new List<string>(this.scenes.Keys).ToArray();
					string sceneName = SceneList.SceneOnDemand.ToStringFromEnum();
					for (int i = 0; i < keyList.Length; i++) {
						if(keyList[i] == sceneName ) {
							DestroyScene(keyList[i]);
						}
					}
				}
				break;
			case "SceneSkillViewer":
				DestroyScene(tempScene.scene);
				break;
			case "SceneBattle":
				{
					if (GetSceneCache(nowScene.scene) != null) {
						GetSceneCache(nowScene.scene).transitStacks.Clear();
						backScenes.Clear();
					}
					string[] keyList = new List<string>(this.scenes.Keys).ToArray();
					for (int i = 0; i < keyList.Length; i++) {
						DestroyScene(keyList[i]);
					}
					backScenes.Clear ();
				}
				break;
			}
		}
		
		// Here nowScene is the scene being entered. Entries such as Notes, Boot, Title, Gacha,
		// Connect, Battle and the league scenes unload every cached scene and clear history, while
		// menu and result scenes keep the scenes named in their case.
		if (nowScene != null) {
			switch (nowScene.scene) {
			case "SceneNotes":
				if (GetSceneCache(nowScene.scene) != null) {
					GetSceneCache(nowScene.scene).transitStacks.Clear();
					backScenes.Clear();
				}
				string[] keyList1 = new List<string>(this.scenes.Keys).ToArray();
				for (int i = 0; i < keyList1.Length; i++) {
					DestroyScene(keyList1[i]);
				}
				backScenes.Clear ();
				// Entering SceneNotes also drops any back-key handler.
				ClearBackKeyCallback ();
				break;
			case "SceneBoot":
			case "SceneTitle":
			case "SceneGacha":
				if (GetSceneCache(nowScene.scene) != null) {
					GetSceneCache(nowScene.scene).transitStacks.Clear();
					backScenes.Clear();
				}
				string[] keyList = new List<string>(this.scenes.Keys).ToArray();
				for (int i = 0; i < keyList.Length; i++) {
					DestroyScene(keyList[i]);
				}
				backScenes.Clear ();
				break;
			case "SceneConnect":
			case "SceneDownLoader":
			case "SceneBattle":
			case "SceneLeagueResult":
				if (GetSceneCache(nowScene.scene) != null) {
					GetSceneCache(nowScene.scene).transitStacks.Clear();
					backScenes.Clear();
				}
				string[] keyList2 = new List<string>(this.scenes.Keys).ToArray();
				for (int i = 0; i < keyList2.Length; i++) {
					DestroyScene(keyList2[i]);
				}
				backScenes.Clear ();
				break;
			case "SceneLeague":
				if (GetSceneCache(nowScene.scene) != null) {
					GetSceneCache(nowScene.scene).transitStacks.Clear();
					backScenes.Clear();
				}
				string[] keyList3 = new List<string>(this.scenes.Keys).ToArray();
				for (int i = 0; i < keyList3.Length; i++) {
					DestroyScene(keyList3[i]);
				}
				backScenes.Clear ();
				if (tempScene != null &&
				    tempScene.scene != SceneList.SceneUnit.ToStringFromEnum () &&
				    tempScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum ()) {
					// Team-editing scenes snapshot their team data unless the user arrives from
					// Unit or UnitDetail.
					ed.CacheCharaTeamLeagueData();
				}
				break;
			case "SceneLocation":
				if (tempScene != null &&
				    tempScene.scene != SceneList.SceneUnit.ToStringFromEnum () &&
				    tempScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum ()) {
					ed.CacheCharaTeamMissionData();
				}
				break;
			case "SceneArena":
				if (tempScene != null &&
				    tempScene.scene != SceneList.SceneUnit.ToStringFromEnum () &&
				    tempScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum ()) {
					ed.CacheCharaTeamPvPData();
				}
				break;
			case "SceneTower":
				if (tempScene != null &&
					tempScene.scene != SceneList.SceneUnit.ToStringFromEnum () &&
					tempScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum ()) {
					ed.CacheCharaTeamTowerData();
				}
				break;
			// Entering Home keeps only SceneHome cached and clears history when the target is not
			// Mission.
			case "SceneHome":
				if (_nextScene.scene != SceneList.SceneMission.ToStringFromEnum()) {
					//メニュー系列以外は削除する
					string[] keyList4 = new List<string>(this.scenes.Keys).ToArray();
					string sceneName = SceneList.SceneHome.ToStringFromEnum();
					for (int i = 0; i < keyList4.Length; i++) {
						if(keyList4[i] != sceneName) {
							DestroyScene(keyList4[i]);
						}
					}
					backScenes.Clear ();
				}
				break;
			// Entering Mission keeps only SceneBattleResult cached and clears history.
			case "SceneMission":
				{
					//リザルト系列以外は削除する
					string[] keyList6 = new List<string>(this.scenes.Keys).ToArray();
					string sceneName = SceneList.SceneBattleResult.ToStringFromEnum();
					for (int i = 0; i < keyList6.Length; i++) {
						if(keyList6[i] != sceneName) {
							DestroyScene(keyList6[i]);
						}
					}
					backScenes.Clear ();
				}
				break;
			case "SceneBattleResult":
				{
					// From battle results, a Mission or Home target clears every cache and
					// history; any other target unloads only Battle and StoryPlayer.
					if (_nextScene.scene == SceneList.SceneMission.ToStringFromEnum () ||
						_nextScene.scene == SceneList.SceneHome.ToStringFromEnum()) {
						//ミッションとホームはメモリのクリアをする
						string[] keyList9 = new List<string>(this.scenes.Keys).ToArray();
						for (int i = 0; i < keyList9.Length; i++) {
							DestroyScene(keyList9[i]);
						}
						backScenes.Clear ();
					} else {
						//戦闘系列以外は削除する
						string[] keyList7 = new List<string>(this.scenes.Keys).ToArray();
						string sceneName = SceneList.SceneBattle.ToStringFromEnum();
						string sceneNameSub = SceneList.SceneStoryPlayer.ToStringFromEnum();
						for (int i = 0; i < keyList7.Length; i++) {
							if(keyList7[i] == sceneName || 
								keyList7[i] == sceneNameSub) {
								DestroyScene(keyList7[i]);
							}
						}
					}
				}
				break;
			// Entering SceneGashaView unloads only SceneGacha.
			case "SceneGashaView":
				{
					//ガシャ系列だけ以外は削除する
					string[] keyList8 = new List<string>(this.scenes.Keys).ToArray();
					string sceneName = SceneList.SceneGacha.ToStringFromEnum();
					for (int i = 0; i < keyList8.Length; i++) {
						if(keyList8[i] == sceneName) {
							DestroyScene(keyList8[i]);
						}
					}
				}
				break;
			// Entering gacha results keeps itself and UnitDetail cached, and history is kept.
			case "SceneGachaResult":
				{
					//ガシャ結果系列だけ以外は削除する
					string[] keyList9 = new List<string>(this.scenes.Keys).ToArray();
					string sceneName = SceneList.SceneGachaResult.ToStringFromEnum();
					string sceneNameSub = SceneList.SceneUnitDetail.ToStringFromEnum();
					for (int i = 0; i < keyList9.Length; i++) {
						if(keyList9[i] != sceneName &&
							keyList9[i] != sceneNameSub) {
							DestroyScene(keyList9[i]);
						}
					}
				}
				break;
			case "SceneShop":
			case "SceneOtherMenu":
				{
					//メニュー系列以外は削除する
					string[] keyList10 = new List<string>(this.scenes.Keys).ToArray();
					string sceneName = SceneList.SceneHome.ToStringFromEnum();
					for (int i = 0; i < keyList10.Length; i++) {
						if (keyList10[i] != sceneName) {
							DestroyScene(keyList10[i]);
						}
					}
					backScenes.Clear ();
				}
				break;
			case "SceneNekobaa":
				if (tempScene != null &&
				    tempScene.scene != SceneList.SceneUnit.ToStringFromEnum () &&
				    tempScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum ()) {
					//メニュー系列以外は削除する
					string[] keyList11 = new List<string>(this.scenes.Keys).ToArray();
					string sceneName = SceneList.SceneHome.ToStringFromEnum();
					for (int i = 0; i < keyList11.Length; i++) {
						if (keyList11[i] != sceneName) {
							DestroyScene(keyList11[i]);
						}
					}
					backScenes.Clear ();
				}
				break;
			// Any other scene unloads the skill viewer unless it is on either side of the move.
			default:
				// スキルビューワー系でない場合には削除しいれちゃう
				if (nowScene.scene != SceneList.SceneSkillViewer.ToStringFromEnum() &&
					_nextScene.scene != SceneList.SceneSkillViewer.ToStringFromEnum()) {
					DestroyScene("SceneSkillViewer");
				}
				break;
			}
			
			// リーグ以外の画面ならMatching中のメッセージをOFFにする
			if (nowScene.scene != SceneList.SceneLeague.ToStringFromEnum () && ed.isMatched) {
				ed.isMatched = false;
			}
		}
		
		// Overrides the mode set above for the league prepare-result and matching transits.
		if (nowScene.to == (uint)TransitMode.League_PrepareResult ||
		    nowScene.to == (uint)TransitMode.League_Matching) {
			ed.paramMode = GameConfig.BattleMode.League;
		}
		
		// Unit icon textures survive only moves into or out of UnitDetail.
		if (nowScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum () &&
			tempScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum ()) {
			UnitIconManager.instance.DestoryTextures ();
		}
		
		// Assets are freed before resources for the new scene are prepared, and the callback that
		// activates the scene runs last.
		yield return StartCoroutine (UnloadUnusedAssets ());
		yield return StartCoroutine(SceneLoadResourceData(_nextScene));
		_callback();
	}

	/// <summary>
	/// Frees memory in a fixed order: combined images, scene atlases, unreferenced asset bundles,
	/// Unity's unused assets (awaited frame by frame) and finally TextureString's unused textures.
	/// </summary>
	IEnumerator UnloadUnusedAssets() {
		//コンバイン済み画像の削除
		ed.rm.clearCaches();
		
		//テクスチャのメモリ解放
		UnloadAssetbundledAtlases(tempScene, nowScene);
		
		//参照されていないアセットバンドルの解放
		AssetBundleResource.ABRManager.UnloadNonReferencedAssetBundle();
		
		//未参照テクスチャのメモリ解放
		//コンバインで生成したテクスチャのメモリ解放
		AsyncOperation ao = Resources.UnloadUnusedAssets();
		while (ao.isDone == false) { yield return null; }
		
		TextureString.UnusedFreeTexture ();
		yield break;
	}

	/// <summary>
	/// Collects atlas ids from the scene left and the scene entered, then unloads each once.
	/// Example: leaving SceneLeague (1904, 1908) for SceneHome (1904) builds [1904, 1908].
	/// </summary>
	void UnloadAssetbundledAtlases(TransitParam _nowScene, TransitParam _nextScene) {
		List<int> unloadATLList = new List<int>();
		
		switch(_nowScene.scene) {
		case "SceneTitle":
			{
				if(unloadATLList.Contains(900) == false) {
					unloadATLList.Add(900);
				}
			}
			break;
		case "SceneNotes":
			{
				if(unloadATLList.Contains(901) == false) {
					unloadATLList.Add(901);
				}
			}
			break;
		case "SceneBattle":
			{
				// ユニットアイコン
				if(unloadATLList.Contains(1900) == false) {
					unloadATLList.Add(1900);
				}
			}
			break;
		case "SceneGacha":
			{
				//ガチャ画面のスキル アビリティをリリースする
				if(unloadATLList.Contains(1902) == false) {
					unloadATLList.Add(1902);
				}
			}
			break;
		case "SceneHome":
			{
				//ホーム画面のUNOT画像
				if(unloadATLList.Contains(1903) == false) {
					unloadATLList.Add(1903);
				}
			}
			break;
		case "SceneArena":
			{
				//アリーナ用カットオブジェクト
				if(unloadATLList.Contains(903) == false) {
					unloadATLList.Add(903);
				}
				
				//アリーナ画面のスキル アビリティをリリースする
				if(unloadATLList.Contains(1904) == false) {
					unloadATLList.Add(1904);
				}
			}
			break;
		case "SceneStoryPlayer":
			{
				//ミッション画面のスキル アビリティをリリースする
				if(unloadATLList.Contains(1906) == false) {
					unloadATLList.Add(1906);
				}
			}
			break;
		case "SceneLeague":
			{
				//アリーナ画面のスキル アビリティをリリースする
				if(unloadATLList.Contains(1904) == false) {
					unloadATLList.Add(1904);
				}
				
				//リーグ画面のスキル アビリティをリリースする
				if(unloadATLList.Contains(1908) == false) {
					unloadATLList.Add(1908);
				}
			}
			break;
		}
		
		switch(_nextScene.scene) {
		case "SceneBoot":
			{
				//アリーナ用カットオブジェクト
				if(unloadATLList.Contains(903) == false) {
					unloadATLList.Add(903);
				}
				
				//ホーム用カットオブジェクト
				if(unloadATLList.Contains(904) == false) {
					unloadATLList.Add(904);
				}
				
				//ホーム画面のスキル アビリティをリリースする
				if(unloadATLList.Contains(1904) == false) {
					unloadATLList.Add(1904);
				}
			}
			break;
		case "SceneBattle":
		case "SceneHome":
			//スキル アビリティをリリースする
			if(unloadATLList.Contains(1904) == false) {
				unloadATLList.Add(1904);
			}
			break;
		}
		
		// The list is not changed inside the loop, so reading its count once is enough.
		for(int loop = 0, max = unloadATLList.Count; loop < max; loop ++) {
			//ユニットアイコンやスキルアイコンを破棄する
			ed.rm.UnloadAssetbundledAtlases(unloadATLList[loop]);
		}
	}

	/// <summary>
	/// Shows or hides the four common layers for the target scene; nothing happens without a
	/// CommonManager.
	/// </summary>
	public void SettingSceneLayer(TransitParam _nextScene) {

		switch (_nextScene.scene) {
		case "SceneBoot":
		case "SceneDownLoader":
		case "SceneOnDemand":
		case "SceneConnect":
		case "SceneTitle":
		case "SceneNotes":
		case "SceneBattleResult":

			if (CommonManager.isInstance) {
				cm.LastLayer.SetActive(true);
				cm.CommonLayer.SetActive(false);
				cm.StoryLayer.SetActive(false);
				cm.SystemLayer.SetActive(true);
			}
			break;

		case "SceneStoryPlayer":
			if (CommonManager.isInstance) {
				cm.LastLayer.SetActive(false);
				cm.CommonLayer.SetActive(true);
				cm.StoryLayer.SetActive(true);
				cm.SystemLayer.SetActive(true);
			}
			break;

		case "SceneBattle":
		case "SceneSkillViewer":
			if (CommonManager.isInstance) {
				cm.LastLayer.SetActive(false);
				cm.CommonLayer.SetActive(false);
				cm.StoryLayer.SetActive(true);
				cm.SystemLayer.SetActive(true);
			}
			break;

		case "SceneGashaView":
			if (CommonManager.isInstance) {
				cm.LastLayer.SetActive(true);
				cm.CommonLayer.SetActive(false);
				cm.StoryLayer.SetActive(false);
				cm.SystemLayer.SetActive(true);
			}
			break;

		// Both spellings of the gacha result scene get the same layers.
		case "SceneGashaResult":
		case "SceneGachaResult":
			if (CommonManager.isInstance) {
				cm.LastLayer.SetActive(true);
				cm.CommonLayer.SetActive(true);
				cm.StoryLayer.SetActive(true);
				cm.SystemLayer.SetActive(true);
			}
			break;

		default:
			if (CommonManager.isInstance) {
				cm.LastLayer.SetActive(true);
				cm.CommonLayer.SetActive(true);
				cm.StoryLayer.SetActive(true);
				cm.SystemLayer.SetActive(true);
			}
			break;
		}
	}

	#region frame rate
	/// <summary>
	/// A touch raises the rate to 60 only if the timer had run out, and restarts the 3-second
	/// timer; when it runs out, SetFrameRate receives the current scene. Example: touches at 0s and
	/// 2s hold the rate until 5s.
	/// </summary>
	public void UpdateFrameRate() {
		if (InputManager.getInstance != null) {
			if (!InputManager.getInstance.isTouch_None()) {
				if (frameRateTimer <= 0f) {
					Application.targetFrameRate = 60;
				}
				frameRateTimer = FrameRateSuspendTime;
			}
			else {
				// The league matching mask is reset on frames with no touch.
				if (ExternalData.isInstance) {
					ed.ResetLeagueMatchingMask();
				}
			}
		}

		if (frameRateTimer > 0f) {
			frameRateTimer -= Time.deltaTime;
			if (frameRateTimer <= 0f) {
				SetFrameRate(nowScene);
			}
		}
	}

	/// <summary>
	/// Seconds after the last touch before SetFrameRate is called.
	/// </summary>
	const float FrameRateSuspendTime = 3f;
	float frameRateTimer = 0f;

	public void SetFrameRate(TransitParam _nextScene) {
	}
	#endregion
	
#region クイックセットアップ
	//アンドロイドバックキー有効か
	public bool IsAndroidBackKey() {
		// Back presses are ignored in the scenes listed here.
		if (ed.transitParam == null) return false;
		switch (ed.transitParam.scene) {
			case "SceneConnect":
			case "SceneNotes":
			case "SceneStoryPlayer":
			case "SceneGashaView":
			case "SceneGachaResult":
			case "SceneBattleLoader":
			case "SceneOnDemand":
			case "SceneSkillViewer":
				return false;
		}
		return true;
	}

	public bool IsAndroidBackKeyTransitMode() {
		if (ed.transitParam == null) return false;
		// Transits at or beyond PrepareResult_FightingStyle_Normal in enum order ignore the back
		// key.
		if (ed.transitParam.to >= (uint)TransitMode.PrepareResult_FightingStyle_Normal) return false;
		switch ((TransitMode)ed.transitParam.to) {
			case TransitMode.UnitDetail_Mix_UXView:
			case TransitMode.UnitDetail_Evolve_UXView:
			case TransitMode.UnitDetail_ExceedLimit_UXView:
			case TransitMode.UnitDetail_BlazingEvolve_UXView:
			case TransitMode.UnitDetail_RevertEvolve_UXView:
			case TransitMode.UnitDetail_Status_GetFirst:
			case TransitMode.UnitDetail_Status_Mix:
			case TransitMode.UnitDetail_Status_Evolve:
			case TransitMode.UnitDetail_Status_ExceedLimit:
			case TransitMode.UnitDetail_Status_Gasha:
			case TransitMode.UnitDetail_Status_BlazingEvolve:
			case TransitMode.UnitDetail_Status_RevertEvolve:
				// Unit-detail showcase pages accept back only while a common dialog is open, so
				// back can close that dialog.
				return cm.isOpenCommonDialogOpen;
			case TransitMode.BattleResult_MainRewardPrepare:
			case TransitMode.BattleResult_MainReward:
			case TransitMode.BattleResult_GuestReward:
			case TransitMode.BattleResult_TrialReward:
			case TransitMode.BattleResult_GetCharaExp:
			case TransitMode.BattleResult_TowerFirstClearReward:
			case TransitMode.BattleResult_TowerMapReward:
			case TransitMode.BattleResult_TowerRareBossReward:
			case TransitMode.BattleResult_TowerGetCharaExp:
				return cm.isOpenCommonDialogOpen;
			case TransitMode.BattleResult_FirstMeeting:
			case TransitMode.BattleResult_Friend_RequestConfirm:
				return cm.isOpenCommonDialogOpen;
			
			default:
				switch ((TransitMode)ed.transitParam.to) {
					case TransitMode.Boot_Top:
					case TransitMode.Boot_Connecting:
					case TransitMode.Boot_JailBreak:
					case TransitMode.Boot_Storage:
					case TransitMode.Boot_SelectCountry:
					case TransitMode.Boot_SelectServer:
					case TransitMode.Boot_SelectLanguage:
					case TransitMode.League_Matching:
						return false;
					case TransitMode.DownLoader_DownLoader:
					case TransitMode.DownLoader_DataLoader:
					case TransitMode.DownLoader_Confirm:
					case TransitMode.DownLoader_LoginBonus:
					case TransitMode.DownLoader_ComebackLoginBonus:
					case TransitMode.DownLoader_SpecialLoginBonus:
					case TransitMode.DownLoader_BonusFriend:
					case TransitMode.Arena_Result:
					case TransitMode.LeagueResult_TutorialBattle:
						return cm.isOpenCommonDialogOpen;
					case TransitMode.Battle_Main:
						// In battle, back works only when the game is paused and the mode is not
						// PvP.
						if (GameManager.instance == null) return false;
						if (GameManager.instance.battleMode == GameConfig.BattleMode.PvP) {
							return false;
						}
						return GameManager.instance.IsSetGamePause();
				}
				
				// Any transit not listed accepts back.
				return true;
		}
	}

	//親フェードによる、戻るキー無効処理
	//背景にかかるフェードのキー判定を行い、フェード中であれば、無効処理を行う。
	public bool OnBakground_NotAndroidBackKey() {
		// Any visible fade (alpha not 0) blocks the back key.
		if (CommonManager.isInstance && cm.systemFadeSprite != null) {
			if (cm.systemFadeSprite.color.a != 0) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// アップルストア審査においてアプリを閉じる動作をさせても問題ない遷移先
	/// </summary>
	/// <returns><c>true</c>, if apple close transit was ised, <c>false</c> otherwise.</returns>
	public bool AppleCloseTransit() {
		if (ed.transitParam == null) return false;
		// During a tutorial with the transit mask up, back is treated as a request to leave.
		if (ed.isTutorialOpen && isTransitMask()) return true;
		switch ((TransitMode)ed.transitParam.to) {
			case TransitMode.Title_Title:
			case TransitMode.Home_Home:
				return true;
		}
		return false;
	}

	/// <summary>
	/// 最後のステップ中で待機中の共通ウィンドウが新規に表示されたか?
	/// </summary>
	/// <returns><c>true</c>, if over common window was ised, <c>false</c> otherwise.</returns>
	public bool IsOverCommonWindow() {
		if (ed.transitParam == null) return false;
        if (!CommonManager.isInstance) return false;
		switch ((TransitMode)ed.transitParam.to) {
			case TransitMode.OtherMenu_Agreement_Top:
				return true;
		}
		return false;
	}

	/// <summary>
	/// SceneCommon表示を使用するシーン
	/// </summary>
	/// <returns><c>true</c> if is use common header; otherwise, <c>false</c>.</returns>
	public bool IsUseCommonHeader() {
		if (ed.transitParam == null) return false;
		switch (ed.transitParam.scene) {
			case "SceneBoot":
			case "SceneDownLoader":
			case "SceneOnDemand":
			case "SceneConnect":
			case "SceneTitle":
			case "SceneNotes":
			case "SceneStoryPlayer":
			case "SceneBattle":
			case "SceneBattleLoader":
			case "SceneLeagueResult":
				return false;
			case "SceneLeague":
				// The league scene hides the common header only on the matching page.
				if ((TransitMode)ed.transitParam.to == TransitMode.League_Matching) {
					return false;
				}
				break;
		}
		return true;
	}
#endregion

	/// <summary>
	/// 最後のパラメータ取得
	/// </summary>
	/// <returns>The last scene.</returns>
	public TransitParam GetLastScene() {
		// Peeks without popping; empty history returns a new Home_Home param on each call.
		int count = backScenes.Count;
		if (count <= 0) {
			return new TransitParam (SceneList.SceneHome, TransitMode.Home_Home);
		}
		return backScenes.Peek ();
	}

	/// <summary>
	/// シーン数はゼロかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is is first scene; otherwise, <c>false</c>.</returns>
	public bool IsFirstScene() {
		// True before any scene has registered, which makes LateLoadSceneCoroutineBase load a
		// scene even when the target names the current one.
		return this.scenes.Count == 0;
	}

	/// <summary>
	/// シーンキャッシュはあるか
	/// </summary>
	/// <returns><c>true</c> if is scene cache exists the specified _scene; otherwise, <c>false</c>.</returns>
	/// <param name="_scene">Scene.</param>
	public bool IsSceneCacheExists(string _scene) {
		return this.scenes.ContainsKey (_scene);
	}

	/// <summary>
	/// 現在のシーンキャッシュを取得
	/// </summary>
	/// <returns>The now scene cache.</returns>
	public ManagerPageBase GetNowSceneCache() {
		if (nowScene == null) return null;
		return GetSceneCache(nowScene.scene);
	}

	//指定シーンのキャッシュを取得
	public ManagerPageBase GetSceneCache(SceneList _scene) {
		return GetSceneCache(_scene.ToStringFromEnum());
	}
	public ManagerPageBase GetSceneCache(string _scene) {
		if (this.scenes.ContainsKey(_scene)) {
			return this.scenes[_scene];
		}
		return null;
	}

	/// <summary>
	/// シーンキャッシュを格納
	/// </summary>
	/// <param name="_mpb">Mpb.</param>
	public void SetSceneObject(ManagerPageBase _mpb) {
		// Scenes are keyed by their GameObject name. A second registration with the same name
		// keeps the first entry but still rebinds input.
		if (!this.scenes.ContainsKey(_mpb.name)) {
			this.scenes.Add (_mpb.name, _mpb);
		}
		if(InputManager.getInstance == null) {
			InputManager.Create();
		}
		InputManager.getInstance.SetVRIsNull(_mpb.mainCamera.GetComponent<VirtualResolution>());
	}

	/// <summary>
	/// すべてのシーンキャッシュを削除
	/// </summary>
	public void ClearSceneObject() {
		List<string> keys = new List<string>(this.scenes.Keys);
		// Unloads each cached scene through Unity before emptying the cache.
		for (int i = keys.Count, j = 0; j < i; j++) {
			var key = keys [j];
			UnityEngine.SceneManagement.SceneManager.UnloadScene (key);
		}
		scenes.Clear();
	}

	/// <summary>
	/// 指定シーンキャッシュを破棄
	/// </summary>
	public void DestroyScene(string _scene) {
		// Unknown names are ignored, so PlaySceneEvent can call this for scenes that may not be
		// cached.
		if (IsSceneCacheExists (_scene)) {
			UnityEngine.SceneManagement.SceneManager.UnloadScene (_scene);
			scenes.Remove (_scene);
		}
	}

	/// <summary>
	/// 共通ダイアログ系を制御
	/// </summary>
	/// <param name="_enable"></param>
	public void CommonEnabled(bool _enable) {
		if (CommonManager.isInstance) cm.CommonEnabled(_enable);
	}

	/// <summary>
	/// 現在のシーンオブジェクトを取得
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public T GetSceneObject<T>() where T : ManagerPageBase {
		// Returns the current scene's manager only if it is of type T, otherwise null.
		ManagerPageBase mpb = null;
		if (nowScene != null &&
			IsSceneCacheExists(nowScene.scene)) {
			mpb = GetSceneCache(nowScene.scene);
			if (mpb is T) {
				return (T)mpb;
			} else {
				return null;
			}
		} else {
			return null;
		}
	}

	/// <summary>
	/// 指定シーンキャッシュを取得
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="_scene"></param>
	/// <returns></returns>
	public T GetPageManager<T>() where T : ManagerPageBase {
		// Same lookup as GetSceneObject.
		ManagerPageBase mpb = null;
		if (nowScene != null &&
			IsSceneCacheExists(nowScene.scene)) {
			mpb = GetSceneCache(nowScene.scene);
			if (mpb is T) {
				return (T)mpb;
			} else {
				return null;
			}
		} else {
			return null;
		}
	}

	/// <summary>
	/// 親キャッシュを取得
	/// </summary>
	/// <returns>The page manager.</returns>
	public ManagerPageBase GetManagerPageBase() {
		// Returns the current scene's cached manager, or null without a current scene or cache
		// entry.
		ManagerPageBase mpb = null;
		if (nowScene != null &&
			IsSceneCacheExists (nowScene.scene)) {
			mpb = GetSceneCache (nowScene.scene);
			if (mpb != null) {
				return mpb;
			} else {
				return null;
			}
		} else {
			return null;
		}
	}

	/// <summary>
	/// 現在のシーンから呼ばれた場合に予約を送らない処理
	/// </summary>
	/// <returns><c>true</c>, if load action scene was checked, <c>false</c> otherwise.</returns>
	public bool CheckLoadActionScene() {
		// True for the boot, download, on-demand, title and connect scenes.
		if (nowScene != null) {
			if(nowScene.scene == SceneList.SceneBoot.ToStringFromEnum() ||
				nowScene.scene == SceneList.SceneDownLoader.ToStringFromEnum() ||
				nowScene.scene == SceneList.SceneOnDemand.ToStringFromEnum () ||
				nowScene.scene == SceneList.SceneTitle.ToStringFromEnum() ||
				nowScene.scene == SceneList.SceneConnect.ToStringFromEnum()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 現在のシーンからゲームデータ更新確認を呼ぶ
	/// </summary>
	public bool CheckGemeUpdateActionScene() {
		// Adds the main menu scenes and the free event gacha result to CheckLoadActionScene's set.
		if (nowScene != null) {
			if(CheckLoadActionScene()) {
				return true;
			}
			
			if(nowScene.scene == SceneList.SceneHome.ToStringFromEnum () ||
				nowScene.scene == SceneList.SceneUnitMenu.ToStringFromEnum() ||
				nowScene.scene == SceneList.SceneFriendMenu.ToStringFromEnum () ||
				nowScene.scene == SceneList.SceneOtherMenu.ToStringFromEnum()) {
				return true;
			}
			
			if(nowScene.scene == SceneList.SceneGacha.ToStringFromEnum() &&
			   nowScene.to == (uint)TransitMode.Gasha_Event_Result_FreeResult) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 指定シーンから次の日になっていないかを確認
	/// </summary>
	/// <returns><c>true</c>, if next day was checked, <c>false</c> otherwise.</returns>
	/// <param name="_nextScene">Next scene.</param>
	bool CheckTransitNextDay(TransitMode transitMode) {
		// False while the connecting window is open, so day changes are not checked during a
		// request.
		if (isConnectOpen) return false;
		switch ((TransitMode)transitMode) { 
		case TransitMode.Gasha_Top:
		case TransitMode.UnitMenu_Top:
		case TransitMode.Home_Home:
		case TransitMode.Friend_Menu_Top:
		case TransitMode.OtherMenu_Top:
		case TransitMode.Shop_MenuTop:
		case TransitMode.Gasha_RareGashaConfirm:
		case TransitMode.Gasha_EventGashaConfirm:
		case TransitMode.Gasha_FriendGashaConfirm:
		case TransitMode.Mission_Event_Stage:
		case TransitMode.Mission_Event_Mission:
		case TransitMode.Mission_Story_Stage_Normal:
		case TransitMode.Mission_Story_Mission_Normal:
		case TransitMode.Mission_Story_Stage_Hard:
		case TransitMode.Mission_Story_Mission_Hard:
		case TransitMode.Arena_Top:
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定シーンから処理を制御するか
	/// </summary>
	/// <returns><c>true</c>, if load action scene was checked, <c>false</c> otherwise.</returns>
	public bool CheckActionScene(TransitMode _nextTransit) {
		// The day check needs a CommonManager, a current scene, no open common dialog and a listed
		// target.
		if (CommonManager.isInstance && nowScene != null &&
				!cm.isOpenCommonDialogOpen &&
				CheckTransitNextDay(_nextTransit)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 日付の切り替わりがあったかされていないか
	/// </summary>
	/// <returns></returns>
	public bool IsNextDay(TransitMode _nextTransit) {
		bool isResult = false;

		// Tutorial play skips the day check and does not update the last access day.
		if (ed.isNowTutorialPlay) {
			return false;
		}

		if (nowScene != null) {
			if (CheckActionScene(_nextTransit)) {
				//日付が過ぎていたらタイトルに飛ばす
				if (ed.isNextDay) {
					// The dialog's closer is not called here; the chosen LoadScene is the next
					// step, and isNextDayToTitle selects Boot_Top over Connect_DateConnecting.
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NextDay,
					                     (System.Action closeDialog) => {
						if(ed.playerParamInfo.isNextDayToTitle) {
							LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);

						} else {
							LoadScene(SceneList.SceneConnect, TransitMode.Connect_DateConnecting, false, false, null);
						}
					});
					isResult = true;
				}

				// The last access day is updated on each passing check, whether or not the day
				// changed, and also on the title scene.
				ed.userInfo.SetLastAccessDay();
			} else if (nowScene.scene == SceneList.SceneTitle.ToStringFromEnum()) {
				ed.userInfo.SetLastAccessDay();
			}
		}

		return isResult;
	}

	/// <summary>
	/// 負荷状態？
	/// </summary>
	public bool IsCurrentTeamCostOverMissionStart {
		get {
			// Over when both currentCost and the player team cost are below the current team cost;
			// the getter opens a dialog as a side effect.
			if (ed.currentCost < ed.GetCurrentTeamCost() &&
				ed.getPlayerTeamCost < ed.GetCurrentTeamCost()) {
				if (CommonManager.isInstance) {
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.TeamCostOverLocationClose,
				                     (System.Action closeDialog) => {
							closeDialog();
					});
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// 戻るボタン押下時に行うタイミングが取れるようにしておく
	/// </summary>
	/// <returns></returns>
	public bool IsCurrentTeamCostOverLocationClose(TransitMode _nextTransitMode) {
		if (nowScene == null) return false;
		// Inside Location, leaving any page not listed checks deck costs, and an overDeckIndex
		// above 0 names the deck passed to the dialog.
		if (nowScene.scene == SceneList.SceneLocation.ToStringFromEnum()) {
			// ユニットを戻って配置するのでSceneのフェード削除のコールバック後処理が素早く開始しなくてもおkです
			// 問題起こったらコールバックに処理噛ませておいてください
			switch ((TransitMode)ed.transitParam.to) {
				case TransitMode.Unit_Sort:
				case TransitMode.Unit_TypeSort:
				case TransitMode.Unit_TypeFilter:
				case TransitMode.Unit_LocationNoSelectOne:
				case TransitMode.Unit_LocationSelectOne:
				case TransitMode.Unit_LocationSelectOne_Mission_Solo:
				case TransitMode.Unit_LocationSelectOne_Mission_Host:
				case TransitMode.Unit_LocationSelectOne_Mission_Guest:
				case TransitMode.Unit_LocationAddMulti:
				case TransitMode.Unit_LocationAddMulti_Mission_Solo:
				case TransitMode.Unit_LocationAddMulti_Mission_Host:
				case TransitMode.Unit_LocationAddMulti_Mission_Guest:
				case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
				case TransitMode.Unit_PvPNoSelectOne:
				case TransitMode.Unit_PvPSelectOne:
				case TransitMode.Unit_PvPAddMulti:
				case TransitMode.Location_Top:
				case TransitMode.Location_Top_mission_Solo_Setting:
				case TransitMode.Location_Top_mission_Host_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
				case TransitMode.Location_Top_mission_Guest_mode_Setting:
				case TransitMode.Location_Top_ChangePosition:
				case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
				case TransitMode.UnitDetail_Status:
				case TransitMode.UnitDetail_StatusPageJump:
					break;
				default:
					int overDeckIndex = ed.GetTeamCostOverDeckIndex ();
					if (overDeckIndex > 0) {
						if (CommonManager.isInstance) {
							cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.TeamCostOverLocationClose,
							                     (System.Action closeDialog) => {
								closeDialog ();
							},
							new object[]{ overDeckIndex });
						}
						return true;
					}
					break;
			}
		}

		// Starting a stage or the guest setting page also checks cost, whatever the current scene.
		switch (_nextTransitMode) {
			case TransitMode.Mission_Story_Stage_Normal:	// 配置チェックはミッションBattleLoad時
			case TransitMode.Mission_Story_Stage_Hard:		// 上記と同様
			case TransitMode.Mission_Event_Stage:			// 上記と同様
			case TransitMode.Mission_Event_Stage_Trial:		// 上記と同様
			case TransitMode.Location_Top_mission_Guest_Setting:// 上記と同様
				int overDeckIndex = ed.GetTeamCostOverDeckIndex();
				if (overDeckIndex > 0) {										// 過重負荷時
					if (CommonManager.isInstance) {
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOverLocationClose,	// チームコスト超重ダイアログ
						                     (System.Action closeDialog) => {
							closeDialog();
						},
						new object[] { overDeckIndex }
						);
					}
					return true;
				}
				break;
		}
		return false;
	}

	/// <summary>
	/// フレキシブルに対応となるシーンか
	/// </summary>
	/// <returns><c>true</c>, if scene full my chara list purchase was ised, <c>false</c> otherwise.</returns>
	public bool IsSceneFullMyCharaListPurchase() {
		// nowScene must not be null here.
		if (nowScene.scene == SceneList.SceneGacha.ToStringFromEnum() ||
		    nowScene.scene == SceneList.SceneGachaResult.ToStringFromEnum() ||
		    nowScene.scene == SceneList.SceneGashaView.ToStringFromEnum() ||
		    nowScene.scene == SceneList.SceneMission.ToStringFromEnum()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ゲームデータのアップデート確認を行うシーンか
	/// </summary>
	/// <returns><c>true</c>, if game data update scene was ised, <c>false</c> otherwise.</returns>
	public bool IsGameDataUpdateScene() {
		if(nowScene.scene == SceneList.SceneEvolve.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneFriendMenu.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneFriend.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneHome.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneLocation.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneMission.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneShop.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneOtherMenu.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneArena.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneMix.ToStringFromEnum() ||
			nowScene.scene == SceneList.ScenePresentBox.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneMailBox.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneTower.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneLeague.ToStringFromEnum() ||
			nowScene.scene == SceneList.SceneDebugAPI.ToStringFromEnum()
			) {
			// Two friend-menu pages are excluded from the update check.
			if (nowScene.to != (uint)TransitMode.FriendMenu_BonusFriend_Top && 
				nowScene.to != (uint)TransitMode.FriendMenu_Friend_ConfirmDelete) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// マルチプレイ中の切断処理を行うシーンか
	/// </summary>
	/// <param name="_mode">
	/// 遷移モード</param>
	public bool IsMultPlayStandBy(TransitMode _mode) {
		// The three standby pages where leaving goes through LeaveMultiPlay.
		switch(_mode) {
		case TransitMode.Location_Top_mission_Host_standby:
		case TransitMode.Location_Top_mission_Guest_standby:
		case TransitMode.Location_Top_mission_Guest_mode_standby:
			return true;
		}
		return false;
	}
}
