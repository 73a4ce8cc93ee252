/*
 * Drives the gacha scene. After common scene setup finishes, it registers seven pages and
 * instantiates two scrolling roll lists. It then fills the main list either with open tutorial
 * entries only, or with open step-up, event, rare, friend and ticket entries, and builds a
 * matching banner strip. The state these steps share is the item list in dataPageGashaTop and the
 * open-id table in dataGashaData: SetGashaData rebuilds them, while SetBannerGashaData, the arrow
 * handlers and the page classes read them. Confirm pages refill their labels from the selected
 * gasha each time they start, and the OK handlers send the matching request and load the result
 * view on success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GashaPageManager : ManagerPageBase
{
    /// <summary>
    /// Records whether the last SetGashaData pass found any non-null ticket entry;
    /// ButtonChangeButtonProcessing hides the page switch button when this is False_TicketData.
    /// </summary>
    public enum TicketGashaDataState
    {
        False_TicketData = 0,
        True_TicketData = 1,
    }     
    /// <summary>
    /// Selects which top page the switch button and the arrow handlers act on: Page_Jewel uses
    /// dataGashaData, Page_Ticket uses dataGashaData_2.
    /// </summary>
    public enum ChangeGashaPageMode
    {
        Page_Jewel = 0,
        Page_Ticket = 1,
    }    
    public Transform rootPageGashaTop;
    public Transform rootPageFriendGashaConfirm;
    public Transform rootPageRareGashaConfirm;
    public Transform rootPageEventGashaConfirm;
    public Transform rootPageTutorialGashaConfirm;
    public Transform rootPageTicketGashaConfirm;
    public Transform rootPageTicketGashaTop;
    /// <summary>
    /// Roll list data for the main top page; Start parents its instantiated list under
    /// rootPageGashaTop, and SetGashaData fills that list and the open-id table.
    /// </summary>
    public DataGashaData dataGashaData;
    /// <summary>
    /// Roll list data for the ticket top page, parented under rootPageTicketGashaTop; SetGashaData
    /// only takes its ticket item prefab, while the ticket items themselves go into the main list.
    /// </summary>
    public DataGashaData dataGashaData_2;
    public GameObject PageGashaTopObject;
    public GameObject PageTicketGashaTopObject;
    public GameObject PageTicketGashaConfirmObject;
    public GameObject PageTutorialGashaConfirmObject;
    public GameObject PageEventGashaConfirmObject;
    public GameObject PageRareGashaConfirmObject;
    public GameObject PageFriendConfirmObject;
    /// <summary>
    /// Written only through ChangeButtonDataInput; until then it holds Page_Jewel, the zero member.
    /// </summary>
    private ChangeGashaPageMode ChangeGashaPagemode;
    /// <summary>
    /// Written by SetGashaData and by the ticket gasha response callback; read by
    /// ButtonChangeButtonProcessing.
    /// </summary>
    private TicketGashaDataState TicketGashaDatastate;
    public GameObject GashaStartButtun;
    public GameObject ButtonChangeButonObject;    
    public BoxCollider ButtonChangeButon_Collider;    
    public UISprite ButtonChangeButtonUiPanel;    
    public GameObject Jewel_FPoint;    
    public GameObject Ticket;
    public DataEventGashaConfirmData dataEventGashaConfirmData;
    public DataPageFriendGashaConfirmData dataPageFriendGashaConfirmData;
    public DataPageGashaTop dataPageGashaTop;
    public DataRareGashaConfirmData dataRareGashaConfirmData;
    public DataPageTicketGashaConfirmData dataPageTicketGashaConfirmData;
    public DataPageTicketGashaTop dataPageTicketGashaTop;
    public DataTutorialGashaConfirmData dataTutorialGashaConfirmData;

    /// <summary>
    /// Runs as a coroutine so it can wait frame by frame for common scene initialization. Pages,
    /// roll lists and list contents are built in that order because SetGashaData writes into the
    /// listContents and rollListAdviser assigned here.
    /// </summary>
    IEnumerator Start()
    {
        // The connect indicator stays open through the waiting and building and is closed only
        // after both lists are filled.
        cm.ConnectOpen();

        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        // Seven pages are registered, each bound to its own root transform; the one shown is
        // chosen later through TransitPage.
        pages.AddPage(new PageGashaTop(this, rootPageGashaTop));
        pages.AddPage(new PageFriendGashaConfirm(this, rootPageFriendGashaConfirm));
        pages.AddPage(new PageRareGashaConfirm(this, rootPageRareGashaConfirm));
        pages.AddPage(new PageEventGashaConfirm(this, rootPageEventGashaConfirm));
        pages.AddPage(new PageTutorialGashaConfirm(this, rootPageTutorialGashaConfirm));
        pages.AddPage(new PageTicketGashaConfirm(this, rootPageTicketGashaConfirm));
        pages.AddPage(new PageTicketGashaTop(this, rootPageTicketGashaTop));

        // The instantiated roll list is reparented at unit scale and the origin. Its adviser, its
        // content root and the page's arrow sprites are then stored in dataGashaData so later code
        // can reach them.
        GameObject dataGashaObject = Instantiate(dataGashaData.gashaRollListPrefab) as GameObject;
        Transform dataGashaTransform = dataGashaObject.transform;
        dataGashaTransform.parent = rootPageGashaTop;
        dataGashaTransform.localScale = Vector3.one;
        dataGashaTransform.localPosition = new Vector3(0f, 0f);
        dataGashaData.rollListAdviser = dataGashaObject.GetComponent<GashaRollListAdviser>();
        dataGashaData.listContents = dataGashaData.rollListAdviser.contents;
        dataGashaData.rollListAdviser.TopArrowButton = this.dataPageGashaTop.TopArrowButton;
        dataGashaData.rollListAdviser.BottomArrowButton = this.dataPageGashaTop.BottomArrowButton;

        // Same wiring for the ticket top page, using dataGashaData_2 and the ticket page's arrow
        // sprites.
        GameObject dataGashaObject_2 = Instantiate(dataGashaData_2.gashaRollListPrefab) as GameObject;
        Transform dataGashaTransform_2 = dataGashaObject_2.transform;
        dataGashaTransform_2.parent = rootPageTicketGashaTop;
        dataGashaTransform_2.localScale = Vector3.one;
        dataGashaTransform_2.localPosition = new Vector3(0f, 0f);
        dataGashaData_2.rollListAdviser = dataGashaObject_2.GetComponent<GashaRollListAdviser>();
        dataGashaData_2.listContents = dataGashaData_2.rollListAdviser.contents;
        dataGashaData_2.rollListAdviser.TopArrowButton = this.dataPageTicketGashaTop.TopArrowButton;
        dataGashaData_2.rollListAdviser.BottomArrowButton = this.dataPageTicketGashaTop.BottomArrowButton;

        // Wrapping and the up arrow are disabled before filling, since the list starts at its
        // first entry; SetGashaData sets the final arrow states from the item count.
        dataGashaData.rollListAdviser.wrapContent.enabled = false;
        dataGashaData_2.rollListAdviser.wrapContent.enabled = false;
        this.dataPageGashaTop.TopArrowButton.enabled = false;
        this.dataPageTicketGashaTop.TopArrowButton.enabled = false;
        // SetBannerGashaData must follow SetGashaData because it creates one banner per item that
        // SetGashaData added.
        SetGashaData();
        SetBannerGashaData();

        cm.ConnectClose();
        // The switch button starts fully transparent and not clickable;
        // ButtonChangeButtonProcessing fades it in later.
        ButtonChangeButtonHide();
        // The first page transit and isReady wait for the fade callback, so the scene is not
        // marked ready before the fade has run.
        cm.SceneFadeOut(() =>
            {
                // Gasha_Top is passed with ed.transitParam to CheckStartTransitMode, whose result
                // is the first page shown.
                TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
                isReady = true;
            });
    }
    /// <summary>
    /// Rebuilds the main gasha list from scratch. It destroys the old items of both top pages and
    /// clears the open-id table, then instantiates one GashaListItem per eligible entry. Finally it
    /// sorts the items by sort number, lays them out and points the roll list at
    /// ed.GetGashaTartgetId. PageGashaTop.StartGashaMove also calls it mid-slide.
    /// </summary>
    public void SetGashaData()
    {
        dataGashaData.ResetOpenGashaIdDataList();
        // Running count of added items; it gives each item its slot and decides whether a
        // partition is drawn, since only the item at number 0 gets none.
        int number = 0;
        // Total entries in the rare and friend tables before any filtering; each item receives
        // number minus this value. With 4 rare and 2 friend entries, the first item gets -6 and
        // the second -5.
        int godGashaCountNums = nm.startUpData.m_gasha_rare.Values.Count + nm.startUpData.m_gasha_friend.Values.Count;
        foreach (var v in this.dataPageGashaTop.gashaListItem)
        {
            // Each item is detached before DestroyImmediate so the old objects leave the content
            // root at once and do not mix into the new layout.
            v.transform.parent = null;
            DestroyImmediate(v.transform.gameObject);
        }
        this.dataPageGashaTop.gashaListItem.Clear();
        // The ticket page list is cleared too, although this method adds nothing to it.
        foreach (var v in this.dataPageTicketGashaTop.gashaListItem)
        {
            v.transform.parent = null;
            DestroyImmediate(v.transform.gameObject);
        }
        this.dataPageTicketGashaTop.gashaListItem.Clear();

        #region チュートリアルガシャ	
        // While the tutorial is open, only rare entries of type 3 within their dates are listed,
        // and every other kind is skipped.
        if (ed.isTutorialOpen == true)
        {
            foreach (var data in nm.startUpData.m_gasha_rare.Values)
            {
                if (data != null)
                {
                    if (data.gasha_rare_type == 3)
                    {
                        // Entries outside their open and end dates are skipped before any object
                        // is created, so they neither use a number nor reach the open-id table.
                        if (!(ed.IsOpenDateTime(data.op_date, data.ed_date) == true))
                            continue;
                        GameObject listObject = Instantiate(dataGashaData.tutorialGashaListItemPrefab) as GameObject;
                        GashaListItem listItem = listObject.GetComponent<GashaListItem>();
                        if (number != 0)
                            listItem.CreatePartition();
                        listItem.Initialize(this, data, number - godGashaCountNums);
                        this.dataPageGashaTop.gashaListItem.Add(listItem);
                        // Registers the entry's id with its slot and sort number so
                        // GetOpenGashaIdData can later return its position.
                        dataGashaData.AddOpenGashaIdData(number, data.gasha_rare_id, data.sort_no);
                        number++;
                    }
                }
            }
        }
        else
        #endregion
        #region スッテップアップガシャ
        {
            // Step-up entries come from nm.GetOpenGashaStepUp rather than the startup tables, and
            // are listed only when their rare data is type 5 and within its dates.
            foreach (var data in nm.GetOpenGashaStepUp())
            {
                if (data.gashaRareData != null)
                {
                    if (data.gashaRareData.gasha_rare_type == 5)
                    {
                        if (!(ed.IsOpenDateTime(data.gashaRareData.op_date, data.gashaRareData.ed_date)) == true)
                            continue;
                        GameObject listObject = Instantiate(dataGashaData.stepupGashaListItemPrefab) as GameObject;
                        GashaListItem listItem = listObject.GetComponent<GashaListItem>();
                        if (number != 0)
                            listItem.CreatePartition();
                        listItem.Initialize(this, data, number - godGashaCountNums);
                        this.dataPageGashaTop.gashaListItem.Add(listItem);
                        dataGashaData.AddOpenGashaIdData(number, data.gashaRareData.gasha_rare_id, data.gashaRareData.sort_no);
                        number++;
                    }
                }
            }
            foreach (var data in nm.startUpData.m_gasha_rare.Values)
            {
                if (data != null)
                {
                    // The numeric type is cast to SelectGashaData.GashaType, so only the three
                    // listed kinds match here; other types pass through this switch untouched.
                    switch ((SelectGashaData.GashaType)data.gasha_rare_type)
                    {
                        case SelectGashaData.GashaType.EventOneMulti:
                            if (!ed.IsOpenDateTime(data.op_date, data.ed_date))
                                break;
                            // The limited kind also needs ed.isPlayRareLimitGasha to pass;
                            // otherwise the case breaks out without adding an item.
                            if (!ed.isPlayRareLimitGasha(data))
                                break;
                            GameObject listObject = Instantiate(dataGashaData.eventGashaListItemPrefab) as GameObject;
                            GashaListItem listItem = listObject.GetComponent<GashaListItem>();
                            if (number != 0)
                                listItem.CreatePartition();
                            listItem.Initialize(this, data, number - godGashaCountNums);
                            this.dataPageGashaTop.gashaListItem.Add(listItem);
                            dataGashaData.AddOpenGashaIdData(number, data.gasha_rare_id, data.sort_no);
                            number++;
                            break;
                        case SelectGashaData.GashaType.DailySingle:
                        case SelectGashaData.GashaType.DailyEventOneMulti:
                            if (!ed.IsOpenDateTime(data.op_date, data.ed_date))
                                break;
                            // The daily kinds use ed.isPlayRareDayliyGasha instead, and they reuse
                            // the event item prefab.
                            if (!ed.isPlayRareDayliyGasha(data))
                                break;
                            GameObject listObject2 = Instantiate(dataGashaData.eventGashaListItemPrefab) as GameObject;
                            GashaListItem listItem2 = listObject2.GetComponent<GashaListItem>();
                            if (number != 0)
                                listItem2.CreatePartition();
                            listItem2.Initialize(this, data, number - godGashaCountNums);
                            this.dataPageGashaTop.gashaListItem.Add(listItem2);
                            dataGashaData.AddOpenGashaIdData(number, data.gasha_rare_id, data.sort_no);
                            number++;
                            break;
                    }
                }
            }
            #endregion
            #region イベントガシャ
            // Plain event entries of type 2 within their dates.
            foreach (var data in nm.startUpData.m_gasha_rare.Values)
            {
                if (data != null)
                {
                    if (data.gasha_rare_type == 2)
                    {
                        if (!(ed.IsOpenDateTime(data.op_date, data.ed_date)) == true)
                            continue;
                        GameObject listObject = Instantiate(dataGashaData.eventGashaListItemPrefab) as GameObject;
                        GashaListItem listItem = listObject.GetComponent<GashaListItem>();
                        if (number != 0)
                            listItem.CreatePartition();
                        listItem.Initialize(this, data, number - godGashaCountNums);
                        this.dataPageGashaTop.gashaListItem.Add(listItem);
                        dataGashaData.AddOpenGashaIdData(number, data.gasha_rare_id, data.sort_no);
                        number++;
                    }
                }
            }
            #endregion
            #region レアガシャ
            // Rare entries of type 1 within their dates.
            foreach (var data in nm.startUpData.m_gasha_rare.Values)
            {
                if (data != null)
                {
                    if (data.gasha_rare_type == 1)
                    {
                        if (!(ed.IsOpenDateTime(data.op_date, data.ed_date)) == true)
                            continue;
                        GameObject listObject = Instantiate(dataGashaData.rareGashaListItemPrefab) as GameObject;
                        GashaListItem listItem = listObject.GetComponent<GashaListItem>();
                        if (number != 0)
                            listItem.CreatePartition();
                        listItem.Initialize(this, data, number - godGashaCountNums);
                        this.dataPageGashaTop.gashaListItem.Add(listItem);
                        dataGashaData.AddOpenGashaIdData(number, data.gasha_rare_id, data.sort_no);
                        number++;
                    }
                }
            }
            #endregion
            #region フレンドガシャ
            // Friend entries are listed but not registered in the open-id table, so
            // GetOpenGashaIdData returns 0 for their ids.
            foreach (var data in nm.startUpData.m_gasha_friend.Values)
            {
                if (data != null)
                {
                    if (!(ed.IsOpenDateTime(data.op_date, data.ed_date)) == true)
                        continue;
                    GameObject listObject = Instantiate(dataGashaData.friendGashaListItemPrefab) as GameObject;
                    GashaListItem listItem = listObject.GetComponent<GashaListItem>();
                    if (number != 0)
                        listItem.CreatePartition();
                    listItem.Initialize(this, data, number - godGashaCountNums);
                    this.dataPageGashaTop.gashaListItem.Add(listItem);
                    number++;
                }
            }
            #endregion
            #region ５：ガシャチケット
            // Ticket entries come from ed.GetOpenTicketGasha for the current local time. They are
            // added to the main list using the ticket page's prefab, and their ticket ids go into
            // the same open-id table as gasha ids.
            Net.GashaTicketOpenData[] _openTicketGashaData = ed.GetOpenTicketGasha(DateTime.Now);
            TicketGashaDatastate = TicketGashaDataState.False_TicketData;            
            {
                foreach (var data in _openTicketGashaData)
                {                    
                    if (data != null)
                    {
                        // The state turns true for any non-null entry before the date check, so an
                        // entry that then fails IsOpenDateTime still counts for the switch button.
                        TicketGashaDatastate = TicketGashaDataState.True_TicketData;                        
                        if (!(ed.IsOpenDateTime(data.op_date, data.ed_date)) == true)
                            continue;
                        GameObject listObject = Instantiate(dataGashaData_2.ticketGashaListItemPrefab) as GameObject;
                        GashaListItem listItem = listObject.GetComponent<GashaListItem>();                        
                        if (number != 0)
                            listItem.CreatePartition();
                        listItem.Initialize(this, data, number - godGashaCountNums);
                        this.dataPageGashaTop.gashaListItem.Add(listItem);
                        // AddOpenGashaIdData ignores an id already present, so if a ticket id
                        // equals an earlier gasha id, the earlier registration stays.
                        dataGashaData.AddOpenGashaIdData(number, data.gasha_g_ticket_id, data.sort_no);
                        number++;
                    }                    
                }
            }
            #endregion
        }
        // Sorting with GashaListItem.CompareSortNo comes before layout, so the vertical order
        // follows sort numbers rather than the order in which the passes above added items.
        this.dataPageGashaTop.gashaListItem.Sort(GashaListItem.CompareSortNo);
        SortGashaListItemObject(dataGashaData.listContents, this.dataPageGashaTop.gashaListItem, dataGashaData.rollListAdviser.itemSize);
        // The roll list starts at the index GetOpenGashaIdData returns for the target id, which is
        // 0 when the id is not in the table.
        dataGashaData.rollListAdviser.Initialize(dataGashaData.GetOpenGashaIdData(ed.GetGashaTartgetId));
        dataGashaData.rollListAdviser.SetWrapCount();
        // With zero or one item neither arrow is usable; with more, only the down arrow is enabled
        // because the list starts at its top entry.
        if (this.dataPageGashaTop.gashaListItem.Count <= 1)
        {
            this.dataPageGashaTop.TopArrowButton.enabled = false;
            this.dataPageGashaTop.BottomArrowButton.enabled = false;
        }
        else
        {
            this.dataPageGashaTop.TopArrowButton.enabled = false;
            this.dataPageGashaTop.BottomArrowButton.enabled = true;
        }
    }

    /// <summary>
    /// Creates one banner per main list item, side by side in bannerListContents. Each banner gets
    /// the item's type, the banner data looked up from its topBannerId, its index and a tap
    /// callback. Once all banners exist, each is given the total count and the strip starts at
    /// index 0. Relies on Awake having reset the banner list and on SetGashaData having filled
    /// gashaListItem.
    /// </summary>
    public void SetBannerGashaData()
    {
        int number = 0;
        for (int j = 0; j < this.dataPageGashaTop.gashaListItem.Count; ++j)
        {
            // Banners are placed along x at index times the strip's item size; with an item size
            // of 500, the third banner sits at x = 1000.
            var resourceObject = ResourceManager.CreateObject<BannerGashaBase>(
                dataPageGashaTop.bannerListItemPrefab,
                this.dataPageGashaTop.bannerListContents, new Vector3(number * this.dataPageGashaTop.bannerRollListAdviser.itemSize, 0f), Vector3.one);
            
            // Type and banner id are read from the sorted list item at the same index, so banner j
            // matches list item j.
            uint _type = this.dataPageGashaTop.gashaListItem[j].gashaType;
            ushort _topBannerId = this.dataPageGashaTop.gashaListItem[j].topBannerId;
            var _topBannerData = ed.GetBannerData(_topBannerId);
            // The tap callback ignores indexes past the list end. Tapping the banner already
            // centered moves the gasha roll list to that entry; tapping any other banner only
            // centers the strip on it.
            resourceObject.Initialize(this.dataPageGashaTop.bannerRollListAdviser, _type, _topBannerData, number, index =>
            {
                if (index >= this.dataPageGashaTop.gashaListItem.Count)
                    return;
                if (this.dataPageGashaTop.bannerRollListAdviser.isCenterItem(index))
                    this.dataGashaData.rollListAdviser.SetCenterChild(index);
                else
                    this.dataPageGashaTop.bannerRollListAdviser.SetCenterChild(index);
            });
            this.dataPageGashaTop.bannerRollListAdviser.banners.Add(resourceObject);
            ++number;
        }

        // number now equals the banner count, so each SetRate call receives the total, for example
        // 5 for five banners.
        foreach (var item in this.dataPageGashaTop.bannerRollListAdviser.banners)
        {
            item.SetRate(number);
        }

        this.dataPageGashaTop.bannerRollListAdviser.Initialize(0);
    }

    /// <summary>
    /// Reparents each item under the given content root at unit scale, stacks them downward by the
    /// item size and gives each its index as depth offset. With a size of 150, item 0 sits at y = 0
    /// and item 2 at y = -300.
    /// </summary>
    void SortGashaListItemObject(Transform _parent, List<GashaListItem> gashaListItems, float _size)
    {
        for (int j = 0; j < gashaListItems.Count; ++j)
        {
            Transform transform1 = (gashaListItems[j]).transform;
            transform1.parent = _parent;
            transform1.localScale = Vector3.one;
            transform1.localPosition = new Vector3(0, j * -_size);            
            gashaListItems[j].DepthOffSet(j);
        }
    }
    /// <summary>
    /// On each enable after common initialization is done, repeats the fade and first transit that
    /// Start performs; before that point the check fails and only Start does it.
    /// </summary>
    void OnEnable()
    {
        if (SceneManager.isInitializeCommon)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
                isReady = true;
            });
        }
    }
    /// <summary>
    /// Runs before Start, so the banner list is reset before SetBannerGashaData adds to it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneGacha);
        this.dataPageGashaTop.bannerRollListAdviser.ResetListItems();
    }
    /// <summary>
    /// Only clears the references the lists hold; the GameObjects are not destroyed here.
    /// </summary>
    public void OnDestroy()
    {
        this.dataPageGashaTop.gashaListItem.Clear();
        this.dataPageGashaTop.bannerRollListAdviser.banners.Clear();
        this.dataPageTicketGashaTop.gashaListItem.Clear();
    }
    protected override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Plays the select sound and opens the agreement dialog with localized text; the dialog's
    /// close action is cm.CloseDialog.
    /// </summary>
    public void OnClickAgreementButton()
    {
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		cm.AgreementConfirmOpen(this.ed.GetLanguageData("system_588"), new Action(this.cm.CloseDialog));
    }

    /// <summary>
    /// Switches top pages by reloading the gacha scene with the other page's transit mode:
    /// Page_Jewel goes to TicketGasha_Top, Page_Ticket goes to Gasha_Top.
    /// </summary>
    public void OnclickChangeGashaPage()
    {
        switch (ChangeGashaPagemode)
        {
            case ChangeGashaPageMode.Page_Jewel:
                sm.LoadScene(SceneList.SceneGacha, TransitMode.TicketGasha_Top, false, false, null);
                am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

                break;
            case ChangeGashaPageMode.Page_Ticket:
                sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
                am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                break;
        }
    }    
    /// <summary>
    /// Syncs the switch mode and its two icons with the current transit mode. Nothing changes
    /// during the tutorial or in any other mode, so the previous mode stays.
    /// </summary>
    public void ChangeButtonReset()
    {
        if (ed.isTutorialOpen == true)
            return;

        // On the ticket top page the mode becomes Page_Ticket and only Jewel_FPoint is shown; on
        // the main top page the mode becomes Page_Jewel and only Ticket is shown.
        if (transitMode == TransitMode.TicketGasha_Top)
            ChangeButtonDataInput(ChangeGashaPageMode.Page_Ticket, true, false);
        else if (transitMode == TransitMode.Gasha_Top)
            ChangeButtonDataInput(ChangeGashaPageMode.Page_Jewel, false, true);
    }
    public void ChangeButtonDataInput(ChangeGashaPageMode PageMode, bool JF_State, bool T_State)
    {
        ChangeGashaPagemode = PageMode;        
        this.Jewel_FPoint.SetActive(JF_State);
        this.Ticket.SetActive(T_State);
    }
    /// <summary>
    /// Each call steps the switch button's alpha by 0.085: up toward 1 on either top page, and down
    /// toward 0 elsewhere, where reaching 0 disables the button. Starting from 0, it takes 12 calls
    /// to reach 1 or more (12 × 0.085 = 1.02).
    /// </summary>
    public void ButtonChangeButtonProcessing()
    {
        switch (transitMode)
        {
            case TransitMode.Gasha_Top:
            case TransitMode.TicketGasha_Top:
                ButtonChangeButon_Collider.enabled = true;
                ButtonChangeButonObject.SetActive(true);                
                if (ButtonChangeButtonUiPanel.alpha < 1.0f)
                    ButtonChangeButtonUiPanel.alpha += (0.085f);
                break;
            default:
                if (ButtonChangeButtonUiPanel.alpha > 0.0f)
                    ButtonChangeButtonUiPanel.alpha -= (0.085f);                
                if (ButtonChangeButtonUiPanel.alpha <= 0.0f)
                {
                    ButtonChangeButon_Collider.enabled = false;
                    ButtonChangeButonObject.SetActive(false);
                }
                break;
        }

        // Runs after the fade branch and overrides the collider and active state it set. Without
        // ticket data the button is always inactive; with ticket data it is always active and
        // clickable, even in the fade-out branch.
        if (TicketGashaDatastate == TicketGashaDataState.False_TicketData)
        {
            ButtonChangeButon_Collider.enabled = false;
            ButtonChangeButonObject.SetActive(false);
        }
        else
        {
            ButtonChangeButon_Collider.enabled = true;
            ButtonChangeButonObject.SetActive(true);
        }
        // Resyncs the switch mode after every call, so the mode follows the current transit mode.
        ChangeButtonReset();
    }
    public void ButtonChangeButtonHide()
    {
        // Immediate hide with no fade, used once in Start before the first transit.
        ButtonChangeButtonUiPanel.alpha = 0.0f;
        ButtonChangeButon_Collider.enabled = false;
        ButtonChangeButonObject.SetActive(false);
    }
    public void OnClickGashaButton()
    {
    }
    // ガチャ確認
    // チケットガチャ確認
    public void OpenTicketGashaConfirm()
    {
        // Each of these Open*Confirm methods reloads the gacha scene with the matching confirm
        // transit mode.
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_TicketGashaConfirm, false, false, null);
    }    
    // フレンド
    public void OpenFriendGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_FriendGashaConfirm, false, false, null);
    }
    // レア
    public void OpenRareGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false, false, null);
    }
    // イベント
    public void OpenEventGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_EventGashaConfirm, false, false, null);
    }
    // チュートリアル
    public void OpenTutorialGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_TutorialGashaConfirm, false, false, null);
    }
    // フレンドガシャ戻る
    public void OnClickBackFriendGashaConfirm()
    {
        // Plays the cancel sound, then goes back to the main top page.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
    }
    // チケットガシャ戻る
    public void OnClickBackTicketGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Ticket || PageTicketGashaConfirmObject.activeInHierarchy == true)
            sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
        else
            sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
    }
    // レアガシャからショップへ
    public void OnClickMoveShopRareGashaConfirm()
    {
        // Each of the three shop handlers plays the select sound and loads the shop menu scene.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false, false, null);
    }
    // イベントガシャからショップへ
    public void OnClickMoveShopEventGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false, false, null);
    }
    // チュートリアルガシャからショップへ
    public void OnClickMoveShopTutorialGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false, false, null);
    }

    // ガチャ確認画面のOK
    public void OnClickGashaStart()
    {
        // Stops before any request when CheckCharaListFull returns true. Otherwise the selected
        // gasha's type picks the starter; friend and ticket gashas have their own handlers, and an
        // unlisted type does nothing.
        if (this.um.CheckCharaListFull() == true)
            return;

        switch (this.ed.selectGashaData.gasha_type)
        {
            case SelectGashaData.GashaType.Rare:
                StartRareGasha(); break;
            case SelectGashaData.GashaType.Stepup:
                StartStepupGasha(); break;
            case SelectGashaData.GashaType.Event:
                StartEventGasha(); break;
            case SelectGashaData.GashaType.Tutorial:
                StartTutorialGasha(); break;
            case SelectGashaData.GashaType.EventOneMulti:
            // The limited and daily event kinds share StartEventOneMultiGasha, which sends the
            // same EventGasha request as StartEventGasha.
            case SelectGashaData.GashaType.DailySingle:
            case SelectGashaData.GashaType.DailyEventOneMulti:
                StartEventOneMultiGasha(); break;
        }
    }
    // フレンドガシャのOK
    public void OnClickFriendGashaStart()
    {
        // Here the flag is set before the full-list check, so it is set even when that check stops
        // the request.
        ed.isDisableBeginnerAchievement = true;
        if (this.um.CheckCharaListFull() == true)
            return;
        nm.FriendGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, (Net.CommonData res) =>
        {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code) == true)
            {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false, false, null);
            }
        });
    }
    // チケットガシャ確認画面のOK
    public void OnClickTicketGashaStart()
    {
        ed.isDisableBeginnerAchievement = true;
        if (this.um.CheckCharaListFull() == true)
            return;
        // The gasha id, ticket id and cost are narrowed to ushort for this request.
        nm.TicketGasha((ushort)ed.selectGashaData.gasha_id, (ushort)ed.selectGashaData.g_ticket_id, (ushort)ed.selectGashaData.used, (Net.CommonData res) =>
        {
            // The callback recomputes ticket availability for the current time before checking the
            // response, so the switch button state reflects availability after this draw. The
            // inverse of that result is passed to IsGashaResponseOk.
            bool ExitData = ed.IsExistOpenTicketGasha(DateTime.Now);
            TicketGashaDatastate = ExitData ? TicketGashaDataState.True_TicketData : TicketGashaDataState.False_TicketData;
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, !ExitData) == true)
            {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false, false, null);
            }
        });
    }
    // レアガシャのOK
    public void StartRareGasha()
    {
        // Called from OnClickGashaStart after the full-list check. On an OK response, the
        // first-free count for the gasha is cleared, the mode-change sound plays and the result
        // view scene loads; other responses leave the scene as it is. The step-up, event, tutorial
        // and one-multi starters follow the same pattern.
        ed.isDisableBeginnerAchievement = true;
        nm.RareGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, (Net.CommonData res) =>
        {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code) == true)
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false, false, null);
            }
        });
    }
    // ステップアップガシャのOK
    public void StartStepupGasha()
    {
        ed.isDisableBeginnerAchievement = true;
        // Step-up requests also carry the step-up id ahead of the gasha id.
        nm.StepUpGasha(ed.selectGashaData.gasha_stepup_id, ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, (Net.CommonData res) =>
        {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code) == true)
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false, false, null);
            }
        });
    }
    // イベントガシャのOK
    public void StartEventGasha()
    {
        ed.isDisableBeginnerAchievement = true;
        nm.EventGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, (Net.CommonData res) =>
        {            
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code) == true)
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false, false, null);
            }
        });
    }
    // チュートリアルガシャのOK
    public void StartTutorialGasha()
    {
        ed.isDisableBeginnerAchievement = true;
        nm.TutorialGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, (Net.CommonData res) =>
        {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code) == true)
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false, false, null);
            }
        });
    }
    // イベントガシャ(単発・複数・デイリー)のOK
    public void StartEventOneMultiGasha()
    {
        ed.isDisableBeginnerAchievement = true;
        nm.EventGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, (Net.CommonData res) =>
        {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code) == true)
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false, false, null);
            }
        });
    }
    // 上下ボタン
    public void OnClickTopArrowButton()
    {
        // Moves the roll list of the current page mode back one entry; at entry 0 the decrement
        // gives -1, and the press does nothing beyond the sound.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Jewel)
        {
            int target = this.dataGashaData.rollListAdviser.target;
            if (--target < 0)
                return;
            this.dataGashaData.rollListAdviser.SetCenterChild(target);
        }
        else if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Ticket)
        {
            int target = this.dataGashaData_2.rollListAdviser.target;
            if (--target < 0)
                return;
            this.dataGashaData_2.rollListAdviser.SetCenterChild(target);
        }
    }
    public void OnClickBottomArrowButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Moves forward one entry, bounded by the current page's own item count: with 4 items and
        // target 3, the increment gives 4 and the press is ignored.
        if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Jewel)
        {
            int target = this.dataGashaData.rollListAdviser.target;
            if (++target >= this.dataPageGashaTop.gashaListItem.Count)
                return;
            this.dataGashaData.rollListAdviser.SetCenterChild(target);
        }
        else if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Ticket)
        {
            int target = this.dataGashaData_2.rollListAdviser.target;
            if (++target >= this.dataPageTicketGashaTop.gashaListItem.Count)
                return;
            this.dataGashaData_2.rollListAdviser.SetCenterChild(target);
        }
    }

    /// <summary>
    /// Inspector bundle holding prefabs for each item kind, the instantiated roll list, and a table
    /// that maps an open gasha id to its position in the list.
    /// </summary>
    [Serializable]
    public class DataGashaData
    {
        public GameObject gashaRollListPrefab;
        public GameObject friendGashaListItemPrefab;
        public GameObject rareGashaListItemPrefab;
        public GameObject stepupGashaListItemPrefab;
        public GameObject eventGashaListItemPrefab;
        public GameObject ticketGashaListItemPrefab;
        public GameObject tutorialGashaListItemPrefab;
        public Transform listContents;
        public GashaRollListAdviser rollListAdviser;

        /// <summary>
        /// Filled in the order SetGashaData visits entries; GetOpenGashaIdData re-sorts it in
        /// place.
        /// </summary>
        public List<OepnGashaIdData> openGashaIdDataList = new List<OepnGashaIdData>();

        /// <summary>
        /// One entry per registered id, holding the slot number when added, the id and the sort
        /// number.
        /// </summary>
        public class OepnGashaIdData
        {
            public int no;
            public ushort gashaId;
            public int sortNo;

            public OepnGashaIdData(int _no, ushort _gashaId, int _sortNo)
            {
                no = _no;
                gashaId = _gashaId;
                sortNo = _sortNo;
            }
        }

        /// <summary>
        /// Adds an entry unless the id is already present, so the first registration of an id wins;
        /// the sort number is cast from uint to int.
        /// </summary>
        public void AddOpenGashaIdData(int _no, ushort _gashaId, uint _sortNo)
        {
            if (openGashaIdDataList.Exists(gashaIdData => gashaIdData.gashaId == _gashaId))
                return;
            openGashaIdDataList.Add(new OepnGashaIdData(_no, _gashaId, (int)_sortNo));
        }

        /// <summary>
        /// Sorts the table ascending by sort number and returns the id's position, or 0 when the id
        /// is absent. Entries (id 7, sort 30), (id 4, sort 10) and (id 9, sort 20) sort to 4, 9, 7,
        /// so id 7 yields 2. The stored slot number plays no part.
        /// </summary>
        public int GetOpenGashaIdData(int _gashaId)
        {
            if (!openGashaIdDataList.Exists(gashaIdData => gashaIdData.gashaId == _gashaId))
                return 0;
            openGashaIdDataList.Sort((a, b) =>
            {
                return (a.sortNo - b.sortNo);
            });
            return openGashaIdDataList.FindIndex(gashaIdData => gashaIdData.gashaId == _gashaId);
        }

        public void ResetOpenGashaIdDataList()
        {
            openGashaIdDataList.Clear();
        }
    }

    //---------------------------------------------------------------------------------------------
    [Serializable]
    public class DataEventGashaConfirmData
    {
        public UILabel titleNum;
        public UILabel body;
        public UILabel useJewelNum;
        public UILabel totalJewelNum;
        public UILabel error;
        public GameObject gashaOK;
        public GameObject gashaNG;
        public Transform jewelInfoParent;
        public UILabel NumberOfTimes;

        /// <summary>
        /// Fills the event confirm labels from the selected gasha in the ExternalData singleton.
        /// When first_free_flag is non-zero and first_free_count is above 0, the cost shows "-" and
        /// the jewel check is skipped. Otherwise diff is held jewels minus cost: 50 held and 30
        /// needed give 20 and the OK object shows, while 60 needed gives -10 and the NG object
        /// shows.
        /// </summary>
        public void SetData()
        {
            ExternalData e = SingleObject<ExternalData>.instance;
            // The rare data is read only for its free-draw fields.
            var data = e.GetRareGashaData(e.selectGashaData.gasha_id);
            bool isOnFreeGasha = (data.first_free_flag != 0 && data.first_free_count > 0);

            titleNum.text = string.Format("{0}", e.selectGashaData.play_count);
            NumberOfTimes.text = string.Format(e.GetLanguageData("system_615"), e.selectGashaData.play_count.ToString());

            body.text = e.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", isOnFreeGasha ? "-" : e.selectGashaData.used.ToString(), e.GetLanguageData("comnon_name_469"));
            totalJewelNum.text = string.Format("{0} {1}", e.getPlayerJewel, e.GetLanguageData("comnon_name_469"));

            error.text = e.GetLanguageData("system_269");

            bool validOK = true;
            if (!isOnFreeGasha)
            {
                int diff = (int)(e.getPlayerJewel - e.selectGashaData.used);
                validOK = (diff >= 0);
            }

            gashaOK.SetActive(validOK);
            gashaNG.SetActive(!validOK);
            jewelInfoParent.localPosition = validOK ? new Vector3(0, 21) : new Vector3(0, 21);
        }
    }

    /// <summary>
    /// Confirm page for event gashas; Start refills the labels each time the page starts, so they
    /// match the current selection.
    /// </summary>
    public class PageEventGashaConfirm : PageBase
    {
        private DataEventGashaConfirmData eventGashaConfirmData { get { return gpm.dataEventGashaConfirmData; } }

        public PageEventGashaConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        public override void Start()
        {
            base.Start();

            eventGashaConfirmData.SetData();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // On the update when the page turns on, opens a payment dialog with the addition-event
            // info if ed reports such data; the dialog's callback does nothing.
            if (isOnChanged && isOn && mpb.ed.isGachaAddtionEventInfoData)
            {
                mpb.cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent, mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData,
                    () =>
                    {
                    });
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Gasha_EventGashaConfirm);
        }
    }

    //---------------------------------------------------------------------------------------------
    [Serializable]
    public class DataPageFriendGashaConfirmData
    {
        public UILabel titleNum;
        public UILabel body;
        public UILabel useJewelNum;
        public UILabel totalJewelNum;
        public UILabel oneGashaNum;
        public UILabel multiGashaNum;
        public UILabel error;
        public UISprite grayoutButton;
        public UILabel grayoutNum;
        public UILabel grayoutLabel;
        public GameObject gashaOK;
        public GameObject gashaNG;
        public Transform jewelInfoParent;
        public UILabel NumberOfTimes;

        /// <summary>
        /// Same layout as the event confirm page but counted in friend points, with no free-draw
        /// case; the draw is allowed when friend points minus cost is not negative.
        /// </summary>
        public void SetData()
        {
            ExternalData e = SingleObject<ExternalData>.instance;
            titleNum.text = string.Format("{0}", e.selectGashaData.play_count);
            NumberOfTimes.text = string.Format(e.GetLanguageData("system_615"), e.selectGashaData.play_count.ToString());
            
            body.text = e.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", e.selectGashaData.used, e.GetLanguageData("common_name_80"));
            totalJewelNum.text = string.Format("{0} {1}", e.getFriendPoint, e.GetLanguageData("common_name_80"));
            error.text = e.GetLanguageData("system_270");

            int diff = (int)(e.getFriendPoint - e.selectGashaData.used);
            bool validOK = (diff >= 0);

            gashaOK.SetActive(validOK);
            gashaNG.SetActive(!validOK);
            jewelInfoParent.localPosition = validOK ? new Vector3(0, 21) : new Vector3(0, 21);
        }
    }

    /// <summary>
    /// Confirm page for friend gashas; it refills its labels on each start.
    /// </summary>
    public class PageFriendGashaConfirm : PageBase
    {
        private DataPageFriendGashaConfirmData friendGashaConfirmData { get { return gpm.dataPageFriendGashaConfirmData; } }

        public PageFriendGashaConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        public override void Start()
        {
            base.Start();

            friendGashaConfirmData.SetData();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Gasha_FriendGashaConfirm);
        }
    }

    //---------------------------------------------------------------------------------------------
    [Serializable]
    public class DataPageGashaTop
    {
        public UISprite TopArrowButton;
        public UISprite BottomArrowButton;
        public GameObject AgreementButton;
        public GashaBannerRollListAdviser bannerRollListAdviser;
        public Transform bannerListContents;
        public GameObject bannerListItemPrefab;

        /// <summary>
        /// Items of the main list in display order once SetGashaData sorts it; banners and the
        /// down-arrow bound are indexed by this list.
        /// </summary>
        public List<GashaListItem> gashaListItem = new List<GashaListItem>();
    }

    /// <summary>
    /// Main top page. While it is shown, it watches for a listed item that has left its date
    /// window, then slides the page out, rebuilds the list and slides it back. It also keeps the
    /// banner strip on the roll list's current entry.
    /// </summary>
    public class PageGashaTop : PageBase
    {
        /// <summary>
        /// True from the start of a slide-out until the return slide's callback clears it, so the
        /// date scan starts no second move meanwhile.
        /// </summary>
        private bool isMove;
        private UIOperator uiOperator;

        private DataGashaData gashaData { get { return gpm.dataGashaData; } }
        private DataPageGashaTop _dataPageGashaTop { get { return gpm.dataPageGashaTop; } }

        public PageGashaTop(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        public override void Start()
        {
            base.Start();
            isMove = false;
            // Resyncs the switch mode each time the page starts.
            gpm.ChangeButtonReset();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (mpb.transitMode == TransitMode.Gasha_Top)
            {
                if (!isMove)
                {
                    foreach (var item in _dataPageGashaTop.gashaListItem)
                    {
                        // The scan stops at the first closed item, since one move rebuilds the
                        // whole list.
                        if (!item.IsOpenDateTime())
                        {
                            isMove = true;
                            StartGashaMove();
                            break;
                        }
                    }
                }
                    // Runs on every Gasha_Top update, whether or not a move is in progress.
                    _dataPageGashaTop.bannerRollListAdviser.SelectGashaBanner(gashaData.rollListAdviser.target);
            }

            if (isOnChanged && isOn && mpb.ed.isGachaAddtionEventInfoData)
            {
                mpb.cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent, mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData,
                    () =>
                    {
                    });
            }

            // On any confirm page, both arrows of the main page are disabled.
            switch (mpb.transitMode)
            {
                case TransitMode.Gasha_FriendGashaConfirm:
                case TransitMode.Gasha_RareGashaConfirm:
                case TransitMode.Gasha_EventGashaConfirm:
                case TransitMode.Gasha_TutorialGashaConfirm:
                case TransitMode.Gasha_TicketGashaConfirm:
                    this.gpm.dataPageGashaTop.TopArrowButton.enabled = false;
                    this.gpm.dataPageGashaTop.BottomArrowButton.enabled = false;
                    break;
            }
        }


        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Gasha_Top);
        }
        /// <summary>
        /// Slides from the origin to x = 1000, passing the rebuild as the first slide's second
        /// callback; the return slide from x = 1000 to the origin passes the isMove reset as its
        /// first callback.
        /// </summary>
        public void StartGashaMove()
        {
            SetGashaMove(Vector2.zero, new Vector3(1000, 0, 0), null,
                       () =>
                       {
                           gpm.SetGashaData();
                           SetGashaMove(new Vector3(1000, 0, 0), Vector2.zero,
                               () =>
                               {
                                   isMove = false;
                               }, null);
                       });
        }
        /// <summary>
        /// Reuses the UIOperator on the page root, adding one if there is none, and caches it. Then
        /// it starts a 0.2 second slide between the two positions with circular easing in and out.
        /// </summary>
        public void SetGashaMove(Vector3 from, Vector3 to, Action _enableCallBack = null, Action _disableCallBack = null)
        {
            if (uiOperator == null)
                uiOperator = gpm.rootPageGashaTop.gameObject.GetComponent<UIOperator>();
            if (uiOperator == null)
                uiOperator = gpm.rootPageGashaTop.gameObject.AddComponent<UIOperator>();

            uiOperator.animeTimeIn = 0.2f;
            uiOperator.animeTimeOut = 0.2f;
            uiOperator.equationsIn = Easing.Equations.CircEaseIn;
            uiOperator.equationsOut = Easing.Equations.CircEaseOut;
            uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, _enableCallBack, _disableCallBack);
            uiOperator.Open();
        }
    }
    
    //---------------------------------------------------------------------------------------------
    [Serializable]
    public class DataRareGashaConfirmData
    {
        public UILabel titleNum;
        public UILabel body;
        public UILabel useJewelNum;
        public UILabel totalJewelNum;
        public UILabel error;
        public GameObject gashaOK;
        public GameObject gashaNG;
        public Transform jewelInfoParent;
        public UILabel NumberOfTimes;

        /// <summary>
        /// Same free-draw handling as the event confirm page, but the affordability test is a
        /// checked subtraction: validOK becomes false only when that subtraction throws
        /// OverflowException.
        /// </summary>
        public void SetData()
        {
            ExternalData e = SingleObject<ExternalData>.instance;
            var data = e.GetRareGashaData(e.selectGashaData.gasha_id);
            bool isOnFreeGasha = (data.first_free_flag != 0 && data.first_free_count > 0);

            titleNum.text = string.Format("{0}", e.selectGashaData.play_count);
            NumberOfTimes.text = string.Format(e.GetLanguageData("system_615"), e.selectGashaData.play_count.ToString());
            
            body.text = e.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", isOnFreeGasha ? "-" : e.selectGashaData.used.ToString(), e.GetLanguageData("comnon_name_469"));
            totalJewelNum.text = string.Format("{0} {1}", e.getPlayerJewel, e.GetLanguageData("comnon_name_469"));

            error.text = e.GetLanguageData("system_269");

            bool validOK = true;
            if (!isOnFreeGasha)
            {
                try
                {
                    // diff is computed only so the checked context can raise the overflow; its
                    // value is not used.
                    var diff = checked(e.getPlayerJewel - e.selectGashaData.used);
                }
                catch (OverflowException)
                {
                    validOK = false;
                }
            }

            gashaOK.SetActive(validOK);
            gashaNG.SetActive(!validOK);
            jewelInfoParent.localPosition = validOK ? new Vector3(0, 21) : new Vector3(0, 21);
        }
    }

    /// <summary>
    /// Rare confirm page; it refills its labels on each start and opens the addition-event payment
    /// dialog under the same condition as the event page.
    /// </summary>
    public class PageRareGashaConfirm : PageBase
    {
        private DataRareGashaConfirmData rareGashaConfirmData { get { return gpm.dataRareGashaConfirmData; } }

        public PageRareGashaConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        public override void Start()
        {
            base.Start();

            rareGashaConfirmData.SetData();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn && mpb.ed.isGachaAddtionEventInfoData)
            {
                mpb.cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent, mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData,
                    () =>
                    {
                    });
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Gasha_RareGashaConfirm);
        }
    }

    //---------------------------------------------------------------------------------------------
    [Serializable]
    public class DataPageTicketGashaConfirmData
    {
        public UILabel titleNum;
        public UILabel body;
        public UILabel useJewelNum;
        public UILabel totalJewelNum;
        public UILabel oneGashaNum;
        public UILabel multiGashaNum;
        public UILabel error;
        public UISprite grayoutButton;
        public UILabel grayoutNum;
        public UILabel grayoutLabel;
        public GameObject gashaOK;
        public GameObject gashaNG;
        public Transform jewelInfoParent;
        public UILabel NumberOfTimes;

        /// <summary>
        /// Costs and holdings here are counted in tickets of the selected g_ticket_id. titleNum is
        /// written twice, and the later write stays: a localized format filled with one of two
        /// names depending on is_gold. The draw is allowed when held tickets minus cost is not
        /// negative, for example 3 held and 1 needed give 2.
        /// </summary>
        public void SetData()
        {
            ExternalData e = SingleObject<ExternalData>.instance;

            titleNum.text = string.Format("{0}", e.selectGashaData.play_count);
            NumberOfTimes.text = string.Format(e.GetLanguageData("comnon_name_473"), e.selectGashaData.play_count.ToString());

            body.text = e.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", e.selectGashaData.used, e.GetLanguageData("system_653"));
            totalJewelNum.text = string.Format("{0} {1}", e.GetGashaTicketPossess(e.selectGashaData.g_ticket_id), e.GetLanguageData("system_653"));
            
            error.text = string.Format(e.GetLanguageData("system_654"));

            if (e.selectGashaData.is_gold == true)            
                titleNum.text = string.Format(e.GetLanguageData("system_656"), e.GetLanguageData("common_name_543"));
            else
                titleNum.text = string.Format(e.GetLanguageData("system_656"), e.GetLanguageData("common_name_544"));
            body.text = e.selectGashaData.body;
            int diff = (int)(e.GetGashaTicketPossess(e.selectGashaData.g_ticket_id) - e.selectGashaData.used);
            bool validOK = (diff >= 0);

            gashaOK.SetActive(validOK);
            gashaNG.SetActive(!validOK);
            jewelInfoParent.localPosition = validOK ? new Vector3(0, 21) : new Vector3(0, 21);
        }
    }

    /// <summary>
    /// Ticket confirm page; it refills its labels on each start.
    /// </summary>
    public class PageTicketGashaConfirm : PageBase
    {
        private DataPageTicketGashaConfirmData ticketGashaConfirmData { get { return gpm.dataPageTicketGashaConfirmData; } }

        public PageTicketGashaConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        public override void Start()
        {
            base.Start();

            ticketGashaConfirmData.SetData();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Gasha_TicketGashaConfirm);
        }
    }

    //---------------------------------------------------------------------------------------------
    [Serializable]
    public class DataPageTicketGashaTop
    {
        public UISprite TopArrowButton;
        public UISprite BottomArrowButton;
        public GameObject AgreementButton;
        
        /// <summary>
        /// SetGashaData only clears this list, and the Page_Ticket down arrow bounds its target by
        /// its count.
        /// </summary>
        public List<GashaListItem> gashaListItem = new List<GashaListItem>();
    }
    /// <summary>
    /// Ticket top page, bound to dataGashaData_2; in TicketGasha_Top its update scans its own item
    /// list for an entry outside its date window while no move is running.
    /// </summary>
    public class PageTicketGashaTop : PageBase
    {
        private bool isMove;
        private UIOperator uiOperator;

        private DataGashaData gashaData { get { return gpm.dataGashaData_2; } }
        private DataPageTicketGashaTop _dataPageTicketGashaTop { get { return gpm.dataPageTicketGashaTop; } }

        public PageTicketGashaTop(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        public override void Start()
        {
            base.Start();
            isMove = false;
            gpm.ChangeButtonReset();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (mpb.transitMode == TransitMode.TicketGasha_Top)
            {
                if (!isMove)
                {
                    foreach (var item in _dataPageTicketGashaTop.gashaListItem)
                    {
                        if (!item.IsOpenDateTime())
                        {
                            isMove = true;
                            StartGashaMove();
                            break;
                        }
                    }
                }                
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.TicketGasha_Top);
        }
        public void StartGashaMove()
        {
        }
        /// <summary>
        /// Same slide setup as PageGashaTop.SetGashaMove, on the ticket page root.
        /// </summary>
        public void SetGashaMove(Vector3 from, Vector3 to, Action _enableCallBack = null, Action _disableCallBack = null)
        {
            if (uiOperator == null)
                uiOperator = gpm.rootPageTicketGashaTop.gameObject.GetComponent<UIOperator>();
            if (uiOperator == null)
                uiOperator = gpm.rootPageTicketGashaTop.gameObject.AddComponent<UIOperator>();

            uiOperator.animeTimeIn = 0.2f;
            uiOperator.animeTimeOut = 0.2f;
            uiOperator.equationsIn = Easing.Equations.CircEaseIn;
            uiOperator.equationsOut = Easing.Equations.CircEaseOut;
            uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, _enableCallBack, _disableCallBack);
            uiOperator.Open();
        }
    }
    //---------------------------------------------------------------------------------------------
    [Serializable]
    public class DataTutorialGashaConfirmData
    {
        public UILabel titleNum;
        public UILabel body;
        public UILabel useJewelNum;
        public UILabel totalJewelNum;
        public UILabel error;
        public GameObject gashaOK;
        public GameObject gashaNG;
        public Transform jewelInfoParent;
        public UILabel NumberOfTimes;

        /// <summary>
        /// Same free-draw handling and jewel check as the event confirm page, reading the selected
        /// gasha from the ExternalData singleton.
        /// </summary>
        public void SetData()
        {
            ExternalData e = SingleObject<ExternalData>.instance;
            var data = e.GetRareGashaData(e.selectGashaData.gasha_id);
            bool isOnFreeGasha = (data.first_free_flag != 0 && data.first_free_count > 0);

            titleNum.text = string.Format("{0}", e.selectGashaData.play_count);
            NumberOfTimes.text = string.Format(e.GetLanguageData("system_615"), e.selectGashaData.play_count.ToString());
            
            body.text = e.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", isOnFreeGasha ? "-" : e.selectGashaData.used.ToString(), e.GetLanguageData("comnon_name_469"));
            totalJewelNum.text = string.Format("{0} {1}", e.getPlayerJewel, e.GetLanguageData("comnon_name_469"));

            error.text = e.GetLanguageData("system_269");

            bool validOK = true;
            if (!isOnFreeGasha)
            {
                int diff = (int)(e.getPlayerJewel - e.selectGashaData.used);
                validOK = (diff >= 0);
            }

            gashaOK.SetActive(validOK);
            gashaNG.SetActive(!validOK);
            jewelInfoParent.localPosition = validOK ? new Vector3(0, 21) : new Vector3(0, 21);
        }
    }

    /// <summary>
    /// Tutorial confirm page; it refills its labels on each start.
    /// </summary>
    public class PageTutorialGashaConfirm : PageBase
    {
        private DataTutorialGashaConfirmData tutorialGashaConfirmData { get { return gpm.dataTutorialGashaConfirmData; } }

        public PageTutorialGashaConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        public override void Start()
        {
            base.Start();

            tutorialGashaConfirmData.SetData();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Gasha_TutorialGashaConfirm);
        }
    }
}
