/*
 * Debug pages and their input data for DebugAPIPageManager, one page class per Debug_ transit
 * mode. Each page reports its mode through isOnTransitMode, and the input windows expose Open,
 * which only asks the manager for that mode. Data classes hold UIInput fields behind string
 * properties whose getters read the label text and whose setters write the input's value; both
 * return null or do nothing when the field is unassigned. The league pages refill their fields
 * from the open season's league data in Start, and the stamina, gasha count and player rank pages
 * convert typed text to uint on each read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{
		/// <summary>
		/// Values are numbered explicitly, so casting 0 or 1 to this enum gives AddItem or
		/// AddPresent.
		/// </summary>
		public enum onClickButton_Type
		{
				AddItem = 0,
				AddPresent = 1,
		}

    /// <summary>
    /// Tutorial input page for Debug_TutorialInput; it has no data class and Open is its only
    /// action.
    /// </summary>
    [System.Serializable]
    public class PageTutorialInputWindow : PageBase
    {
        public PageTutorialInputWindow(ManagerPageBase mpb, Transform root) : base (mpb, root) {}

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// The empty override does not call base.End, so leaving this page runs none of the base
        /// class end steps; the same holds for the other empty End overrides below.
        /// </summary>
        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_TutorialInput;
        }

        public void Open()
        {
            mpb.TransitPage(TransitMode.Debug_TutorialInput);
        }
    }

// TransitMode変更 Begin

    [System.Serializable]
    public class DataPageStaminaInputWindow
    {
        /// <summary>
        /// The getter below reads the label's displayed text rather than the input's value
        /// property.
        /// </summary>
        public UIInput staminaInput;

        public string getInputStamina
        {
            // Yields null when no input field is assigned, so callers parsing this text must
            // handle a missing field as well as non-numeric text.
            get { return (staminaInput != null) ? staminaInput.label.text : null; }
        }
    }

    [System.Serializable]
    public class PageStaminaInputWindow : PageBase
    {
        /// <summary>
        /// Stamina page for Debug_StaminaInput; every read of InputedStamina parses the current
        /// text again.
        /// </summary>
        public PageStaminaInputWindow(ManagerPageBase mpb, Transform root) : base (mpb, root) {}

        public DataPageStaminaInputWindow pageStaminaInputWindow
        {
            get
            {
                // Reads the data block from the owning DebugAPIPageManager, so this page only
                // works when mpb is that manager type; any other type throws on the cast.
                return ((DebugAPIPageManager)mpb).dataPageStaminaInputWindow;
            }
        }

        public uint InputedStamina
        {
            get
            {
                // uint.Parse throws on null, empty, negative or non-digit text and on values above
                // uint.MaxValue; nothing here catches that.
                return uint.Parse(pageStaminaInputWindow.getInputStamina);
            }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_StaminaInput;
        }

        public void Open()
        {
            mpb.TransitPage(TransitMode.Debug_StaminaInput);
        }
    }
// TransitMode変更 End

		/// <summary>
		///****************************************
		/// PlayerAPIPat
		///****************************************
		/// </summary>
		private class PlayerAPIPage : PageBase
		{
				/// <summary>
				/// Page that only claims Debug_PlayerAPI; it holds no data and has no Open method
				/// of its own.
				/// </summary>
				public PlayerAPIPage(ManagerPageBase mpb,Transform root) : base (mpb,root){
				}
				
				public override void Start ()
				{
						base.Start ();
				}
				
				public override void End ()
				{
				}
				
				public override void Update ()
				{
						base.Update ();
				}
				
				public override bool isOnTransitMode (TransitMode transitMode)
				{
						return transitMode == TransitMode.Debug_PlayerAPI;
				}
		}

// TransitMode変更 Begin

    [System.Serializable]
    public class DataPageGashaCountResetWindow
    {
        public UIInput InputGashaCount;

        public string getInputGashaCount
        {
            // Null when no input is assigned, and InputedGashaCount hands that straight to
            // uint.Parse.
            get { return (InputGashaCount != null) ? InputGashaCount.label.text : null; }
        }
    }

    [System.Serializable]
    public class PageGashaCountResetWindow : PageBase
    {
        /// <summary>
        /// Gasha count reset page for Debug_GashaCountResetWindow; like the stamina page it reaches
        /// its data by casting mpb to DebugAPIPageManager.
        /// </summary>
        public PageGashaCountResetWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

        public DataPageGashaCountResetWindow pageGashaCountResetWindow
        {
            get
            {
                return ((DebugAPIPageManager)mpb).dataPageGashaCountResetWindow;
            }
        }

        public uint InputedGashaCount
        {
            get
            {
                // Same parse rules as the stamina field: null, empty, signed or oversized text
                // throws rather than defaulting to zero.
                return uint.Parse(pageGashaCountResetWindow.getInputGashaCount);
            }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_GashaCountResetWindow;
        }

        public void Open()
        {
            mpb.TransitPage(TransitMode.Debug_GashaCountResetWindow);
        }
    }
// TransitMode変更 End

		/// <summary>
		///****************************************
		/// SystemAPI
		///****************************************
		/// </summary>

		[Serializable]
		public class DataPageDebugsyatemMenu
		{
				/// <summary>
				/// The scroll list shown on the system API page; SystemAPIPage refills it on entry
				/// and toggles its scroll bar.
				/// </summary>
				public InfiniteScrollDebugSyatemList list;
		}
				

    /// <summary>
    /// Unlike the input pages, this page reaches its data through dapim instead of casting mpb.
    /// </summary>
    private class SystemAPIPage : PageBase
		{
				public SystemAPIPage(ManagerPageBase mpb,Transform root) : base (mpb,root){
				}
		
				/// <summary>
				/// Despite its name, this returns dataPageDebugSystemMenu.
				/// </summary>
				DataPageDebugsyatemMenu pageUnitMenu
				{
						get
						{
								return dapim.dataPageDebugSystemMenu;
						}
				}
				
				public override void Start ()
				{
						base.Start ();
				}
				
				public override void End ()
				{
						// Hides the scroll bar on leaving the page; Update turns it back on only
						// on the frame the page becomes active.
						pageUnitMenu.list.SetActiveScrollBar(false);
				}
				
				public override void Update ()
				{
						base.Update ();
			
						// Runs once per activation, not every frame, so the list is rebuilt and
						// scrolled to the top each time the page is entered.
						if (isOnChanged && isOn)
						{	
								// Scrolling is disabled while the tutorial is open.
								pageUnitMenu.list.table.SetMoving(!mpb.ed.isTutorialOpen);  //チュートリアル中は有効化しない
								// Rebuilt from playerParamInfo.getdebugSystemDataList on each
								// entry, so the list matches that data as it is when the page
								// opens.
								pageUnitMenu.list.Initialize(mpb.ed.playerParamInfo.getdebugSystemDataList);
								pageUnitMenu.list.SetActiveScrollBar(true);
								// Reset after Initialize so each visit starts at the top of the
								// new contents.
								pageUnitMenu.list.ResetScrollPosition();
						}
				}
				
				public override bool isOnTransitMode (TransitMode transitMode)
				{
						return transitMode == TransitMode.Debug_SystemAPI;
				}
		
		}

// TransitMode変更 Begin

    [System.Serializable]
    public class DataPagePlayerRankInputWindow
    {
        /// <summary>
        /// Player rank field whose text InputedPlayerRank parses and then caps at the last rank.
        /// </summary>
        public UIInput playerRankInput;

        public string getInputPlayerRank
        {
            get { return (playerRankInput != null) ? playerRankInput.label.text : null; }
        }
    }

    [System.Serializable]
    public class PagePlayerRankInputWindow : PageBase
    {
        /// <summary>
        /// Player rank page for Debug_PlayerRankInput.
        /// </summary>
        public PagePlayerRankInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public DataPagePlayerRankInputWindow pagePlayerRankInputWindow
        {
            get
            {
                return ((DebugAPIPageManager)mpb).dataPagePlayerRankInputWindow;
            }
        }

        public uint InputedPlayerRank
        {
            get
            {
                // Parsing happens before clamping, so text above uint.MaxValue still throws even
                // though it would be clamped.
                uint intputPlayerRank = uint.Parse(pagePlayerRankInputWindow.getInputPlayerRank);
                // The cap comes from GetLastRank on every read, so GetLastRank must return a
                // non-null entry.
                uint limitPlayerRank = (uint)ExternalData.instance.GetLastRank().rank;
                // Clamps to the highest rank in external data; for example, input 999 with a last
                // rank of 300 returns 300. Zero passes through unclamped.
                intputPlayerRank = intputPlayerRank > limitPlayerRank ? limitPlayerRank : intputPlayerRank;
                return intputPlayerRank;
            }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_PlayerRankInput;
        }

        public void Open()
        {
            mpb.TransitPage(TransitMode.Debug_PlayerRankInput);
        }
    }
// TransitMode変更 End

		/// <summary>
		///****************************************
		/// PvPAPI
		///****************************************
		/// </summary>
		private class PvPAPIPage : PageBase
		{
				/// <summary>
				/// Page for Debug_PvPAPI with no data and no Open; unlike the other debug pages
				/// here, its End calls base.End.
				/// </summary>
				public PvPAPIPage(ManagerPageBase mpb,Transform root) : base (mpb,root){
				}

				public override void Start ()
				{
						base.Start ();
				}
				
				public override void End ()
				{
						base.End ();				
				}
				
				public override void Update ()
				{
						base.Update ();
				}
				
				public override bool isOnTransitMode (TransitMode transitMode)
				{
						return transitMode == TransitMode.Debug_PvPAPI;
				}
		}

// TransitMode変更 Begin

    public partial class PageNinkaiLockStateWindow : PageBase
    {

        /// <summary>
        /// Frames and gray-out change only here, so SetButtons must run again whenever
        /// leagueLockStateDebug changes.
        /// </summary>
        public void SetButtons()
        {
            // The map is built once and reused; the four serialized buttons must be assigned
            // before the first call.
            if (dataNinkaiLockStateWindow.StateChangeButtons == null)
            {
                dataNinkaiLockStateWindow.StateChangeButtons = new Dictionary<ExternalData.LeagueLockState, CommonButtonSetting>{
                    {ExternalData.LeagueLockState.NotAchieved, dataNinkaiLockStateWindow.lockButton},
                    {ExternalData.LeagueLockState.Achievement, dataNinkaiLockStateWindow.achivementButton},
                    {ExternalData.LeagueLockState.Locked,      dataNinkaiLockStateWindow.tutorialBatteleButton},
                    {ExternalData.LeagueLockState.Unlock,      dataNinkaiLockStateWindow.tutorialBatteleWinButton}
                };
            }

            foreach (var buttonPair in dataNinkaiLockStateWindow.StateChangeButtons)
            {
                CommonButtonSetting button = buttonPair.Value;
                ExternalData.LeagueLockState state = buttonPair.Key;
                // Only the button whose state equals the current debug lock state is lit; when
                // that state is null, no button is lit.
                button.SetLightFrame(state == mpb.ed.leagueLockStateDebug);
            }

            // The reset button is outside the state map and must be assigned separately.
            CommonButtonSetting resetButton = dataNinkaiLockStateWindow.resetButton;
            // The reset button is grayed out when no debug lock state is set, since there is
            // nothing to reset.
            resetButton.ChangeGrayOutMode(mpb.ed.leagueLockStateDebug == null);
        }
    }


    [System.Serializable]
    public class DataPageNinkaiMatchingGroupWindow
    {
        public UIInput itemMatchingGroupInput;
        /// <summary>
        /// The button's current type is the only record of the ON/OFF state; there is no separate
        /// flag.
        /// </summary>
        public CommonButtonSetting matchingGroupButton;   //ON/OFFボタン

        public void MatchingGP_SetData()
        {
        }

        public string matchingGroupInput
        {
            // Null when no input is assigned; the setter does nothing in that case.
            get { return (itemMatchingGroupInput != null) ? itemMatchingGroupInput.label.text : null; }
            set { if (itemMatchingGroupInput != null) itemMatchingGroupInput.value = value; }
        }

        //ON/OFF切替ボタン操作
        public void SetMatchingGroupButton()
        {
            // The orange type is treated as the OFF state, so pressing it switches to ON: the
            // button turns blue-gray and the input is locked and grayed.
            if (matchingGroupButton.buttonType == CommonButtonSetting.ButtonType.orange)
            {   //ON
                matchingGroupButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
                matchingGroupButton.SetLabelText("ON");
                // The input component is disabled and its label grayed so the group field stays
                // locked while ON; these lines need both the input and its label assigned.
                itemMatchingGroupInput.enabled = false;
                itemMatchingGroupInput.label.color = Color.gray;
            }
            else
            {   //OFF
                // Any non-orange type counts as ON, so pressing it returns to OFF and re-enables
                // the input.
                matchingGroupButton.SetButtonType(CommonButtonSetting.ButtonType.orange);
                matchingGroupButton.SetLabelText("OFF");
                itemMatchingGroupInput.enabled = true;
                itemMatchingGroupInput.label.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Page for Debug_NinkaiMatchingGroupWindow; Start calls MatchingGP_SetData on the data block
    /// after base.Start.
    /// </summary>
    private class PageNinkaiMatchingGroupWindow : PageBase
    {
        public PageNinkaiMatchingGroupWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public DataPageNinkaiMatchingGroupWindow dataNinkaiMatchingGroupWindow
        {
            get
            {
                return ((DebugAPIPageManager)mpb).dataPageNinkaiMatchingGroupWindow;
            }
        }

        public override void Start()
        {
            base.Start();
            dataNinkaiMatchingGroupWindow.MatchingGP_SetData();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_NinkaiMatchingGroupWindow;
        }
    }

// TransitMode変更 End

// TransitMode変更 Begin

    [System.Serializable]
    public class DataPageRankPointInputWindow
    {
        /// <summary>
        /// Rank point field that SetData fills with the open season's ranking_pt.
        /// </summary>
        public UIInput itemRankingPtInput;

        public void SetData()
        {
            ExternalData ed = ExternalData.instance;
            Net.RtPvPData pvpData = ed.GetPlayerLeagueData(ed.getOpenLeagueSeasonId);
            // Fills the field from the open season's league data; GetPlayerLeagueData must return
            // non-null for that season or this throws.
            rankingPtInput = pvpData.ranking_pt.ToString();
        }

        public string rankingPtInput
        {
            get { return (itemRankingPtInput != null) ? itemRankingPtInput.label.text : null; }
            set { if (itemRankingPtInput != null) itemRankingPtInput.value = value; }
        }
    }

    private class PageRankPointInputWindow : PageBase
    {
        /// <summary>
        /// Rank point page for Debug_RankPointInputWindow.
        /// </summary>
        public PageRankPointInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public DataPageRankPointInputWindow pageRankPointInputWindow
        {
            get
            {
                return ((DebugAPIPageManager)mpb).dataPageRankPointInputWindow;
            }
        }

        public override void Start()
        {
            base.Start();
            // Runs on every Start, so text typed on an earlier visit is replaced by the current
            // ranking_pt.
            pageRankPointInputWindow.SetData();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_RankPointInputWindow;
        }
    }

// TransitMode変更 End

// TransitMode変更 Begin

    [System.Serializable]
    public class DataPageTitlePointInputWindow
    {
        /// <summary>
        /// Title point field that SetData fills with title_pt, the same way the rank point window
        /// fills ranking_pt.
        /// </summary>
        public UIInput itemTitlePtInput;

        public void SetData()
        {
            ExternalData ed = ExternalData.instance;
            Net.RtPvPData pvpData = ed.GetPlayerLeagueData(ed.getOpenLeagueSeasonId);
            titlePtInput = pvpData.title_pt.ToString();
        }

        public string titlePtInput
        {
            get { return (itemTitlePtInput != null) ? itemTitlePtInput.label.text : null; }
            set { if (itemTitlePtInput != null) itemTitlePtInput.value = value; }
        }
    }

    private class PageTitlePointInputWindow : PageBase
    {
        public PageTitlePointInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public DataPageTitlePointInputWindow pageTitlePointInputWindow
        {
            get
            {
                return ((DebugAPIPageManager)mpb).dataPageTitlePointInputWindow;
            }
        }

        public override void Start()
        {
            base.Start();
            // Runs on every Start, replacing earlier typed text with the current title_pt.
            pageTitlePointInputWindow.SetData();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_TitlePointInputWindow;
        }
    }

// TransitMode変更 End

// TransitMode変更 Begin

    [System.Serializable]
    public class DataPageNinkaiRankTitleWinInputWindow
    {
        /// <summary>
        /// Seven fields for one page: title and ranking points plus five count fields, all filled
        /// from the same RtPvPData.
        /// </summary>
        public UIInput itemTitlePtInput;
        public UIInput itemRankingPtInput;
        public UIInput itemWinInput;
        public UIInput itemLoseInput;
        public UIInput itemDrawInput;
        public UIInput itemCattackInput;
        public UIInput itemLosesInput;

        public void SetPlayerLeagueData()
        {
            ExternalData ed = ExternalData.instance;
            Net.RtPvPData pvpData = ed.GetPlayerLeagueData(ed.getOpenLeagueSeasonId);
            winInput = pvpData.win_count.ToString();
            loseInput = pvpData.lose_count.ToString();
            drawInput = pvpData.draw_count.ToString();
            // wins_count and win_count are separate fields; wins_count goes into the cattack
            // field.
            cattackInput = pvpData.wins_count.ToString();
            losesInput = pvpData.loses_count.ToString();
        }

        public string winInput
        {
            get { return (itemWinInput != null) ? itemWinInput.label.text : null; }
            set { if (itemWinInput != null) itemWinInput.value = value; }
        }

        public string loseInput
        {
            get { return (itemLoseInput != null) ? itemLoseInput.label.text : null; }
            set { if (itemLoseInput != null) itemLoseInput.value = value; }
        }

        public string drawInput
        {
            get { return (itemDrawInput != null) ? itemDrawInput.label.text : null; }
            set { if (itemDrawInput != null) itemDrawInput.value = value; }
        }

        public string cattackInput
        {
            get { return (itemCattackInput != null) ? itemCattackInput.label.text : null; }
            set { if (itemCattackInput != null) itemCattackInput.value = value; }
        }

        public string losesInput
        {
            get { return (itemLosesInput != null) ? itemLosesInput.label.text : null; }
            set { if (itemLosesInput != null) itemLosesInput.value = value; }
        }

        public void TitlePT_SetData()
        {
            ExternalData ed = ExternalData.instance;
            Net.RtPvPData pvpData = ed.GetPlayerLeagueData(ed.getOpenLeagueSeasonId);
            // Writes through the setter, which does not apply the getter's minimum, so a stored
            // title_pt of 0 is shown as "0" until the getter is next read.
            titlePtInput = pvpData.title_pt.ToString();
        }

        public string titlePtInput
        {
            get
            {
                if (itemTitlePtInput != null)
                {
                    // Reading the value rewrites a value of zero or below to "1" in the label, so
                    // this getter changes the UI. int.Parse throws on empty or non-numeric text.
                    if (int.Parse(itemTitlePtInput.label.text) <= 0)
                    {
                        // Example: "0" or "-3" becomes "1" and "1" is returned; "12" is returned
                        // unchanged.
                        itemTitlePtInput.label.text = "1";
                    }
                    return itemTitlePtInput.label.text;
                }
                return null;
            }
            set { if (itemTitlePtInput != null) itemTitlePtInput.value = value; }
        }

        public void RankingPT_SetData()
        {
            ExternalData ed = ExternalData.instance;
            Net.RtPvPData pvpData = ed.GetPlayerLeagueData(ed.getOpenLeagueSeasonId);
            // The ranking value has no minimum applied, unlike titlePtInput.
            rankingPtInput = pvpData.ranking_pt.ToString();
        }

        public string rankingPtInput
        {
            get { return (itemRankingPtInput != null) ? itemRankingPtInput.label.text : null; }
            set { if (itemRankingPtInput != null) itemRankingPtInput.value = value; }
        }

    }

    private class PageNinkaiRankTitleWinInputWindow : PageBase
    {
        /// <summary>
        /// Page for Debug_NinkaiRankTitleWinInputWindow; all seven fields are refilled on each
        /// Start.
        /// </summary>
        public PageNinkaiRankTitleWinInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public DataPageNinkaiRankTitleWinInputWindow pageNinkaiRankTitleWinInputWindow
        {
            get
            {
                return ((DebugAPIPageManager)mpb).dataPageNinkaiRankTitleWinInputWindow;
            }
        }

        public override void Start()
        {
            base.Start();
            // All three fillers read the same open-season league data; their order does not matter
            // because each one writes different fields.
            pageNinkaiRankTitleWinInputWindow.TitlePT_SetData();
            pageNinkaiRankTitleWinInputWindow.SetPlayerLeagueData();
            pageNinkaiRankTitleWinInputWindow.RankingPT_SetData();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_NinkaiRankTitleWinInputWindow;
        }
    }

// TransitMode変更 End

// TransitMode変更 Begin

    [System.Serializable]
    public class DataPageWinLoseInputWindow
    {
        /// <summary>
        /// The same four count fields as the rank-title-win window, without the title, ranking and
        /// loses fields, filled with the same field mapping.
        /// </summary>
        public UIInput itemWinInput;
        public UIInput itemLoseInput;
        public UIInput itemDrawInput;
        public UIInput itemCattackInput;

        public void SetPlayerLeagueData()
        {
            ExternalData ed = ExternalData.instance;
            Net.RtPvPData pvpData = ed.GetPlayerLeagueData(ed.getOpenLeagueSeasonId);
            winInput = pvpData.win_count.ToString();
            loseInput = pvpData.lose_count.ToString();
            drawInput = pvpData.draw_count.ToString();
            cattackInput = pvpData.wins_count.ToString();
        }

        public string winInput
        {
            get { return (itemWinInput != null) ? itemWinInput.label.text : null; }
            set { if (itemWinInput != null) itemWinInput.value = value; }
        }

        public string loseInput
        {
            get { return (itemLoseInput != null) ? itemLoseInput.label.text : null; }
            set { if (itemLoseInput != null) itemLoseInput.value = value; }
        }

        public string drawInput
        {
            get { return (itemDrawInput != null) ? itemDrawInput.label.text : null; }
            set { if (itemDrawInput != null) itemDrawInput.value = value; }
        }

        public string cattackInput
        {
            get { return (itemCattackInput != null) ? itemCattackInput.label.text : null; }
            set { if (itemCattackInput != null) itemCattackInput.value = value; }
        }
    }

    private class PageWinLoseInputWindow : PageBase
    {
        /// <summary>
        /// Page for Debug_WinLoseInputWindow; its four fields are refilled from current league data
        /// on each Start.
        /// </summary>
        public PageWinLoseInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public DataPageWinLoseInputWindow pageWinLoseInputWindow
        {
            get
            {
                return ((DebugAPIPageManager)mpb).dataPageWinLoseInputWindow;
            }
        }

        public override void Start()
        {
            base.Start();
            pageWinLoseInputWindow.SetPlayerLeagueData();
        }

        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_WinLoseInputWindow;
        }
    }
// TransitMode変更 End

// TransitMode変更 Begin

    public enum Unit_Type3
    {
        /// <summary>
        /// バトル用ユニットのタイプ
        /// </summary>
        BattleUnit = 0,
        /// <summary>
        /// 合成用ユニットのタイプ
        /// </summary>
        Mix = 90,
        /// <summary>
        /// 進化用ユニットのタイプ
        /// </summary>
        Evolve,
        /// <summary>
        /// 売却用ユニットのタイプ
        /// </summary>
        Sale,
        /// <summary>
        /// 才能開花ユニット用のタイプ
        /// </summary>
        PlusMix,
        /// <summary>
        /// 限界突破用ユニットのタイプ
        /// </summary>
        ExceedLimit,
    }
// TransitMode変更 End
}
