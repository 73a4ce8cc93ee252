/*
 * Registers every shared overlay page (connecting, network error, loading, dialogs, help, stamps,
 * league and nested windows) with the page list in Awake, and routes button events from those
 * dialogs back into the page objects. Each page class is paired with a serializable data object
 * that holds its prefabs, labels and callbacks, and reads it through cpm. A typical dialog runs in
 * this order: Open stores callbacks and registers a back-key handler, builds its window on first
 * use, sets texts, runs UpdateUI, then calls TransitPage. While the dialog is shown, Start turns
 * the shared system collider on and End turns it off. Close returns to Common_In, where PageIn
 * stays active.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;
using System;

public partial class CommonPageManager : ManagerPageBase
{
	#region ページマネージャー本体

	/// <summary>
	/// 各画面で共通しているコンポーネント(ヘッダー、フッター、タッチを止めるコライダー)
	/// </summary>
	[System.Serializable]
	public class DataPageCommon
	{
		public CommonHeader header;
		public CommonFooter footer;
		/// <summary>共通ダイアログを開いている間、後ろの画面のタッチを止める</summary>
		public BoxCollider systemCollider;
		/// <summary>フッターのタッチを止める</summary>
		public BoxCollider footerCollider;
		/// <summary>画面遷移中のタッチを止める</summary>
		public BoxCollider transitMask;

		/// <summary>
		/// Each of these three setters checks for null first, so a scene that leaves one of the
		/// colliders unassigned still works when pages turn colliders on or off.
		/// </summary>
		public void SystemColliderEnable(bool _enabled = true)
		{
			if (systemCollider != null) systemCollider.enabled = _enabled;
		}

		public void FooterColliderEnable(bool _enabled)
		{
			if (footerCollider != null) footerCollider.enabled = _enabled;
		}

		public void SetTransitMaskCollider(bool _enabled)
		{
			if (transitMask != null) transitMask.enabled = _enabled;
		}
	}

	/// <summary>
	/// キャラを並べて確認するダイアログ(合成の確認など)
	/// ウィンドウの本文の下にユニットアイコンを grid に並べる。
	/// </summary>
	[System.Serializable]
	public class DataPageCharaListConfirm : CommonDialogSetting
	{
		/// <summary>
		/// Each icon is built from this prefab under grid, and a copy of unitIconTexturePrefab is
		/// placed under it as its iconTexture (see CreateIcon).
		/// </summary>
		public GameObject unitIconPrefab;
		public GameObject unitIconTexturePrefab;
		public UIGrid grid;

		/// <summary>キャラ(所持キャラの番号)のアイコンを並べる</summary>
		public void Initialize(List<ulong> _charaList, UISprite _windowBg)
		{
			// The grid is emptied first, so opening the dialog again replaces the previous icons
			// instead of adding to them.
			ClearGrid();
			for (int i = 0; i < _charaList.Count; ++i)
			{
				string charaKey = _charaList[i].ToString();
				// An id that is not a key of ed.userCharas still gets an icon, drawn through
				// SetEject, so the icon count always equals the list length and LayoutGrid sizes
				// the window for every entry.
				if (ed.userCharas.ContainsKey(charaKey))
				{
					var chara = new CharaData();
					chara.chara_id = ed.userCharas[charaKey].chara_id;
					CreateIcon().EditUnitData(true, true, false, chara, false, false, UnitIconBase.SortType.None);
				}
				else
				{
					CreateIcon().SetEject(false, -1);
				}
			}
			LayoutGrid(_windowBg);
		}

		/// <summary>素材(キャラID と数)のアイコンを並べる(デッキ用)</summary>
		public void Initialize(List<CharaMaterialData> _charaList, UISprite _windowBg)
		{
			ClearGrid();
			for (int i = 0; i < _charaList.Count; ++i)
			{
				// Material entries carry chara_id directly, so unlike the overload above there is
				// no lookup in userCharas and no ejected placeholder.
				var chara = new CharaData();
				chara.chara_id = _charaList[i].chara_id;
				CreateIcon().EditUnitData(true, true, false, chara, false, false, UnitIconBase.SortType.None);
			}
			LayoutGrid(_windowBg);
		}

		UnitIconBase CreateIcon()
		{
			// The icon is instantiated under grid.transform, so grid.Reposition and childCount in
			// LayoutGrid include it.
			var unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, grid.transform);
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
			return unitIcon;
		}

		void ClearGrid()
		{
			NGUITools.DestroyChildren(grid.transform);
		}

		/// <summary>アイコンを並べ直し、並んだ行の分だけウィンドウを高くする</summary>
		void LayoutGrid(UISprite _windowBg)
		{
			grid.Reposition();
			int count = grid.transform.childCount;
			// A maxPerLine of 0 means no column limit, so all icons share one line; Mathf.Max
			// keeps perLine at 1 or more and the division below never divides by zero.
			int perLine = grid.maxPerLine > 0 ? grid.maxPerLine : Mathf.Max(count, 1);
			// Ceiling division. For example, 7 icons with maxPerLine 5 give (7+4)/5 = 2 lines, 5
			// icons give 1 line, and 0 icons give 0 lines, so the window does not grow.
			int lines = (count + perLine - 1) / perLine;
			if (_windowBg != null)
			{
				// The height is added to the window's current height rather than set to a fixed
				// value; a null _windowBg only skips the resize, and the icons are still laid out.
				_windowBg.height += (int)(grid.cellHeight * lines);
			}
		}
	}

	/// <summary>
	/// Shared header, footer and touch-blocking colliders that every page below switches through
	/// cpm.dataPageCommon.
	/// </summary>
	public DataPageCommon dataPageCommon = new DataPageCommon();

	/// <summary>
	/// Parent transforms for the pages. Awake passes each one to its page's constructor, and the
	/// matching Open or Start methods use them again as the CreateWindow root.
	/// </summary>
	public Transform rootPageConnecting;
	public Transform rootPageNetworkError;
	public Transform rootPageLoading;
	public Transform rootPageDialogWindow;
	public Transform rootPageCustumDialogWindow;
	public Transform rootPageConfirmDialogWindow;
	public Transform rootPageConfirmFrameWindow;
	public Transform rootPageFrameWindow;
	public Transform rootPageFriendDialogWindow;
	public Transform rootPageCharaListFullDialogWindow;
	public Transform rootPageMixFavoriteConfirm;
	public Transform rootPageMixRareConfirm;
	public Transform rootPageMultiStamp;
	public Transform rootPageAgreement;
	public Transform rootPageAgreementConfirm;
	public Transform rootPagePaymentItem;
	public Transform rootPageCommonScrollWindow;
	public Transform rootPageOtherMenuHelpDescription;
	public Transform rootPageOtherMenuSetting;
	public Transform rootPageRoomIDInputWindow;
	public Transform rootPageRoomGimmickWindow;
	public Transform rootPageNested1Window;
	public Transform rootPageNested2Window;
	public Transform rootPageCommonLeagueMatching;
	public Transform rootPageLeagueResetDialogWindow;
	public Transform rootPageChangeFrameInfoWindow;
	public Transform rootPageCommonSortFilterWindow;

	/// <summary>
	/// Per-page settings objects. Each page reads its own through a cpm property, so values set
	/// here before a page opens are what that page shows.
	/// </summary>
	public CommonPageConnecting.DataPageConnecting dataPageConnecting = new CommonPageConnecting.DataPageConnecting();
	public DataPageNetworkError dataPageNetworkError = new DataPageNetworkError();
	public CommonDialogSetting dataPageDialogWindow = new CommonDialogSetting();
	public CommonDialogSetting dataPageCustumDialogWindow = new CommonDialogSetting();
	public CommonDialogSetting dataPageConfirmDialogWindow = new CommonDialogSetting();
	public CommonDialogSetting dataPageConfirmFrameWindow = new CommonDialogSetting();
	public CommonDialogSetting dataPageFrameWindow = new CommonDialogSetting();
	public DataPageFriendDialogWindow dataPageFriendDialogWindow = new DataPageFriendDialogWindow();
	public DataPageCharaListFullDialogWindow dataPageCharaListFullDialogWindow = new DataPageCharaListFullDialogWindow();
	public DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm = new DataPageMixFavoriteConfirm();
	public DataPageMixRareConfirm dataPageMixRareConfirm = new DataPageMixRareConfirm();
	public DataPageMultiStamp dataPageMultiStamp = new DataPageMultiStamp();
	public CommonDialogSetting dataPageAgreement = new CommonDialogSetting();
	public CommonDialogSetting dataPageAgreementConfirm = new CommonDialogSetting();
	public CommonDialogSetting dataPagePaymentItem = new CommonDialogSetting();
	public DataPageCommonScrollWindow dataPageCommonScrollWindow = new DataPageCommonScrollWindow();
	public DataDescription dataDescription = new DataDescription();
	public DataPageOtherMenuSetting dataPageOtherMenuSetting = new DataPageOtherMenuSetting();
	public DataPageRoomIDInputWindow dataPageRoomIDInputWindow = new DataPageRoomIDInputWindow();
	public CommonDialogSetting dataPageRoomGimmickWindow = new CommonDialogSetting();
	public DataPageNestedWindow dataPageNested1Window = new DataPageNestedWindow();
	public DataPageNestedWindow dataPageNested2Window = new DataPageNestedWindow();
	public DataPageCommonLeagueMatching dataPageCommonLeagueMatching = new DataPageCommonLeagueMatching();
	public DataPageLeagueResetDialogWindow dataPageLeagueResetDialogWindow = new DataPageLeagueResetDialogWindow();
	public DataPageChangeFrameInfoWindow dataPageChangeFrameInfoWindow = new DataPageChangeFrameInfoWindow();
	public CommonDialogSetting dataPageCommonSortFilterWindow = new CommonDialogSetting();

	/// <summary>
	/// Page instances are assigned in Awake; other code calls Open and Close on these fields.
	/// </summary>
	public PageIn pageIn;
	public PageOut pageOut;
	public CommonPageConnecting pageConnecting;
	public PageNetworkError pageNetworkError;
	public PageLoading pageLoading;
	public PageDialogWindow pageDialogWindow;
	public PageCustumDialogWindow pageCustumDialogWindow;
	public PageConfirmDialogWindow pageConfirmDialogWindow;
	public PageConfirmFrameWindow pageConfirmFrameWindow;
	public PageFrameWindow pageFrameWindow;
	public PageFriendDialogWindow pageFriendDialogWindow;
	public PageCharaListFullDialogWindow pageCharaListFullDialogWindow;
	public PageMixFavoriteConfirm pageMixFavoriteConfirm;
	public PageMixRareConfirm pageMixRareConfirm;
	public PageMultiStamp pageMultiStamp;
	public PageAgreement pageAgreement;
	public PageAgreementConfirm pageAgreementConfirm;
	public PagePaymentItem pagePaymentItem;
	public PageCommonScrollWindow pageCommonScrollWindow;
	public PageOtherMenuHelpDescription pageOtherMenuHelpDescription;
	public PageOtherMenuSetting pageOtherMenuSetting;
	public PageRoomIDInputWindow pageRoomIDInputWindow;
	public PageRoomGimmickWindow pageRoomGimmickWindow;
	public PageNestedWindow pageNested1Window;
	public PageNestedWindow pageNested2Window;
	public PageCommonLeagueMatching pageCommonLeagueMatching;
	public PageLeagueResetDialogWindow pageLeagueResetDialogWindow;
	public PageChangeFrameInfoWindow pageChangeFrameInfoWindow;
	public PageCommonSortFilterWindow pageCommonSortFilterWindow;

	public override void Awake()
	{
		// The base Awake runs before any page is added, so pages is ready when AddPage is called.
		base.Awake();

		// PageIn and PageOut get no root transform; they switch the common layer on and off rather
		// than show a window of their own.
		pages.AddPage(pageIn = new PageIn(this, null));
		pages.AddPage(pageOut = new PageOut(this, null));
		pages.AddPage(pageConnecting = new CommonPageConnecting(this, rootPageConnecting));
		pages.AddPage(pageNetworkError = new PageNetworkError(this, rootPageNetworkError));
		pages.AddPage(pageLoading = new PageLoading(this, rootPageLoading));
		pages.AddPage(pageDialogWindow = new PageDialogWindow(this, rootPageDialogWindow));
		pages.AddPage(pageCustumDialogWindow = new PageCustumDialogWindow(this, rootPageCustumDialogWindow));
		pages.AddPage(pageConfirmDialogWindow = new PageConfirmDialogWindow(this, rootPageConfirmDialogWindow));
		pages.AddPage(pageConfirmFrameWindow = new PageConfirmFrameWindow(this, rootPageConfirmFrameWindow));
		pages.AddPage(pageFrameWindow = new PageFrameWindow(this, rootPageFrameWindow));
		pages.AddPage(pageFriendDialogWindow = new PageFriendDialogWindow(this, rootPageFriendDialogWindow));
		pages.AddPage(pageCharaListFullDialogWindow = new PageCharaListFullDialogWindow(this, rootPageCharaListFullDialogWindow));
		pages.AddPage(pageMixFavoriteConfirm = new PageMixFavoriteConfirm(this, rootPageMixFavoriteConfirm));
		pages.AddPage(pageMixRareConfirm = new PageMixRareConfirm(this, rootPageMixRareConfirm));
		pages.AddPage(pageMultiStamp = new PageMultiStamp(this, rootPageMultiStamp));
		pages.AddPage(pageAgreement = new PageAgreement(this, rootPageAgreement));
		pages.AddPage(pageAgreementConfirm = new PageAgreementConfirm(this, rootPageAgreementConfirm));
		pages.AddPage(pagePaymentItem = new PagePaymentItem(this, rootPagePaymentItem));
		pages.AddPage(pageCommonScrollWindow = new PageCommonScrollWindow(this, rootPageCommonScrollWindow));
		pages.AddPage(pageOtherMenuHelpDescription = new PageOtherMenuHelpDescription(this, rootPageOtherMenuHelpDescription));
		pages.AddPage(pageOtherMenuSetting = new PageOtherMenuSetting(this, rootPageOtherMenuSetting));
		pages.AddPage(pageRoomIDInputWindow = new PageRoomIDInputWindow(this, rootPageRoomIDInputWindow));
		pages.AddPage(pageRoomGimmickWindow = new PageRoomGimmickWindow(this, rootPageRoomGimmickWindow));
		// The two nested windows share one class and differ only in their root, TransitMode and
		// data object, so two nested levels can be open at once.
		pages.AddPage(pageNested1Window = new PageNestedWindow(this, rootPageNested1Window, TransitMode.Common_Nested1Window, dataPageNested1Window));
		pages.AddPage(pageNested2Window = new PageNestedWindow(this, rootPageNested2Window, TransitMode.Common_Nested2Window, dataPageNested2Window));
		pages.AddPage(pageCommonLeagueMatching = new PageCommonLeagueMatching(this, rootPageCommonLeagueMatching));
		pages.AddPage(pageLeagueResetDialogWindow = new PageLeagueResetDialogWindow(this, rootPageLeagueResetDialogWindow));
		pages.AddPage(pageChangeFrameInfoWindow = new PageChangeFrameInfoWindow(this, rootPageChangeFrameInfoWindow));
		pages.AddPage(pageCommonSortFilterWindow = new PageCommonSortFilterWindow(this, rootPageCommonSortFilterWindow));
	}

	/// <summary>
	/// 共通ページを遷移する。通信エラーへは再実行の処理を渡して開く。
	/// </summary>
	public void NextPage(TransitMode _transitMode, System.Action _retryCallback = null)
	{
		// A network error must go through pageNetworkError.Open, which stores _retryCallback
		// before the transition. Every other mode is passed straight to TransitPage, and
		// _retryCallback is ignored for them.
		if (_transitMode == TransitMode.Common_NetworkError)
		{
			pageNetworkError.Open(_retryCallback);
			return;
		}
		TransitPage(_transitMode);
	}

	/// <summary>設定ダイアログを開く</summary>
	public void OpenMenuSettingDialog(bool _isLanguage, bool _isPushEnabele, System.Action _callback)
	{
		pageOtherMenuSetting.Open(_isLanguage, _isPushEnabele, _callback);
	}

	/// <summary>フレンド対戦のルーム ID を入力するダイアログを開く。決定で _callback</summary>
	public void OpenFriendBattleIDSetting(System.Action _callback)
	{
		pageRoomIDInputWindow.Open(_callback);
	}

	#region ボタン
	public void OnClickErrorWindow()
	{
		// Handler for the error dialog's button. It reads the stored retry action and clears the
		// field before anything runs.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		System.Action retry = dataPageNetworkError.retryCallback;
		// Clearing before the call means that if the retried request fails again and reopens the
		// error page with a new callback, the old one is not run a second time.
		dataPageNetworkError.retryCallback = null;
		if (retry != null)
		{
			// 呼び出し元の通信をやり直す
			pageNetworkError.Retry();
			// Retry() switches to the connecting page first, so the connecting screen is showing
			// while the caller's request runs again.
			retry();
		}
		else
		{
			// With no retry action, pressing the button just returns to the common base state.
			pageIn.Open();
		}
	}

	public void OnClickFriendDialogYes()
	{
		// The back key is cleared before dispatch, because OpenCommon bound it to the No handler
		// and it must not fire again after the dialog answers.
		SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		dataPageFriendDialogWindow.OnClickYes(pageFriendDialogWindow.Close);
	}

	public void OnClickFriendDialogNo()
	{
		SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		dataPageFriendDialogWindow.OnClickNo(pageFriendDialogWindow.Close);
	}

	public void OnClickMixFavoriteConfirm()
	{
		// These mix handlers do not clear the back key here; the callbacks built in the pages'
		// Open methods clear it themselves before calling the caller's code.
		dataPageMixFavoriteConfirm.OnClickYes(pageMixFavoriteConfirm.Close);
	}

	public void OnClickMixRareConfirmOk()
	{
		dataPageMixRareConfirm.OnClickYes(pageMixRareConfirm.Close);
	}

	public void OnClickMixRareConfirmNo()
	{
		dataPageMixRareConfirm.OnClickNo(pageMixRareConfirm.Close);
	}

	public void OnClickLeagueResetDialogOK()
	{
		SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		dataPageLeagueResetDialogWindow.OnClickYes(pageLeagueResetDialogWindow.Close);
	}

	public void OnClickPaymentItemOk()
	{
		// The payment page handles its own OK logic; this method only forwards the button event to
		// it.
		pagePaymentItem.OnClickOk();
	}

	public void OnClickCloseOtherMenuHelpDescription()
	{
		SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		// Plays the cancel sound rather than the select sound, then clears the back key that Open
		// registered and returns to Common_In.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
		pageOtherMenuHelpDescription.Close();
	}
	#endregion

	#endregion

	#region PageCharaListFullDialogWindow

	// PageCharaListFullDialogWindow
	[System.Serializable]
	public class PageCharaListFullDialogWindow : PageBase
	{
		/// <summary>上部 配置数超過時のダイアログ</summary>
		public PageCharaListFullDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		/// <summary>
		/// Always reads the manager's current data object, so settings given to
		/// cpm.dataPageCharaListFullDialogWindow are what this page uses.
		/// </summary>
		private CommonPageManager.DataPageCharaListFullDialogWindow charaListFullDialogWindow { get { return cpm.dataPageCharaListFullDialogWindow; } }

		/// <summary>
		/// Kept from the latest Open call. The buttons read these fields when clicked, so one set
		/// of buttons serves every Open.
		/// </summary>
		private System.Action onDelCallback = null;
		private System.Action onExtCallback = null;
		private System.Action onMixCallback = null;
		private System.Action onConfirmCallback = null;
		
		public override void Start()
		{
			base.Start();

			// The window and its four buttons are built only once. The confirm button is given a
			// lambda that reads onConfirmCallback at click time rather than the value at creation,
			// so later Open calls still reach their own callback.
			if (charaListFullDialogWindow.window == null)
			{
				//生成
				charaListFullDialogWindow.CreateWindow(cpm.rootPageCharaListFullDialogWindow, null);
				//ボタン生成
				charaListFullDialogWindow.CreateButtons(onClickFulldialogDel, onClickFulldialogExt, onClickFulldialogMix, () => onConfirmCallback());
			}
			
			//編集
			charaListFullDialogWindow.UpdateUI();
			
			// 他の遷移画面などでディスアクティブされているので
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End()
		{
			base.End();

			// 他の遷移画面でアクティブされるかもしれないので
			cpm.dataPageCommon.SystemColliderEnable(false);
			// The back-key handler from Open is removed when the page ends, however the dialog was
			// left.
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		}

		public override void Update()
		{
			base.Update();

			// Pageがアクティブになった。
			if (isOnChanged && isOn)
			{
			}

			// アニメーションが終了した。
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Matches only its own mode, so moving to any other mode ends this page and runs End.
			return TransitMode.Common_CharaListFullDialogWindow == transitMode;
		}

		// ダイアログ設定して開く
		public void Open(System.Action delCallback, System.Action extCallback, System.Action mixCallback, System.Action _okCallback)
		{
			//消す
			System.Action okCallback = () =>
			{
				// The wrapper clears the back key before running the caller's OK action, so the
				// handler cannot run twice.
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				
				//閉じたらOKコールバックを呼ぶ
				_okCallback();
			};

			// Back and the confirm button share the same wrapper, so pressing back behaves exactly
			// like confirming.
			SingleObject<SceneManager>.instance.SetBackKeyCallback (okCallback);
			
			this.onDelCallback = delCallback;
			this.onExtCallback = extCallback;
			this.onMixCallback = mixCallback;
			this.onConfirmCallback = okCallback;


			// Texts are set before the transition, because Start runs UpdateUI when the page
			// becomes active.
			charaListFullDialogWindow.SetState();
			mpb.TransitPage(TransitMode.Common_CharaListFullDialogWindow);
		}

		// ダイアログを閉じる
		public void Close()
		{
			// Closing goes back to Common_In; End then turns off the system collider and clears
			// the back key.
			mpb.TransitPage(TransitMode.Common_In);
		}

		/// <summary>
		/// 削除ボタン
		/// </summary>
		public void onClickFulldialogDel()
		{
			// The select sound plays only when a callback was given. In every case the click ends
			// by returning to Common_In through pageIn.Open.
			if (onDelCallback != null)
			{
				SingleObject<AudioManager> .instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData> .instance.getSEVolume, false);

				onDelCallback();
			}

			// The dialog closes even when no delete callback was set.
			cpm.pageIn.Open();
		}

		/// <summary>
		/// 拡張ボタン
		/// </summary>
		public void onClickFulldialogExt()
		{
			if (onExtCallback != null)
			{
				SingleObject<AudioManager> .instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData> .instance.getSEVolume, false);

				onExtCallback();
			}

			cpm.pageIn.Open();
		}
		
		/// <summary>
		/// 合成ボタン
		/// </summary>
		public void onClickFulldialogMix()
		{
			if (onMixCallback != null)
			{
				SingleObject<AudioManager> .instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData> .instance.getSEVolume, false);

				onMixCallback();
			}

			cpm.pageIn.Open();
		}
	}
	
	// PageCharaListFullDialogWindow
	[System.Serializable]
	public class DataPageCharaListFullDialogWindow : CommonDialogSetting
	{
		// コンストラクタ
		public DataPageCharaListFullDialogWindow()
		{
		}
		
		public void CreateButtons(System.Action onDelClick,
		                          System.Action onExtClick, 
		                          System.Action onMixClick,
		                          System.Action onConfirm)
		{
			// Nothing is created until CreateWindow has made windowObject.
			if (windowObject == null)
			{
				return;
			}

			// Buttons are built only when the window has none yet and a button prefab is set, so
			// later calls leave the existing buttons alone.
			if (windowObject.buttons.Length == 0 && windowObject.buttonPrefab != null)
			{
				// Index order matters: 0 delete, 1 expand, 2 mix, 3 confirm. UpdateUI grays out
				// index 1, and it reads index 0 for the extra height.
				var _buttons = windowObject.CreateButton(4);

				// The three upper buttons sit one button width plus 16 apart. For example, width
				// 200, height 80 and buttonOffsetY 40 give posX = 216 and posY = 40 + 80 + 20 =
				// 140, which puts them one and a quarter button heights above the confirm row.
				int posX = _buttons[0].baseBg.width + (8 * 2);
				int posY = windowObject.buttonOffsetY + (_buttons[0].originalHeight) + _buttons[0].originalHeight / 4;

				// 「削除」ボタン↓
				_buttons[0].callback = onDelClick; 
				_buttons[0].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				_buttons[0].label.text = ed.GetLanguageData ("common_name_14");
				SetAnchorPoint(_buttons[0].baseBg, windowBg.transform, 
				               _buttons[0].originalWidth, 
				               _buttons[0].originalHeight, verticalPoint.bottom, -posX, posY); 
	
				// 「拡張」ボタン↓
				_buttons[1].callback = onExtClick;
				_buttons[1].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				_buttons[1].label.text = ed.GetLanguageData ("common_name_517");
				SetAnchorPoint(_buttons[1].baseBg, windowBg.transform, 
				               _buttons[1].originalWidth, 
				               _buttons[1].originalHeight, verticalPoint.bottom, 0, posY);

				// 「合成」ボタン↓
				_buttons[2].callback = onMixClick;
				_buttons[2].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				_buttons[2].label.text = ed.GetLanguageData ("common_name_11");
				SetAnchorPoint(_buttons[2].baseBg, windowBg.transform, 
				               _buttons[2].originalWidth, 
				               _buttons[2].originalHeight, verticalPoint.bottom, posX, posY);

				// 「確認」ボタン↓
				_buttons[3].callback = onConfirm;
				// The confirm button alone is green; it sits centered at buttonOffsetY, below the
				// row of three orange buttons.
				_buttons[3].setting.SetButtonType(CommonButtonSetting.ButtonType.green);
				_buttons[3].label.text = ed.GetLanguageData ("common_name_257");
				SetAnchorPoint(_buttons[3].baseBg, windowBg.transform, 
				               _buttons[3].originalWidth, 
				               _buttons[3].originalHeight, verticalPoint.bottom, 0, windowObject.buttonOffsetY);
			}
		}
		
		/// <summary>
		/// Anchors the body to the top of the window background, offset by three times the header
		/// font size; a font size of 30 gives an offset of 90.
		/// </summary>
		public void SetBodyPosition()
		{
			// 本文は親オブジェクトの外周やや下に配置
			CommonDialogSetting.SetAnchorPoint(bodyLabel, 
			                                   windowBg.transform, bodyLabel.width, bodyLabel.height, verticalPoint.top, 0, headerLabel.fontSize * 3);
		}
		/// <summary>
		/// Only the header and body texts are set here; UpdateUI shows them the next time it runs.
		/// </summary>
		public void SetState()
		{
			// メッセージ
			headerText = ed.GetLanguageData ("system_486");
			bodyText = ed.GetLanguageData ("system_488");
		}

		// UI 編集
		public new void UpdateUI()
		{
			// The base UpdateUI runs first, so the window has its normal size before the height of
			// one button row is added.
			base.UpdateUI();

			// ボタンで増えた分の高さ計算
			var buttonHeight = windowObject.buttons[0].baseBg.height;
			
			// ダイアログ本体とその背景(覆われる部分)の高さ設定
			windowBg.height += buttonHeight;
			// The background and the window are grown by the same amount, so the area behind the
			// dialog still matches the dialog's size.
			originalBg.height += buttonHeight;
			
			// 本体の位置も増える分調整
			Vector3 bodyPos = bodyLabel.transform.localPosition;
			// The body moves up by half the added height. For example, 80 extra pixels raise it by
			// 40 and keep it centered above the extra button row.
			bodyPos.y += (buttonHeight / 2);
			bodyLabel.transform.localPosition = bodyPos;
			
			// 拡張ボタンの状態見てグレーアウト判定
			bool isAddCharaLimit = ( ed.getCharaListAddLimit >= 1 ? false : true  );
			
			// The expand button is grayed out when getCharaListAddLimit is below 1, meaning no
			// further expansion is allowed, for example 0.
			window.buttons[1].setting.ChangeGrayOutMode(isAddCharaLimit);
		}
	}

	#endregion

	#region		PageIn

	/// <summary>
	/// Page Manager Mode In
	/// 通信中のダイアログをブラックアウトで隠します
	/// </summary>
	public class PageIn : PageBase
	{
		/// <summary>
		/// Base state of the common layer. The other common pages close back to Common_In, which
		/// activates this page.
		/// </summary>
		public PageIn(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		private DataPageCommon dataPageCommon		{ get { return cm.pageManager.dataPageCommon;			} } // 各画面で共通しているコンポーネントを纏めているクラス
		
		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			// The header's stamina animation is stopped whenever the common layer leaves Common_In
			// mode.
			dataPageCommon.header.staminaInfo.StopAnimetion();
		}

		public override void Update()
		{
			base.Update();
			
			// Pageがアクティブになった。
			if (isOnChanged && isOn)
			{
				
			}
		}



		// ページ切り替えの際に、どのCommonPageManagerを使うかを返して下さい。
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Stays active for every TransitMode valued above Common_In, so the common layer
			// remains on under the other common pages. It also stays active for lower modes
			// whenever mpb.sm.IsUseCommonHeader() returns true.
			return transitMode > TransitMode.Common_In || mpb.sm.IsUseCommonHeader();
		}

		public void Open()
		{
			// Used by button handlers as the generic way to close back to the base state.
			mpb.TransitPage(TransitMode.Common_In);
		}

	}
	#endregion

	#region PageLeagueResetDialogWindow
	
	// PageLeagueResetDialogWindow
	[System.Serializable]
	public class PageLeagueResetDialogWindow : PageBase
	{
		/// <summary>リーグリセット時のダイアログ</summary>
		public PageLeagueResetDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		/// <summary>
		/// The plate created by the most recent OpenCommon call.
		/// </summary>
		private LeagueLeaguePlate leaguePlate;

		private CommonPageManager.DataPageLeagueResetDialogWindow pageLeagueResetDialogWindow { get { return cpm.dataPageLeagueResetDialogWindow; } }

		public override void Start()
		{
			// The base Start runs before the collider is turned on, so the dialog appears with
			// background touches already blocked.
			base.Start();

			// 他の遷移画面などでディスアクティブされているので
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End()
		{
			base.End();

			// 他の遷移画面でアクティブされるかもしれないので
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();

			// Pageがアクティブになった。
			if (isOnChanged && isOn)
			{
			}

			// アニメーションが終了した。
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_LeagueResetDialogWindow == transitMode;
		}

		// ダイアログを開く
		void OpenCommon(uint _seasonId, uint _titleId, bool _isCloseNowPage)
		{
			// ダイアログ生成
			if (pageLeagueResetDialogWindow.window == null)
			{
				// The window is made once and wired to OnClickLeagueResetDialogOK, which is the
				// same handler the back key calls below.
				pageLeagueResetDialogWindow.CreateWindow(cpm.rootPageLeagueResetDialogWindow, cpm.OnClickLeagueResetDialogOK, null, pageLeagueResetDialogWindow.messageText);
			}
			
			// タイトル生成
			leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(pageLeagueResetDialogWindow.leaguePlatePrefab, pageLeagueResetDialogWindow.leaguePlateAnchor);
			// Shows the given season and title on the plate before the points are filled in.
			leaguePlate.SetLeaguePlate(_seasonId, _titleId);
			
			// ダイアログ状態設定
			pageLeagueResetDialogWindow.titlePointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), Math.Min(mpb.ed.selectedLeagueTitlePoint, 9999999).ToString());
			// Both values go through the same format key. The current points are capped at 9999999
			// and the remaining points at 99999999, so 12,345,678 current points display as
			// 9999999.
			pageLeagueResetDialogWindow.nextTitlePointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), Math.Min(mpb.ed.selectedLeagueRemainTitlePointToNextTitle, 99999999).ToString());
			// The slider shows selectedLeaguePercentageToNextTitle as given, without any scaling
			// here.
			pageLeagueResetDialogWindow.pointSlider.value = mpb.ed.selectedLeaguePercentageToNextTitle;
			
			// 開いた後に前の画面をボタン無効化しておきたい場合は前の画面を強制アウト
			if ( _isCloseNowPage )
			{
				// When asked, the scene's current page is sent to Transit_NONE before the dialog
				// opens, so its buttons cannot react under the dialog.
				mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
			}
			
			// ダイアログ編集
			pageLeagueResetDialogWindow.UpdateUI();
			
			// バックキーでOK扱い
			SingleObject<SceneManager>.instance.SetBackKeyCallback(dialog =>{SingleObject<CommonManager>.instance.pageManager.OnClickLeagueResetDialogOK();});
			
			// 開く
			mpb.TransitPage(TransitMode.Common_LeagueResetDialogWindow);
		}
		
		// ダイアログを開く
		public void Open(uint _seasonId, uint _titleId, System.Action callback)
		{
			// 状態設定
			pageLeagueResetDialogWindow.SetState(mpb.ed.GetLanguageData("system_875"), mpb.ed.GetLanguageData("system_876"), mpb.ed.GetLanguageData("common_name_449"), (Action<Action>) ((closeDialog) => {
				// The dialog is closed first, then the caller's callback runs, so the callback can
				// open another page without this dialog on top.
				closeDialog();
				callback();
			}), true);

			// Public opens never close the page underneath; only OpenCommon's flag can do that.
			OpenCommon(_seasonId, _titleId, false);
		}
		
		// ダイアログを閉じる
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
		
	// ダイアログ設定
	[System.Serializable]
	public class DataPageLeagueResetDialogWindow : CommonDialogSetting
	{
		/// <summary>
		/// Passed to CreateWindow as the label that shows the message.
		/// </summary>
		public UILabel messageText;						// メッセージのテキスト
		public GameObject leaguePlatePrefab;			// リーグのプレートのプレハブ
		public Transform leaguePlateAnchor;				// リーグのプレートのアンカー

		public UILabel titlePointLabel;					// 現在持ってる称号ポイント
		public UILabel nextTitlePointLabel;				// 次の称号までに必要な称号ポイント
		public UISlider pointSlider;					// ゲージの現在値
	}
	#endregion

	#region PageLoading

	// PageLoading
	[System.Serializable]
	public class PageLoading : PageBase
	{
		// コンストラクタ
		public PageLoading(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// Seconds left for the loading page to stay active; zero means it is inactive.
		/// </summary>
		private float duration =0;
		public override void Start()
		{
			base.Start();

			cpm.dataPageCommon.SystemColliderEnable(true);		
		}
		
		public override void End()
		{
			base.End();

			cpm.dataPageCommon.SystemColliderEnable(false);	
			
			duration =0;
		}
		
		
		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Each call subtracts Time.deltaTime and keeps the page active while time remains. For
			// example, SetDownloadIcon(1.5f) keeps it on until calls have used up 1.5 seconds of
			// deltaTime; End sets the value back to 0.
			if(duration>0.0f)
			{
				duration-=Time.deltaTime;
				return true;
			}
			return false;
		}
		
		public void SetDownloadIcon(float time)
		{
			// Both setters only set the duration, so the two kinds of loading behave the same
			// here.
			duration =time;
		}
		
		public void SetDataloadIcon(float time)
		{
			duration =time;
		}
		
	}
	#endregion
	
	#region	PageMixFavoriteConfirm

	// PageMixFavoriteConfirm
	[System.Serializable]
	public class DataPageMixFavoriteConfirm : CommonPageManager.DataPageCharaListConfirm
	{
		// コンストラクタ
		public DataPageMixFavoriteConfirm() {}

		/// <summary>
		/// Adds one icon per id under grid without clearing the grid first and without resizing the
		/// window. An id missing from userCharas gets an ejected icon, as in Initialize.
		/// </summary>
		protected void CreateIconForGrid(List<ulong> _charaList)
		{
            for (int i = 0; i < _charaList.Count; ++i)
			{
				var unitIcon = ResourceManager.CreateObject<UnitIconBase>	(unitIconPrefab, grid.transform);
				unitIcon.iconTexture		= ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);

                string charaKey = _charaList[i].ToString();
                if (ed.userCharas.ContainsKey(charaKey))
				{
                    var material = new CharaData();
                    material.chara_id = ed.userCharas[charaKey].chara_id;

					// 生成したアイコンを設定
					unitIcon.EditUnitData(true, true, false, material, false, false, UnitIconBase.SortType.None);
				}
				else
				{
					// ユーザーデータが見つからなかったら、void表示で生成
					unitIcon.SetEject(false, -1);
				}
			}
		}
	}
	
	// コールバック付き合成ダイアログクラス
	public class PageMixFavoriteConfirm : PageBase
	{
		public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public CommonPageManager.DataPageMixFavoriteConfirm pageMixFavoriteConfirm { get { return cpm.dataPageMixFavoriteConfirm; } }

		public override void Start()
		{
			base.Start();
			
			// 他の遷移画面などでディスアクティブされているので
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End()
		{
			base.End();

			// 他の遷移画面でアクティブされるかもしれないので
			cpm.dataPageCommon.SystemColliderEnable(false);

		}
		
		public override void Update()
		{
			base.Update();

			// Pageがアクティブになった。
			if (isOnChanged && isOn)
			{
			}
			
			// アニメーションが終了した。
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_MixFavoriteConfirm == transitMode;
		}
		
		// ダイアログ設定して開く
		public void Open(List<ulong> _charas, string _title, string _body, System.Action<System.Action> _okCallback)
		{
			//消す
			System.Action<System.Action> okCallback = (dialog) =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				
				//閉じたらコールバックを呼ぶ
				_okCallback(dialog);
				
			};
			
			// For this dialog the back key runs the OK wrapper, so pressing back confirms.
			SingleObject<SceneManager>.instance.SetBackKeyCallback (okCallback);
			
			if (pageMixFavoriteConfirm.window == null)
			{
				// The window is created once, then each Open sets the state, rebuilds the icons
				// through Initialize, which also grows windowBg, and runs UpdateUI before the
				// transition.
				pageMixFavoriteConfirm.CreateWindow(cpm.rootPageMixFavoriteConfirm, cpm.OnClickMixFavoriteConfirm);
				
			}
			
			// ダイアログを設定
			pageMixFavoriteConfirm.SetState(_title, _body , callback:okCallback);
			
			// キャラを生成
			pageMixFavoriteConfirm.Initialize(_charas, pageMixFavoriteConfirm.windowBg);
			
			//編集
			pageMixFavoriteConfirm.UpdateUI();
			
			mpb.TransitPage(TransitMode.Common_MixFavoriteConfirm);
		}
		
		// ダイアログを閉じる
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	#endregion

	#region PageMixRareConfirm

	// PageMixRareConfirm
	[System.Serializable]
	public class DataPageMixRareConfirm : CommonPageManager.DataPageCharaListConfirm
	{
		// コンストラクタ
		public DataPageMixRareConfirm() {}

		/// <summary>
		/// Hides the base CreateWindow only to return windowObject; the No handler is optional, and
		/// without it the base gets null.
		/// </summary>
		public new CommonDialogBase CreateWindow(Transform root, System.Action onYesClick, System.Action onNoClick=null)
		{
			// ベースクラスのウィンドウ生成
			base.CreateWindow( root, onYesClick, onNoClick );

			// ウィンドウの外枠
			return windowObject;
		}
	}
	
	// コールバック付き合成ダイアログクラス
	public class PageMixRareConfirm : PageBase
	{
		public PageMixRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public CommonPageManager.DataPageMixRareConfirm pageMixRareConfirm { get { return cpm.dataPageMixRareConfirm; } }

		public override void Start()
		{
			base.Start();
			
			// 他の遷移画面などでディスアクティブされているので
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End()
		{
			base.End();

			// 他の遷移画面でアクティブされるかもしれないので
			cpm.dataPageCommon.SystemColliderEnable(false);

		}
		
		public override void Update()
		{
			base.Update();

			// Pageがアクティブになった。
			if (isOnChanged && isOn)
			{
			}
			
			// アニメーションが終了した。
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_MixRareConfirm == transitMode;
		}
		
		// ダイアログ設定して開く
		public void Open(List<ulong> _charas, string _title, string _body, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback)
		{
			// Both wrappers clear the back key first, so whichever answer comes first leaves no
			// handler behind.
			var okCallback = new System.Action<System.Action>((dialog) =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();

				//閉じたらYESコールバックを呼ぶ
				_yesCallback(dialog);
			});
			
			var ngCallback = new System.Action<System.Action>((dialog) =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				
				//閉じたらNOコールバックを呼ぶ
				_noCallback(dialog);
			});

			// For this dialog the back key runs the No path, the opposite of the favorite confirm
			// dialog.
			SingleObject<SceneManager>.instance.SetBackKeyCallback (ngCallback);

			 if (pageMixRareConfirm.window == null)
			{
				// Window buttons go through the manager's OK and No handlers, which call
				// OnClickYes or OnClickNo on the data object with Close.
				pageMixRareConfirm.CreateWindow(cpm.rootPageMixRareConfirm, cpm.OnClickMixRareConfirmOk , cpm.OnClickMixRareConfirmNo);

			}

			// ダイアログを設定
			pageMixRareConfirm.SetState(_title, _body, null, null, okCallback, ngCallback, false);


			// キャラを生成
			pageMixRareConfirm.Initialize(_charas, pageMixRareConfirm.windowBg);

			//編集
			pageMixRareConfirm.UpdateUI();

			mpb.TransitPage(TransitMode.Common_MixRareConfirm);
		}
		
		// ダイアログ設定して開く( デッキ用 )
		public void Open(List<CharaMaterialData> _charas, string _title, string _body, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback)
		{
			// Same flow as the overload above, but Initialize takes the material entries' chara_id
			// directly with no lookup.
			var okCallback = new System.Action<System.Action>((dialog) =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				
				//閉じたらYESコールバックを呼ぶ
				_yesCallback(dialog);
			});
			
			var ngCallback = new System.Action<System.Action>((dialog) =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				
				//閉じたらNOコールバックを呼ぶ
				_noCallback(dialog);
			});
			
			SingleObject<SceneManager>.instance.SetBackKeyCallback (ngCallback);
			
			if (pageMixRareConfirm.window == null)
			{
				pageMixRareConfirm.CreateWindow(cpm.rootPageMixRareConfirm, cpm.OnClickMixRareConfirmOk , cpm.OnClickMixRareConfirmNo);
				
			}
			
			// ダイアログを設定
			pageMixRareConfirm.SetState(_title, _body, null, null, okCallback, ngCallback, false);
			
			
			// キャラを生成
			pageMixRareConfirm.Initialize(_charas, pageMixRareConfirm.windowBg);
			
			//編集
			pageMixRareConfirm.UpdateUI();
			
			mpb.TransitPage(TransitMode.Common_MixRareConfirm);
		}
		
		// ダイアログを閉じる
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	#endregion

	#region	PageMultiStamp

	// PageMultiStamp
	[System.Serializable]
	public class DataPageMultiStamp
	{
		public UIEventTrigger multiStampMenuCloseTrigger;
		
		/// <summary>
		/// Cached on first use so GetComponent runs only once.
		/// </summary>
		private BoxCollider collider;
		
		public void SetActiveMenuCloseTrigger(bool _active)
		{
			if (collider == null)
			{
				// The trigger object must have a BoxCollider; the lookup happens the first time
				// the trigger is turned on or off.
				collider = multiStampMenuCloseTrigger.GetComponent<BoxCollider>();
			}
			
			collider.enabled = _active;
		}
	}
	
	// マルチ救援申請
	public class PageMultiStamp : PageBase
	{
		public PageMultiStamp(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		
		private DataPageMultiStamp dataMultiStamp { get { return cpm.dataPageMultiStamp; } }
		
		public override void Start()
		{
			base.Start();
		}
		
		public override void End()
		{
			base.End();
			
			if (GameManager.instance)
			{
				// Closes the stamp menu only while a GameManager instance exists, for example
				// during a battle.
				GameManager.instance.CloseMultiStampMenu();
			}
		}
		
		public override void Update()
		{
			base.Update();
			
			// Pageがアクティブになった
			if (isOnChanged && isOn)
			{
				// The battle stamp menu is set up each time the page becomes active.
				cm.battleMultiStamp.Initialize();
			}
			
			if (GameManager.instance)
			{
				// Runs every frame. The close trigger takes touches only while GameManager's menu
				// window is closed, so a tap on an open menu window does not also close the stamp
				// menu.
				dataMultiStamp.SetActiveMenuCloseTrigger(!GameManager.instance.isOpenMenuWindow);
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_MultiStamp == transitMode;
		}
		
		public void Open()
		{
			mpb.TransitPage(TransitMode.Common_MultiStamp);
		}
		
		// ダイアログを閉じる
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	#endregion

	#region PageFriendDialogWindow

	public partial class PageFriendDialogWindow : PageBase
	{
		void OpenCommon(FriendData _friendData, bool _isCloseNowPage)
		{
			// ダイアログ生成
			if (pageFriendDialogWindow.window == null)
			{
				// Created once; its Yes and No go through the manager handlers, which clear the
				// back key and close the page.
				pageFriendDialogWindow.CreateWindow(cpm.rootPageFriendDialogWindow, cpm.OnClickFriendDialogYes, cpm.OnClickFriendDialogNo);
			}
			
			// 友達生成
			if (pageFriendDialogWindow.friendListItem == null)
			{
				// The friend row is created once and reused, and each Open only refills it through
				// SetDialogFriendState.
				pageFriendDialogWindow.friendListItem = ResourceManager.CreateObject<FriendListItem>(pageFriendDialogWindow.friendListItemPrefab, pageFriendDialogWindow.friendParent);
				// The row is shrunk to 85% in x and y to fit inside the dialog.
				pageFriendDialogWindow.friendListItem.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
			}
			// The row is refilled on every open, including when it already existed.
			pageFriendDialogWindow.friendListItem.SetDialogFriendState(_friendData);

			// 開いた後に前の画面をボタン無効化しておきたい場合は前の画面を強制アウト
			if ( _isCloseNowPage )
			{
				// Sends the scene's current page to Transit_NONE so it stops taking input while
				// the dialog is up.
				mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
			}
			
			// ダイアログ編集
			pageFriendDialogWindow.UpdateUI();
			
			var src = pageFriendDialogWindow.friendParent.transform.localPosition;
			// Placed after UpdateUI because it depends on the final window height. Integer math: a
			// height of 700 gives 350 - 270 = 80.
			src.y = pageFriendDialogWindow.windowBg.height / 2 - 270;
			pageFriendDialogWindow.friendParent.transform.localPosition = src;
			
			var body = pageFriendDialogWindow.window.bodyLabel.transform.localPosition;
			// The body text goes 100 units below the friend row; with the example above it ends at
			// -20.
			body.y = pageFriendDialogWindow.friendParent.transform.localPosition.y - 100;
			pageFriendDialogWindow.window.bodyLabel.transform.localPosition = body;
			
			// バックキーでキャンセル
			SingleObject<SceneManager>.instance.SetBackKeyCallback(dialog =>{SingleObject<CommonManager>.instance.pageManager.OnClickFriendDialogNo();});
			
			// 開く
			mpb.TransitPage(TransitMode.Common_FriendDialogWindow);
		}
		
		// ダイアログを開く
		public void Open(FriendData _friendData, string _title, string _body, string yesButton, System.Action<System.Action> _yesCallback, bool _isCloseNowPage = false)
		{
			// ダイアログ状態設定
			pageFriendDialogWindow.SetState(_title, _body, yesButton, _yesCallback, false);
			
			// The one-button overload; the back key still runs the No handler set in OpenCommon.
			OpenCommon(_friendData, _isCloseNowPage);
		}
		
		// ダイアログを開く
		public void Open(FriendData _friendData, string _title, string _body, string yesButton, string noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false)
		{
			// ダイアログ状態設定
			pageFriendDialogWindow.SetState(_title, _body, yesButton, noButton, _yesCallback, _noCallback, false);
			
			// The two-button overload passes separate Yes and No callbacks to SetState.
			OpenCommon(_friendData, _isCloseNowPage);
		}
		
		// ダイアログを閉じる
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	#endregion
	#region PageNetworkError

	// PageNetworkError
	[System.Serializable]
	public class PageNetworkError : PageBase
	{
		// コンストラクタ
		public PageNetworkError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		
		/// <summary>
		/// Shortcut to the ExternalData singleton, used here for the message texts.
		/// </summary>
		public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

		private CommonPageManager.DataPageNetworkError pageNetworkError { get { return cpm.dataPageNetworkError; } }
		
		public override void Start()
		{
			base.Start();

			// The window is created once, with its button wired to OnClickErrorWindow; the texts
			// are chosen again on every Start.
			if (pageNetworkError.window == null)
			{
				//生成
				pageNetworkError.CreateWindow(cpm.rootPageNetworkError, cpm.OnClickErrorWindow);
			}

			// DL失敗時はDLボタン出す
			if (UserCaching.AssetBundleCaching.errorCode == UserCaching.AssetBundleCaching.ErrorCode.NoSpace)
			{
				// Integer division by 1024 twice truncates the result. For example, 52,428,800
				// becomes 50 and anything below 1,048,576 becomes 0.
				int cacheSize = SingleObject<UserCaching.AssetBundleCaching>.instance.GetInstallSize() / 1024 / 1024;
				
				// A NoSpace download error shows a separate title and a body formatted with the
				// size; every other error uses the generic texts.
				pageNetworkError.SetState( ed.GetLanguageData("ui_title_0073"), string.Format(ed.GetLanguageData("ui_title_0074"), cacheSize), string.Empty);
			}
			else
			{
				//状態設定
				pageNetworkError.SetState(ed.GetLanguageData("system_99"), ed.GetLanguageData("system_64"), string.Empty);
			}
			
			//編集
			pageNetworkError.UpdateUI();
			
			// 初めて開いた時に呼ばれる。
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End()
		{
			base.End();

			// 他の遷移画面でアクティブされるかもしれないので
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			
			// Pageがアクティブになった。
			if (isOnChanged && isOn)
			{
			}

			// アニメーションが終了した。
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		// ページ切り替えの際に、どのCommonPageManagerを使うかを返して下さい。
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Active only in network error mode; Retry moves to Common_Connecting, and that ends
			// this page.
			return transitMode == TransitMode.Common_NetworkError;
		}
		
		// ダイアログを開く
		public void Open( System.Action _retryCallback = null )
		{
			// 呼び出し元のネットワーク処理を再実行できるように情報を登録してもらう
			pageNetworkError.retryCallback = _retryCallback;

			// The callback must be stored before the transition, because OnClickErrorWindow reads
			// it when the button is pressed.
			mpb.TransitPage(TransitMode.Common_NetworkError);
		}
		
		// 再接続
		public void Retry()
		{
			// Called by OnClickErrorWindow just before the stored retry action runs.
			mpb.TransitPage(TransitMode.Common_Connecting);
		}
	}
	
	// PageNetworkError
	[System.Serializable]
	public class DataPageNetworkError : CommonDialogSetting
	{
		// 再実行時コールバック
		public System.Action	retryCallback	= null;
		
		// コンストラクタ
		public DataPageNetworkError() {}
	}
	#endregion

	#region PageOtherMenuHelpDescription

	// PageOtherMenuHelpDescription
	[System.Serializable]
	public partial class PageOtherMenuHelpDescription : PageBase
	{
		// コンストラクタ
		public PageOtherMenuHelpDescription(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		
		private DataDescription dataDescription { get { return cpm.dataDescription; } }


		#region	override
		public override void Start()
		{
			base.Start();

			// 他の遷移画面などでディスアクティブされているので
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		
		public override void End()
		{
			base.End();
			
			// 他の遷移画面でアクティブされるかもしれないので
			cpm.dataPageCommon.SystemColliderEnable(false);
		}
		public override void Update()
		{
			base.Update();
			
			// Pageがアクティブになった。
			if (isOnChanged && isOn)
			{
				// The help content is rebuilt from the current help data each time the page
				// becomes active.
				StartHelpDescription();
			}


			// アニメーションが終了した。
			if (isTweensOnChanged && !isTweensOn())
			{
				// When the tweens stop, the generated labels and textures are removed, so the next
				// open starts with an empty root.
				NGUITools.DestroyChildren(dataDescription.rootParent.transform);
			}
		}
		
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_OtherMenu_HelpDescription == transitMode;
		}
		#endregion
		
		public void Open(System.Action _okCallback)
		{
			//消す
			System.Action okCallback = () =>
			{
				// The back-key handler is removed before the caller's callback runs.
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				
				//閉じたらOKコールバックを呼ぶ
				_okCallback();
			};

			// The back key is bound to the caller's callback; the close button goes through
			// OnClickCloseOtherMenuHelpDescription instead.
			SingleObject<SceneManager>.instance.SetBackKeyCallback(okCallback);
			
			// 開く
			mpb.TransitPage(TransitMode.Common_OtherMenu_HelpDescription);
		}

		public void Close()
		{
			
			mpb.TransitPage(TransitMode.Common_In);
		}



		#region	overrideTween

		protected override void OnChange(bool isOn)
		{
			// Replaces the base OnChange: it stores the new state, resets prevTween and pushes the
			// state to every tween, doing nothing more on a change.
			this.isOn = isOn;

			// Resetting prevTween lets the tween state change be seen again for this switch, which
			// the Update check on isTweensOnChanged depends on.
			prevTween			= false;

			if (tweens != null) 
			{
				foreach (Tween tween in tweens) 
				{
					// Every tween follows the page state, so opening plays them in and closing
					// plays them out.
					tween.isOn = this.isOn;
				}
			}
		}
		#endregion
		
		
		#region ヘルプ説明用

		/// <summary>
		/// Reused between opens; StartHelpDescription clears it before filling it again.
		/// </summary>
		List<HelpDescriptionObject> HelpDescriptionObjectList = new List<HelpDescriptionObject>();

		/// <summary>ヘルプ説明 の開始・表示</summary>
		protected void StartHelpDescription ()
		{
			// 初期座標
			dataDescription.rootParent.transform.localPosition = new Vector3 (-1, 80, 0);
			// Resetting the position and clip offset makes each help text start at the same scroll
			// position, whatever the last one was scrolled to.
			dataDescription.rootParent.GetComponent<UIPanel>().clipOffset = new Vector2(0,0);

			// ヘルプデータ
			HelpSubDirectory helpSubDir = mpb.ed.GetHelpSubData ();
			
			// タイトル 表示
			dataDescription.title.text = SingleObject<ExternalData>.instance.GetLanguageData(helpSubDir.TitleLangId);
			
			// 言語変換したヘルプの本文
			string helpText = SingleObject<ExternalData>.instance.GetLanguageData(helpSubDir.LangId);
			
			// 「[(2D)」と「]」を基準に文字列分割
			List<string> splitText = GetSplitText (helpText);
			
			// Sprite画像の名前を抜き出す
			List<string> textureNameList = GetTextureNameList(helpText);
			
			// ↑ ここまでは下でループで階層の順番に回す前に必要な前処理行なので、変数名等は必ずしもそれぞれの用途に合ったものではない
			
			// 表示させるオブジェクトのリストを定義
			HelpDescriptionObjectList.Clear ();
			
			// テキスト名リストのスキャン用
			int textureCount = 0;
			
			// まずは分割したテキストを階層順に回してスプライトかラベルかを判定してリストに追加
			for (int i = 0; i < splitText.Count; i++)
			{
				HelpDescriptionObject descriptionObject = new HelpDescriptionObject();

				// A piece becomes a sprite only when it equals the next expected texture name,
				// taken in order. For "A[(2D)img1]B" the pieces are A, img1 and B, the names list
				// is img1, and only the middle piece becomes a sprite.
				if (textureCount < textureNameList.Count && splitText [i].Equals (textureNameList [textureCount]))
				{
					descriptionObject.objectType = ObjectType.Sprite;
					descriptionObject.textureName = textureNameList [textureCount];
					
					textureCount++;
				}
				else
				{
					descriptionObject.labelString = splitText [i];
					descriptionObject.objectType = ObjectType.Label;
				}
				// リストに追加
				HelpDescriptionObjectList.Add (descriptionObject);
			}
			
			// 実際にオブジェクトを生成
			CreateHelpDescriptionObject(HelpDescriptionObjectList);


			GlobalCoroutine.Go(ResizeHelpDescriptionObject()); // クリッピングサイズを画像の高さに設定する
		}
		
		/// <summary>ヘルプ説明用のcipTextureを表す文字列「[(2D)」と「]」を基準に文字列分割</summary>
		List <string> GetSplitText (string text)
		{
			// 文字列分割後の格納用リスト
			List <string> textList = new List<string>();
			
			// 「[(2D)」を基準に分割		
			string[] splitAtFirst = text.Split(new string[]{ "[(2D)" }, System.StringSplitOptions.RemoveEmptyEntries);
			
			// そこからさらに「]」を基準に分割
			foreach (var splitUnit in splitAtFirst)
			{
				// Splitting every piece at "]" separates a texture name from the text after it;
				// RemoveEmptyEntries drops empty pieces, for example the empty piece after a "]"
				// at the end of the text.
				var splitAtAll = splitUnit.Split (new string[]{ "]" }, System.StringSplitOptions.RemoveEmptyEntries);
				
				for (int i = 0; i < splitAtAll.Length; i++) 
				{
					// 分割後の文字列をリストに格納
					textList.Add (splitAtAll[i]);
				}
			}
			// Texture names and text pieces come back mixed, in the order they appear, for
			// StartHelpDescription to tell apart.
			return textList;
		}
		
		/// <summary>ヘルプ用のcipTextureを表す文字列「[(2D)」と「]」を基準に文字列分割 後のCipTextureの名前</summary>
		List <string> GetTextureNameList (string text)
		{
			// 文字列抽出後の格納用リスト
			List <string> textList = new List<string>();
			
			// 「[(2D)」を基準に分割		
			string[] splitAtFirst = text.Split(new string[]{ "[(2D)" }, System.StringSplitOptions.RemoveEmptyEntries);
			
			// Starts at 1 because the piece before the first "[(2D)" is never a texture name; when
			// the text begins with the marker, RemoveEmptyEntries drops the empty leading piece and
			// the first name is at index 0.
			for (int i = text.StartsWith("[(2D)") ? 0 : 1; i < splitAtFirst.Length; i++) 
			{
				// Sprite画像の名前だけ取り出す
				string newText = splitAtFirst[i].Split (new string[]{ "]" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
				
				// 名前リストに格納
				textList.Add(newText);
			}
			return textList;
		}
		
		/// <summary>テキストなら Label 画像なら CipTextureを生成してリストに格納する</summary>
		void CreateHelpDescriptionObject (List<HelpDescriptionObject> _helpDescriptionList)
		{
			for (int i = 0; i < _helpDescriptionList.Count; i++) 
			{
				// Label entries never set textureName, so this check relies on it being null for
				// them; sprite entries always have a name.
				if (_helpDescriptionList[i].textureName == null)
				{
					_helpDescriptionList[i].gameObject = CreateHelpLabel(_helpDescriptionList[i].labelString);
				}
				else
				{
					_helpDescriptionList[i].gameObject = CreateHelpTexture(_helpDescriptionList[i].textureName);
				}
			}
		}
		
		
		
		#endregion
	}
	
	[System.Serializable]
	public class DataDescription
	{
		public GameObject rootParent;		// 説明オブジェクトを配置するルート親
		public UILabel title;				// 説明画面名

		public GameObject descriptionLabelPrehab;

		public GameObject helpTexturePrehab;
	}
	#endregion

}
