/*
 * Drives the tutorial overlay. It reads the tutorial step the scene manager is playing and picks a
 * state and a navigation window from that step's category. It builds or tears down the collider,
 * focus highlights, mask and cursor objects placed around the hole the player should touch. A
 * touch callback stored by Set or SetTouchCallBack runs from Update on each frame the input
 * manager reports a touch, and Destroy removes every overlay object and clears that callback. Most
 * dialog openers forward to the TutorialPageManager and are skipped while a tutorial is in play.
 * Start must run before Update, because Update reads the input manager that Start fetches or
 * creates.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;

public class TutorialManager : SingleObject<TutorialManager>
{
	/// <summary>
	/// Every focus object SetFocus creates. Unlike the single collider, mask and cursor, focuses
	/// accumulate until DestroyFocus removes them all.
	/// </summary>
	protected List<GameObject> tutorialFocus = new List<GameObject>();

	public TutorialPageManager tpm;
	public UIAtlas focusAtlas;
	/// <summary>
	/// Last alpha passed to SetMask, on the 0 to 255 scale that TutorialMask divides by 255.
	/// </summary>
	public float maskAlpha;
	public float offset;
	/// <summary>
	/// Offsets added to the hole position to give the far end of the cursor path in
	/// SetCursor(Transform, Rect, float).
	/// </summary>
	public float movingRangeX;
	public float movingRangeY;

	public ResourceManager rm
	{
		get
		{
			return SingleObject<ResourceManager>.instance;
		}
	}

	/// <summary>
	/// Caches the page manager on the same object and creates an InputManager when none exists, so
	/// Update has input to read.
	/// </summary>
	IEnumerator Start()
	{
		tpm = gameObject.GetComponent<TutorialPageManager>();
		nextPage = false;

		input = InputManager.getInstance;
		if( input == null ) {
			InputManager.Create();
			input = InputManager.getInstance;
		}

		yield break;
	}

	private void Update()
	{
		// The callback runs on every frame the input reports a touch action, for as long as a
		// callback is set.
		if( touchCallBack != null &&
			input.Action == InputManager.TouchAction.Touch ) {
			touchCallBack();
		}
	}

	protected GameObject tutorialCollider;
	protected GameObject tutorialMask;
	protected GameObject tutorialCursor;
	protected GameObject tutorialCursorHome;

	/// <summary>
	/// Size of the full-screen mask texture. TutorialMask treats hole coordinates as relative to
	/// the centre of this area.
	/// </summary>
	public const float TutorialWidth = 1334;
	public const float TutorialHeight = 1700;

	public delegate void TouchCallBack();

	public enum TutorialState : int
	{
		None = 0,
		Play = 1,
		Wait = 2,
		End = 3,
		Connect = 4
	}

	public TutorialState tutorialState = TutorialState.None;

	private InputManager input;

	/// <summary>
	/// True while state is Play. Otherwise it is true only when ExternalData exists and the stored
	/// player progress is below 7, so with no ExternalData it reports false unless a tutorial is
	/// playing.
	/// </summary>
	public bool isTutorialPlay
	{
		get
		{
			if( tutorialState == TutorialState.Play ) {
				return true;
			}
			if( !SingleObject<ExternalData>.isInstance ) {
				return false;
			}
			if( SingleObject<ExternalData>.instance.getPlayerTutorialProgress >= 7 ) {
				return false;
			}
			return true;
		}
	}

	public void PlayNextEvent()
	{
		if( tpm != null ) {
			tpm.OnClickTouchEvent();
		}
	}

	/// <summary>
	/// Set by PlayNextPage together with the scene target of that moment. isPlayNextPage becomes
	/// true only once the scene manager's current target differs from the recorded one, and
	/// PlayTutorialEvent clears the flag.
	/// </summary>
	private bool nextPage;
	private uint nowScene;
	public bool isPlayNextPage {
		get {
			return ( ( tpm != null ) && ( nowScene != tpm.sm.nowScene.to ) && ( nextPage == true ) );
		}
	}

	/// <summary>
	/// Advances the local tutorial, closes the navigation window and removes all overlay objects.
	/// The touch mask collider is turned on so touches stay blocked during the change.
	/// </summary>
	public void PlayNextPage()
	{
		if( tpm != null ) {
			nextPage = true;
			nowScene = tpm.sm.nowScene.to;

			tpm.touchMaskCollider.enabled = true;
			tpm.ed.NextLocalTutorial();
			tpm.CloseNaviWindow();

			Destroy();
		}
	}

	protected TouchCallBack touchCallBack;

	// チュートリアル進捗状況テキスト更新処理
	private void UpdateLocalTutorialProgress()
	{
		// Reloads the current tutorial list. A null or empty list counts as the tutorial being
		// finished, so the tutorial tracking event is sent before the progress text is refreshed.
		tpm.ed.LoadCurrentTutorialList();
		if( tpm.ed.getCurrentTutorialList==null || tpm.ed.getCurrentTutorialList.Count<1 ) {
			// チュートリアル終了通知（Adjust：チュートリアルイベント）
			AdjustManager.TutorialEvent( tpm.ed.playerParamInfo.GetTrackEventToken( "tutorial" ) );
		}

		SingleObject<TutorialManager>.instance.SetTutorialProgressText();
	}

	/// <summary>
	/// Dispatches on the category of the step the scene manager is playing. With no step, the
	/// singleton's touch mask collider is turned off so input is no longer blocked. A StartEvent
	/// step does nothing unless isStartEvent is true. In that case it advances the local tutorial
	/// and calls this method again with false, so the next step is dispatched in the same call.
	/// </summary>
	public void PlayTutorialEvent( bool isStartEvent = false )
	{
		nextPage = false;

		if( tpm == null ) {
			// When tpm is null on this object, the call goes through the singleton's tpm. It is
			// skipped when the singleton has no tpm either.
			if( SingleObject<TutorialManager>.instance.tpm != null ) {
				SingleObject<TutorialManager>.instance.tpm.touchMaskCollider.enabled = false;
			}
			return;
		}

		TutorialData data = SingleObject<SceneManager>.instance.getNowPlayTutorialData;

		if( data == null ) {
			SingleObject<TutorialManager>.instance.tpm.touchMaskCollider.enabled = false;
			return;
		}

		switch( (TutorialDataAsset.Categorys)data.category ) {
		case TutorialDataAsset.Categorys.StartEvent:	// チュートリアル開始タイミングイベント
			if( isStartEvent == true ) {
				tpm.touchMaskCollider.enabled = true;

				tutorialState = TutorialState.Play;
				SingleObject<TutorialManager>.instance.tpm.ed.NextLocalTutorial();
				SingleObject<TutorialManager>.instance.PlayTutorialEvent(false);
			}
			break;

		case TutorialDataAsset.Categorys.TouchEvent:	// フォーカス＆タッチで進捗
		case TutorialDataAsset.Categorys.FocusEvent:	// 単なるフォーカス
			tutorialState = TutorialState.Play;

			tpm.OpenNaviMessageWindow( tpm.ed.transitParam, data );
			break;
	
		case TutorialDataAsset.Categorys.Wait:		// チュートリアル操作停止(トランジション時服装変更/ライブ開始/ライブ結果(start/miss/result)/search item
			tutorialState = TutorialState.Wait;

			tpm.OpenNaviTutorialData( tpm.ed.transitParam, data );
			break;
		case TutorialDataAsset.Categorys.EndEvent:		// チュートリアル終了タイミングイベント
			// An end step blocks touches on both the tutorial mask and the transition mask, then
			// stores the next progress value before choosing where to go.
			tutorialState = TutorialState.End;

			tpm.touchMaskCollider.enabled = true;
			if( SingleObject<CommonManager>.isInstance ) {
				SingleObject<CommonManager>.instance.SetTransitMaskCollider( true );
			}

			tpm.ed.SetPlayerTutorialProgress( tpm.ed.getPlayerNextTutorialProgress );

			// チュートリアル中に直リンクで遊んだ場合はチュートリアル進捗更新APIが飛ばない処理がある
			if( SingleObject<ExternalData>.instance.getPlayerTutorialProgress < 7 )
			{
				// Progress still below 7 after the update returns to the home scene. At 7 or more,
				// the startup request runs instead and moves to the connect scene when it
				// succeeds.
				SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneHome, TransitMode.Home_Home, false );
			}
			else {
				TutorialEndAPICall();
			}

			TutorialEventButton.Reset();
			tpm.OpenNaviTutorialData( tpm.ed.transitParam, data );

			// チュートリアル進捗状況テキスト更新
			UpdateLocalTutorialProgress();

			break;
		case TutorialDataAsset.Categorys.Connect:		// チュートリアル終了後画面
			tutorialState = TutorialState.Connect;

			tpm.OpenNaviTutorialData( tpm.ed.transitParam, data );
			break;
		}
	}

	/// <summary>
	/// Sends the startup request. An accepted status loads the connect scene and disables the
	/// footer colliders. On an exception a network dialog opens, and its retry action calls this
	/// method again, with no limit on attempts.
	/// </summary>
	private void TutorialEndAPICall()
	{
		SingleObject<NetworkManager>.instance.StartUp( ( Net.CommonData res ) =>
		{
			if( NetworkManager.IsStartUpConflictResponseOk( ( StatusCode )res.status_code ) ) {
				SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneConnect, TransitMode.Connect_Connecting, false );

				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable( false );
			}
		},
		( Exception ex ) =>
		{
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
				( System.Action Retry ) =>
				{
					// リトライ
					TutorialEndAPICall();
				} );
		} );
	}

	/// <summary>
	/// Needs tpm to be set, because the navigation window is closed through it.
	/// </summary>
	public void CloseTutorialEvent()
	{
		tpm.CloseNaviWindow();
		Destroy();
	}

	/// <summary>
	/// Opens the description window for the current transit and falls back to the help check when
	/// none opens. Nothing happens without a page manager or while isTutorialPlay is true.
	/// </summary>
	public void PlayDescriptionDisplayEvent()
	{
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				if( !tpm.OpenDescriptionWindow( tpm.ed.transitParam ) ) {
					// ヘルプページ表示チェック
					OpenHelpEvent( tpm.ed.transitParam );
				}
			}
		}
	}

	/// <summary>
	/// Returns whether a news window opened. It is false when there is no page manager or a
	/// tutorial is in play.
	/// </summary>
	public bool PlayNewsDisplayEvent()
	{
		bool isOpenFlag = false;
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				isOpenFlag = tpm.OpenNewsWindow( tpm.ed.transitParam );
			}
		}
		return isOpenFlag;
	}

	public void OpenHelpEvent( TransitParam _transitParam )
	{
		int mainIdx = -1;
		int subIdx = -1;
		if( mainIdx < 0 ) {
			return;
		}
		if( subIdx < 0 ) {
			return;
		}

		bool isPlay = false;
		// A help page is shown when the user has no record for the main index, or when that
		// record's list lacks the sub index. Showing it stores the pair, so the same page is not
		// shown twice.
		if( tpm.ed.userInfo.playHelpNo.Exists( ( PlayHelpNumbers helpNo ) =>
		{
			return helpNo.key == mainIdx;
		} ) ) {
			List<int> helpNo = tpm.ed.userInfo.playHelpNo.Find( ( PlayHelpNumbers _helpNo ) =>
			{
				return _helpNo.key == mainIdx;
			} ).value;

			if( !helpNo.Contains( subIdx ) ) {
				isPlay = true;
			}
		}
		else {
			isPlay = true;
		}

		if( isPlay == true ) {
			tpm.ed.userInfo.SetPlayHelpNo( mainIdx, subIdx );
			tpm.cm.OpenHelpPageDialog( mainIdx, subIdx );
		}
	}

	/// <summary>
	/// The dialog openers from here on share one guard: nothing opens without a page manager or
	/// while isTutorialPlay is true.
	/// </summary>
	public void OpenDescriptionDialog( int descriptionId )
	{
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				tpm.OpenDescriptionWindow( descriptionId );
			}
		}
	}

	public void OpenDescriptionDialog( TransitMode _mode )
	{
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				tpm.OpenDescriptionWindow( _mode );
			}
		}
	}

	public void OpenDescriptionDisplay( string _title, string _text )
	{
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				tpm.OpenDescriptionWindow( _title, _text );
			}
		}
	}

	public void OpenRankAchievementDialog( int _achievemtCategory )
	{
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				tpm.OpenRankAchievementWindow( _achievemtCategory );
			}
		}
	}

	public void OpenRankAllAchievementDialog( int _achievemtCategory )
	{
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				tpm.OpenRankAllAchievementWindow( _achievemtCategory );
			}
		}
	}

	public void OpenAchievementDialog( ShinobiAchievementsData achievementData, bool isRewardEnable = false )
	{
		if( tpm != null ) {
			if( !isTutorialPlay ) {
				tpm.OpenAchievementWindow( achievementData, isRewardEnable );
			}
		}
	}

	//--------------------------------------------------------------------------

	// チュートリアル演出設定
	public void Set( Transform parent, Rect hole, bool isCollider, bool isFocus, bool isMask, bool isCursor, TouchCallBack callBack = null )
	{
		// Builds the chosen overlay parts around the same hole, in the order collider, focus,
		// mask, cursor. It always replaces the touch callback, so passing null clears an earlier
		// one.
		if( isCollider ) {
			SetCollider( parent, hole );
		}
		if( isFocus ) {
			SetFocus( parent, hole, 0 );
		}
		if( isMask ) {
			SetMask( parent, hole );
		}
		if( isCursor ) {
			SetCursor( parent, hole );
		}

		touchCallBack = callBack;
	}

	// Collider設定
	public void SetCollider( Transform parent, Rect hole )
	{
		// Only one collider exists at a time. An earlier one is destroyed immediately before the
		// new one is made.
		if( tutorialCollider != null ) {
			DestroyImmediate( tutorialCollider );
		}

		tutorialCollider = new GameObject( "Collider" );
		tutorialCollider.layer = 17;
		TutorialCollider component = tutorialCollider.AddComponent<TutorialCollider>();

		if( parent != null ) {
			tutorialCollider.transform.parent = parent;
			tutorialCollider.transform.localPosition = new Vector3( 0, 0 );
			tutorialCollider.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}

		component.SetCollider( hole );
	}

	// Focus設定
	public void SetFocus( Transform parent, Rect hole, int emphasis = 0 )
	{
		// Focus objects sit at the hole position. The collider, mask and cursor sit at the
		// parent's origin and take the hole in their own setup instead.
		GameObject focusObject = new GameObject( "Focus" );
		focusObject.layer = 17;
		TutorialFocus focus = focusObject.AddComponent<TutorialFocus>();

		if( parent != null ) {
			focusObject.transform.parent = parent;
			focusObject.transform.localPosition = new Vector3( hole.x, hole.y );
			focusObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}

		focus.SetFocus( hole, focusAtlas, offset );

		// emphasis is cast to FocusEmphasis. Values outside the three listed cases leave the focus
		// without emphasis.
		switch( (TutorialDataAsset.FocusEmphasis)emphasis ) {
		case TutorialDataAsset.FocusEmphasis.None:			// なし
			break;
		case TutorialDataAsset.FocusEmphasis.Flashing:		// 輝度変化
			focus.SetFocusAlpha( 0.6f );
			break;
		case TutorialDataAsset.FocusEmphasis.Scaling:		// 拡縮
			focus.SetFocusScaling( 0.6f, 0.6f );
			break;
		}

		tutorialFocus.Add( focusObject );
	}

	// Mask設定
	public void SetMask( Transform parent, Rect hole, float _maskAlpha = 128.0f )
	{
		// The default alpha of 128 is on a 0 to 255 scale. TutorialMask divides it by 255, so 128
		// gives about 0.5 opacity.
		if( tutorialMask != null ) {
			DestroyImmediate( tutorialMask );
		}

		tutorialMask = new GameObject( "Mask" );
		tutorialMask.layer = 17;
		TutorialMask component = tutorialMask.AddComponent<TutorialMask>();

		if( parent != null ) {
			tutorialMask.transform.parent = parent;
			tutorialMask.transform.localPosition = new Vector3( 0, 0 );
			tutorialMask.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}

		maskAlpha = _maskAlpha;
		component.SetMask( hole, _maskAlpha );
	}

	// Cursor設定
	public void SetCursor( Transform parent, Rect hole, float rotation = 0.0f )
	{
		Vector2 from = new Vector2( hole.x, hole.y );
		// Example: a hole at (100, 50) with ranges 40 and -20 gives a path from (100, 50) to (140,
		// 30).
		Vector2 to = new Vector2( hole.x + movingRangeX, hole.y + movingRangeY );

		SetCursor( parent, from, to, rotation );
	}

	// Cursor設定
	public void SetCursor( Transform parent, Vector2 from, Vector2 to, float rotation = 0.0f )
	{
		if( tutorialCursor != null ) {
			DestroyImmediate( tutorialCursor );
		}

		tutorialCursor = new GameObject( "Cursor" );
		tutorialCursor.layer = 17;
		TutorialCursor component = tutorialCursor.AddComponent<TutorialCursor>();

		if( parent != null ) {
			tutorialCursor.transform.parent = parent;
			tutorialCursor.transform.localPosition = new Vector3( 0, 0 );
			tutorialCursor.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}

		tutorialCursor.transform.localRotation = Quaternion.Euler( 0, 0, rotation );

		component.SetCursor( from, to, focusAtlas );

		// The home cursor is fixed at the midpoint of the path. From (100, 50) to (140, 30) it is
		// (120, 40), passed as both ends so it does not travel.
		Vector2 home = from + ( ( to - from ) / 2.0f );

		SetCursorHome( parent, home, home, rotation );
	}

	// Cursor設定
	public void SetCursorHome( Transform parent, Vector2 from, Vector2 to, float rotation = 0.0f )
	{
		if( tutorialCursorHome != null ) {
			DestroyImmediate( tutorialCursorHome );
		}

		tutorialCursorHome = new GameObject( "CursorHome" );
		tutorialCursorHome.layer = 17;
		// Created inactive. ChangeCursorHome swaps it with the moving cursor, so when both exist
		// only one is active.
		tutorialCursorHome.SetActive( false );
		TutorialCursor component = tutorialCursorHome.AddComponent<TutorialCursor>();

		if( parent != null ) {
			tutorialCursorHome.transform.parent = parent;
			tutorialCursorHome.transform.localPosition = new Vector3( 0, 0 );
			tutorialCursorHome.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}

		tutorialCursorHome.transform.localRotation = Quaternion.Euler( 0, 0, rotation );

		component.SetCursor( from, to, focusAtlas );
	}

	public void ChangeCursorHome( bool flag )
	{
		if( tutorialCursorHome != null ) {
			tutorialCursorHome.SetActive( flag );
		}
		if( tutorialCursor != null ) {
			tutorialCursor.SetActive( !flag );
		}
	}

	// CallBack設定
	public void SetTouchCallBack( TouchCallBack callBack )
	{
		touchCallBack = callBack;
	}

	/// <summary>
	/// Removes every overlay object and clears the touch callback, so Update stops firing it.
	/// </summary>
	public void Destroy()
	{
		DestroyCollider();
		DestroyFocus();
		DestroyMask();
		DestroyCursor();

		touchCallBack = null;
	}

	// Collider破棄
	public void DestroyCollider()
	{
		if( tutorialCollider != null ) {
			DestroyImmediate( tutorialCollider );
			tutorialCollider = null;
		}
	}

	// Focus破棄
	public void DestroyFocus()
	{
		// Destroys all focuses in one pass, then empties the list so later calls find nothing
		// stale.
		foreach( var item in tutorialFocus ) {
			DestroyImmediate( item );
		}

		tutorialFocus.Clear();
	}

	// Mask破棄
	public void DestroyMask()
	{
		if( tutorialMask != null ) {
			DestroyImmediate( tutorialMask );
			tutorialMask = null;
		}
	}

	// Cursor破棄
	public void DestroyCursor()
	{
		if( tutorialCursor != null ) {
			DestroyImmediate( tutorialCursor );
			tutorialCursor = null;
		}
		if( tutorialCursorHome != null ) {
			DestroyImmediate( tutorialCursorHome );
			tutorialCursorHome = null;
		}
	}

	// 初期化
	public static TutorialManager Create()
	{
		// Loads the manager prefab from Resources, renames the instance and resets its transform.
		// Start on the new object later fills tpm and the input manager.
		GameObject prefab = ( GameObject )Instantiate( Resources.Load( "Prefabs/Manager/TutorialManager" ) );
		TutorialManager manager = prefab.GetComponent<TutorialManager>();
		manager.name = "TutorialManager";
		Transform parent = manager.gameObject.transform;
		parent.localScale = Vector3.one;
		parent.localPosition = Vector3.zero;

		return manager;
	}

	public void SetTutorialProgressText()
	{
		if( tpm != null ) {
			tpm.SetTutorialProgressText();
		}
	}

	// 開いているウィンドウの判定用
	public bool IsOpenDescriptionPage()
	{
		if( tpm == null ) {
			return false;
		}
		return tpm.IsOpenDescriptionPage();
	}

	// 開いているウィンドウの判定用
	public bool IsOpenAchievementPage()
	{
		if( tpm == null ) {
			return false;
		}
		return tpm.IsOpenAchievementPage();
	}

	// 開いている報酬受け取り確認の判定用
	public bool IsOpenAchievementRewardConfirm()
	{
		if( tpm == null ) {
			return false;
		}
		return tpm.IsOpenAchievementRewardConfirm();
	}

	// 開いている任務溜まりテロップの判定用
	public bool IsReserveAchievementTelop()
	{
		// True if either telop page is on or any telop is waiting in the reserve list. False
		// without a page manager.
		if( tpm == null ) {
			return false;
		}
		if( tpm.pageAchievementTelop.isOn == true ) {
			return true;
		}
		if( tpm.pageBeginnerAchievement.isOn == true ) {
			return true;
		}

		return ( tpm.reserveAchievementTelop.Count > 0 );
	}
}
