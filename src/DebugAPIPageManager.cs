/*
 * Drives the debug API scene. Once common initialization has finished, it builds one page object
 * for each serialized root Transform and registers them all. It then calls cm.SceneFadeOut and, in
 * its callback, transits to the start mode. Buttons on those pages call the public OnClick
 * handlers here, which play a sound, set shared state such as itemType, presentType and
 * OnClickButton_Type, prefill an input widget from the current player values and pass the next
 * mode to sm.TransitTo. The OK handlers send the entered value through nm and open a dialog whose
 * close returns to a parent page, and BackPage maps each current mode to its parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// デバッグシーンページ管理
/// </summary>
public partial class DebugAPIPageManager : ManagerPageBase
{
	/// <summary>
	/// Scene-assigned data objects for the top menu and the character menu.
	/// </summary>
	public DataPageDebugAPITopMenu dataPageDebugAPITopMenu;
	public DataPageDebugcharaMenu dataPageDebugCharaMenu;

	/// <summary>
	/// APIトップページ
	/// </summary>
	public Transform rootAPITopPage;
	/// <summary>
	/// フレンドAPIページ
	/// </summary>
	public Transform rootFriendAPIPage;
	/// <summary>
	/// プレイヤー情報APIページ
	/// </summary>
	public Transform rootPlayerAPIPage;
	/// <summary>
	/// キャラAPIページ
	/// </summary>
	public Transform rootCharaAPIPage;
	/// <summary>
	/// ミッションAPIページ
	/// </summary>
	public Transform rootMissionAPIPage;
	/// <summary>
	/// PvP_APIページ
	/// </summary>
	public  Transform rootPvPAPIPage;
	/// <summary>
	/// システムAPIページ
	/// </summary>
	public Transform rootSystemAPIPage;
	/// <summary>
	/// 忍界対戦_APIページ
	/// </summary>
	public Transform rootNinkaiAPIPage;
	/// <summary>
	/// スタミナ入力ウィンドウページ
	/// </summary>
	public Transform rootPageStaminaInputWindow;
	/// <summary>
	/// アイテム増減時選択ページ
	/// </summary>
	public Transform rootPageModItemSelect;
	/// <summary>
	/// アイテムの増減操作画面
	/// </summary>
	public Transform rootPageModItemInputWindow;
	/// <summary>
	/// プレイヤーランクのデバッグウィンドウページ
	/// </summary>
	public Transform rootPagePlayerRankInputWindow;
	/// <summary>
	/// 経験値入力ウィンドウページ
	/// </summary>
	public Transform rootPageAddExpInputWindow;
	/// <summary>
	/// チュートリアル処理API入力ウィンドウページ
	/// </summary>
	public Transform rootPageTutorialInputWindow;
	/// <summary>
	/// デバッグAPI:ログイン処理変更のログイン状態操作入力ウィンドウページ
	/// </summary>
	public Transform rootPageModLoginInputWindow;	
	/// <summary>
	/// 変更対象のミッション選択ページ
	/// </summary>
	public Transform rootPageModMissionSelect;
	/// <summary>
	/// ミッション完了サポートページ
	/// </summary>
	public Transform rootPageMissionSupport;
	/// <summary>
	/// PvPエナジー入力ウィンドウページ
	/// </summary>
	public Transform rootPagePvPEnergyInputWindow;
	/// <summary>
	///  PvPポイント操作入力ウィンドウページ
	/// </summary>
	public Transform rootPageModPvPPointInputWindow;
	/// <summary>
	/// PvP勝敗数操作入力ページ
	/// </summary>
	public Transform rootPageModPvPWinLoseInputWindow;
	/// <summary>
	/// キャラ追加入力ウィンドウページ
	/// </summary>
	public Transform rootPageAddChara;
	/// <summary>
	/// キャラ操作ページ
	/// </summary>
	public Transform rootPageModChara;
	/// <summary>
	/// 図鑑更新のデバッグウィンドウ
	/// </summary>
	public Transform rootPageModBook;
	/// <summary>
	/// リスト展開のリスト選択ページ
	/// </summary>
	public Transform rootPageListExtending;
	/// <summary>
	/// リスト展開指定用のページ
	/// </summary>
	public Transform rootPageExtendListSelect;
	/// <summary>
	/// API使用学校対戦ウィンドウ
	/// </summary>
	public Transform rootPageWinLoseInputWindow;
	/// <summary>
	/// ランク→称号獲得数ウィンドウページ
	/// </summary>
	public Transform rootPageNinkaiRankTitleWinInputWindow;
	/// <summary>
	/// 称号判定ウィンドウ
	/// </summary>
	public Transform rootPageTitlePointInputWindow;
	/// <summary>
	/// ポイント判定ウィンドウ
	/// </summary>
	public Transform rootPageRankPointInputWindow;
	/// <summary>
	/// ネコバCoinAPIウィンドウ
	/// </summary>
	public Transform rootPageNekoBaaCoinInputWindow;
	/// <summary>
	/// マッチング処理結果のグループ数操作入力ページ
	/// </summary>
	public Transform rootPageNinkaiMatchingGroupWindow;
	/// <summary>
	/// ガシャAPIページ
	/// </summary>
	public Transform rootGahsaAPITopPage;
	/// <summary>
	/// ガシャカウント操作画面
	/// </summary>
	public Transform rootpageGashaCountResetWindow;
	/// <summary>
	/// ステップガシャ操作
	/// </summary>
	public Transform rootPageModStepGashaWindow;
	/// <summary>
	/// 忍界対戦ロック状態操作ウィンドウ
	/// </summary>
	public Transform rootPageNinkaiLockStateWindow;


	/// <summary>
	/// Runtime page objects, one for each root Transform above. Start creates each one with this
	/// manager and its root and registers it with pages, so these fields stay null until Start has
	/// passed its common initialization wait.
	/// </summary>
	APITopPage              apiTopPage;
	FriendAPIPage           friendAPIPage;
	PlayerAPIPage           playerAPIPage;
	CharaAPIPage            charaAPIPage;
	MissionAPIPage          missionAPIPage;
	PvPAPIPage              pvpAPIPage;
	SystemAPIPage           systemAPIPage;
	NinkaiAPIPage           ninkaiAPIPage;
	PageStaminaInputWindow  pageStaminaInputWindow;
	PageModItemSelect       pageModItemSelect;
	PageModItemInputWindow  pageModItemInputWindow;	
	PagePlayerRankInputWindow pagePlayerRankInputWindow;
	PageAddExpInputWindow pageAddExpInputWindow;
	PageTutorialInputWindow pageTutorialInputWindow;
    PageModLoginInputWindow pageModLoginInputWindow;
    PageModMissionSelect	pageModMissionSelect;
    PageMissionSupport		pageMissionSupport;
	PagePvPEnergyInputWindow pagePvPEnergyInputWindow;
	PageModPvPPointInputWindow pageModPvPPointInputWindow;
	PageModPvPWinLoseInputWindow pageModPvPWinLoseInputWindow;
	PageAddChara pageAddChara;
	PageModChara pageModChara;
	PageModBook pageModBook;
	PageListExtending pageListExtending;
	PageExtendListSelect pageExtendListSelect;
	PageWinLoseInputWindow pageWinLoseInputWindow;
	PageNinkaiRankTitleWinInputWindow pageNinkaiRankTitleWinInputWindow;
	PageTitlePointInputWindow pageTitlePointInputWindow;
	PageRankPointInputWindow pageRankPointInputWindow;
	PageNekoBaaCoinInputWindow pageNekoBaaCoinInputWindow;
	PageNinkaiMatchingGroupWindow pageNinkaiMatchingGroupWindow;
	GashaAPIPage gashaAPIPage;
	PageGashaCountResetWindow pageGashaCountResetWindow;
	PageModStepGashaWindow pageModStepGashaWindow;
	PageNinkaiLockStateWindow pageNinkaiLockStateWindow;

	/// <summary>増減対象のアイテムの種類</summary>
	uint itemType;
	/// <summary>0:所持数更新 1:プレゼントボックスへ追加</summary>
	uint presentType;
	/// <summary>アイテム選択画面の呼び出し元(0:プレイヤー情報API 1:システムAPI)</summary>
	int OnClickButton_Type;

	/// <summary>
	/// Scene-assigned data pages and button state. Like the page roots, they are set in the scene
	/// rather than created by this class.
	/// </summary>
	public DataPageDebugGashaMenu dataPageDebugGashaMenu;
	public DataPageAddCharaParam dataPageAddCharaParam;
	public bool ExclusionUnitButton_State;
	public CommonButtonSetting ExclusionUnitButtonLabel;
	public DataPageAddExpInputWindow dataPageAddExpInputWindow;
	public DataPageListExtending dataPageListExtending;

	/// <summary>
	/// The three constants agree: 5 rows by 5 columns gives iconPageCount 25, the product of
	/// iconVerticalCount and iconHorizontalCount.
	/// </summary>
	public const int iconVerticalCount = 5;
	public const int iconHorizontalCount = 5;
	public const int iconPageCount = 25;

	public DataPageModBookParam dataPageModBookParam;
	public DataPageModCharaParam dataPageModCharaParam;
	/// <summary>
	/// The OnClick handlers write the current player value into widgets on these data pages, such
	/// as itemNumInput or staminaInput, before opening the matching window.
	/// </summary>
	public DataPageModItemInputWindow dataPageModItemInputWindow;
	public DataPageModItemSelect dataPageModItemSelect;
	public DataPageModLoginInputWindow dataPageModLoginInputWindow;
	public DataPagePvPEnergyInputWindow dataPagePvPEnergyInputWindow;
	public DataPageModPvPPointInputWindow dataPageModPvPPointInputWindow;
	public DataPageModPvPWinLoseInputWindow dataPageModPvPWinLoseInputWindow;
	public DataPageModStepGashaWindow dataPageModStepGashaWindow;
	public DataPageNinkaiLockStateWindow dataPageNinkaiLockStateWindow;
	public DataPageNinkaiMatchingGroupWindow dataPageNinkaiMatchingGroupWindow;
	public DataPageNinkaiRankTitleWinInputWindow dataPageNinkaiRankTitleWinInputWindow;
	public DataPagePlayerRankInputWindow dataPagePlayerRankInputWindow;
	public DataPageRankPointInputWindow dataPageRankPointInputWindow;
	public DataPageStaminaInputWindow dataPageStaminaInputWindow;
	public DataPageTitlePointInputWindow dataPageTitlePointInputWindow;
	public DataPageWinLoseInputWindow dataPageWinLoseInputWindow;
	public DataPageGashaCountResetWindow dataPageGashaCountResetWindow;
	public DataPageDebugsyatemMenu dataPageDebugSystemMenu;

	/// <summary>
	/// Created empty with the instance, so it exists before Start runs; keys are strings and values
	/// are Net.CharaBookData.
	/// </summary>
	Dictionary<string, Net.CharaBookData> bookList = new Dictionary<string, Net.CharaBookData>();

	/// <summary>開始</summary>
	IEnumerator Start()
	{
		//FirstGameInitialize.Order注意！前準備待ち
		while(SceneManager.isInitializeCommon == false) { yield return null; }

		//ページインスタンスの生成
		pages.AddPage(apiTopPage				= new APITopPage(this, rootAPITopPage));
		// Each constructor receives this manager and the page's root Transform. The assignment
		// inside the call keeps the instance in its field, so handlers can later call Open on it
		// or read InputedNumber from it.
		pages.AddPage(friendAPIPage             = new FriendAPIPage(this, rootFriendAPIPage));
		pages.AddPage(playerAPIPage             = new PlayerAPIPage(this, rootPlayerAPIPage));
		pages.AddPage(charaAPIPage              = new CharaAPIPage(this, rootCharaAPIPage));
		pages.AddPage(missionAPIPage            = new MissionAPIPage(this, rootMissionAPIPage));
		pages.AddPage(pvpAPIPage                = new PvPAPIPage(this, rootPvPAPIPage));
		pages.AddPage(systemAPIPage             = new SystemAPIPage(this, rootSystemAPIPage));
        pages.AddPage(ninkaiAPIPage             = new NinkaiAPIPage(this, rootNinkaiAPIPage));
        pages.AddPage(pageStaminaInputWindow    = new PageStaminaInputWindow(this, rootPageStaminaInputWindow));
		pages.AddPage(pageModItemSelect         = new PageModItemSelect(this, rootPageModItemSelect));
		pages.AddPage(pageModItemInputWindow    = new PageModItemInputWindow(this, rootPageModItemInputWindow));
		pages.AddPage(pagePlayerRankInputWindow = new PagePlayerRankInputWindow(this, rootPagePlayerRankInputWindow));
		pages.AddPage(pageAddExpInputWindow     = new PageAddExpInputWindow(this, rootPageAddExpInputWindow));
		pages.AddPage(pageTutorialInputWindow   = new PageTutorialInputWindow(this, rootPageTutorialInputWindow));
		pages.AddPage(pageModLoginInputWindow   = new PageModLoginInputWindow(this, rootPageModLoginInputWindow));
		pages.AddPage(pageModMissionSelect      = new PageModMissionSelect(this, rootPageModMissionSelect));
		pages.AddPage(pageMissionSupport        = new PageMissionSupport(this, rootPageMissionSupport));
		pages.AddPage(pagePvPEnergyInputWindow  = new PagePvPEnergyInputWindow(this, rootPagePvPEnergyInputWindow) );
		pages.AddPage(pageModPvPPointInputWindow   = new PageModPvPPointInputWindow(this, rootPageModPvPPointInputWindow) );
		pages.AddPage(pageModPvPWinLoseInputWindow = new PageModPvPWinLoseInputWindow(this, rootPageModPvPWinLoseInputWindow) );
		pages.AddPage(pageAddChara = new PageAddChara(this, rootPageAddChara));
		pages.AddPage(pageModChara = new PageModChara(this, rootPageModChara));
		pages.AddPage(pageModBook  = new PageModBook(this, rootPageModBook));		
		pages.AddPage(pageListExtending = new PageListExtending( this, rootPageListExtending) );
		pages.AddPage(pageExtendListSelect = new PageExtendListSelect( this, rootPageExtendListSelect) );
		pages.AddPage(pageWinLoseInputWindow = new PageWinLoseInputWindow( this, rootPageWinLoseInputWindow) );
		pages.AddPage(pageNinkaiRankTitleWinInputWindow = new PageNinkaiRankTitleWinInputWindow( this, rootPageNinkaiRankTitleWinInputWindow) );
		pages.AddPage(pageTitlePointInputWindow = new PageTitlePointInputWindow( this, rootPageTitlePointInputWindow) );
		pages.AddPage(pageRankPointInputWindow = new PageRankPointInputWindow( this, rootPageRankPointInputWindow) );
		pages.AddPage(pageNekoBaaCoinInputWindow = new PageNekoBaaCoinInputWindow( this, rootPageNekoBaaCoinInputWindow) );
		pages.AddPage(pageNinkaiMatchingGroupWindow = new PageNinkaiMatchingGroupWindow( this, rootPageNinkaiMatchingGroupWindow) );
		pages.AddPage(gashaAPIPage = new GashaAPIPage(this, rootGahsaAPITopPage));
		pages.AddPage( pageGashaCountResetWindow  = new PageGashaCountResetWindow(this, rootpageGashaCountResetWindow) );
		pages.AddPage( pageModStepGashaWindow = new PageModStepGashaWindow(this, rootPageModStepGashaWindow)    );
		pages.AddPage(pageNinkaiLockStateWindow = new PageNinkaiLockStateWindow(this, rootPageNinkaiLockStateWindow));
		// The first transit runs inside the cm.SceneFadeOut callback, after every page above has
		// been added to pages.
		cm.SceneFadeOut(() =>
		{
			// CheckStartTransitMode is given Debug_APITop and ed.transitParam, and whatever mode
			// it returns is the one passed to TransitPage.
			TransitPage(CheckStartTransitMode(TransitMode.Debug_APITop, ed.transitParam));

			// isReady becomes true only inside the callback, after the first transit has been
			// requested, not when Start reaches its end.
			isReady = true;
		});
	}

	/// <summary>
	/// Repeats the fade and start transit when the object is enabled after common initialization is
	/// already complete. If it is not complete yet, nothing happens here and Start's wait loop
	/// leads to the first transit.
	/// </summary>
	void OnEnable()
	{
		if(SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(() =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.Debug_APITop, ed.transitParam));

				isReady = true;
			});
		}
	}

	/// <summary>
	/// Calls base.Awake first, then SetParam with SceneList.SceneDebugAPI; Unity runs both before
	/// Start's wait loop begins.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneDebugAPI);
	}

	/// <summary>
	/// Only forwards to base.Update.
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 戻るボタン押下
	/// </summary>
	public void OnClickBack()
	{
		// Plays the cancel sound at the stored SE volume, then leaves the choice of target page to
		// BackPage.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO ,SingleObject<ExternalData>.instance.getSEVolume );
		BackPage();
	}


	/// <summary>
	/// Picks the parent page from the current destination mode. ed.transitParam.to is cast to int
	/// and then to TransitMode, so the stored value must follow the enum's numbering. For example,
	/// from Debug_ModPvPPointInput it goes to Debug_PvPAPI, and from Debug_ModItemInput to
	/// Debug_ModItemSelect, whose own parent then depends on OnClickButton_Type. Every call passes
	/// false, false.
	/// </summary>
	public void BackPage()
	{
		switch((TransitMode)(int)ed.transitParam.to)
		{
		// The seven category pages all return to the API top page.
		case TransitMode.Debug_FriendAPI:
		case TransitMode.Debug_PlayerAPI:
		case TransitMode.Debug_CharaAPI:
		case TransitMode.Debug_MissionAPI:
		case TransitMode.Debug_PvPAPI:
		case TransitMode.Debug_SystemAPI:
		case TransitMode.Debug_NinkaiAPI:
			sm.TransitTo( TransitMode.Debug_APITop ,false  , false );
			break;
		// The stamina, rank, experience and list pages return to the player API page, where their
		// buttons live.
		case TransitMode.Debug_StaminaInput:
		case TransitMode.Debug_PlayerRankInput:
		case TransitMode.Debug_AddExpInput:
		case TransitMode.Debug_ListExtending:
		case TransitMode.Debug_ListExtendSelect:
			sm.TransitTo( TransitMode.Debug_PlayerAPI ,false  , false );
			break;

		// The item selection page is shared, and OnClickButton_Type records which page opened it:
		// 0 goes back to the player API page and 1 to the system API page. Any other value
		// requests no transit at all.
		case TransitMode.Debug_ModItemSelect:
			if(OnClickButton_Type == 0)
			{
				sm.TransitTo( TransitMode.Debug_PlayerAPI ,false  , false );
			}
			else
			{
				if(OnClickButton_Type == 1)
				{
					sm.TransitTo( TransitMode.Debug_SystemAPI ,false  , false );
				}
			}
			break;

		case TransitMode.Debug_ModMissionSelect:
		case TransitMode.Debug_MissionSupport:
			sm.TransitTo( TransitMode.Debug_MissionAPI ,false  , false );
			break;
			
		// The coin window is grouped with the item input window because both are entered from the
		// item selection page.
		case TransitMode.Debug_ModItemInput:
		case TransitMode.Debug_NekoBaaCoinInputWindow:
			sm.TransitTo( TransitMode.Debug_ModItemSelect ,false  , false );
			break;

		// Adding to the present box returns to the system page, not to the item selection page.
		case TransitMode.Debug_AddPresentBox:
			sm.TransitTo(TransitMode.Debug_SystemAPI,false, false);
			break;

		case TransitMode.Debug_PvPEnergyInput:
		case TransitMode.Debug_ModPvPPointInput:
		case TransitMode.Debug_ModPvPWinLoseInput:
			sm.TransitTo( TransitMode.Debug_PvPAPI ,false  , false );
			break;

		case TransitMode.Debug_ModLoginInput:
			sm.TransitTo( TransitMode.Debug_SystemAPI ,false  , false );
			break;
		// All ninkai input windows, including the lock state window, return to the ninkai API
		// page.
		case TransitMode.Debug_WinLoseInputWindow:
		case TransitMode.Debug_NinkaiRankTitleWinInputWindow:
		case TransitMode.Debug_TitlePointInputWindow:
		case TransitMode.Debug_RankPointInputWindow:
		case TransitMode.Debug_NinkaiMatchingGroupWindow:
		case TransitMode.Debug_NinkaiLockStateWindow:
			sm.TransitTo(TransitMode.Debug_NinkaiAPI, false, false);
			break;

		// The gasha count and step gasha windows return to the gasha API page.
		case TransitMode.Debug_GashaCountResetWindow:
		case TransitMode.Debug_ModStepGashaWindow:
			sm.TransitTo(TransitMode.Debug_GashaAPI, false, false);
			break;

		// Any mode not listed, including Debug_APITop, Debug_GashaAPI and Debug_AddChara, falls
		// back to the API top page.
		default:
			sm.TransitTo( TransitMode.Debug_APITop ,false  , false );
			break;
		}
	}


	/// <summary>ホームへ戻るボタン押下</summary>
	public void OnClickBackHome()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO ,SingleObject<ExternalData>.instance.getSEVolume );
		// Leaves the debug scene entirely instead of stepping back through BackPage, loading
		// SceneList.SceneHome with Home_Home as the mode.
		sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
	}

	/// <summary>
	/// フレンドAPIボタン押下
	/// </summary>
	public void OnClickFriendAPI()
	{//フレンドAPI画面へ遷移する
		// Each category button plays the select sound and requests its page's mode. Unlike the
		// input windows further down, no page object is opened here.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		sm.TransitTo( TransitMode.Debug_FriendAPI ,false  , false );
	}

	/// <summary>
	/// プレイヤー情報APIボタン押下
	/// </summary>
	public void OnClickPlayerAPI()
	{//プレイヤー情報API画面へ遷移する
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		sm.TransitTo( TransitMode.Debug_PlayerAPI ,false  , false );
	}

	/// <summary>
	/// キャラAPIボタン押下
	/// </summary>
	public void OnClickCharaAPI()
	{//キャラAPI画面へ遷移する
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		sm.TransitTo( TransitMode.Debug_CharaAPI ,false  , false );
	}

	public void OnClickMissionAPI()
	{//ミッションAPI画面へ遷移する
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		sm.TransitTo( TransitMode.Debug_MissionAPI , false , false );
	}

	public void OnClickPvPAPI()
	{//PvPAPI画面へ遷移する
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		sm.TransitTo( TransitMode.Debug_PvPAPI ,false  , false );
	}

	/// <summary>
	/// 忍界対戦系API
	/// </summary>
	public void OnClickNinkaiAPI()
    {
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
        sm.TransitTo( TransitMode.Debug_NinkaiAPI ,false  , false );
    }

    /// <summary>
    /// システムAPIボタン押下
    /// </summary>
    public void OnClickSystemAPI()
	{//システムAPI画面へ遷移する
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		sm.TransitTo( TransitMode.Debug_SystemAPI ,false  , false );
	}

	/// <summary>
	/// ガシャAPIトップボタン押下
	/// </summary>
	public void OnClickGashaAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Debug_GashaAPI has no case of its own in BackPage, so pressing back on this page hits
		// the default and returns to the API top.
		sm.TransitTo(TransitMode.Debug_GashaAPI, false, false);
	}
	
	/// <summary>
	/// フレンドAPI：フレンド申請ボタン押下
	/// </summary>
	public void OnClickAddFriendRequest()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );

		// Success and failure differ only in the message. Either way, closing the dialog requests
		// Debug_FriendAPI again.
		nm.AddFriendRequest((res)=>{
			switch((StatusCode)res.status_code)
			{
			case StatusCode.OK:
				OpenConfirmDialog( string.Empty , "承認待ちダミーフレンドを追加しました" , () => {
					sm.TransitTo( TransitMode.Debug_FriendAPI ,false  , false );
				}, false);
				break;
			default:
				OpenConfirmDialog( string.Empty , "承認待ちダミーフレンド追加に失敗しました" , () => {
					sm.TransitTo( TransitMode.Debug_FriendAPI ,false  , false );
				}, false);
				break;
			}
		});
	}

	/// <summary>
	/// プレイヤー情報API:アイテム増減ボタン押下
	/// </summary>
	public void OnClickModItem()
	{
		// Marks the player API page as the caller, so BackPage on the selection page returns
		// there.
		OnClickButton_Type = 0;
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// presentType 0 makes OnClickModItemInputOK change the held count through nm.ModItem
		// instead of building present box entries.
		presentType = 0;
		// On this path the character and gasha ticket entries are hidden and the Max entry is
		// shown. These flags stay set on the shared selection page until another handler changes
		// them.
		dataPageModItemSelect.character.SetActive(false);
		dataPageModItemSelect.gashaTicket.SetActive(false);
		dataPageModItemSelect.max.SetActive(true);
		sm.TransitTo( TransitMode.Debug_ModItemSelect ,false  , false );
	}

	/// <summary>
	/// プレイヤー情報API:忍石増減ボタン押下
	/// </summary>
	public void OnClickModItemSelectJewel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// Every item button follows the same pattern: set itemType, prefill itemNumInput with the
		// current amount as text, call Open on the window, then request Debug_ModItemInput. Here 2
		// is paired with ed.getPlayerJewel, and ModItemMax uses the same id 2 with 9999.
		itemType = 2;
		dataPageModItemInputWindow.itemNumInput.value = ed.getPlayerJewel.ToString();
		pageModItemInputWindow.Open();
		sm.TransitTo( TransitMode.Debug_ModItemInput ,false  , false );
	}


	public void OnClickModItemSelectGem()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// The ids 3, 4 and 5 are paired with the jewel_normal, jewel_rare and jewel_special fields
		// of u_status. These are read directly from ed.userInfo.playerData rather than through a
		// getter.
		itemType = 3;
		dataPageModItemInputWindow.itemNumInput.value = ed.userInfo.playerData.u_status.jewel_normal.ToString();
		pageModItemInputWindow.Open();
		sm.TransitTo( TransitMode.Debug_ModItemInput ,false  , false );
	}

	public void OnClickModItemSelectRareGem()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		itemType = 4;
		dataPageModItemInputWindow.itemNumInput.value = ed.userInfo.playerData.u_status.jewel_rare.ToString();
		pageModItemInputWindow.Open();
		sm.TransitTo( TransitMode.Debug_ModItemInput ,false  , false );
	}

	public void OnClickModItemSelectSpecialGem()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		itemType = 5;
		dataPageModItemInputWindow.itemNumInput.value = ed.userInfo.playerData.u_status.jewel_special.ToString();
		pageModItemInputWindow.Open();
		sm.TransitTo( TransitMode.Debug_ModItemInput ,false  , false );
	}

	public void OnClickModItemSelectCoin()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// The id 6 is paired with ed.getPlayerCoin; ModItemMax sets this id to 99999999.
		itemType = 6;
		dataPageModItemInputWindow.itemNumInput.value = ed.getPlayerCoin.ToString();
		pageModItemInputWindow.Open();
		sm.TransitTo( TransitMode.Debug_ModItemInput ,false  , false );
	}
	
	public void OnClickModItemSelectFriendPoint()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// The id 7 is paired with ed.getFriendPoint; ModItemMax sets this id to 999.
		itemType = 7;
		dataPageModItemInputWindow.itemNumInput.value = ed.getFriendPoint.ToString();
		pageModItemInputWindow.Open();
		sm.TransitTo( TransitMode.Debug_ModItemInput ,false  , false );
	}

	/// <summary>
	/// プレイヤー情報API:キャラクター増減ボタン押下
	/// </summary>
	public void OnClickModItemSelectCharacter()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// itemType 1 is stored, but no numeric window is opened; the flow continues on the
		// character add page instead.
		itemType = 1;
		sm.TransitTo( TransitMode.Debug_AddChara ,false  , false );
	}

	public void OnClickModItemSelectGashaTicket()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// No held count is read for id 8, so the input starts at "0". In present box mode,
		// OnClickModItemInputOK turns this id into one entry for each GashaTicketExpireData in the
		// startup data.
		itemType = 8;
		dataPageModItemInputWindow.itemNumInput.value = "0";
		pageModItemInputWindow.Open();
		sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectNekoBaaCoin()
	{
		// itemType is left unchanged here. The coin has its own window mode, and BackPage returns
		// from it to the item selection page.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Debug_NekoBaaCoinInputWindow, false, false);
	}

	//MaXで各アイテムの数値を上限値に更新する
	public void OnClickModItemSelectMax()
	{
		// The dialog's OK callback starts ModItemMax, and its cancel callback returns to the item
		// selection page. The three values listed in the text match the table inside ModItemMax,
		// so the two must be edited together.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume);

		OpenCommonDialog(string.Empty,
		                 "アイテム数を以下の数値に設定します\n\n" 
		                 +"・忍石：9999\n"
		                 +"・両：99999999\n"
		                 +"・フレンドポイント：999\n\n"
		                 +"よろしいですか？",
		                 ()=>{
			StartCoroutine(ModItemMax());
		}, 
		()=>{
			sm.TransitTo(TransitMode.Debug_ModItemSelect,false,false);
		},
		true);
	}

	//MaXで各アイテムの数値を上限値に更新する共通処理
	IEnumerator ModItemMax()
	{
		//更新したいアイテム情報リスト（要素0から順 : アイテムの種類ID、個数）
		uint [][] modItemData = new uint [][]{
			new uint[]{2, 9999},
			new uint[]{6, 99999999},
			new uint[]{7, 999}
		};
		// Each table row is {item id, target amount}. count indexes the row being sent, and
		// doConnect acts as a gate that allows only one nm.ModItem request at a time.
		int count = 0;
		bool doConnect = true;

		while(count < modItemData.Length)
		{
			// When doConnect is true, a new request is sent and the gate is closed. The reply
			// callback reopens it and advances count, so the rows go out strictly in order.
			if(doConnect)
			{
				doConnect = false;
				// Trace: count 0 sends {2, 9999}, then the coroutine waits one second and yields
				// frame by frame until the reply sets count to 1. {6, 99999999} and {7, 999}
				// follow the same way, and count 3 ends the loop.
				nm.ModItem(modItemData[count][0], modItemData[count][1], (res)=>{
					switch((StatusCode)res.status_code)
					{
					case StatusCode.OK:
						//成功
						break;
					// A failure opens a dialog but still falls through to reopen the gate and
					// advance count, so the remaining rows are still sent.
					default:
						OpenConfirmDialog( string.Empty , "アイテム数の更新に失敗しました" , 
						                  ()=>{}, true);
						break;
					}
					doConnect = true;
					count ++;
				});
				// The one-second wait follows every request even when the reply arrives sooner, so
				// the three rows take at least three seconds.
				yield return new WaitForSeconds(1f);
			}
			else
			{
				// While a reply is pending, the loop yields one frame per pass instead of
				// spinning.
				yield return null;

			}
		}
		// Opens once all three rows have been answered, whatever their status; closing it returns
		// to the item selection page.
		OpenConfirmDialog( string.Empty , "アイテム数を更新しました" , () => {
			sm.TransitTo( TransitMode.Debug_ModItemSelect ,false  , false );
		}, true);


	}


	/// <summary>
	/// プレイヤー情報API:アイテム増減操作ウィンドウのOKボタン押下
	/// </summary>
	public void OnClickModItemInputOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );

		// presentType picks the action: 0 updates the held count of itemType, and 1 builds present
		// box entries. Any other value sends nothing.
		switch(presentType)
		{
		case 0:
			// The amount comes from pageModItemInputWindow.InputedNumber when OK is pressed, and
			// both replies close to the item selection page.
			nm.ModItem(itemType, pageModItemInputWindow.InputedNumber, (res)=>{
				switch((StatusCode)res.status_code)
				{
				case StatusCode.OK:
					OpenConfirmDialog( string.Empty , "アイテムの所持数を更新しました" , () => {
						sm.TransitTo( TransitMode.Debug_ModItemSelect ,false  , false );
					}, true);
					break;
				default:
					OpenConfirmDialog( string.Empty , "アイテムの所持数更新に失敗しました" , () => {
						sm.TransitTo( TransitMode.Debug_ModItemSelect ,false  , false );
					}, true);
					break;
				}
			});
			break;
		case 1:
			//プレゼントボックスへ追加:データ作成
			var presentData = new Dictionary<string, Net.EventInfoData>();
			// Entries are keyed by their seq as a string, and Dictionary.Add throws on a duplicate
			// key. For that reason seq starts at 1 and grows by one for each ticket entry.
			uint seq = 1;
			//忍法チケットの場合
			if(itemType == 8)
			{
				//忍法チケット分のデータ作成
				foreach(Net.GashaTicketExpireData data in ed.nm.startUpData.GetGashaTicketExpireDatas())
				{
					// One entry is built for each GashaTicketExpireData, each carrying the same
					// entered num and its own g_ticket_id. For three ticket records the keys are
					// "1", "2" and "3". With no records the dictionary stays empty and is still
					// passed to ExecAddBox.
					var eventInfo = new Net.EventInfoData();
					eventInfo.seq = seq;
					eventInfo.type = itemType;
					eventInfo.num = pageModItemInputWindow.InputedNumber;
					// The character fields always get the same fixed values whatever the item
					// type: id 1, levels 1, luck 1, no ability count and zero plus values.
					eventInfo.chara_id = 1;
					eventInfo.chara_level = 1;
					eventInfo.skill_level = 1;
					eventInfo.ability_count = 0;
					eventInfo.luck = 1;
					eventInfo.plus_s = 0;
					eventInfo.plus_a = 0;
					eventInfo.plus_d = 0;
					eventInfo.g_ticket_id = data.g_ticket_id;

					presentData.Add(eventInfo.seq.ToString(), eventInfo);
					seq++;
				}
			}
			else
			{
				// Other item types produce a single entry with seq 1 and no g_ticket_id set.
				var eventInfo = new Net.EventInfoData();
				eventInfo.seq = 1;
				eventInfo.type = itemType;
				eventInfo.num = pageModItemInputWindow.InputedNumber;
				eventInfo.chara_id = 1;
				eventInfo.chara_level = 1;
				eventInfo.skill_level = 1;
				eventInfo.ability_count = 0;
				eventInfo.luck = 1;
				eventInfo.plus_s = 0;
				eventInfo.plus_a = 0;
				eventInfo.plus_d = 0;
				
				presentData.Add(eventInfo.seq.ToString(), eventInfo);
			}

			// Both branches hand the dictionary to ExecAddBox together with Debug_SystemAPI.
			ExecAddBox(presentData, TransitMode.Debug_SystemAPI);
			break;
		}
	}

	/// <summary>
	/// プレイヤー情報API：スタミナ操作入力ボタン押下
	/// </summary>
	public void OnClickModStamina()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// The window opens prefilled with the current ed.getStamina value as text.
		dataPageStaminaInputWindow.staminaInput.value = ed.getStamina.ToString();
		pageStaminaInputWindow.Open();
		sm.TransitTo( TransitMode.Debug_StaminaInput ,false  , false );
	}

	/// <summary>
	/// プレイヤー情報API：スタミナ操作入力OKボタン押下
	/// </summary>
	public void OnClickStaminaInputOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		//入力された値でスタミナAPIを叩く
		nm.ModStamina(pageStaminaInputWindow.InputedStamina,(res)=>{
			// Either reply opens a dialog whose close returns to the player API page, the same
			// page BackPage uses for the stamina window.
			switch((StatusCode)res.status_code)
			{
			case StatusCode.OK:
				OpenConfirmDialog( string.Empty , "スタミナを更新しました" , () => {
					sm.TransitTo( TransitMode.Debug_PlayerAPI ,false  , false );
				}, true);
				break;
			default:
				OpenConfirmDialog( string.Empty , "スタミナ更新に失敗しました" , () => {
					sm.TransitTo( TransitMode.Debug_PlayerAPI ,false  , false );
				}, true);
				break;
			}
		});
	}

	/// <summary>
	/// プレイヤー情報API：ランク操作ボタン押下
	/// </summary>
	public void OnClickModPlayerRank()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT ,SingleObject<ExternalData>.instance.getSEVolume );
		// Prefills the rank input with ed.getPlayerRank, in the same order as the other windows:
		// fill, then Open, then transit.
		dataPagePlayerRankInputWindow.playerRankInput.value = ed.getPlayerRank.ToString();
		pagePlayerRankInputWindow.Open();
		sm.TransitTo(TransitMode.Debug_PlayerRankInput, false, false);
	}


}
