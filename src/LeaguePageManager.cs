/*
 * Drives the league scene: the manager registers thirty-one nested page objects, each declaring in
 * isOnTransitMode the modes it belongs to, so headers, overlays and lists can be on together.
 * Button handlers check state, sometimes fetch data first, then request a new mode with TransitTo.
 * Serializable DataPage classes hold inspector references that pages read through private
 * properties. The two matching pages poll the MultiplayManager each frame, trade sync keys, call a
 * start API and finish in a SetupBattle coroutine that saves battle data and loads the battle
 * scene. Shared flags such as isClickMatchingButton are cleared by several page Start methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The manager owns the shared league flags, the brigade team models and list items, and the
/// OnClick handlers; the nested page classes below call its methods and read its fields.
/// </summary>
public class LeaguePageManager : ManagerPageBase
{
    public int editTeamNo;
    /// <summary>
    /// Latches the closed-season dialog: Update sets it on the first frame ed.isExistSelectedLeague
    /// is false, so the dialog that sends the player home opens only once. Awake clears it.
    /// </summary>
    public bool isLeagueClosedSeason;
    /// <summary>
    /// True while PlayStartBattleEffect is running; a second call during that time returns without
    /// invoking its callback. PageLeagueMask reads it to turn on over the top and brigade modes,
    /// and PageLeagueTop.Start and PageLeagueBrigadeTeam.Start clear it.
    /// </summary>
    public bool isStartBattleEffect;
    /// <summary>
    /// One-tap latch for OnClickMatching_Common: once set, further taps return early. It is cleared
    /// by the Start of the top, brigade and friend-battle selection pages, by closing the guest
    /// room search dialog, and by declining the room-not-found retry.
    /// </summary>
    public bool isClickMatchingButton;
    /// <summary>
    /// Set when a normal (not friend) matching tap gets past the guards in OnClickMatching_Common,
    /// and cleared at the end of PlayStartBattleEffect; Awake also clears it.
    /// </summary>
    public bool isStopBackAction;

    /// <summary>
    /// Root transforms assigned in the inspector, one per page constructed in Start. Pages that
    /// need no root of their own (change position, the two ranking selection pages and the friend
    /// request confirm) are built with null instead.
    /// </summary>
    public Transform rootPageLeagueTop;
    public Transform rootPageLeagueBrigadeTeam;
    public Transform rootPageLeagueMatching;
    public Transform rootPageLeagueSelectReward;
    public Transform rootPageLeagueRewardLeague;
    public Transform rootPageLeagueRewardTitleOver;
    public Transform rootPageLeagueRewardTitleHeader;
    public Transform rootPageLeagueRewardTitle;
    public Transform rootPageLeagueRewardRankingOver;
    public Transform rootPageLeagueRewardRanking;
    public Transform rootPageLeagueRecordHeader;
    public Transform rootPageLeagueRecordMatching;
    public Transform rootPageLeagueFriendBattleRecordMatching;
    public Transform rootPageLeagueRecordSeason;
    public Transform rootPageLeagueSelectRanking;
    public Transform rootPageLeagueRankingPlateScroller;
    public Transform rootPageLeagueRankingTitleOver;
    public Transform rootPageLeagueRankingTitleHeader;
    public Transform rootPageLeagueRankingWorldOver;
    public Transform rootPageLeagueRankingWorldHeader;
    public Transform rootPageLeagueRankingScroller;
    public Transform rootPageLeagueRankingWorldRecord;
    public Transform rootPageLeagueRankingWorldRecordHeader;
    public Transform rootPageLeagueTeamDetail;
    public Transform rootPageLeagueMask;
    public Transform rootPageLeagueSelectFriendBattle;
    public Transform rootPageLeagueMatchingFriendBattle;

    /// <summary>
    /// Pages kept in fields are the ones that manager methods or other pages call directly, for
    /// example pageLeagueMatching.StopMatching or pageLeagueRecordHeader.SetLeagueRecordHeader; the
    /// remaining pages are reachable only through pages.
    /// </summary>
    private PageLeagueBrigadeTeam pageLeagueBrigadeTeam;
    private PageLeagueMatching pageLeagueMatching;
    private PageLeagueRewardLeague pageLeagueRewardLeague;
    private PageLeagueRewardTitleOver pageLeagueRewardTitleOver;
    private PageLeagueRewardTitleHeader pageLeagueRewardTitleHeader;
    private PageLeagueRewardTitle pageLeagueRewardTitle;
    private PageLeagueRewardRankingOver pageLeagueRewardRankingOver;
    private PageLeagueRewardRanking pageLeagueRewardRanking;
    private PageLeagueRecordHeader pageLeagueRecordHeader;
    private PageLeagueRecordMatching pageLeagueRecordMatching;
    private PageLeagueFriendBattleRecordMatching pageLeagueFriendBattleRecordMatching;
    private PageLeagueRecordSeason pageLeagueRecordSeason;
    private PageLeagueRankingPlateScroller pageLeagueRankingPlateScroller;
    private PageLeagueRankingTitleOver pageLeagueRankingTitleOver;
    private PageLeagueRankingTitleHeader pageLeagueRankingTitleHeader;
    private PageLeagueRankingWorldOver pageLeagueRankingWorldOver;
    private PageLeagueRankingWorldHeader pageLeagueRankingWorldHeader;
    private PageLeagueRankingScroller pageLeagueRankingScroller;
    private PageLeagueRankingWorldRecord pageLeagueRankingWorldRecord;
    private PageLeagueRankingWorldRecordHeader pageLeagueRankingWorldRecordHeader;
    private PageLeagueSelectFriendBattle pageLeagueSelectFriendBattle;
    private PageLeagueTeamDetail pageLeagueTeamDetail;
    private PageLeagueFriendRequestConfirm pageLeagueFriendRequestConfirm;
    private PageLeagueMatchingFriendBattle pageLeagueMatchingFriendBattle;

    /// <summary>
    /// Backing field for im; filled on first access.
    /// </summary>
    private InputManager _im;

    /// <summary>
    /// Inspector-set holders of widget references. Each nested page reads only its own holder
    /// through a private property, so the pages keep no widget references of their own.
    /// </summary>
    public DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam;
    public DataPageLeagueFriendBattleMatchingRecord dataPageLeagueFriendBattleMatchingRecord;
    public DataPageLeagueMask dataPageLeagueMask;
    public DataPageLeagueMatching dataPageLeagueMatching;
    public DataPageLeagueMatchingFriendBattle dataPageLeagueMatchingFriendBattle;
    public DataPageLeagueRankingPlateScroller dataPageLeagueRankingPlateScroller;
    public DataPageLeagueRankingScroller dataPageLeagueRankingScroller;
    public DataPageLeagueRankingTitleHeader dataPageLeagueRankingTitleHeader;
    public DataPageLeagueRankingTitleOver dataPageLeagueRankingTitleOver;
    public DataPageLeagueRankingWorldHeader dataPageLeagueRankingWorldHeader;
    public DataPageLeagueRankingWorldRecord dataPageLeagueRankingWorldRecord;
    public DataPageLeagueRankingWorldRecordHeader dataPageLeagueRankingWorldRecordHeader;
    public DataPageLeagueRecordHeader dataPageLeagueRecordHeader;
    public DataPageLeagueMatchingRecord dataPageLeagueMatchingRecord;
    public DataPageLeagueSeasonRecord dataPageLeagueSeasonRecord;
    public DataPageLeagueLeagueReward dataPageLeagueLeagueReward;
    public DataPageLeagueRankingReward dataPageLeagueRankingReward;
    public DataPageLeagueTitleReward dataPageLeagueTitleReward;
    public DataPageLeagueRewardTitleHeader dataPageLeagueRewardTitleHeader;
    public DataPageLeagueRewardTitleOver dataPageLeagueRewardTitleOver;
    public DataPageLeagueSelectFriendBattle dataPageLeagueSelectFriendBattle;
    public DataPageLeagueSelectRanking dataPageLeagueSelectRanking;
    public DataPageLeagueSelectReward dataPageLeagueSelectReward;
    public DataPageLeagueTeamDetail dataPageLeagueTeamDetail;
    public DataPageLeagueTop dataPageLeagueTop;

    /// <summary>
    /// One LeagueBrigadeTeam per league team slot, created in Awake with indices 0 to
    /// ed.leagueTeamCount - 1.
    /// </summary>
    public List<LeagueBrigadeTeam> brigadeTeams = new List<LeagueBrigadeTeam>();
    /// <summary>
    /// The three brigade list items instantiated in Awake; ClipUnitIconPosition searches them for
    /// the item that shows the current team.
    /// </summary>
    public List<LeagueBrigadeListItem> brigadeListItems = new List<LeagueBrigadeListItem>();

    /// <summary>
    /// Returns the cached InputManager. On first use it reads InputManager.getInstance, and if that
    /// is null it calls InputManager.Create and reads getInstance again.
    /// </summary>
    public InputManager im
    {
        get
        {
            if (_im == null)
            {
                _im = InputManager.getInstance;
                if (_im == null)
                {
                    InputManager.Create();
                    _im = InputManager.getInstance;
                }
            }
            return _im;
        }
    }

    /// <summary>
    /// Runs as a coroutine so page construction can wait: it yields one frame at a time until
    /// SceneManager.isInitializePreCommon is true, then registers the pages and opens the first
    /// one.
    /// </summary>
    private IEnumerator Start()
    {
        while (!SceneManager.isInitializePreCommon)
        {
            yield return null;
        }

        // Each page gets this manager and its root; the assignment inside AddPage keeps a field
        // reference for the pages other code calls by name.
        pages.AddPage(new PageLeagueTop(this, rootPageLeagueTop));
        pages.AddPage(pageLeagueBrigadeTeam = new PageLeagueBrigadeTeam(this, rootPageLeagueBrigadeTeam));
        // Built with a null root: this page only toggles the brigade page's change-position mask
        // and roll list, which live under the brigade root.
        pages.AddPage(new PageLeagueChangeTeamPosition(this, null));
        pages.AddPage(pageLeagueMatching = new PageLeagueMatching(this, rootPageLeagueMatching));
        pages.AddPage(new PageLeagueSelectReward(this, rootPageLeagueSelectReward));
        pages.AddPage(pageLeagueRewardLeague = new PageLeagueRewardLeague(this, rootPageLeagueRewardLeague));
        pages.AddPage(pageLeagueRewardTitleOver = new PageLeagueRewardTitleOver(this, rootPageLeagueRewardTitleOver));
        pages.AddPage(pageLeagueRewardTitleHeader = new PageLeagueRewardTitleHeader(this, rootPageLeagueRewardTitleHeader));
        pages.AddPage(pageLeagueRewardTitle = new PageLeagueRewardTitle(this, rootPageLeagueRewardTitle));
        pages.AddPage(pageLeagueRewardRankingOver = new PageLeagueRewardRankingOver(this, rootPageLeagueRewardRankingOver));
        pages.AddPage(pageLeagueRewardRanking = new PageLeagueRewardRanking(this, rootPageLeagueRewardRanking));
        pages.AddPage(pageLeagueRecordHeader = new PageLeagueRecordHeader(this, rootPageLeagueRecordHeader));
        pages.AddPage(pageLeagueRecordMatching = new PageLeagueRecordMatching(this, rootPageLeagueRecordMatching));
        pages.AddPage(pageLeagueFriendBattleRecordMatching = new PageLeagueFriendBattleRecordMatching(this, rootPageLeagueFriendBattleRecordMatching));
        pages.AddPage(pageLeagueRecordSeason = new PageLeagueRecordSeason(this, rootPageLeagueRecordSeason));
        pages.AddPage(new PageLeagueSelectRanking(this, rootPageLeagueSelectRanking));
        pages.AddPage(pageLeagueRankingPlateScroller = new PageLeagueRankingPlateScroller(this, rootPageLeagueRankingPlateScroller));
        // The two ranking selection pages have null roots and only record
        // ed.selectedRankingPlateType in their Start; the plate scroller shows the actual list.
        pages.AddPage(new PageLeagueRankingTitleSelectLeague(this, null));
        pages.AddPage(new PageLeagueRankingTitleSelectTitle(this, null));
        pages.AddPage(pageLeagueRankingTitleOver = new PageLeagueRankingTitleOver(this, rootPageLeagueRankingTitleOver));
        pages.AddPage(pageLeagueRankingTitleHeader = new PageLeagueRankingTitleHeader(this, rootPageLeagueRankingTitleHeader));
        pages.AddPage(pageLeagueRankingWorldOver = new PageLeagueRankingWorldOver(this, rootPageLeagueRankingWorldOver));
        pages.AddPage(pageLeagueRankingWorldHeader = new PageLeagueRankingWorldHeader(this, rootPageLeagueRankingWorldHeader));
        pages.AddPage(pageLeagueRankingScroller = new PageLeagueRankingScroller(this, rootPageLeagueRankingScroller));
        pages.AddPage(pageLeagueRankingWorldRecord = new PageLeagueRankingWorldRecord(this, rootPageLeagueRankingWorldRecord));
        pages.AddPage(pageLeagueRankingWorldRecordHeader = new PageLeagueRankingWorldRecordHeader(this, rootPageLeagueRankingWorldRecordHeader));
        pages.AddPage(pageLeagueTeamDetail = new PageLeagueTeamDetail(this, rootPageLeagueTeamDetail));
        // Null root: this page shows its UI through friend dialogs opened from its Update, not
        // through a transform of its own.
        pages.AddPage(pageLeagueFriendRequestConfirm = new PageLeagueFriendRequestConfirm(this, null));
        pages.AddPage(new PageLeagueSelectFriendBattle(this, rootPageLeagueSelectFriendBattle));
        pages.AddPage(pageLeagueMatchingFriendBattle = new PageLeagueMatchingFriendBattle(this, rootPageLeagueMatchingFriendBattle));
        // The mask page is added last; its active modes include every team detail overlay and,
        // while the start effect plays, the top and brigade modes.
        pages.AddPage(new PageLeagueMask(this, rootPageLeagueMask));

        // Called only after every page is registered, so the first TransitPage finds all of them.
        StartPage();
    }

    /// <summary>
    /// Unity calls Awake before the coroutine Start, so the brigade models and list items exist
    /// before any page is constructed or started.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneLeague);

        // The team count comes from ed.leagueTeamCount; each model receives its zero-based index.
        for (int teamIndex = 0; teamIndex < ed.leagueTeamCount; teamIndex++)
        {
            brigadeTeams.Add(new LeagueBrigadeTeam(teamIndex));
        }

        // Builds three list items laid out in a row at multiples of the roll list's itemSize; with
        // an itemSize of 600 they sit at x = 0, 600 and 1200.
        for (int itemIndex = 0; itemIndex < 3; itemIndex++)
        {
            GameObject itemObject = Instantiate<GameObject>(dataPageLeagueBrigadeTeam.brigadeListItemPrefab);
            Transform itemTransform = itemObject.transform;
            // Setting Transform.parent keeps the object's world scale, so localScale is reset to
            // one afterwards to match the list's own scale.
            itemTransform.parent = dataPageLeagueBrigadeTeam.brigadeListContents;
            itemTransform.localScale = Vector3.one;
            itemTransform.localPosition = new Vector3(itemIndex * dataPageLeagueBrigadeTeam.rollListAdviser.itemSize, 0f);
            LeagueBrigadeListItem listItem = itemObject.GetComponent<LeagueBrigadeListItem>();
            // Each item gets a back reference to this manager and its slot index in the row.
            listItem.mpb = this;
            listItem.itemIndex = itemIndex;
            brigadeListItems.Add(listItem);
        }

        // Both flags start false every time the scene loads.
        isLeagueClosedSeason = false;
        isStopBackAction = false;
    }

    /// <summary>
    /// When SceneManager.isInitializeCommon is already true, enabling the manager replays
    /// StartPage's fade and initial transit; otherwise nothing happens here and the StartPage call
    /// at the end of Start handles entry.
    /// </summary>
    private void OnEnable()
    {
        if (SceneManager.isInitializeCommon)
        {
            StartPage();
        }
    }

    /// <summary>
    /// Each frame runs the base update, drags the selected unit icon, and checks whether the
    /// selected league has ended.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        UpdateSelectedUnitIcon();

        // When no selected league exists any more, the closed-season dialog opens once, since the
        // flag blocks repeats, and closing it loads the home scene.
        if (!isLeagueClosedSeason && !ed.isExistSelectedLeague)
        {
            isLeagueClosedSeason = true;
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueClosedSeason,
                (System.Action closeDialog) =>
                {
                    closeDialog.Invoke();
                    sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                });
        }
    }

    /// <summary>
    /// Closes the connection indicator, then fades the scene in. Only inside the fade callback does
    /// it pick the first mode through CheckStartTransitMode, with League_Top as the default and
    /// ed.transitParam as the request, and then set isReady, so isReady stays false until that
    /// first transit has been issued.
    /// </summary>
    private void StartPage()
    {
        cm.ConnectClose();
        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.League_Top, ed.transitParam));
            isReady = true;
        });
    }

    /// <summary>
    /// Turns the drag collider and the UIScrollView on or off together, so the brigade list neither
    /// receives touches nor scrolls while positions are being changed.
    /// </summary>
    public void EnableRollList(bool _enabled)
    {
        dataPageLeagueBrigadeTeam.rollListAdviserCollider.enabled = _enabled;
        dataPageLeagueBrigadeTeam.rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _enabled;
    }

    public void ResetAllItems()
    {
        dataPageLeagueBrigadeTeam.rollListAdviser.ResetAllItems();
    }

    /// <summary>
    /// Only the first entry of ed.GetSelectUnitIconBases is moved, and only while a touch is in
    /// progress (any action other than None or End) and that entry is not null.
    /// </summary>
    private void UpdateSelectedUnitIcon()
    {
        if (ed.GetSelectUnitIconBases.Count > 0)
        {
            if (im.Action != InputManager.TouchAction.None && im.Action != InputManager.TouchAction.End && ed.GetSelectUnitIconBases[0] != null)
            {
                // Adds the touch delta to the icon's local position with y negated, so a positive
                // im.Move.y moves the icon down in local space; the world position is then clamped
                // to the current team's slot area.
                ed.GetSelectUnitIconBases[0].transform.localPosition += new Vector3(im.Move.x, -im.Move.y);
                Vector3 iconPosition = ed.GetSelectUnitIconBases[0].transform.position;
                ed.GetSelectUnitIconBases[0].transform.position = ClipUnitIconPosition(iconPosition);
            }

            // In the two change-position modes the dragged icon gets a Rigidbody with gravity off,
            // added only when it has none. Unity sends collision and trigger messages only when
            // one of the objects has a Rigidbody, and with gravity off the body does not fall.
            if (transitMode == TransitMode.League_ChangeTeamPosition || transitMode == TransitMode.League_ChangeTeamPositionLocked)
            {
                if (ed.GetSelectUnitIconBases[0] != null && ed.GetSelectUnitIconBases[0].GetComponent<Rigidbody>() == null)
                {
                    Rigidbody iconRigidbody = ed.GetSelectUnitIconBases[0].gameObject.AddComponent<Rigidbody>();
                    iconRigidbody.useGravity = false;
                }
            }
        }
    }

    /// <summary>
    /// Clamps a world position to the rectangle spanned by the unit icon anchors of the list item
    /// that shows the roll list's current team. With anchors at x = -2, 0, 2 and y = -1, 1, the
    /// point (3, 0.5) becomes (2, 0.5). If no list item shows that team, the position is returned
    /// unchanged.
    /// </summary>
    private Vector3 ClipUnitIconPosition(Vector3 position)
    {
        int teamIndex = dataPageLeagueBrigadeTeam.rollListAdviser.GetTeamIndex();
        foreach (LeagueBrigadeListItem listItem in brigadeListItems)
        {
            if (listItem.teamIndex == teamIndex)
            {
                // Packed as (minX, minY, maxX, maxY) and seeded with opposite extremes so the
                // first anchor sets both ends of each range.
                Vector4 bounds = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
                foreach (LeagueBrigadeListItemUnit itemUnit in listItem.itemUnits)
                {
                    Vector3 anchorPosition = itemUnit.unitIconAnchor.transform.position;
                    if (anchorPosition.x < bounds.x)
                    {
                        bounds.x = anchorPosition.x;
                    }
                    if (anchorPosition.x > bounds.z)
                    {
                        bounds.z = anchorPosition.x;
                    }
                    if (anchorPosition.y < bounds.y)
                    {
                        bounds.y = anchorPosition.y;
                    }
                    if (anchorPosition.y > bounds.w)
                    {
                        bounds.w = anchorPosition.y;
                    }
                }
                position.x = Mathf.Clamp(position.x, bounds.x, bounds.z);
                position.y = Mathf.Clamp(position.y, bounds.y, bounds.w);
                // Stops at the first item with a matching team index.
                break;
            }
        }
        return position;
    }

    /// <summary>
    /// Gate used before league actions. It returns false and shows the out-of-period dialog when no
    /// league is selected, and returns false silently when a target mode is given and is already
    /// the current scene mode, which makes repeated taps on the open tab do nothing; otherwise
    /// true. The default Transit_NONE skips the second check.
    /// </summary>
    private bool CheckLeagueOnButton(TransitMode transitMode = TransitMode.Transit_NONE)
    {
        if (!ed.isExistSelectedLeague)
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueNonperiodic,
                (System.Action closeDialog) =>
                {
                    closeDialog.Invoke();
                });
            return false;
        }
        // Example: the record header's matching tab, tapped while on League_RecordMatching, passes
        // that mode, finds it equal to sm.nowScene.to and gets false.
        if (transitMode != TransitMode.Transit_NONE && sm.nowScene.to == (uint)transitMode)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Switches the title reward page to the given league id; PageLeagueRewardTitle.ChangePage
    /// ignores an id equal to the one it already shows.
    /// </summary>
    public void ChangeRewardTitlePage(uint leagueId)
    {
        pageLeagueRewardTitle.ChangePage(leagueId);
    }

    /// <summary>
    /// Opens the map gimmick view for ed.selectedLeagueMissionId.
    /// </summary>
    public void OnClickLeagueTop_FieldEffectButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        cm.MapGimmickOpen(ed.selectedLeagueMissionId);
    }

    /// <summary>
    /// Requests the jewel shop list before leaving; the shop scene is loaded only when
    /// IsJewelShopResponseOk accepts the status, otherwise the player stays on this page.
    /// </summary>
    public void OnClickLeagueTop_BattleCoinsButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        nm.JewelShopList(
            (Net.CommonData res) =>
            {
                if (NetworkManager.IsJewelShopResponseOk((StatusCode)res.status_code))
                {
                    sm.LoadScene(SceneList.SceneNekobaa, TransitMode.Shop_LeagueCoinTop);
                }
            });
    }

    /// <summary>
    /// Only reacts during an On season, showing the achieved or unachieved benefit dialog by
    /// ed.isSelectedLeagueBenefitBonusAchieved; in other season types the tap only plays the sound.
    /// </summary>
    public void OnClickLeagueTop_BenefitButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (ed.selectedLeagueSeasonType == LeagueSeasonData.SeasonType.On)
        {
            if (ed.isSelectedLeagueBenefitBonusAchieved)
            {
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueBenefitAchieved,
                    (System.Action closeDialog) =>
                    {
                        closeDialog.Invoke();
                    });
            }
            else
            {
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueBenefitUnachieved,
                    (System.Action closeDialog) =>
                    {
                        closeDialog.Invoke();
                    });
            }
        }
    }

    /// <summary>
    /// Opens ranking selection without a league check; the world ranking views opened from there
    /// run CheckLeagueOnButton themselves.
    /// </summary>
    public void OnClickLeagueTop_RankingButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.League_SelectRanking);
    }

    /// <summary>
    /// Shares OpenLeagueRecordMatching with the record header tab, including its league check and
    /// lazy fetch.
    /// </summary>
    public void OnClickLeagueTop_RecordButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRecordMatching();
    }

    /// <summary>
    /// Opens reward selection without a league check; PageLeagueSelectReward shows a different
    /// label when the season is not On.
    /// </summary>
    public void OnClickLeagueTop_RewardButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.League_SelectReward);
    }

    /// <summary>
    /// The brigade page needs a selected league. ed.isMemberChangeConnectSkillAnimFlag is set
    /// before the transit, so it is already true when the brigade page starts.
    /// </summary>
    public void OnClickLeagueTop_BrigadeButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (!CheckLeagueOnButton())
        {
            return;
        }
        ed.isMemberChangeConnectSkillAnimFlag = true;
        sm.TransitTo(TransitMode.League_BrigadeTeam);
    }

    /// <summary>
    /// Toggles between the brigade view and the change-position view. Taps are ignored while the
    /// roll list's spring panel is enabled, which NGUI keeps on while the list springs into place.
    /// The normal and locked variants of each mode both go to the unlocked target, and the roll
    /// list is disabled or re-enabled in the transit callback.
    /// </summary>
    public void OnClickLeagueBrigade_ChangePosition()
    {
        if (dataPageLeagueBrigadeTeam.rollListAdviser.springPanel.enabled)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        switch (transitMode)
        {
            // Entering change-position mode disables list dragging;
            // PageLeagueChangeTeamPosition.End turns it back on for any way out, and the callback
            // below covers the button path.
            case TransitMode.League_BrigadeTeam:
            case TransitMode.League_BrigadeTeamLocked:
                sm.TransitTo(TransitMode.League_ChangeTeamPosition, () =>
                {
                    EnableRollList(false);
                });
                break;
            case TransitMode.League_ChangeTeamPosition:
            case TransitMode.League_ChangeTeamPositionLocked:
                sm.TransitTo(TransitMode.League_BrigadeTeam, () =>
                {
                    EnableRollList(true);
                });
                break;
        }
    }

    /// <summary>
    /// Same spring-panel guard as ChangePosition, then hands the whole-team change to
    /// um.OnClickUnitLeagueMemberAllChangeButton.
    /// </summary>
    public void OnClickLeagueBrigade_SetAllUnits()
    {
        if (dataPageLeagueBrigadeTeam.rollListAdviser.springPanel.enabled)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        um.OnClickUnitLeagueMemberAllChangeButton();
    }

    /// <summary>
    /// Clears any room id typed for an earlier guest attempt, then runs the shared matching checks
    /// in friend-battle mode with no effect anchor; on success that flow transits to
    /// League_SelectFriendBattle instead of starting normal matching.
    /// </summary>
    public void OnClickFriendBattle()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        ed.friendBattleInputId = string.Empty;
        OnClickMatching_Common(null, true);
    }

    /// <summary>
    /// Called by the LeagueConfirmButton that the top and brigade pages create, each passing its
    /// own promotionUXAnchor so the promotion effect plays on the page that was tapped.
    /// </summary>
    public void OnClickMatching_MatchingButton(Transform effectUXAnchor)
    {
        OnClickMatching_Common(effectUXAnchor, false);
    }

    /// <summary>
    /// Starts hosting a friend battle room. If the saved room id is no longer valid and not yet
    /// reset, it is reset and saved, and a dialog reports the old room as deleted before hosting;
    /// if already reset, hosting starts at once. If the id is still valid, the player is asked
    /// whether to reopen that room; declining asks whether to delete it, and declining again
    /// returns to League_Top. Every hosting path clears the password label first, so the new
    /// password appears once the room is entered.
    /// </summary>
    public void OnClickMatching_FriendBattleHost()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (!ed.IsValidFriendBattleId())
        {
            if (!ed.isResetedFriendBattleId())
            {
                ed.ResetFriendBattleId();
                ed.userInfo.Save();
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleDeletedHostRoom,
                    (System.Action yesDialog) =>
                    {
                        dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                        ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                        yesDialog.Invoke();
                        cm.ConnectOpen();
                    },
                    false);
            }
            else
            {
                dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                // Unlike the dialog paths, this one also calls ClearBackKeyCallback itself.
                sm.ClearBackKeyCallback();
                cm.ConnectOpen();
            }
        }
        else
        {
            cm.OpenCommonExDialog(CommonManager.CommonDialogType.LeagueWillEnterHostRoom,
                (System.Action closeDialogYes) =>
                {
                    closeDialogYes.Invoke();
                    dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                    ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                    cm.ConnectOpen();
                },
                (System.Action closeDialogNo) =>
                {
                    closeDialogNo.Invoke();
                    cm.OpenCommonExDialog(CommonManager.CommonDialogType.LeagueWillDeleteHostRoom,
                        (System.Action yesCloseDialog) =>
                        {
                            yesCloseDialog.Invoke();
                            ed.ResetFriendBattleId();
                            ed.userInfo.Save();
                            dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                            ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                            cm.ConnectOpen();
                        },
                        (System.Action noCloseDialog) =>
                        {
                            noCloseDialog.Invoke();
                            // Declining both questions leaves the saved room id untouched and goes
                            // back to the top page.
                            sm.TransitTo(TransitMode.League_Top);
                        },
                        false);
                });
        }
    }

    /// <summary>
    /// Opens the room id input; on submit the id is stored in ed.friendBattleInputId and validated.
    /// A valid id stores um.GetOriginalPW in um.originalPW before joining as guest; an invalid one
    /// shows the dialog type that CheckValidateFriendBattleRoomID chose through its out parameter.
    /// </summary>
    public void OnClickMatching_FriendBattleGuest()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        cm.pageManager.OpenFriendBattleIDSetting(() =>
        {
            ed.friendBattleInputId = cm.pageManager.dataPageRoomIDInputWindow.getInputRoomId;
            CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.None;
            if (ed.CheckValidateFriendBattleRoomID(ed.friendBattleInputId, out dialogType))
            {
                um.originalPW = um.GetOriginalPW();
                ToMatching(UIManager.FrienfBattleMatchingMode.Guest);
            }
            else
            {
                cm.OpenConfirmDialog(dialogType,
                    (System.Action dialog) =>
                    {
                        dialog.Invoke();
                    });
            }
        });
    }

    /// <summary>
    /// Shared gate for normal matching and friend battle. Checks run in order: the matching mask,
    /// the league check, the one-tap latch, then whether a transit is in progress. The latch is set
    /// before the last check, so a tap during a transit leaves it set until a page Start clears it.
    /// Only normal matching sets isStopBackAction.
    /// </summary>
    public void OnClickMatching_Common(Transform effectUXAnchor, bool isFriendBattle = false)
    {
        if (ed.isLeagueMatchingMask)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (!CheckLeagueOnButton())
        {
            return;
        }
        if (isClickMatchingButton)
        {
            return;
        }
        isClickMatchingButton = true;
        if (sm.isTransiting)
        {
            return;
        }
        if (!isFriendBattle)
        {
            isStopBackAction = true;
        }

        // OnDemandManager runs the callback for ToLeagueStartMatching. Inside it, an edited team
        // is first saved with TeamRtPvP, and only a successful response lets the flow continue; an
        // unchanged team continues at once. Friend battle then goes to room selection and normal
        // matching to ToMatching1stTime.
        OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueStartMatching, () =>
        {
            if (ed.ModifiedCharaTeamLeagueData())
            {
                nm.TeamRtPvP(ed.userInfo.playerData.u_chara_team_rtpvp,
                    (Net.CommonData res) =>
                    {
                        if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                        {
                            // The cached copy and ed.isMemberChange are updated only after the
                            // server accepted the team.
                            ed.CacheCharaTeamLeagueData();
                            ed.userInfo.Save();
                            ed.isMemberChange = false;
                            if (!isFriendBattle)
                            {
                                ToMatching1stTime(effectUXAnchor);
                            }
                            else
                            {
                                sm.TransitTo(TransitMode.League_SelectFriendBattle);
                            }
                        }
                    },
                    (string text) =>
                    {
                    });
            }
            else if (!isFriendBattle)
            {
                ToMatching1stTime(effectUXAnchor);
            }
            else
            {
                sm.TransitTo(TransitMode.League_SelectFriendBattle);
            }
        });
    }

    /// <summary>
    /// First matching attempt: marks the attempt as the first, enables the transit mask collider,
    /// plays the start effect and only then calls ToMatching in normal mode. PageLeagueTop.Start
    /// turns the mask collider off again.
    /// </summary>
    public void ToMatching1stTime(Transform effectUXAnchor)
    {
        um.SetMatching1stTime();
        cm.SetTransitMaskCollider(true);
        StartCoroutine(PlayStartBattleEffect(effectUXAnchor, () =>
        {
            ToMatching(UIManager.FrienfBattleMatchingMode.None);
        }));
    }

    /// <summary>
    /// Second attempt after the expand-search dialog: it skips the start effect and goes straight
    /// to ToMatching.
    /// </summary>
    public void ToMatching2ndTime()
    {
        um.SetMatching2ndTime();
        ToMatching(UIManager.FrienfBattleMatchingMode.None);
    }

    /// <summary>
    /// Copies the selected league stage and mission into userInfo and saves it, sets the League
    /// battle mode, builds the local team snapshot in ed.myLeagueTeam, and then enters the matching
    /// mode chosen by matchingMode.
    /// </summary>
    private void ToMatching(UIManager.FrienfBattleMatchingMode matchingMode = UIManager.FrienfBattleMatchingMode.None)
    {
        StageData stageData = ed.selectedLeagueStageData;
        ed.userInfo.stageTypeIndex = (int)stageData.category;
        // League stages are always entered at stage index 0 here.
        ed.userInfo.stageIndex = 0;
        ed.userInfo.stageId = stageData.id;
        ed.userInfo.stagePublicId = stageData.publicID;
        // The stage label is the "STAGE" language text followed by the stage's publicID.
        ed.userInfo.selectMissionData.SetStageData(stageData.id, stageData.publicID, ed.GetLanguageData("STAGE") + stageData.publicID, ed.GetLanguageData(stageData.langStageNameId), (GameConfig.StageCategory)stageData.category);

        uint missionId = ed.selectedLeagueMissionId;
        MissionInfo missionInfo = ed.selectedLeagueMissionInfo;
        ed.userInfo.missionId = missionId;
        ed.userInfo.selectMissionData.SetMissionData((int)missionId, ed.IsMissionClear(missionId), missionInfo.publicID, ed.GetLanguageData(missionInfo.langMissionTitleId), ed.GetSubMissionProgress(missionId), false);
        ed.userInfo.Save();
        ed.paramMode = GameConfig.BattleMode.League;

        List<Net.CharaData> charaDatas = ed.currentLeagueTeamCharaDatas;
        // Total level sums the non-null slots only; with levels 30, 45, empty and 60 the total is
        // 135.
        uint totalLevel = 0u;
        foreach (Net.CharaData charaData in charaDatas)
        {
            if (charaData != null)
            {
                totalLevel += charaData.chara_level;
            }
        }

        ed.myLeagueTeam = new ExternalData.LeagueTeam();
        ed.myLeagueTeam.seasonId = ed.selectedSeasonId;
        ed.myLeagueTeam.playerID = ed.getPlayerId;
        ed.myLeagueTeam.playerName = ed.getPlayerName;
        ed.myLeagueTeam.playerRank = ed.getPlayerRank;
        ed.myLeagueTeam.titlePoint = ed.selectedLeagueTitlePoint;
        ed.myLeagueTeam.titleId = ed.selectedLeagueTitleId;
        ed.myLeagueTeam.frameId = ed.getPlayerFrame;
        ed.myLeagueTeam.totalLevel = totalLevel;
        // Net streak: winning minus losing streak, cast to int. With 3 wins and 0 losses it is 3;
        // with 0 wins and 2 losses it is -2.
        ed.myLeagueTeam.winningStreak = (int)(ed.selectedLeagueWinningStreak - ed.selectedLeagueLosingStreak);
        ed.myLeagueTeam.isTitlePromotedBattle = ed.isSelectedLeagueTitlePromotedBattle;
        ed.myLeagueTeam.teamCharacters = charaDatas.ToArray();
        // The opponent is cleared so later code, such as the friend battle page's check before
        // showing the second player, sees none until matching supplies one.
        ed.otherLeagueTeam = null;

        // Checked again because the host, guest and expand-search paths reach ToMatching without
        // OnClickMatching_Common's save; a successful save is required before the matching mode is
        // entered.
        if (ed.ModifiedCharaTeamLeagueData())
        {
            nm.TeamRtPvP(ed.userInfo.playerData.u_chara_team_rtpvp,
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        ed.CacheCharaTeamLeagueData();
                        ed.userInfo.Save();
                        ed.isMemberChange = false;
                        ToLeagueMacthing(matchingMode);
                    }
                },
                (string text) =>
                {
                });
        }
        else
        {
            ToLeagueMacthing(matchingMode);
        }
    }

    /// <summary>
    /// Sets up the connection for the chosen mode and transits to its page. Normal matching uses
    /// ed.selectedLeagueMatchingGroup; host and guest use SetupBattleOkFriendBattle. Any setup that
    /// returns false falls through to pageLeagueMatching.StopMatching, which returns to League_Top.
    /// Also called by the friend-battle selection page to retry a guest join.
    /// </summary>
    private void ToLeagueMacthing(UIManager.FrienfBattleMatchingMode matchingMode)
    {
        switch (matchingMode)
        {
            case UIManager.FrienfBattleMatchingMode.None:
                if (um.SetupBattleOkLeague(ed.selectedLeagueMatchingGroup))
                {
                    sm.TransitTo(TransitMode.League_Matching);
                    return;
                }
                break;
            case UIManager.FrienfBattleMatchingMode.Host:
                if (um.SetupBattleOkFriendBattle(matchingMode))
                {
                    sm.TransitTo(TransitMode.League_MatchingFriendBattle);
                    return;
                }
                break;
            case UIManager.FrienfBattleMatchingMode.Guest:
                if (um.SetupBattleOkFriendBattle(matchingMode))
                {
                    // A guest whose setup passed sees a searching dialog, and the selection page
                    // watches the join (isClickStandbyOk). Closing it stops the connection and
                    // returns to room selection.
                    um.isClickStandbyOk = true;
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleSearchTargetRoom,
                        (System.Action closeDialog) =>
                        {
                            closeDialog.Invoke();
                            ExitGames.Client.MultiplayCode.MultiplayManager multiplayManager = SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance;
                            multiplayManager.SetUpdateCallback(null);
                            multiplayManager.ConnectStop();
                            multiplayManager.isFailed = true;
                            leaguePageManager.isClickMatchingButton = false;
                            sm.TransitTo(TransitMode.League_SelectFriendBattle);
                        });
                    return;
                }
                // Read by PageLeagueSelectFriendBattle.CheckFoundTargetRoom while
                // um.isClickStandbyOk is set; it offers a retry and then clears the flag.
                um.notFountTargetRoom = true;
                break;
        }
        // Only reached when the setup call for the chosen mode returned false.
        pageLeagueMatching.StopMatching();
    }

    /// <summary>
    /// Plays the promotion effect before normal matching and then invokes callback. A null parent
    /// invokes callback immediately. A call made while another effect runs returns without calling
    /// back. For a league or title promotion battle a MixUXcontroller is created under parent and
    /// the coroutine waits frame by frame for its completion callback; other battles go straight to
    /// the callback.
    /// </summary>
    private IEnumerator PlayStartBattleEffect(Transform parent, System.Action callback)
    {
        if (parent == null)
        {
            callback.Invoke();
            yield break;
        }
        if (isStartBattleEffect)
        {
            yield break;
        }
        isStartBattleEffect = true;

        bool isLeaguePromotion = ed.isSelectedLeagueLeaguePromotedBattle;
        bool isTitlePromotion = ed.isSelectedLeagueTitlePromotedBattle;
        if (isLeaguePromotion || isTitlePromotion)
        {
            // A new GameObject named "UX" carrying MixUXcontroller; it is placed at the anchor's
            // origin with unit scale before StartUp.
            MixUXcontroller uxController = new GameObject("UX", typeof(MixUXcontroller)).GetComponent<MixUXcontroller>();
            uxController.cachedTransform.parent = parent;
            uxController.cachedTransform.localPosition = Vector3.zero;
            uxController.cachedTransform.localScale = Vector3.one;
            uxController.StartUp();

            bool isUxWait = true;
            // Receives isLeaguePromotion, so a title-only promotion passes false.
            uxController.PlayPromotionUX(isLeaguePromotion, () =>
            {
                isUxWait = false;
            });
            while (isUxWait)
            {
                yield return null;
            }
            // Removes every child of parent, which includes the UX object created above.
            NGUITools.DestroyChildren(parent);
        }

        // The effect flag is cleared before the callback runs, and isStopBackAction after it.
        isStartBattleEffect = false;
        callback.Invoke();
        isStopBackAction = false;
    }

    /// <summary>
    /// Cancels normal matching unless an opponent is already matched or the client is already in a
    /// room; in those cases the tap does nothing and the matching page's flow continues.
    /// </summary>
    public void OnClickMatching_CancelMatchingButton()
    {
        if (ed.isMatched)
        {
            return;
        }
        if (um.isInRoom)
        {
            return;
        }
        pageLeagueMatching.StopMatching();
    }

    public void OnClickMatching_FriendBattleStart()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The start sequence itself runs as a coroutine on the friend battle matching page.
        pageLeagueMatchingFriendBattle.OcClickStartButton();
    }

    public void OnClickMatching_KickGuestButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        // Removes the player at index 1 of the room.
        SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.KickPlayerByIndex(1);
    }

    public void OnClickMatching_ResetDebugInput()
    {
    }

    /// <summary>
    /// The back button goes to League_Top with no sound and no league check.
    /// </summary>
    public void OnClickLeagueSelectReward_Back()
    {
        sm.TransitTo(TransitMode.League_Top);
    }

    public void OnClickLeagueSelectReward_RewardTitle()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.League_RewardTitle);
    }

    public void OnClickLeagueSelectReward_RewardRanking()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.League_RewardRanking);
    }

    public void OnClickLeagueRewardHeader_RewardTitle()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The reward header tabs pass their own mode, so tapping the tab that is already open does
        // nothing.
        if (!CheckLeagueOnButton(TransitMode.League_RewardTitle))
        {
            return;
        }
        sm.TransitTo(TransitMode.League_RewardTitle);
    }

    public void OnClickLeagueRewardHeader_RewardRanking()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (!CheckLeagueOnButton(TransitMode.League_RewardRanking))
        {
            return;
        }
        sm.TransitTo(TransitMode.League_RewardRanking);
    }

    /// <summary>
    /// The left arrow steps to the previous league id and the right arrow to the next, through
    /// PageLeagueRewardTitle.ChangeLeagueId.
    /// </summary>
    public void OnClickLeagueRewardTitle_LeftLeagueId()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageLeagueRewardTitle.ChangePage(PageLeagueRewardTitle.LeagueIdOffset.Minus);
    }

    public void OnClickLeagueRewardTitle_RightLeagueId()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageLeagueRewardTitle.ChangePage(PageLeagueRewardTitle.LeagueIdOffset.Plus);
    }

    public void OnClickLeagueRecordHeader_RecordMatching()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRecordMatching();
    }

    public void OnClickLeagueRecordHeader_FriendBattleRecordMatching()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueFriendBattleRecordMatching();
    }

    public void OnClickLeagueRecordHeader_RecordSeason()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRecordSeason();
    }

    /// <summary>
    /// Forwards the detail window's Yes button to the team detail page's friend request flow.
    /// </summary>
    public void OnClickLeagueTeamDetail_YesButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageLeagueTeamDetail.OnClickNinkaiFriendRequestOK();
    }

    /// <summary>
    /// No closes the friend-list variant and refreshes the list it returns to.
    /// </summary>
    public void OnClickLeagueTeamDetail_NoButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageLeagueTeamDetail.CloseFriendListTeamDetail();
    }

    /// <summary>
    /// Close returns from a ranking team detail to the ranking mode it was opened from.
    /// </summary>
    public void OnClickLeagueTeamDetail_CloseButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageLeagueTeamDetail.CloseRankingTeamDetail();
    }

    /// <summary>
    /// Opens the current-season match record, fetching it with RtPvPLogCurrent only when
    /// ed.leagueRecordMatchingInfos is empty; a non-empty list is reused without a request, while
    /// an empty result triggers a new request on every open. The transit happens only after a
    /// successful response.
    /// </summary>
    public void OpenLeagueRecordMatching()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RecordMatching))
        {
            return;
        }
        if (ed.leagueRecordMatchingInfos.Count == 0)
        {
            nm.RtPvPLogCurrent(ed.selectedSeasonId,
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        ed.ConvertLeagueRecordMatchingInfos();
                        sm.TransitTo(TransitMode.League_RecordMatching);
                    }
                });
        }
        else
        {
            sm.TransitTo(TransitMode.League_RecordMatching);
        }
    }

    /// <summary>
    /// Same lazy pattern for friend-battle records, using RtPvPPracticeLogCurrent, which takes no
    /// season id.
    /// </summary>
    public void OpenLeagueFriendBattleRecordMatching()
    {
        if (!CheckLeagueOnButton(TransitMode.League_FriendBattleRecordMatching))
        {
            return;
        }
        if (ed.leagueFriendBattleRecordMatchingInfos.Count == 0)
        {
            nm.RtPvPPracticeLogCurrent(
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        ed.ConvertLeagueFriendBattleRecordMatchingInfos();
                        sm.TransitTo(TransitMode.League_FriendBattleRecordMatching);
                    }
                });
        }
        else
        {
            sm.TransitTo(TransitMode.League_FriendBattleRecordMatching);
        }
    }

    /// <summary>
    /// Same lazy pattern for past seasons, using RtPvPLogPast.
    /// </summary>
    public void OpenLeagueRecordSeason()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RecordSeason))
        {
            return;
        }
        if (ed.leagueRecordSeasonInfos.Count == 0)
        {
            nm.RtPvPLogPast(
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        ed.ConvertLeagueRecordSeasonInfos();
                        sm.TransitTo(TransitMode.League_RecordSeason);
                    }
                });
        }
        else
        {
            sm.TransitTo(TransitMode.League_RecordSeason);
        }
    }

    /// <summary>
    /// ReopenPage replays the record page's out and in tweens, whose in phase calls SetPage again
    /// with current data, and the transit returns to League_RecordMatching; friend request dialogs
    /// use this to refresh the list.
    /// </summary>
    public void ResetLeagueRecordMatching()
    {
        pageLeagueRecordMatching.ReopenPage();
        sm.TransitTo(TransitMode.League_RecordMatching);
    }

    /// <summary>
    /// Same as ResetLeagueRecordMatching, for the friend-battle record page.
    /// </summary>
    public void ResetLeagueFriendBattleRecordMatching()
    {
        pageLeagueFriendBattleRecordMatching.ReopenPage();
        sm.TransitTo(TransitMode.League_FriendBattleRecordMatching);
    }

    public void OnClickLeagueSelectRanking_Back()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.League_Top);
    }

    /// <summary>
    /// Both this tab and the title button on the world overlay open the league selection plates.
    /// </summary>
    public void OnClickLeagueSelectRanking_RankingTitle()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingTitleSelectLeague();
    }

    /// <summary>
    /// World ranking opens the total view, which needs a league and fetches the ranking before the
    /// transit.
    /// </summary>
    public void OnClickLeagueSelectRanking_RankingWorld()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldTotal();
    }

    public void OnClickLeagueRankingTitleOver_WorldButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldTotal();
    }

    public void OnClickLeagueRankingWorldOver_TitleButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingTitleSelectLeague();
    }

    public void OnClickLeagueRankingTitleHeader_TotalButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingTitleTotal();
    }

    public void OnClickLeagueRankingTitleHeader_MyButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingTitleMy();
    }

    public void OnClickLeagueRankingWorldHeader_TotalButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldTotal();
    }

    public void OnClickLeagueRankingWorldHeader_FriendButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldFriend();
    }

    public void OnClickLeagueRankingWorldHeader_MyButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldMy();
    }

    public void OnClickLeagueRankingWorldRecordHeader_TotalButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldRecordTotal();
    }

    public void OnClickLeagueRankingWorldRecordHeader_FriendButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldRecordFriend();
    }

    public void OnClickLeagueRankingWorldRecordHeader_MyButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenLeagueRankingWorldRecordMy();
    }

    /// <summary>
    /// Fetches the ranking history on every tap, with no cache check, and converts it before
    /// transiting; the record page then reads ed.leagueRankingWorldRecordInfos.
    /// </summary>
    public void OnClickLeagueRankingScroller_HistoryButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        ed.nm.RtPvPRankingLogList(
            (Net.CommonData res) =>
            {
                if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                {
                    ed.ConvertLeagueRankingWorldRecordInfos();
                    sm.TransitTo(TransitMode.League_RankingWorldRecord);
                }
            });
    }

    /// <summary>
    /// The selection pages need no league check and no request; the plate list is built from data
    /// already loaded.
    /// </summary>
    public void OpenLeagueRankingTitleSelectLeague()
    {
        sm.TransitTo(TransitMode.League_RankingTitleSelectLeague);
    }

    public void OpenLeagueRankingTitleSelectTitle()
    {
        sm.TransitTo(TransitMode.League_RankingTitleSelectTitle);
    }

    /// <summary>
    /// Loads the top of the title ranking for the selected season and
    /// ed.selectedTitleRankingTitleId. The header is switched before TransitTo so the tab styles
    /// already match when the page comes on. Nothing happens if the response is not accepted.
    /// </summary>
    public void OpenLeagueRankingTitleTotal()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingTitleTotal))
        {
            return;
        }
        ed.nm.RtPvPTRankingTotal(ed.selectedSeasonId, ed.selectedTitleRankingTitleId,
            (Net.CommonData res) =>
            {
                if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                {
                    pageLeagueRankingTitleHeader.SetLeagueRankingTitleHeader(TransitMode.League_RankingTitleTotal);
                    sm.TransitTo(TransitMode.League_RankingTitleTotal);
                }
            });
    }

    /// <summary>
    /// Same as the total view but loads the ranks around the player with RtPvPTRankingAround.
    /// </summary>
    public void OpenLeagueRankingTitleMy()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingTitleMy))
        {
            return;
        }
        ed.nm.RtPvPTRankingAround(ed.selectedSeasonId, ed.selectedTitleRankingTitleId,
            (Net.CommonData res) =>
            {
                if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                {
                    pageLeagueRankingTitleHeader.SetLeagueRankingTitleHeader(TransitMode.League_RankingTitleMy);
                    sm.TransitTo(TransitMode.League_RankingTitleMy);
                }
            });
    }

    /// <summary>
    /// World ranking total for the selected season; unlike the title ranking it needs no title id.
    /// </summary>
    public void OpenLeagueRankingWorldTotal()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingWorldTotal))
        {
            return;
        }
        ed.nm.RtPvPRRankingTotal(ed.selectedSeasonId,
            (Net.CommonData res) =>
            {
                if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                {
                    pageLeagueRankingWorldHeader.SetLeagueRankingWorldHeader(TransitMode.League_RankingWorldTotal);
                    sm.TransitTo(TransitMode.League_RankingWorldTotal);
                }
            });
    }

    public void OpenLeagueRankingWorldFriend()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingWorldFriend))
        {
            return;
        }
        // The Friend view makes no request and shows data fetched earlier.
        pageLeagueRankingWorldHeader.SetLeagueRankingWorldHeader(TransitMode.League_RankingWorldFriend);
        sm.TransitTo(TransitMode.League_RankingWorldFriend);
    }

    /// <summary>
    /// Ranks around the player in the world ranking, requested with the season id only.
    /// </summary>
    public void OpenLeagueRankingWorldMy()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingWorldMy))
        {
            return;
        }
        ed.nm.RtPvPRRankingAround(ed.selectedSeasonId,
            (Net.CommonData res) =>
            {
                if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                {
                    pageLeagueRankingWorldHeader.SetLeagueRankingWorldHeader(TransitMode.League_RankingWorldMy);
                    sm.TransitTo(TransitMode.League_RankingWorldMy);
                }
            });
    }

    /// <summary>
    /// The record views transit without a request and show ranking data loaded before;
    /// PageLeagueRankingScroller picks the list type by mode.
    /// </summary>
    public void OpenLeagueRankingWorldRecordTotal()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingWorldRecordTotal))
        {
            return;
        }
        pageLeagueRankingWorldRecordHeader.SetLeagueRankingWorldRecordHeader(TransitMode.League_RankingWorldRecordTotal);
        sm.TransitTo(TransitMode.League_RankingWorldRecordTotal);
    }

    public void OpenLeagueRankingWorldRecordFriend()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingWorldRecordFriend))
        {
            return;
        }
        pageLeagueRankingWorldRecordHeader.SetLeagueRankingWorldRecordHeader(TransitMode.League_RankingWorldRecordFriend);
        sm.TransitTo(TransitMode.League_RankingWorldRecordFriend);
    }

    public void OpenLeagueRankingWorldRecordMy()
    {
        if (!CheckLeagueOnButton(TransitMode.League_RankingWorldRecordMy))
        {
            return;
        }
        pageLeagueRankingWorldRecordHeader.SetLeagueRankingWorldRecordHeader(TransitMode.League_RankingWorldRecordMy);
        sm.TransitTo(TransitMode.League_RankingWorldRecordMy);
    }

    /// <summary>
    /// Chooses the team detail variant from the manager's current mode, not from _transitMode: on
    /// League_MatchingFriendBattle the friend battle detail opens from the item's friend data,
    /// elsewhere the friend list detail opens and keeps _transitMode as its return mode.
    /// </summary>
    public void OpenFriendListTeamDetailWindow(FriendListItem friendListItem, TransitMode _transitMode)
    {
        if (transitMode == TransitMode.League_MatchingFriendBattle)
        {
            pageLeagueTeamDetail.OpenFriendBattleTeamDetail(friendListItem.friendData);
        }
        else
        {
            pageLeagueTeamDetail.OpenFriendListTeamDetail(friendListItem, _transitMode);
        }
    }

    /// <summary>
    /// Passes the ranking item and the ranking mode it was opened from; the detail page maps that
    /// mode to its matching team detail mode.
    /// </summary>
    public void OpenRankingTeamDetailWindow(LeagueRankingItem leagueRankingItem, TransitMode transitMode)
    {
        pageLeagueTeamDetail.OpenRankingTeamDetail(leagueRankingItem, transitMode);
    }

    /// <summary>
    /// isOK picks between sending and cancelling a friend request in
    /// PageLeagueFriendRequestConfirm.
    /// </summary>
    public void OpenFriendRequestConfirmWindow(FriendListItem friendListItem, bool isOK)
    {
        pageLeagueFriendRequestConfirm.Open(friendListItem, isOK);
    }

    /// <summary>
    /// Shows connect-skill details for one league team. Empty slots become blank Unit objects, so
    /// the list keeps one entry per slot: a team whose second slot is empty still yields a Unit
    /// there, blank.
    /// </summary>
    public void OpenConnectSkillDetail(int teamNo)
    {
        List<Net.CharaData> charaDatas = ed.GetLeagueTeamCharaDatas(teamNo);
        List<Unit> units = new List<Unit>();
        foreach (Net.CharaData charaData in charaDatas)
        {
            units.Add(charaData == null ? new Unit() : ed.GetUnit(charaData.chara_id, ed.paramMode));
        }
        cm.OpenNested1Window(CommonManager.CommonNestedWindowType.TeamConnectSkillDetail,
            (System.Action closeDialog) =>
            {
                closeDialog.Invoke();
            },
            units, CommonManager.TeamConnectSkillDetailType.TeamAll);
    }

    /// <summary>
    /// Does nothing, not even the sound, when there is no open data or its news_id is below 1;
    /// otherwise it opens the banner news entry.
    /// </summary>
    public void OnClickLeagueTop_EventButton()
    {
        Net.RtPvPOpenData rtPvPOpenData = ed.getLeagueOpenData;
        if (rtPvPOpenData == null || rtPvPOpenData.news_id < 1)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        um.OnClickHomeBanner(rtPvPOpenData.news_id);
    }

    /// <summary>
    /// Copies the displayed room password, ed.friendBattleDisplayRoomId, to the clipboard; any
    /// exception from ClipboardHelper.SetClipBoard shows the copy-error dialog instead of the
    /// success dialog.
    /// </summary>
    public void OnClickPWCopyButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        try
        {
            ClipboardHelper.SetClipBoard(ed.friendBattleDisplayRoomId);
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopySuccess,
                (System.Action closeDialog) =>
                {
                    closeDialog.Invoke();
                });
        }
        catch
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopyError,
                (System.Action closeDialog) =>
                {
                    closeDialog.Invoke();
                });
        }
    }

    /// <summary>
    /// Widget references shared by the brigade and change-position pages; both read the same
    /// instance from the manager.
    /// </summary>
    [System.Serializable]
    public class DataPageLeagueBrigadeTeam
    {
        public LeagueBrigadeRollListAdviser rollListAdviser;
        public BoxCollider rollListAdviserCollider;
        public Transform brigadeListContents;
        public GameObject brigadeListItemPrefab;
        public UICenterOnChild centerOnChild;
        public Transform settingButtonAnchor;
        public CommonButtonSetting changePositionButton;
        public CommonButtonSetting setAllUnitsButton;
        public GameObject changePositionMask;
        public GameObject leaguePlatePrefab;
        public Transform leaguePlateAnchor;
        public Transform promotionUXAnchor;
        public GameObject normalBattleRoot;
        public GameObject leaguePromotedBattleRoot;
        public GameObject titlePromotedBattleRoot;
        public GameObject streakRoot;
        public UILabel streakLabel;
        public GameObject promotedEffectPrefab;
        public Transform promotedEffectAnchor;
        public Transform confirmButtonAnchor;
        public GameObject confirmButtonPrefab;

        /// <summary>
        /// Shown by PageLeagueChangeTeamPosition.Start and hidden by its End.
        /// </summary>
        public void SetChangePositionMask(bool enabled)
        {
            changePositionMask.SetActive(enabled);
        }

        /// <summary>
        /// The button label depends on whether a change-position mode is current; every other mode
        /// gets the default text.
        /// </summary>
        public void SetChangePositionButtonLabel(TransitMode transitMode)
        {
            switch (transitMode)
            {
                case TransitMode.League_ChangeTeamPosition:
                case TransitMode.League_ChangeTeamPositionLocked:
                    changePositionButton.SetLabelText(SingleObject<ExternalData>.instance.GetLanguageData("common_name_240"));
                    break;
                default:
                    changePositionButton.SetLabelText(SingleObject<ExternalData>.instance.GetLanguageData("common_name_425"));
                    break;
            }
        }
    }

    /// <summary>
    /// Brigade team page; on in both brigade modes and both change-position modes, so it stays
    /// visible under the change-position overlay.
    /// </summary>
    [System.Serializable]
    public class PageLeagueBrigadeTeam : PageBase
    {
        /// <summary>
        /// Guards the one-time creation of the league plate and confirm button; the roll list setup
        /// above that guard runs on every Start.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Last mode the change-position label was built for; compared in
        /// UpdateChangePositionButtonLabel so the label is rebuilt only on a mode change.
        /// </summary>
        private TransitMode previousTransit;
        private LeagueLeaguePlate leaguePlate;
        private DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam
        {
            get
            {
                return lgpm.dataPageLeagueBrigadeTeam;
            }
        }
        public PageLeagueBrigadeTeam(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            isInitialized = false;
        }

        /// <summary>
        /// Runs every time the page turns on. It clears the battle-effect and one-tap flags and
        /// re-initializes the roll list on the current team; the league plate and confirm button
        /// are created only on the first run.
        /// </summary>
        public override void Start()
        {
            base.Start();
            mpb.leaguePageManager.isStartBattleEffect = false;
            mpb.leaguePageManager.isClickMatchingButton = false;
            // currentLeagueTeamNo is one-based and the roll list takes a zero-based index: team 2
            // becomes index 1.
            int teamIndex = mpb.ed.currentLeagueTeamNo - 1;
            uint seasonId = mpb.ed.selectedSeasonId;
            uint titleId = mpb.ed.selectedLeagueTitleId;
            dataPageLeagueBrigadeTeam.rollListAdviser.mpb = mpb;
            dataPageLeagueBrigadeTeam.rollListAdviser.Initialize(teamIndex);
            // Dragging is re-enabled only when arriving for a brigade mode; arriving straight into
            // a change-position mode leaves the list as it is.
            if (mpb.ed.transitParam.to == (uint)TransitMode.League_BrigadeTeam || mpb.ed.transitParam.to == (uint)TransitMode.League_BrigadeTeamLocked)
            {
                lgpm.EnableRollList(true);
            }
            // Assigned rather than added, so repeated Starts keep a single handler; a finished
            // spring stops the roll list's scroll.
            dataPageLeagueBrigadeTeam.centerOnChild.onFinished = OnFinishedSpringPanel;

            // Later activations stop here, so the plate keeps the season and title of the first
            // activation.
            if (isInitialized)
            {
                return;
            }

            // League Plate Index
            if (leaguePlate == null)
            {
                leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataPageLeagueBrigadeTeam.leaguePlatePrefab, dataPageLeagueBrigadeTeam.leaguePlateAnchor);
            }
            leaguePlate.SetLeaguePlate(seasonId, titleId);

            LeagueConfirmButton lcb = ResourceManager.CreateObject<LeagueConfirmButton>(dataPageLeagueBrigadeTeam.confirmButtonPrefab, dataPageLeagueBrigadeTeam.confirmButtonAnchor);
            // The brigade page's confirm button starts normal matching with the brigade page's
            // promotion anchor.
            lcb.Initialize(() => { lgpm.OnClickMatching_MatchingButton(dataPageLeagueBrigadeTeam.promotionUXAnchor); });

            isInitialized = true;
        }

        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// The label is refreshed only while the page is on.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (isOn)
            {
                UpdateChangePositionButtonLabel();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_BrigadeTeam == transitMode
                || TransitMode.League_BrigadeTeamLocked == transitMode
                || TransitMode.League_ChangeTeamPosition == transitMode
                || TransitMode.League_ChangeTeamPositionLocked == transitMode;
        }


        /// <summary>
        /// Called by UICenterOnChild when centering finishes.
        /// </summary>
        private void OnFinishedSpringPanel()
        {
            dataPageLeagueBrigadeTeam.rollListAdviser.StopScroll();
        }
        /// <summary>
        /// previousTransit starts at TransitMode's default value, so the first Update in any other
        /// mode sets the label.
        /// </summary>
        private void UpdateChangePositionButtonLabel()
        {
            if (previousTransit != mpb.transitMode)
            {
                dataPageLeagueBrigadeTeam.SetChangePositionButtonLabel(mpb.transitMode);
                previousTransit = mpb.transitMode;
            }
        }
    }

    /// <summary>
    /// Overlay page with no root; it exists only to show the mask and lock the list for the
    /// change-position modes.
    /// </summary>
    [System.Serializable]
    public class PageLeagueChangeTeamPosition : PageBase
    {
        private DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam
        {
            get
            {
                return lgpm.dataPageLeagueBrigadeTeam;
            }
        }
        public PageLeagueChangeTeamPosition(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            dataPageLeagueBrigadeTeam.SetChangePositionMask(true);
        }

        /// <summary>
        /// Hides the mask and restores list dragging however the mode is left, not only through the
        /// change-position button.
        /// </summary>
        public override void End()
        {
            base.End();
            dataPageLeagueBrigadeTeam.SetChangePositionMask(false);
            lgpm.EnableRollList(true);
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_ChangeTeamPosition == transitMode
                || TransitMode.League_ChangeTeamPositionLocked == transitMode;
        }
    }

    [System.Serializable]
    public class DataPageLeagueFriendBattleMatchingRecord
    {
        public InfiniteScrollLeagueFriendBattleMatchingRecordList scrollList;
        public UILabel battleCountLabel;
        public UILabel winCountLabel;
        public UILabel loseCountLabel;
        public CommonButtonSetting recordSeasonButton;
        public GameObject nonPeriodicRoot;
    }

    /// <summary>
    /// Friend-battle match record list. It stays on under the team detail and friend request
    /// overlays opened from it, so the list remains in place behind them.
    /// </summary>
    [System.Serializable]
    public class PageLeagueFriendBattleRecordMatching : PageLeagueScrollBase
    {
        private DataPageLeagueFriendBattleMatchingRecord dataPageLeagueFriendBattleMatchingRecord
        {
            get
            {
                return lgpm.dataPageLeagueFriendBattleMatchingRecord;
            }
        }
        public PageLeagueFriendBattleRecordMatching(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Every activation requests the friend list; any status other than OK shows the network
        /// conflict dialog and then loads the boot scene. PageLeagueTeamDetail.Start sets
        /// friendListType to LeagueTeamDetail, so it is set back here and in SetPage and
        /// UpdateScrollList.
        /// </summary>
        public override void Start()
        {
            base.Start();
            mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
            SingleObject<NetworkManager>.instance.FriendList(
                (Net.CommonData res) =>
                {
                    switch ((StatusCode)res.status_code)
                    {
                        case StatusCode.OK:
                            break;
                        default:
                            cm.OpenConfirmDialog(
                                CommonManager.ConfirmDialogType.NetworkConflict,
                                (System.Action closeDialog) =>
                                {
                                    closeDialog.Invoke();
                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                });
                            break;
                    }
                });
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_FriendBattleRecordMatching == transitMode
                || TransitMode.League_TeamDetailFriendListFriendBattle == transitMode
                || TransitMode.League_FriendRequestConfirm == transitMode;
        }

        /// <summary>
        /// Builds the list from ed.leagueFriendBattleRecordMatchingInfos and the counters. The
        /// battle count is wins + losses + draws (5 + 3 + 1 shows 9), but only wins and losses get
        /// their own labels. The empty-list root shows when there are no records, and the header
        /// highlights the friend-battle tab.
        /// </summary>
        protected override void SetPage()
        {
            mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
            dataPageLeagueFriendBattleMatchingRecord.scrollList.Initialize(mpb.ed.leagueFriendBattleRecordMatchingInfos);

            uint win = mpb.ed.selectedLeagueFriendBattleWinCount;
            uint lose = mpb.ed.selectedLeagueFriendBattleLoseCount;
            uint draw = mpb.ed.selectedLeagueFriendBattleDrawCount;
            uint battle = win + lose + draw;
            dataPageLeagueFriendBattleMatchingRecord.battleCountLabel.text = battle.ToString();
            dataPageLeagueFriendBattleMatchingRecord.winCountLabel.text = win.ToString();
            dataPageLeagueFriendBattleMatchingRecord.loseCountLabel.text = lose.ToString();
            dataPageLeagueFriendBattleMatchingRecord.nonPeriodicRoot.SetActive(mpb.ed.leagueFriendBattleRecordMatchingInfos.Count == 0);

            lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_FriendBattleRecordMatching);
        }

        /// <summary>
        /// Refreshes the existing list items in place, used when returning from a team detail,
        /// without replaying the page tweens.
        /// </summary>
        public void UpdateScrollList()
        {
            mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
            dataPageLeagueFriendBattleMatchingRecord.scrollList.UpdateList();
        }
    }

    /// <summary>
    /// Handles the friend request opened from a record list. Open stores the list item and isOK and
    /// transits; Update opens a common friend dialog when the page turns on. isOK true sends a
    /// request, false cancels an existing one, and declining the dialog goes back through
    /// OpenLeagueRecordMatching.
    /// </summary>
    [System.Serializable]
    public class PageLeagueFriendRequestConfirm : PageBase
    {
        private bool isOK;
        private FriendListItem friendListItem;
        public PageLeagueFriendRequestConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void Update()
        {
            base.Update();

            // Acts only when the page's on state has just changed to on, so the dialog opens once
            // per Open.
            if (isOnChanged && isOn)
            {
                Net.FriendData friendData = friendListItem.friendData;
                // The message is the "system_458" text with the player's name formatted in.
                string playerNameTranslateUse = string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name);
                FriendListItem.ResultFriendRequest resultFriendRequest = friendListItem.resultFriendRequest;
                if (isOK)
                {
                    cm.OpenCommonFriendDialog(friendData, mpb.ed.GetLanguageData("system_134"), playerNameTranslateUse, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
                        (System.Action friendDialogClose) =>
                        {
                            List<ulong> sendPlayerIds = new List<ulong>();
                            sendPlayerIds.Add(friendData.player_id);
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            // The friend dialog is closed before the request is sent; the result
                            // dialog opens when the response arrives.
                            mpb.ed.nm.Request(friendData.player_id,
                                (Net.CommonData res) =>
                                {
                                    switch ((StatusCode)res.status_code)
                                    {
                                        case StatusCode.OK:
                                            // OK and the two "already" statuses gray out this
                                            // row's request button.
                                            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply,
                                                (System.Action closeDialog) =>
                                                {
                                                    closeDialog.Invoke();
                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    // The list is reset only when the league scene was
                                                    // entered from the friend scene, comparing
                                                    // transitParam.scene with SceneFriend's string form.
                                                    if (mpb.ed.transitParam.scene == SceneList.SceneFriend.ToStringFromEnum())
                                                    {
                                                        mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
                                                    }
                                                },
                                                friendData.player_name);
                                            break;
                                        case StatusCode.AlreadyFriendRequest:
                                            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest,
                                                (System.Action closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                },
                                                string.Empty);
                                            break;
                                        case StatusCode.AlreadyFriend:
                                            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready,
                                                (System.Action closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                },
                                                string.Empty);
                                            break;
                                        case StatusCode.FullMyFriendList:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList,
                                                (System.Action closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                },
                                                string.Empty);
                                            break;
                                        case StatusCode.FullMyFriendRequestList:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList,
                                                (System.Action closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                },
                                                string.Empty);
                                            break;
                                        case StatusCode.FullPartnerFriendList:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                                (System.Action closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                },
                                                string.Empty);
                                            break;
                                        case StatusCode.FullPartnerFriendAcceptList:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList,
                                                (System.Action closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                },
                                                string.Empty);
                                            break;
                                        // Any unlisted status is treated as a conflict: after the
                                        // dialog the boot scene is loaded.
                                        default:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                                                (System.Action dialogYes) =>
                                                {
                                                    dialogYes.Invoke();
                                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                                });
                                            break;
                                    }
                                });
                        },
                        (System.Action friendDialogClose) =>
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            // Declining returns to the match record through
                            // OpenLeagueRecordMatching, which reuses the cached record list when
                            // it is not empty.
                            mpb.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRecordMatching();
                        });
                }
                else
                {
                    cm.OpenCommonFriendDialog(friendData, mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
                        (System.Action friendDialogClose) =>
                        {
                            List<ulong> sendPlayerIds = new List<ulong>();
                            sendPlayerIds.Add(friendData.player_id);

                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            // Sends a cancel for this single player id, with 1 as the first
                            // argument.
                            mpb.ed.nm.Cancel(1, sendPlayerIds.ToArray(),
                                (Net.CommonData res) =>
                                {
                                    switch ((StatusCode)res.status_code)
                                    {
                                        case StatusCode.OK:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel,
                                                (System.Action closeDialog) =>
                                                {
                                                    closeDialog.Invoke();
                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
                                                });
                                            break;
                                        case StatusCode.AlreadyFriend:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible,
                                                (System.Action closeDialog) =>
                                                {
                                                    closeDialog.Invoke();
                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
                                                });
                                            break;
                                        default:
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                                                (System.Action dialogYes) =>
                                                {
                                                    dialogYes.Invoke();
                                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                                });
                                            break;
                                    }
                                });
                        },
                        (System.Action friendDialogClose) =>
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            mpb.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRecordMatching();
                        });
                }
            }
        }

        /// <summary>
        /// Shared close handler for the error results: closes the dialog, switches friendListType
        /// to Request and refreshes the match record page.
        /// </summary>
        private void CloseConfirmDialog(System.Action closeDialog)
        {
            closeDialog.Invoke();
            mpb.ed.friendListType = ExternalData.FriendListType.Request;
            mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_FriendRequestConfirm == transitMode;
        }

        public void Open(FriendListItem friendListItem, bool isOK)
        {
            this.isOK = isOK;
            this.friendListItem = friendListItem;
            mpb.sm.TransitTo(TransitMode.League_FriendRequestConfirm);
        }
    }

    [System.Serializable]
    public class DataPageLeagueMask
    {
        public GameObject maskRoot;
    }

    /// <summary>
    /// Input mask page. It is on for every team detail mode, and for the top and brigade modes only
    /// while isStartBattleEffect is true.
    /// </summary>
    [System.Serializable]
    public class PageLeagueMask : PageBase
    {
        private DataPageLeagueMask dataPageLeagueMask
        {
            get
            {
                return lgpm.dataPageLeagueMask;
            }
        }
        public PageLeagueMask(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Update()
        {
            base.Update();
            // The mask root is hidden for the top and brigade modes, where the page is on only
            // during the start effect, and shown for every other mode, such as the team detail
            // overlays.
            if (isOnChanged && isOn)
            {
                switch ((TransitMode)mpb.sm.nowScene.to)
                {
                    case TransitMode.League_Top:
                    case TransitMode.League_TopNotAchieved:
                    case TransitMode.League_TopNotAchievedDescription:
                    case TransitMode.League_TopAchievementBeginner:
                    case TransitMode.League_TopLocked:
                    case TransitMode.League_TopUnlock:
                    case TransitMode.League_BrigadeTeam:
                    case TransitMode.League_BrigadeTeamLocked:
                        dataPageLeagueMask.maskRoot.SetActive(false);
                        break;
                    default:
                        dataPageLeagueMask.maskRoot.SetActive(true);
                        break;
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.League_Top == transitMode && mpb.leaguePageManager.isStartBattleEffect)
                || (TransitMode.League_TopLocked == transitMode && mpb.leaguePageManager.isStartBattleEffect)
                || (TransitMode.League_TopUnlock == transitMode && mpb.leaguePageManager.isStartBattleEffect)
                || (TransitMode.League_BrigadeTeam == transitMode && mpb.leaguePageManager.isStartBattleEffect)
                || (TransitMode.League_BrigadeTeamLocked == transitMode && mpb.leaguePageManager.isStartBattleEffect)
                || TransitMode.League_TeamDetailFriendList == transitMode
                || TransitMode.League_TeamDetailRankingTitleTotal == transitMode
                || TransitMode.League_TeamDetailRankingTitleMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordMy == transitMode
                || TransitMode.League_TeamDetailFriendBattle == transitMode
                || TransitMode.League_TeamDetailFriendListFriendBattle == transitMode;
        }
    }

    /// <summary>
    /// Debug inputs stay hidden: PageLeagueMatching.Start deactivates debugRoot each time.
    /// </summary>
    [System.Serializable]
    public class DataPageLeagueMatching
    {
        public GameObject debugRoot;
        public UIInput debugSeasonIdInput;
        public UIInput debugTitleIdInput;
        public UIInput debugTotalLevelInput;
        public UIInput debugWinningStreak;
        public UILabel debugMatchingInfoLabel;
        public GameObject indicatorObject;
    }

    /// <summary>
    /// Normal league matching page. Start arms it, the first Update while on runs Initialize, and
    /// each later Update polls the connection through UpdateMatching until an opponent is found, a
    /// CPU opponent is chosen, the search times out or the connection drops. A found match ends in
    /// SetupBattle, which loads the battle scene.
    /// </summary>
    [System.Serializable]
    public class PageLeagueMatching : PageBase
    {
        private enum RequestedAPI
        {
            None,
            Host,
            Guest,
        }

        /// <summary>
        /// Cleared by Start so Initialize runs again on each new entry.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Set when CheckConnectMulti fails; stops further UpdateMatching calls until the page is
        /// started again.
        /// </summary>
        private bool isDisconnect;
        /// <summary>
        /// Local copy of the matched state; ed.isMatched is kept equal, and the manager's cancel
        /// handler checks that one.
        /// </summary>
        private bool isMatched;
        /// <summary>
        /// True after a human match while the start API exchange is pending; while it is true,
        /// matchedTime counts toward the timeout.
        /// </summary>
        private bool isRequestAPI;
        /// <summary>
        /// Seconds since the match, compared with mm.LeagueTimeoutAfterMatchingSec.
        /// </summary>
        private float matchedTime;
        /// <summary>
        /// Which start API succeeded; after a timeout Host or Guest still go to SetupBattle, while
        /// None fails the match.
        /// </summary>
        private RequestedAPI requestedAPI;


        private DataPageLeagueMatching dataPageLeagueMatching
        {
            get
            {
                return lgpm.dataPageLeagueMatching;
            }
        }
        /// <summary>
        /// Shortcut to the MultiplayManager singleton.
        /// </summary>
        private ExitGames.Client.MultiplayCode.MultiplayManager mm
        {
            get
            {
                return SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance;
            }
        }
        public PageLeagueMatching(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Enables the footer collider while matching is shown; End disables it again.
        /// </summary>
        public override void Start()
        {
            base.Start();
            cm.pageManager.dataPageCommon.FooterColliderEnable(true);
            isInitialized = false;
            dataPageLeagueMatching.debugRoot.SetActive(false);
        }

        public override void End()
        {
            base.End();
            cm.pageManager.dataPageCommon.FooterColliderEnable(false);
        }

        /// <summary>
        /// While on, it initializes once and then polls until disconnected. An open tutorial
        /// description page gets OnClickDescriptionEvent each frame it is open, and matching still
        /// proceeds in that frame.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (isOn)
            {
                if (!isInitialized)
                {
                    Initialize();
                }
                if (isInitialized && !isDisconnect)
                {
                    if (SingleObject<TutorialManager>.isInstance)
                    {
                        if (SingleObject<TutorialManager>.instance.IsOpenDescriptionPage())
                            SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
                    }
                    UpdateMatching();
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_Matching == transitMode;
        }

        /// <summary>
        /// Resets every local state together with mm.isFailed and ed.isMatched, initializes the
        /// league filter, opens the matching UI with the cancel handler, and refreshes the matching
        /// phase interval.
        /// </summary>
        private void Initialize()
        {
            mm.isFailed = false;
            isInitialized = true;
            isDisconnect = false;
            isMatched = false;
            isRequestAPI = false;
            matchedTime = 0.0f;
            requestedAPI = RequestedAPI.None;
            mpb.ed.isMatched = false;

            mpb.um.leaguefilter.Initialize();

            // コールバック待ちの設定
            cm.OpenLeagueMatching(lgpm.OnClickMatching_CancelMatchingButton);
            mm.UpdateLeagueMatchingPhaseInterval();
        }

        /// <summary>
        /// Per-frame matching step. A failed connection check stops polling, with a callback that
        /// transits to League_Top. After a match it waits for the "Rpr" sync key or the timeout.
        /// Before a match, being alone in a room means the opponent left. In a lobby whose name
        /// contains "_RP", a timed-out or finished search falls back to a CPU opponent, an
        /// expand-search offer or a failure dialog, and the sync keys "Rph" for the host and "Rpg"
        /// for the guest start the match.
        /// </summary>
        private void UpdateMatching()
        {
            if (!mpb.um.CheckConnectMulti(()=>
            {
                mpb.sm.TransitTo(TransitMode.League_Top);
            }))
            {
                isDisconnect = true;
                return;
            }

            if (mm.isFailed)
            {
                return;
            }

            if (isMatched)
            {
                // Receiving "Rpr" clears the sync state and starts SetupBattle.
                if (mm.LocalPlayer.SyncKey == "Rpr")
                {
                    isRequestAPI = false;
                    mm.ClearSync();
                    mpb.StartCoroutine(SetupBattle());
                }
                if (isRequestAPI)
                {
                    // Example: with LeagueTimeoutAfterMatchingSec at 10, about 600 frames at 60
                    // fps pass before the timeout branch runs.
                    matchedTime += Time.deltaTime;
                    if (matchedTime >= mm.LeagueTimeoutAfterMatchingSec)
                    {
                        isRequestAPI = false;
                        // A start API that already succeeded lets the battle set up without the
                        // sync key; with none, the connection is stopped and the connect-out
                        // dialog opens.
                        switch (requestedAPI)
                        {
                            case RequestedAPI.Host:
                            case RequestedAPI.Guest:
                                mpb.StartCoroutine(SetupBattle());
                                break;
                            default:
                                mm.SetUpdateCallback(null);
                                mm.ConnectStop();
                                mm.isFailed = true;
                                OpenConnectOutDialog();
                                break;
                        }
                    }
                }
            }
            else if (mpb.um.isInRoom && SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.PlayerCountInRoom <= 1)
            {
                // In a room but alone before matching: the other player left, so the connection is
                // stopped, marked failed, and the connect-out dialog opens.
                mm.SetUpdateCallback(null);
                mm.ConnectStop();
                mm.isFailed = true;
                OpenConnectOutDialog();
            }
            else if (mm.CurrentPlayerState >= ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby && mm.Client.CurrentLobby.Name.IndexOf("_RP") >= 0)
            {
                // Only the lobby, entering and entered states check for the end of the search;
                // other states go straight to the sync key check.
                switch (mm.CurrentPlayerState)
                {
                    case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby:
                    case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Entering:
                    case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Entered:
                        {
                            if (mm.IsLeagueMatchingTimeOutPhase || mpb.um.isMatchingFinished)
                            {
                                mm.SetUpdateCallback(null);
                                mm.ConnectStop();
                                mm.isFailed = true;
                                // The CPU fallback creates a fresh hash and a CPU opponent team
                                // and reports the start with RtPvPStartHost. On success it marks
                                // the match, leaves isRequestAPI false so no sync timeout applies,
                                // sets isStartMatchingCpu and plays the matching effect; on error
                                // the hash is cleared and saved.
                                if (mpb.um.isMatchingCpu)
                                {
                                    mpb.ed.userInfo.hash = SystemConfig.getUniqueHashData;
                                    mpb.ed.CreateLeagueCPUOtherTeamData();
                                    mpb.nm.RtPvPStartHost(mpb.ed.selectedSeasonId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash,
                                    (Net.CommonData res) =>
                                    {
                                        if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                                        {
                                            isMatched = mpb.ed.isMatched = true;
                                            matchedTime = 0.0f;
                                            isRequestAPI = false;
                                            mpb.um.isStartMatchingCpu = true;
                                            OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () =>
                                            {
                                                cm.StartLeagueMatchingEffect(StartBattle);
                                            });
                                        }
                                    },
                                    () =>
                                    {
                                        mpb.ed.userInfo.hash = string.Empty;
                                        mpb.ed.userInfo.Save();
                                    });
                                    // Returns so the sync key checks below do not run after the
                                    // fallback.
                                    return;
                                }
                                else
                                {
                                    // Without a CPU opponent, a first attempt offers to expand the
                                    // search and a second attempt fails with the connect-out
                                    // dialog.
                                    if (mpb.um.IsMatching1stTime())
                                    {
                                        OpenExpandSearchDialog();
                                    }
                                    else
                                    {
                                        OpenConnectOutDialog();
                                    }
                                }
                            }
                        }
                        break;
                }
                // The host starts on "Rph" and the guest on "Rpg"; a key seen by the other role is
                // ignored.
                switch (mm.LocalPlayer.SyncKey)
                {
                    case "Rph":
                        if (mm.IsHost)
                        {
                            StartMatching();
                        }
                        break;
                    case "Rpg":
                        if (!mm.IsHost)
                        {
                            StartMatching();
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Clears the update callback, moves the connection to battle standby, marks both matched
        /// flags and starts the sync timeout by setting isRequestAPI. The matching effect calls
        /// StartBattle when it ends.
        /// </summary>
        private void StartMatching()
        {
            mm.SetUpdateCallback(null);
            mm.StandbyToBattle();
            isMatched = mpb.ed.isMatched = true;
            matchedTime = 0.0f;
            isRequestAPI = true;
            OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () =>
            {
                cm.StartLeagueMatchingEffect(StartBattle);
            });
        }


        /// <summary>
        /// Hides the indicator. A CPU match already reported its start, so it builds the opponent
        /// data and sets up the battle directly; a human match goes through StartBattleAPI.
        /// </summary>
        public void StartBattle()
        {
            dataPageLeagueMatching.indicatorObject.SetActive(false);
            if (mpb.um.isStartMatchingCpu)
            {
                mpb.ed.opponentPlayerData = getOpponentPlayerData();
                mpb.StartCoroutine(SetupBattle());
            }
            else
            {
                StartBattleAPI();
            }
        }

        /// <summary>
        /// The host reports the start with the opponent's player id and the stored hash, then
        /// records the opponent and sends the "Rpg" sync key. The guest saves userInfo first,
        /// reports with RtPvPStartGuest, then records the opponent and sends "Rpr". requestedAPI
        /// remembers which report succeeded for the timeout branch in UpdateMatching.
        /// </summary>
        private void StartBattleAPI()
        {
            if (mm.IsHost)
            {
                // バトルを始める要求API
                mpb.nm.RtPvPStartHost(mpb.ed.selectedSeasonId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash,
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        mpb.ed.opponentPlayerData = getOpponentPlayerData();
                        requestedAPI = RequestedAPI.Host;
                        SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpg");
                    }
                },
                () =>
                {
                });
            }
            else
            {
                mpb.ed.userInfo.Save();

                mpb.nm.RtPvPStartGuest(mpb.ed.selectedSeasonId,
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        mpb.ed.opponentPlayerData = getOpponentPlayerData();
                        requestedAPI = RequestedAPI.Guest;
                        SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpr");
                    }
                });
            }
        }

        /// <summary>
        /// Builds the opponent record from the open league season id and the first character of
        /// ed.otherLeagueTeam; the team needs at least one character entry.
        /// </summary>
        private UserInfo.OpponentPlayerData getOpponentPlayerData()
        {
            UserInfo.OpponentPlayerData opponentPlayerData = new UserInfo.OpponentPlayerData();
            opponentPlayerData.seasonId = mpb.ed.getOpenLeagueSeasonId;
            opponentPlayerData.opponentId = mpb.ed.otherLeagueTeam.playerID;
            opponentPlayerData.SetCharaData(mpb.ed.otherLeagueTeam.teamCharacters[0]);
            return opponentPlayerData;
        }

        /// <summary>
        /// Prepares and saves what the battle scene reads, then loads it. It shows the connection
        /// indicator, sets the league mission and play mode, resets the team luck, collects one
        /// enemy set id per map, stores them, writes a battle record with host and guest teams and
        /// the project version, and hides the indicator before loading the scene.
        /// </summary>
        private System.Collections.IEnumerator SetupBattle()
        {
            int i;

            cm.ConnectOpen();

            uint missionId = mpb.ed.selectedLeagueMissionId;
            MissionInfo missionInfo = mpb.ed.GetMissionInfo(missionId);

            mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.League);
            mpb.ed.battleMode = GameConfig.BattleMode.League;
            mpb.ed.missionId = missionId;
            mpb.ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);

            mpb.ed.userInfo.ResetCurrentTeamLuck();

            int mapCount = missionInfo.mapList.Count;
            // One enemy set per map, in mapList order: a mission with maps a, b and c gets three
            // ids in that order.
            uint[] enemySetIds = new uint[mapCount];

            for (i = 0; i < mapCount; i++)
            {
                bool wait = true;
                uint mapId = missionInfo.mapList[i];

                // i is declared outside the loop, so the callback copies it into _index to keep
                // this iteration's slot.
                int _index = i;
                // Yielding on StartCoroutine waits for LoadMapInfo to finish; the wait flag then
                // holds the loop until the callback has stored the id.
                yield return mpb.StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadMapInfo(mapId,
                (MapInfo mi) =>
                {
                    // Only the first enemy set of each map is used.
                    enemySetIds[_index] = (uint)mi.enemySetList[0].enemySetId;
                    wait = false;
                }));

                while (wait) yield return null;
            }

            mpb.ed.userInfo.enemySets = enemySetIds;
            mpb.ed.userInfo.Save();

            Net.BattleInterruptedData interruptedData = Net.BattleInterruptedData.Load();
            interruptedData.useInterruption = false;

            interruptedData.startUnits = mpb.ed.GetLeagueHostTeam().teamCharacters;
            interruptedData.startEnemies = mpb.ed.GetLeagueGuestTeam().teamCharacters;
            interruptedData.map.missionId = missionId;
            interruptedData.version = SingleObject<ProjectManager>.instance.versionInfo.Version;

            interruptedData.Save();

            cm.ConnectClose();
            mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
        }

        /// <summary>
        /// Ignored while the matching team display is still initializing. Otherwise it stops the
        /// connection, marks it failed so UpdateMatching stops acting, closes the matching UI and
        /// returns to League_Top. ToLeagueMacthing and the cancel button both use it.
        /// </summary>
        public void StopMatching()
        {
            if (cm.IsMatchingTeamInitializing())
            {
                return;
            }
            mm.SetUpdateCallback(null);
            mm.ConnectStop();
            mm.isFailed = true;
            cm.CloseLeagueMatching();
            mpb.sm.TransitTo(TransitMode.League_Top);
        }

        /// <summary>
        /// Plays the failure sound and shows the connect-out dialog; closing it clears ed.isMatched
        /// and returns to League_Top.
        /// </summary>
        private void OpenConnectOutDialog()
        {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG, SingleObject<ExternalData>.instance.getSEVolume);
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueConnectOut,
                (System.Action closeDialog) =>
                {
                    closeDialog.Invoke();
                    mpb.ed.isMatched = false;
                    mpb.sm.TransitTo(TransitMode.League_Top);
                });
        }
        /// <summary>
        /// Returns to League_Top first and then asks whether to widen the search. Yes starts a
        /// second attempt through ToMatching2ndTime, without the start effect; No sets the attempt
        /// back to the first.
        /// </summary>
        private void OpenExpandSearchDialog()
        {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG, SingleObject<ExternalData>.instance.getSEVolume);
            mpb.sm.TransitTo(TransitMode.League_Top);
            cm.OpenCommonDialog(CommonManager.CommonDialogType.LeagueExpandSearch,
            (System.Action closeDialogYes) =>
            {
                closeDialogYes.Invoke();

                // 2回目
                mpb.um.SetMatching2ndTime();
                mpb.leaguePageManager.ToMatching2ndTime();
            },
            (System.Action closeDialogNo) =>
            {
                // 1回目
                mpb.um.SetMatching1stTime();
                closeDialogNo.Invoke();
            });
        }
    }

    [System.Serializable]
    public class DataPageLeagueMatchingFriendBattle
    {
        public UISprite maskBg;
        public UISprite startButtonSprite;
        public UITexture startButtonText;
        public BoxCollider startButtonCollider;
        public Transform myPlayerItemAnchor;
        public Transform otherPlayerItemAnchor;
        public GameObject kickButton;
        public UILabel passLabel;
        public GameObject friendListItemPrefab;
        public GameObject passwordObject;
        public GameObject AttentionLabel;
        public GameObject waitingStartObject;

        /// <summary>
        /// Clearing passLabel makes the friend battle page fetch and show a new password the next
        /// time the host is in the entered state.
        /// </summary>
        public void ResetPasswordLabel()
        {
            passLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Friend battle room page for host and guest. Initialize sets up the two player items;
    /// UpdateMatching then tracks the opponent joining or leaving, shows the host's password,
    /// enables the host's start button on "Rph" and starts the guest on "Rpg". Both sides call a
    /// practice start API, send ready sync keys, wait in SetupBattle for "Rpr" or "Bst", and load
    /// the battle scene.
    /// </summary>
    [System.Serializable]
    public class PageLeagueMatchingFriendBattle : PageBase
    {
        private bool isInitialized;
        private bool isDisconnect;
        /// <summary>
        /// Set once StartOtherMatching has run, so the opponent effect starts only once; cleared
        /// when StartBattle fails.
        /// </summary>
        private bool isOnOpponentEffect;
        /// <summary>
        /// Time spent alone in the room; reset when the opponent leaves.
        /// </summary>
        private float matchingTime;
        /// <summary>
        /// Reset by StartOtherMatching and compared with the timeout in StartBattle.
        /// </summary>
        private float matchedTime;
        /// <summary>
        /// Created once and reused across entries, like otherTeamItem.
        /// </summary>
        private FriendListItem myTeamItem;
        private FriendListItem otherTeamItem;
        /// <summary>
        /// Room id last saved; userInfo is saved again only when the room id differs from it.
        /// </summary>
        private string preRoomId = string.Empty;

        private DataPageLeagueMatchingFriendBattle dataPageLeagueMatchingFriendBattle
        {
            get
            {
                return lgpm.dataPageLeagueMatchingFriendBattle;
            }
        }
        private ExitGames.Client.MultiplayCode.MultiplayManager mm
        {
            get
            {
                return SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance;
            }
        }

        public PageLeagueMatchingFriendBattle(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Resetting isInitialized makes the next Update rebuild the page state.
        /// </summary>
        public override void Start()
        {
            base.Start();
            isInitialized = false;
        }

        /// <summary>
        /// Disables the footer collider that StartMyMatching enabled.
        /// </summary>
        public override void End()
        {
            base.End();
            cm.pageManager.dataPageCommon.FooterColliderEnable(false);
        }

        /// <summary>
        /// Same structure as the league matching page: initialize once, send
        /// OnClickDescriptionEvent while a tutorial description is open, then poll.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (isOn)
            {
                if (!isInitialized)
                {
                    Initialize();
                }
                if (isInitialized && !isDisconnect)
                {
                    if (SingleObject<TutorialManager>.isInstance)
                    {
                        if (SingleObject<TutorialManager>.instance.IsOpenDescriptionPage())
                            SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
                    }
                    UpdateMatching();
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_MatchingFriendBattle == transitMode
                || TransitMode.League_TeamDetailFriendBattle == transitMode;
        }

        /// <summary>
        /// Shows the local team, hides the opponent and kick button, and sets the start button,
        /// attention label, waiting text and password row for host or guest mode. The two friend
        /// list items are created only the first time.
        /// </summary>
        private void Initialize()
        {
            isInitialized = true;
            isDisconnect = false;
            isOnOpponentEffect = false;
            matchingTime = 0f;
            matchedTime = 0f;
            // Remembered so a new room id is saved only once it changes.
            preRoomId = mpb.ed.userInfo.friendBattleRoomId;

            mpb.ed.friendListType = ExternalData.FriendListType.LeagueFriendBattleMatcing;

            if (myTeamItem == null)
            {
                myTeamItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueMatchingFriendBattle.friendListItemPrefab, dataPageLeagueMatchingFriendBattle.myPlayerItemAnchor);
            }
            if (otherTeamItem == null)
            {
                otherTeamItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueMatchingFriendBattle.friendListItemPrefab, dataPageLeagueMatchingFriendBattle.otherPlayerItemAnchor);
            }
            myTeamItem.gameObject.SetActive(true);
            otherTeamItem.gameObject.SetActive(false);
            SetTeamItem(myTeamItem, mpb.ed.myLeagueTeam);

            dataPageLeagueMatchingFriendBattle.kickButton.SetActive(false);
            SetStartButtonState(false);
            ChangeInfoByReadyBattleAndWaiting(false);
            SetWaitingStartObject();
            SetPassWordObject();
        }

        /// <summary>
        /// Per-frame room step. A failed connection check stops polling and returns to room
        /// selection. While alone outside a room it reacts to the opponent leaving or, for the host
        /// in the entered state, shows the password; once the opponent's team is known it is shown.
        /// In a lobby whose name contains "_FB", sync keys start the match, and after the match the
        /// opponent effect starts once the local team display has finished.
        /// </summary>
        private void UpdateMatching()
        {
            if (!mpb.um.CheckConnectMulti(()=> 
            {
                mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle);
            }))
            {
                isDisconnect = true;
                return;
            }
            if (mm.isFailed)
            {
                return;
            }

            if (!mpb.um.isInRoom && mm.PlayerCountInRoom <= 1)
            {
                // The opponent item was visible, so the opponent has just left: the page returns
                // to its waiting state.
                if (otherTeamItem.gameObject.activeSelf)
                {
                    otherTeamItem.gameObject.SetActive(false);
                    dataPageLeagueMatchingFriendBattle.kickButton.SetActive(false);
                    SetStartButtonState(false);
                    ChangeInfoByReadyBattleAndWaiting(false);
                    SetWaitingStartObject();
                    matchingTime = 0f;

                    // Only the guest is told why it left. Example: a host kick reports
                    // LeaveCause.Kicked, which picks the disconnected dialog and clears the typed
                    // room id, so the guest must enter it again; None with no current room keeps
                    // the default connect-out dialog.
                    if (!mm.IsHost)
                    {
                        //退出理由の処理
                        CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut;
                        switch (mm.LastLeaveCause)
                        {
                            case ExitGames.Client.MultiplayCode.MultiplayClient.LeaveCause.None:
                                if (mm.CurrentRoom != null)
                                {
                                    dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom;
                                }
                                break;
                            case ExitGames.Client.MultiplayCode.MultiplayClient.LeaveCause.MySelf:
                                //ここにはこない
                                return;
                            case ExitGames.Client.MultiplayCode.MultiplayClient.LeaveCause.Deleted:
                                dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom;
                                break;
                            case ExitGames.Client.MultiplayCode.MultiplayClient.LeaveCause.Kicked:
                                dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleDisconnectedFromOpponent;
                                mpb.ed.friendBattleInputId = string.Empty;
                                break;
                        }
                        OpenConnectOutDialog(dialogType);
                    }
                }
                else
                {
                    matchingTime += Time.deltaTime;
                    if (mm.CurrentPlayerState == ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Entered)
                    {
                        // The host fills the password once, while the label is still empty, and
                        // closes the connection indicator at that moment.
                        if (mm.IsHost && dataPageLeagueMatchingFriendBattle.passLabel.text == string.Empty)
                        {
                            cm.ConnectClose();

                            mpb.ed.friendBattleDisplayRoomId = mpb.um.GetDisplayPW();
                            dataPageLeagueMatchingFriendBattle.passLabel.text = mpb.ed.friendBattleDisplayRoomId;

                            // Saves only when the room id differs from the last saved one.
                            if (preRoomId != mpb.ed.userInfo.friendBattleRoomId)
                            {
                                mpb.ed.userInfo.Save();
                                preRoomId = mpb.ed.userInfo.friendBattleRoomId;
                            }
                        }
                    }
                }
                return;
            }
            else if (mpb.um.isInRoom && !otherTeamItem.gameObject.activeSelf && mpb.ed.otherLeagueTeam != null)
            {
                // The opponent joined and their team is known: it is shown, the host gets the kick
                // button, and the ready state is shown.
                otherTeamItem.gameObject.SetActive(true);
                SetTeamItem(otherTeamItem, mpb.ed.otherLeagueTeam);

                dataPageLeagueMatchingFriendBattle.kickButton.SetActive(mm.IsHost);
                ChangeInfoByReadyBattleAndWaiting(true);
            }

            if (mm.CurrentPlayerState >= ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby && mm.Client.CurrentLobby.Name.IndexOf("_FB") >= 0)
            {
                if (!mpb.ed.isMatched)
                {
                    // Before the match the host's start button turns on at "Rph" and the guest
                    // starts at "Rpg". The guest coroutine sets ed.isMatched before its first
                    // yield, so on the next frame this branch is skipped and the coroutine starts
                    // only once.
                    switch (mm.LocalPlayer.SyncKey)
                    {
                        case "Rph":
                            if (mm.IsHost)
                            {
                                SetStartButtonState(true);
                            }
                            break;
                        case "Rpg":
                            if (!mm.IsHost)
                            {
                                // A guest viewing the opponent's team detail is taken back to the
                                // room page first.
                                if (lgpm.transitMode == TransitMode.League_TeamDetailFriendBattle)
                                {
                                    mpb.sm.TransitTo(TransitMode.League_MatchingFriendBattle);
                                }
                                mpb.StartCoroutine(StartGuestMatchingCoroutine());
                            }
                            break;
                    }
                }
                else if (!isOnOpponentEffect && cm.IsMatchingMyTeamFinished())
                {
                    // After the match, once the local team display finishes, the opponent effect
                    // starts; isOnOpponentEffect keeps it to a single start.
                    StartOtherMatching();
                }
            }
        }

        /// <summary>
        /// Hides the start button at once so it cannot be tapped again, then runs the start
        /// sequence as a coroutine.
        /// </summary>
        public void OcClickStartButton()
        {
            dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(false);
            mpb.StartCoroutine(OcClickStartButtonCoroutin());
        }

        /// <summary>
        /// Host start: returns if already matched; after a 0.1 s wait it starts the local matching
        /// display and waits for it to finish. If the opponent's team is gone by then, the
        /// opponent-left dialog opens; otherwise RtPvPPracticeStartHost reports the start and a
        /// successful response sends the ready key. On error the hash is cleared and saved.
        /// </summary>
        public IEnumerator OcClickStartButtonCoroutin()
        {
            //ボタンの不具合
            if (mpb.ed.isMatched)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.1f);

            StartMyMatching();
            while (!cm.IsMatchingMyTeamFinished())
            {
                yield return null;
            }

            if (mpb.ed.otherLeagueTeam == null)
            {
                OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom);
                yield break;
            }

            mpb.nm.RtPvPPracticeStartHost(mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash,
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        SendBattleReady();
                    }
                },
                () =>
                {
                    mpb.ed.userInfo.hash = string.Empty;
                    mpb.ed.userInfo.Save();
                });
            yield break;
        }

        /// <summary>
        /// Guest start: the same as the host's without the delay and the opponent check, reporting
        /// with RtPvPPracticeStartGuest.
        /// </summary>
        public IEnumerator StartGuestMatchingCoroutine()
        {
            //ボタンの不具合
            if (mpb.ed.isMatched)
            {
                yield break;
            }
            StartMyMatching();
            while (!cm.IsMatchingMyTeamFinished())
            {
                yield return null;
            }
            mpb.nm.RtPvPPracticeStartGuest(
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        SendBattleReady();
                    }
                });
        }

        /// <summary>
        /// Shows the background mask, enables the footer collider and opens the matching UI;
        /// setting ed.isMatched here blocks repeat starts and the team detail window.
        /// </summary>
        public void StartMyMatching()
        {
            dataPageLeagueMatchingFriendBattle.maskBg.enabled = true;
            cm.pageManager.dataPageCommon.FooterColliderEnable(true);
            cm.OpenLeagueMatching();
            mpb.ed.isMatched = true;
        }

        /// <summary>
        /// Resets matchedTime, clears the update callback, moves to battle standby and plays the
        /// matching effect, which calls StartBattle when it ends.
        /// </summary>
        private void StartOtherMatching()
        {
            isOnOpponentEffect = true;
            matchedTime = 0f;
            mm.SetUpdateCallback(null);
            mm.StandbyToBattle();

            OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () =>
            {
                cm.StartLeagueMatchingEffect(StartBattle);
            });
        }

        /// <summary>
        /// Last check before signalling: if the opponent has left, the opponent-left dialog opens.
        /// Otherwise the opponent record is built from the opponent team's first character, and the
        /// host sends "Rpg" while the guest sends "Rpr".
        /// </summary>
        private void SendBattleReady()
        {
            if (mm.PlayerCountInRoom <= 1)
            {
                OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom);
                return;
            }
            UserInfo.OpponentPlayerData opponentPlayerData = new UserInfo.OpponentPlayerData();
            opponentPlayerData.seasonId = mpb.ed.getOpenLeagueSeasonId;
            opponentPlayerData.opponentId = mpb.ed.otherLeagueTeam.playerID;
            opponentPlayerData.SetCharaData(mpb.ed.otherLeagueTeam.teamCharacters[0]);
            mpb.ed.opponentPlayerData = opponentPlayerData;

            if (mm.IsHost)
            {
                SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpg");
            }
            else
            {
                SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpr");
            }
        }

        /// <summary>
        /// Decides at the end of the matching effect whether the battle can start: a timeout gives
        /// the connect-out dialog, a missing opponent gives the opponent-left result dialog, and
        /// otherwise the room name is kept in ed.lastFriendBattleRoomName and SetupBattle begins.
        /// matchedTime was reset in StartOtherMatching and gets this frame's delta before the
        /// comparison.
        /// </summary>
        private void StartBattle()
        {
            CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.None;
            matchedTime += Time.deltaTime;

            if (matchedTime >= mm.LeagueTimeoutAfterMatchingSec)
            {
                dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut;
            }
            else if (mm.PlayerCountInRoom <= 1)
            {
                dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom;
            }

            if (dialogType != CommonManager.ConfirmDialogType.None)
            {
                isOnOpponentEffect = false;
                OpenConnectOutDialog(dialogType);
            }
            else
            {
                mpb.ed.lastFriendBattleRoomName = mm.CurrentRoom.Name;
                mpb.StartCoroutine(SetupBattle());
            }
        }

        /// <summary>
        /// Waits one frame, then polls every frame until the local sync key is "Rpr" or "Bst",
        /// failing with the opponent-left result dialog if the room drops to one player. After
        /// clearing the sync it builds and saves the same battle data as the league page, but with
        /// the FriendBattle play mode.
        /// </summary>
        private System.Collections.IEnumerator SetupBattle()
        {
            cm.ConnectOpen();
            yield return null;

            while (mm.LocalPlayer.SyncKey != "Rpr" && mm.LocalPlayer.SyncKey != "Bst")
            {
                if (mm.PlayerCountInRoom <= 1)
                {
                    //相手が去った
                    OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom);
                    yield break;
                }
                yield return null;
            }
            mm.ClearSync();
            int i;

            uint missionId = mpb.ed.selectedLeagueMissionId;
            MissionInfo missionInfo = mpb.ed.GetMissionInfo(missionId);

            mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.FriendBattle);
            mpb.ed.battleMode = GameConfig.BattleMode.League;
            mpb.ed.missionId = missionId;
            mpb.ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);

            mpb.ed.userInfo.ResetCurrentTeamLuck();

            int mapCount = missionInfo.mapList.Count;
            uint[] enemySetIds = new uint[mapCount];

            for (i = 0; i < mapCount; i++)
            {
                bool wait = true;
                uint mapId = missionInfo.mapList[i];

                int _index = i;
                yield return mpb.StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadMapInfo(mapId,
                (MapInfo mi) =>
                {
                    enemySetIds[_index] = (uint)mi.enemySetList[0].enemySetId;
                    wait = false;
                }));

                while (wait) yield return null;
            }

            // Enemy set ids are stored in map order, as in the league page's SetupBattle.
            mpb.ed.userInfo.enemySets = enemySetIds;
            mpb.ed.userInfo.Save();

            Net.BattleInterruptedData interruptedData = Net.BattleInterruptedData.Load();
            interruptedData.useInterruption = false;

            interruptedData.startUnits = mpb.ed.GetLeagueHostTeam().teamCharacters;
            interruptedData.startEnemies = mpb.ed.GetLeagueGuestTeam().teamCharacters;
            interruptedData.map.missionId = missionId;
            interruptedData.version = SingleObject<ProjectManager>.instance.versionInfo.Version;

            interruptedData.Save();

            cm.ConnectClose();
            mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
        }

        /// <summary>
        /// Same as the league version, but returns to League_SelectFriendBattle.
        /// </summary>
        public void StopMatching()
        {
            if (cm.IsMatchingTeamInitializing())
            {
                return;
            }
            mm.SetUpdateCallback(null);
            mm.ConnectStop();
            mm.isFailed = true;
            cm.CloseLeagueMatching();
            mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle);
        }
        /// <summary>
        /// Plays the failure sound, closes the connection indicator if it is open, and stops and
        /// fails the connection before the dialog appears. Closing the dialog also closes the
        /// matching UI and mask when a match had begun, then returns to room selection.
        /// </summary>
        private void OpenConnectOutDialog(CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut)
        {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG, SingleObject<ExternalData>.instance.getSEVolume);
            if (mpb.sm.isConnectOpen)
            {
                cm.ConnectClose();
            }
            mm.SetUpdateCallback(null);
            mm.ConnectStop();
            mm.isFailed = true;
            cm.OpenConfirmDialog(dialogType,
                (System.Action closeDialog) =>
                {
                    closeDialog.Invoke();
                    if (mpb.ed.isMatched)
                    {
                        cm.CloseLeagueMatching();
                        dataPageLeagueMatchingFriendBattle.maskBg.enabled = false;
                    }
                    mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle);
                });
        }

        /// <summary>
        /// Only a host has a start button: white and tappable when enabled, gray with its collider
        /// off otherwise; for a guest it is hidden.
        /// </summary>
        private void SetStartButtonState(bool isEnable)
        {
            if (mpb.um.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Host)
            {
                dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(true);
                Color buttonColor = isEnable ? Color.white : Color.gray;
                dataPageLeagueMatchingFriendBattle.startButtonSprite.color = buttonColor;
                dataPageLeagueMatchingFriendBattle.startButtonText.color = buttonColor;
                dataPageLeagueMatchingFriendBattle.startButtonCollider.enabled = isEnable;
            }
            else
            {
                dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Converts a LeagueTeam into the FriendData a FriendListItem shows, with exactly six
        /// character slots. Slots past the team's length or holding null stay null, so a
        /// four-character team leaves indices 4 and 5 empty. The first character must exist because
        /// it goes to the FriendData constructor.
        /// </summary>
        private void SetTeamItem(FriendListItem teamItem, ExternalData.LeagueTeam teamData)
        {
            Net.FriendData data = new Net.FriendData(teamData.playerName, teamData.teamCharacters[0]);
            data.player_id = teamData.playerID;
            data.player_rank = teamData.playerRank;
            data.rtpvp_title_id = teamData.titleId;
            data.rtpvp_frame_id = teamData.frameId;
            data.charas = new Net.CharaData[6];
            for (int i = 0; i < 6; i++)
            {
                if (i < teamData.teamCharacters.Length && teamData.teamCharacters[i] != null)
                {
                    data.charas[i] = teamData.teamCharacters[i];
                }
            }
            teamItem.SetFriendState(data, new Unit[0]);
        }

        /// <summary>
        /// Only the host sees the attention label.
        /// </summary>
        private void ChangeInfoByReadyBattleAndWaiting(bool _exist2Players)
        {
            switch (mpb.um.friendBattleMatchingMode)
            {
                case UIManager.FrienfBattleMatchingMode.Host:
                    dataPageLeagueMatchingFriendBattle.AttentionLabel.SetActive(true);
                    break;
                default:
                    dataPageLeagueMatchingFriendBattle.AttentionLabel.SetActive(false);
                    break;
            }
        }
        /// <summary>
        /// Only the host sees the password row.
        /// </summary>
        private void SetPassWordObject()
        {
            switch (mpb.um.friendBattleMatchingMode)
            {
                case UIManager.FrienfBattleMatchingMode.Host:
                    dataPageLeagueMatchingFriendBattle.passwordObject.SetActive(true);
                    break;
                default:
                    dataPageLeagueMatchingFriendBattle.passwordObject.SetActive(false);
                    break;
            }
        }
        /// <summary>
        /// Only the guest sees the waiting-for-start object.
        /// </summary>
        private void SetWaitingStartObject()
        {
            switch (mpb.um.friendBattleMatchingMode)
            {
                case UIManager.FrienfBattleMatchingMode.Guest:
                    dataPageLeagueMatchingFriendBattle.waitingStartObject.SetActive(true);
                    break;
                default:
                    dataPageLeagueMatchingFriendBattle.waitingStartObject.SetActive(false);
                    break;
            }
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingPlateScroller
    {
        public InfiniteScrollLeagueRankingPlateList scrollList;
    }

    /// <summary>
    /// Plate list for choosing a league or title in the title ranking. It watches the scene mode
    /// itself and rebuilds when the mode changes while the page is on.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingPlateScroller : PageLeagueScrollBase
    {
        /// <summary>
        /// Last scene mode seen by Update; it starts at Transit_NONE so the first Update counts as
        /// a change.
        /// </summary>
        TransitMode transitMode;
        private ExternalData.LeagueRankingPlateType rankingPlateType;

        private DataPageLeagueRankingPlateScroller dataPageLeagueRankingPlateScroller
        {
            get
            {
                return lgpm.dataPageLeagueRankingPlateScroller;
            }
        }

        public PageLeagueRankingPlateScroller(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            rankingPlateType = ExternalData.LeagueRankingPlateType.League;
            transitMode = TransitMode.Transit_NONE;
        }

        /// <summary>
        /// On a mode change it first asks whether the previous mode was one of its own, then stores
        /// the new one. Moving between its own modes (league to title selection) replays the out
        /// and in tweens through ReopenPage; arriving from another page runs only the in tween
        /// through ResetPage.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (mpb.sm.nowScene.to != (uint)transitMode)
            {
                bool isOnTransit = isOnTransitMode(transitMode);
                transitMode = (TransitMode)mpb.sm.nowScene.to;
                if (isOn)
                {
                    switch (transitMode)
                    {
                        case TransitMode.League_RankingTitleSelectLeague:
                            rankingPlateType = ExternalData.LeagueRankingPlateType.League;
                            break;
                        case TransitMode.League_RankingTitleSelectTitle:
                            rankingPlateType = ExternalData.LeagueRankingPlateType.Title;
                            break;
                        default:
                            rankingPlateType = ExternalData.LeagueRankingPlateType.League;
                            break;
                    }


                    if (isOnTransit)
                    {
                        ReopenPage();
                    }
                    else
                    {
                        ResetPage();
                    }
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingTitleSelectLeague == transitMode
                || TransitMode.League_RankingTitleSelectTitle == transitMode;
        }

        /// <summary>
        /// League type: one plate per league with at least one title, showing that league's first
        /// title and flagged for the player's league. Title type: one plate per title of
        /// ed.selectedTitleRankingLeagueId, flagged for the player's title; an unknown league id
        /// gives an empty list.
        /// </summary>
        protected override void SetPage()
        {
            List<ExternalData.LeagueRankingPlateInfo> leagueRankingPlateInfos = new List<ExternalData.LeagueRankingPlateInfo>();

            switch (rankingPlateType)
            {
                case ExternalData.LeagueRankingPlateType.League:
                    foreach (uint leagueId in mpb.ed.leagueLeagueTitles.Keys)
                    {
                        if (mpb.ed.leagueLeagueTitles[leagueId].Count > 0)
                        {
                            ExternalData.LeagueRankingPlateInfo leagueRankingPlateInfo = new ExternalData.LeagueRankingPlateInfo();
                            leagueRankingPlateInfo.seasonId = mpb.ed.selectedSeasonId;
                            leagueRankingPlateInfo.leagueId = leagueId;
                            leagueRankingPlateInfo.titleId = mpb.ed.leagueLeagueTitles[leagueId][0];
                            leagueRankingPlateInfo.isSelected = (leagueRankingPlateInfo.leagueId == mpb.ed.selectedLeagueLeagueId);

                            leagueRankingPlateInfos.Add(leagueRankingPlateInfo);
                        }
                    }
                    // Reversed, so plates appear in the opposite of the key enumeration order; the
                    // title list is reversed the same way.
                    leagueRankingPlateInfos.Reverse();
                    break;
                case ExternalData.LeagueRankingPlateType.Title:
                    if (mpb.ed.leagueLeagueTitles.ContainsKey(mpb.ed.selectedTitleRankingLeagueId))
                    {
                        List<uint> titleIds = mpb.ed.leagueLeagueTitles[mpb.ed.selectedTitleRankingLeagueId];

                        foreach (uint titleId in titleIds)
                        {
                            ExternalData.LeagueRankingPlateInfo leagueRankingPlateInfo = new ExternalData.LeagueRankingPlateInfo();
                            leagueRankingPlateInfo.seasonId = mpb.ed.selectedSeasonId;
                            leagueRankingPlateInfo.leagueId = mpb.ed.selectedTitleRankingLeagueId;
                            leagueRankingPlateInfo.titleId = titleId;
                            leagueRankingPlateInfo.isSelected = (leagueRankingPlateInfo.titleId == mpb.ed.selectedLeagueTitleId);

                            leagueRankingPlateInfos.Add(leagueRankingPlateInfo);
                        }
                        leagueRankingPlateInfos.Reverse();
                    }
                    break;
            }

            dataPageLeagueRankingPlateScroller.scrollList.Initialize(leagueRankingPlateInfos);
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingScroller
    {
        public GameObject historyRoot;
        public GameObject nonPeriodicRoot;
        public InfiniteScrollLeagueRankingList scrollList;
        public UILabel rankingLabel;
    }

    /// <summary>
    /// Ranking list shared by the title, world and record views. Update maps the current mode to a
    /// ranking type, a view group and a history flag and rebuilds the list, but skips the rebuild
    /// when moving into or out of a team detail overlay, so the list and its scroll position
    /// survive opening a player's detail.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingScroller : PageLeagueScrollBase
    {
        TransitMode transitMode;
        private ExternalData.LeagueRankingType rankingType;
        private ExternalData.LeagueWorldRankingType worldRankingType;
        private ExternalData.LeagueRankingRecordType rankingRecordType;

        private DataPageLeagueRankingScroller dataPageLeagueRankingScroller
        {
            get
            {
                return lgpm.dataPageLeagueRankingScroller;
            }
        }

        public PageLeagueRankingScroller(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Update()
        {
            base.Update();
            if (mpb.sm.nowScene.to != (uint)transitMode)
            {
                bool isOnTransit = isOnTransitMode(transitMode);
                // True only when neither the old nor the new mode is a team detail mode.
                // League_RankingWorldTotal to League_TeamDetailRankingWorldTotal gives false, so
                // nothing is rebuilt; League_RankingWorldTotal to League_RankingWorldMy gives
                // true.
                bool isTeamDetailMode = (!IsTeamDetail(transitMode) && !IsTeamDetail((TransitMode)mpb.sm.nowScene.to));
                transitMode = (TransitMode)mpb.sm.nowScene.to;
                if (isOn)
                {
                    // Team detail modes match no case in these switches, so the previous types and
                    // label stay as they were.
                    switch (transitMode)
                    {
                        case TransitMode.League_RankingTitleTotal:
                            rankingType = ExternalData.LeagueRankingType.TitleTotal;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyTRankingTotalText;
                            break;
                        case TransitMode.League_RankingTitleMy:
                            rankingType = ExternalData.LeagueRankingType.TitleMy;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyTRankingAroundText;
                            break;
                        case TransitMode.League_RankingWorldTotal:
                            rankingType = ExternalData.LeagueRankingType.WorldTotal;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyRRankingTotalText;
                            break;
                        case TransitMode.League_RankingWorldRecordTotal:
                            rankingType = ExternalData.LeagueRankingType.WorldRecordTotal;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyRRankingRecordTotalText;
                            break;
                        // The friend and record-friend views share the WorldFriend list type and
                        // show no rank label.
                        case TransitMode.League_RankingWorldFriend:
                        case TransitMode.League_RankingWorldRecordFriend:
                            rankingType = ExternalData.LeagueRankingType.WorldFriend;
                            dataPageLeagueRankingScroller.rankingLabel.text = string.Empty;
                            break;
                        case TransitMode.League_RankingWorldMy:
                        case TransitMode.League_RankingWorldRecordMy:
                            rankingType = ExternalData.LeagueRankingType.WorldMy;
                            dataPageLeagueRankingScroller.rankingLabel.text = string.Empty;
                            break;
                    }

                    switch (transitMode)
                    {
                        case TransitMode.League_RankingTitleTotal:
                        case TransitMode.League_RankingTitleMy:
                            worldRankingType = ExternalData.LeagueWorldRankingType.Title;
                            break;
                        case TransitMode.League_RankingWorldTotal:
                        case TransitMode.League_RankingWorldFriend:
                        case TransitMode.League_RankingWorldMy:
                            worldRankingType = ExternalData.LeagueWorldRankingType.World;
                            break;
                        case TransitMode.League_RankingWorldRecordTotal:
                        case TransitMode.League_RankingWorldRecordFriend:
                        case TransitMode.League_RankingWorldRecordMy:
                            worldRankingType = ExternalData.LeagueWorldRankingType.Record;
                            break;
                    }

                    // Only the world total view shows the history button.
                    switch (transitMode)
                    {
                        case TransitMode.League_RankingWorldTotal:
                            rankingRecordType = ExternalData.LeagueRankingRecordType.On;
                            break;
                        case TransitMode.League_RankingTitleTotal:
                        case TransitMode.League_RankingTitleMy:
                        case TransitMode.League_RankingWorldFriend:
                        case TransitMode.League_RankingWorldMy:
                        case TransitMode.League_RankingWorldRecordTotal:
                        case TransitMode.League_RankingWorldRecordFriend:
                        case TransitMode.League_RankingWorldRecordMy:
                            rankingRecordType = ExternalData.LeagueRankingRecordType.Off;
                            break;
                    }

                    if (isTeamDetailMode)
                    {
                        dataPageLeagueRankingScroller.scrollList.ResetScrollPosition();
                        if (isOnTransit)
                        {
                            ReopenPage();
                        }
                        else
                        {
                            ResetPage();
                        }
                    }
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingTitleTotal == transitMode
                || TransitMode.League_RankingTitleMy == transitMode
                || TransitMode.League_RankingWorldTotal == transitMode
                || TransitMode.League_RankingWorldFriend == transitMode
                || TransitMode.League_RankingWorldMy == transitMode
                || TransitMode.League_RankingWorldRecordTotal == transitMode
                || TransitMode.League_RankingWorldRecordFriend == transitMode
                || TransitMode.League_RankingWorldRecordMy == transitMode
                || TransitMode.League_TeamDetailRankingTitleTotal == transitMode
                || TransitMode.League_TeamDetailRankingTitleMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordMy == transitMode;
        }

        /// <summary>
        /// World views need an On season; otherwise the list is empty and the non-periodic message
        /// shows. The my-rank views scroll to the ranking in getMyTRankingAroundData when that data
        /// is present.
        /// </summary>
        protected override void SetPage()
        {
            bool enable;
            switch (worldRankingType)
            {
                case ExternalData.LeagueWorldRankingType.Title:
                    enable = true;
                    break;
                case ExternalData.LeagueWorldRankingType.World:
                    enable = (mpb.ed.selectedLeagueSeasonType == LeagueSeasonData.SeasonType.On);
                    break;
                case ExternalData.LeagueWorldRankingType.Record:
                    enable = true;
                    break;
                default:
                    enable = true;
                    break;
            }

            bool historyRoot;
            switch (rankingRecordType)
            {
                case ExternalData.LeagueRankingRecordType.On:
                    historyRoot = true;
                    break;
                default:
                    historyRoot = false;
                    break;
            }

            List<ExternalData.LeagueRankingInfo> leagueRankingInfos = new List<ExternalData.LeagueRankingInfo>();
            if (enable)
            {
                leagueRankingInfos = mpb.ed.GetLeagueRankingInfos(rankingType);
            }
            dataPageLeagueRankingScroller.scrollList.Initialize(leagueRankingInfos);
            dataPageLeagueRankingScroller.historyRoot.SetActive(historyRoot);
            dataPageLeagueRankingScroller.nonPeriodicRoot.SetActive(!enable);

            switch (transitMode)
            {
                case TransitMode.League_RankingTitleMy:
                case TransitMode.League_RankingWorldMy:
                case TransitMode.League_RankingWorldRecordMy:
                    if (mpb.ed.getMyTRankingAroundData != null)
                    {
                        dataPageLeagueRankingScroller.scrollList.SetViewRanking((int)mpb.ed.getMyTRankingAroundData.ranking);
                    }
                    break;
            }
        }

        /// <summary>
        /// Lists the eight ranking team detail modes; anything else, including the friend list and
        /// friend battle detail modes, is false.
        /// </summary>
        private bool IsTeamDetail(TransitMode transitMode)
        {
            switch (transitMode)
            {
                case TransitMode.League_TeamDetailRankingTitleTotal:
                case TransitMode.League_TeamDetailRankingTitleMy:
                case TransitMode.League_TeamDetailRankingWorldTotal:
                case TransitMode.League_TeamDetailRankingWorldFriend:
                case TransitMode.League_TeamDetailRankingWorldMy:
                case TransitMode.League_TeamDetailRankingWorldRecordTotal:
                case TransitMode.League_TeamDetailRankingWorldRecordFriend:
                case TransitMode.League_TeamDetailRankingWorldRecordMy:
                    return true;
                default:
                    return false;
            }
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingTitleHeader
    {
        public CommonButtonSetting rankingTotalButton;
        public CommonButtonSetting rankingMyButton;
    }

    /// <summary>
    /// Title ranking tabs. Start grays the my-rank tab when ed.selectedTitleRankingTitleId differs
    /// from ed.selectedLeagueTitleId.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingTitleHeader : PageBase
    {
        private DataPageLeagueRankingTitleHeader dataPageLeagueRankingTitleHeader
        {
            get
            {
                return lgpm.dataPageLeagueRankingTitleHeader;
            }
        }

        public PageLeagueRankingTitleHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            dataPageLeagueRankingTitleHeader.rankingMyButton.ChangeGrayOutMode(mpb.ed.selectedLeagueTitleId != mpb.ed.selectedTitleRankingTitleId);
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
            return TransitMode.League_RankingTitleTotal == transitMode
                || TransitMode.League_RankingTitleMy == transitMode
                || TransitMode.League_TeamDetailRankingTitleTotal == transitMode
                || TransitMode.League_TeamDetailRankingTitleMy == transitMode;
        }

        /// <summary>
        /// The tab for the given mode is set to Grapefruit with true as the second argument, and
        /// the other tab to Blue with false. League_RankingTitleMy gives total Blue and my
        /// Grapefruit.
        /// </summary>
        public void SetLeagueRankingTitleHeader(TransitMode transitMode)
        {
            bool isEnable_RankingTitle = TransitMode.League_RankingTitleTotal == transitMode;
            dataPageLeagueRankingTitleHeader.rankingTotalButton.SetButtonType(isEnable_RankingTitle ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingTitle);

            bool isEnable_RankingTitleAround = TransitMode.League_RankingTitleMy == transitMode;
            dataPageLeagueRankingTitleHeader.rankingMyButton.SetButtonType(isEnable_RankingTitleAround ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingTitleAround);
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingTitleOver
    {
        public GameObject RankingWorldButton;
    }

    /// <summary>
    /// Overlay that stays on across the two title selection modes and both title ranking views.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingTitleOver : PageBase
    {
        private DataPageLeagueRankingTitleOver dataLeagueRankingTitleOver
        {
            get
            {
                return lgpm.dataPageLeagueRankingTitleOver;
            }
        }

        public PageLeagueRankingTitleOver(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingTitleSelectLeague == transitMode
                || TransitMode.League_RankingTitleSelectTitle == transitMode
                || TransitMode.League_RankingTitleTotal == transitMode
                || TransitMode.League_RankingTitleMy == transitMode;
        }
    }

    /// <summary>
    /// No root; its Start records that the plate list shows leagues.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingTitleSelectLeague : PageBase
    {
        public PageLeagueRankingTitleSelectLeague(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            mpb.ed.selectedRankingPlateType = ExternalData.LeagueRankingPlateType.League;
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingTitleSelectLeague == transitMode;
        }
    }

    /// <summary>
    /// No root; its Start records that the plate list shows titles.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingTitleSelectTitle : PageBase
    {
        public PageLeagueRankingTitleSelectTitle(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            mpb.ed.selectedRankingPlateType = ExternalData.LeagueRankingPlateType.Title;
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingTitleSelectTitle == transitMode;
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingWorldHeader
    {
        public CommonButtonSetting rankingTotalButton;
        public CommonButtonSetting rankingFriendButton;
        public CommonButtonSetting rankingMyButton;
    }

    /// <summary>
    /// World ranking tabs. Start grays the friend and my-rank tabs; Update re-applies the tab
    /// styles whenever the scene mode differs from the one last applied.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingWorldHeader : PageBase
    {
        /// <summary>
        /// Last mode applied by SetLeagueRankingWorldHeader; Update compares against it.
        /// </summary>
        TransitMode transitMode;
        private DataPageLeagueRankingWorldHeader dataPageLeagueRankingWorldHeader
        {
            get
            {
                return lgpm.dataPageLeagueRankingWorldHeader;
            }
        }

        public PageLeagueRankingWorldHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            dataPageLeagueRankingWorldHeader.rankingFriendButton.ChangeGrayOutMode(true);
            dataPageLeagueRankingWorldHeader.rankingMyButton.ChangeGrayOutMode(true);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOn && transitMode != (TransitMode)mpb.sm.nowScene.to)
            {
                SetLeagueRankingWorldHeader((TransitMode)mpb.sm.nowScene.to);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingWorldTotal == transitMode
                || TransitMode.League_RankingWorldFriend == transitMode
                || TransitMode.League_RankingWorldMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldMy == transitMode;
        }

        /// <summary>
        /// Called by the open handlers before their transit and by Update afterwards. In a team
        /// detail mode none of the three checks matches, so all three tabs are set to Blue.
        /// </summary>
        public void SetLeagueRankingWorldHeader(TransitMode transitMode)
        {
            this.transitMode = transitMode;

            bool isEnable_RankingWorld = TransitMode.League_RankingWorldTotal == transitMode;
            dataPageLeagueRankingWorldHeader.rankingTotalButton.SetButtonType(isEnable_RankingWorld ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingWorld);

            bool isEnable_RankingWorldFriend = TransitMode.League_RankingWorldFriend == transitMode;
            dataPageLeagueRankingWorldHeader.rankingFriendButton.SetButtonType(isEnable_RankingWorldFriend ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingWorldFriend);

            bool isEnable_RankingWorldMy = TransitMode.League_RankingWorldMy == transitMode;
            dataPageLeagueRankingWorldHeader.rankingMyButton.SetButtonType(isEnable_RankingWorldMy ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingWorldMy);
        }
    }

    /// <summary>
    /// Overlay for all world and record ranking views, including League_RankingWorldRecord.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingWorldOver : PageBase
    {
        public PageLeagueRankingWorldOver(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingWorldTotal == transitMode
                || TransitMode.League_RankingWorldFriend == transitMode
                || TransitMode.League_RankingWorldMy == transitMode
                || TransitMode.League_RankingWorldRecord == transitMode
                || TransitMode.League_RankingWorldRecordTotal == transitMode
                || TransitMode.League_RankingWorldRecordFriend == transitMode
                || TransitMode.League_RankingWorldRecordMy == transitMode;
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingWorldRecord
    {
        public GameObject nonRecordRoot;
        public InfiniteScrollLeagueRankingWorldRecordList scrollList;
    }

    /// <summary>
    /// Ranking history page. SetPage shows ed.leagueRankingWorldRecordInfos and turns on the
    /// no-record root when that list is empty.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingWorldRecord : PageLeagueScrollBase
    {
        private DataPageLeagueRankingWorldRecord dataPageLeagueRankingWorldRecord
        {
            get
            {
                return lgpm.dataPageLeagueRankingWorldRecord;
            }
        }

        public PageLeagueRankingWorldRecord(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingWorldRecord == transitMode;
        }

        protected override void SetPage()
        {
            List<ExternalData.LeagueRankingWorldRecordInfo> leagueRankingWorldRecordInfos = mpb.ed.leagueRankingWorldRecordInfos;
            dataPageLeagueRankingWorldRecord.scrollList.Initialize(leagueRankingWorldRecordInfos);
            dataPageLeagueRankingWorldRecord.nonRecordRoot.SetActive(leagueRankingWorldRecordInfos.Count == 0);
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingWorldRecordHeader
    {
        public CommonButtonSetting rankingTotalButton;
        public CommonButtonSetting rankingFriendButton;
        public CommonButtonSetting rankingMyButton;
    }

    /// <summary>
    /// Record ranking tabs; same behaviour as the world ranking header, for the three record modes.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRankingWorldRecordHeader : PageBase
    {
        TransitMode transitMode;
        private DataPageLeagueRankingWorldRecordHeader dataPageLeagueRankingWorldRecordHeader
        {
            get
            {
                return lgpm.dataPageLeagueRankingWorldRecordHeader;
            }
        }

        public PageLeagueRankingWorldRecordHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            dataPageLeagueRankingWorldRecordHeader.rankingFriendButton.ChangeGrayOutMode(true);
            dataPageLeagueRankingWorldRecordHeader.rankingMyButton.ChangeGrayOutMode(true);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOn && transitMode != (TransitMode)mpb.sm.nowScene.to)
            {
                SetLeagueRankingWorldRecordHeader((TransitMode)mpb.sm.nowScene.to);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RankingWorldRecordTotal == transitMode
                || TransitMode.League_RankingWorldRecordFriend == transitMode
                || TransitMode.League_RankingWorldRecordMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordMy == transitMode;
        }

        public void SetLeagueRankingWorldRecordHeader(TransitMode transitMode)
        {
            this.transitMode = transitMode;

            bool isEnable_RankingWorld = TransitMode.League_RankingWorldRecordTotal == transitMode;
            dataPageLeagueRankingWorldRecordHeader.rankingTotalButton.SetButtonType(isEnable_RankingWorld ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingWorld);

            bool isEnable_RankingWorldFriend = TransitMode.League_RankingWorldRecordFriend == transitMode;
            dataPageLeagueRankingWorldRecordHeader.rankingFriendButton.SetButtonType(isEnable_RankingWorldFriend ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingWorldFriend);

            bool isEnable_RankingWorldMy = TransitMode.League_RankingWorldRecordMy == transitMode;
            dataPageLeagueRankingWorldRecordHeader.rankingMyButton.SetButtonType(isEnable_RankingWorldMy ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RankingWorldMy);
        }
    }

    [System.Serializable]
    public class DataPageLeagueRecordHeader
    {
        public CommonButtonSetting recordMatchingButton;
        public CommonButtonSetting friendBattleRecordMatchingButton;
        public CommonButtonSetting recordSeasonButton;
    }

    /// <summary>
    /// Tabs for the current-season, friend-battle and past-season records. It stays on under the
    /// team detail and friend request overlays opened from a record list.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRecordHeader : PageBase
    {
        private DataPageLeagueRecordHeader dataPageLeagueRecordHeader
        {
            get
            {
                return lgpm.dataPageLeagueRecordHeader;
            }
        }

        public PageLeagueRecordHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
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
            return TransitMode.League_RecordMatching == transitMode
                || TransitMode.League_RecordSeason == transitMode
                || TransitMode.League_FriendBattleRecordMatching == transitMode
                || TransitMode.League_TeamDetailFriendList == transitMode
                || TransitMode.League_TeamDetailFriendListFriendBattle == transitMode
                || TransitMode.League_FriendRequestConfirm == transitMode;
        }

        /// <summary>
        /// Highlights the tab for the given mode and sets the other two to Blue; the record pages
        /// call it from SetPage.
        /// </summary>
        public void SetLeagueRecordHeader(TransitMode transitMode)
        {
            bool isEnable_RecordMatching = TransitMode.League_RecordMatching == transitMode;
            dataPageLeagueRecordHeader.recordMatchingButton.SetButtonType(isEnable_RecordMatching ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RecordMatching);

            bool isEnable_RecordSeason = TransitMode.League_RecordSeason == transitMode;
            dataPageLeagueRecordHeader.recordSeasonButton.SetButtonType(isEnable_RecordSeason ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_RecordSeason);

            bool isEnable_FriendBattleRecordMatching = TransitMode.League_FriendBattleRecordMatching == transitMode;
            dataPageLeagueRecordHeader.friendBattleRecordMatchingButton.SetButtonType(isEnable_FriendBattleRecordMatching ? CommonButtonSetting.ButtonType.Grapefruit : CommonButtonSetting.ButtonType.Blue, isEnable_FriendBattleRecordMatching);
        }
    }

    [System.Serializable]
    public class DataPageLeagueMatchingRecord
    {
        public InfiniteScrollLeagueMatchingRecordList scrollList;
        public UILabel battleCountLabel;
        public UILabel winCountLabel;
        public UILabel loseCountLabel;
        public CommonButtonSetting recordSeasonButton;
        public GameObject nonPeriodicRoot;
    }

    /// <summary>
    /// Current-season match record list; the same flow as the friend-battle record page, but with
    /// ed.leagueRecordMatchingInfos and the league win, lose and draw counters.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRecordMatching : PageLeagueScrollBase
    {
        private DataPageLeagueMatchingRecord dataPageLeagueMatchingRecord
        {
            get
            {
                return lgpm.dataPageLeagueMatchingRecord;
            }
        }

        public PageLeagueRecordMatching(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Requests the friend list on every activation; a non-OK status ends in the boot scene
        /// after the conflict dialog.
        /// </summary>
        public override void Start()
        {
            base.Start();
            mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
            SingleObject<NetworkManager>.instance.FriendList(
                (Net.CommonData res) =>
                {
                    switch ((StatusCode)res.status_code)
                    {
                        case StatusCode.OK:
                            break;
                        default:
                            cm.OpenConfirmDialog(
                                CommonManager.ConfirmDialogType.NetworkConflict,
                                (System.Action closeDialog) =>
                                {
                                    closeDialog.Invoke();
                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                });
                            break;
                    }
                });
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RecordMatching == transitMode
                || TransitMode.League_TeamDetailFriendList == transitMode
                || TransitMode.League_FriendRequestConfirm == transitMode;
        }

        /// <summary>
        /// The battle count is wins + losses + draws; 10, 4 and 2 show 16, while only wins and
        /// losses have labels.
        /// </summary>
        protected override void SetPage()
        {
            mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
            dataPageLeagueMatchingRecord.scrollList.Initialize(mpb.ed.leagueRecordMatchingInfos);

            uint win = mpb.ed.selectedLeagueWinCount;
            uint lose = mpb.ed.selectedLeagueLoseCount;
            uint draw = mpb.ed.selectedLeagueDrawCount;
            uint battle = win + lose + draw;
            dataPageLeagueMatchingRecord.battleCountLabel.text = battle.ToString();
            dataPageLeagueMatchingRecord.winCountLabel.text = win.ToString();
            dataPageLeagueMatchingRecord.loseCountLabel.text = lose.ToString();
            dataPageLeagueMatchingRecord.nonPeriodicRoot.SetActive(mpb.ed.leagueRecordMatchingInfos.Count == 0);

            lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_RecordMatching);
        }

        public void UpdateScrollList()
        {
            mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
            dataPageLeagueMatchingRecord.scrollList.UpdateList();
        }
    }

    [System.Serializable]
    public class DataPageLeagueSeasonRecord
    {
        public InfiniteScrollLeagueSeasonRecordList scrollList;
        public GameObject nonPeriodicRoot;
    }

    /// <summary>
    /// Past-season records; OpenLeagueRecordSeason has already fetched the list before the transit.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRecordSeason : PageLeagueScrollBase
    {
        private DataPageLeagueSeasonRecord dataPageLeagueSeasonRecord
        {
            get
            {
                return lgpm.dataPageLeagueSeasonRecord;
            }
        }

        public PageLeagueRecordSeason(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RecordSeason == transitMode;
        }

        protected override void SetPage()
        {
            dataPageLeagueSeasonRecord.scrollList.Initialize(mpb.ed.leagueRecordSeasonInfos);
            dataPageLeagueSeasonRecord.nonPeriodicRoot.SetActive(mpb.ed.leagueRecordSeasonInfos.Count == 0);

            lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_RecordSeason);
        }
    }

    [System.Serializable]
    public class DataPageLeagueLeagueReward
    {
        public InfiniteScrollLeagueLeagueRewardList scrollList;
    }

    /// <summary>
    /// League rewards for the selected season, from ed.GetLeagueLeagueRewards.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRewardLeague : PageLeagueScrollBase
    {
        private DataPageLeagueLeagueReward dataPageLeagueLeagueReward
        {
            get
            {
                return lgpm.dataPageLeagueLeagueReward;
            }
        }

        public PageLeagueRewardLeague(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RewardLeague == transitMode;
        }

        protected override void SetPage()
        {
            Dictionary<uint, ExternalData.LeagueRewardInfo> leagueRewardInfos = mpb.ed.GetLeagueLeagueRewards(mpb.ed.selectedSeasonId);
            dataPageLeagueLeagueReward.scrollList.Initialize(leagueRewardInfos);
        }
    }

    [System.Serializable]
    public class DataPageLeagueRankingReward
    {
        public GameObject nonPeriodicRoot;
        public UILabel pereodLabel;
        public UILabel pereodValueLabel;
        public UILabel closedLabel;
        public InfiniteScrollLeagueRankingRewardList scrollList;
        public UILabel rankingLabel;
    }

    /// <summary>
    /// Ranking rewards. Start shows the period labels or the closed label by
    /// ed.isExistSelectedLeague; SetPage shows rewards only in an On season and otherwise an empty
    /// list with the non-periodic message. The rank label shows the world total ranking text either
    /// way.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRewardRanking : PageLeagueScrollBase
    {
        private DataPageLeagueRankingReward dataPageLeagueRankingReward
        {
            get
            {
                return lgpm.dataPageLeagueRankingReward;
            }
        }

        public PageLeagueRewardRanking(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            bool isExistSelectedLeague = mpb.ed.isExistSelectedLeague;
            dataPageLeagueRankingReward.pereodLabel.gameObject.SetActive(isExistSelectedLeague);
            dataPageLeagueRankingReward.pereodValueLabel.gameObject.SetActive(isExistSelectedLeague);
            dataPageLeagueRankingReward.closedLabel.gameObject.SetActive(!isExistSelectedLeague);
            dataPageLeagueRankingReward.pereodValueLabel.text = mpb.ed.selectedLeaguePeriodText;
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RewardRanking == transitMode;
        }

        protected override void SetPage()
        {
            bool enable = (mpb.ed.selectedLeagueSeasonType == LeagueSeasonData.SeasonType.On);
            
            Dictionary<uint, ExternalData.LeagueRewardInfo> leagueRewardInfos = new Dictionary<uint, ExternalData.LeagueRewardInfo>();
            if (enable)
            {
                leagueRewardInfos = mpb.ed.GetLeagueRankingRewards(mpb.ed.selectedSeasonId);
            }
            dataPageLeagueRankingReward.scrollList.Initialize(leagueRewardInfos);
            dataPageLeagueRankingReward.nonPeriodicRoot.gameObject.SetActive(!enable);

            dataPageLeagueRankingReward.rankingLabel.text = mpb.ed.getMyRRankingTotalText;
        }
    }

    [System.Serializable]
    public class PageLeagueRewardRankingOver : PageBase
    {
        public PageLeagueRewardRankingOver(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RewardRanking == transitMode;
        }
    }

    [System.Serializable]
    public class DataPageLeagueTitleReward
    {
        public InfiniteScrollLeagueTitleRewardList scrollList;
        public UILabel leagueLabel;
    }

    /// <summary>
    /// Title rewards for one league at a time. leagueId 0 means none chosen yet; SetPage then picks
    /// the first league id.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRewardTitle : PageLeagueScrollBase
    {
        private uint leagueId;

        private DataPageLeagueTitleReward dataPageLeagueTitleReward
        {
            get
            {
                return lgpm.dataPageLeagueTitleReward;
            }
        }

        public PageLeagueRewardTitle(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_RewardTitle == transitMode;
        }

        /// <summary>
        /// SetPage also sets the league name label, empty for an unknown league, and highlights the
        /// matching header tab.
        /// </summary>
        protected override void SetPage()
        {
            if (leagueId == 0u)
            {
                ChangeLeagueId(LeagueIdOffset.Plus);
            }
            Dictionary<uint, ExternalData.LeagueRewardInfo> leagueRewardInfos = mpb.ed.GetLeagueTitleRewards(mpb.ed.selectedSeasonId, leagueId);
            dataPageLeagueTitleReward.scrollList.Initialize(leagueRewardInfos);

            LeagueLeagueData leagueLeagueData = mpb.ed.GetLeagueLeagueDataFromLeagueId(leagueId);
            dataPageLeagueTitleReward.leagueLabel.text = leagueLeagueData == null ? string.Empty : mpb.ed.GetLanguageData(leagueLeagueData.leagueNameLangId);

            mpb.leaguePageManager.pageLeagueRewardTitleHeader.SelectLeagueTab(leagueId);
        }

        /// <summary>
        /// Only a different id changes the page; the header tab is selected at once and ReopenPage
        /// replays the tweens, whose in phase calls SetPage for the new id.
        /// </summary>
        public void ChangePage(uint leagueId)
        {
            if (this.leagueId != leagueId)
            {
                this.leagueId = leagueId;
                mpb.leaguePageManager.pageLeagueRewardTitleHeader.SelectLeagueTab(leagueId);
                ReopenPage();
            }
        }

        /// <summary>
        /// Arrow taps always reopen the page, even when ChangeLeagueId lands on the same id.
        /// </summary>
        public void ChangePage(LeagueIdOffset offset)
        {
            ChangeLeagueId(offset);
            mpb.leaguePageManager.pageLeagueRewardTitleHeader.SelectLeagueTab(leagueId);
            ReopenPage();
        }

        /// <summary>
        /// No league ids gives 0; an unset id takes the first id in the list; otherwise
        /// ed.GetLeagueId steps by -1 for Minus and +1 for Plus.
        /// </summary>
        private void ChangeLeagueId(LeagueIdOffset offset)
        {
            List<uint> leagueIds = mpb.ed.GetLeagueLeagueIds();
            if (leagueIds.Count > 0)
            {
                if (leagueId == 0u)
                {
                    leagueId = leagueIds[0];
                }
                else
                {
                    leagueId = mpb.ed.GetLeagueId(leagueId, (offset == LeagueIdOffset.Minus) ? -1 : 1, true);
                }
            }
            else
            {
                leagueId = 0u;
            }
        }

        public enum LeagueIdOffset
        {
            Plus,
            Minus,
        }
    }

    [System.Serializable]
    public class DataPageLeagueRewardTitleHeader
    {
        public GameObject leagueTabPrefab;
        public Transform leagueTabAnchor;
        public UIGrid leagueTabGrid;
        public UILabel leagueLabel;
    }

    /// <summary>
    /// League tabs above the title rewards. Start rebuilds the tabs when the number of leagues
    /// changed and clears the league label.
    /// </summary>
    [System.Serializable]
    public class PageLeagueRewardTitleHeader : PageBase
    {
        List<LeagueRewardTitleLeagueTab> leagueTabs = new List<LeagueRewardTitleLeagueTab>();
        private DataPageLeagueRewardTitleHeader dataPageLeagueRewardTitleHeader
        {
            get
            {
                return lgpm.dataPageLeagueRewardTitleHeader;
            }
        }

        public PageLeagueRewardTitleHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            CreateLeagueTab();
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
            return TransitMode.League_RewardTitle == transitMode;
        }

        /// <summary>
        /// Tabs are kept when the count matches, even if the ids differ; with 4 existing tabs and 5
        /// league ids all 4 are destroyed and 5 created. The grid is repositioned after creation.
        /// </summary>
        private void CreateLeagueTab()
        {
            List<uint> leagueIds = mpb.ed.GetLeagueLeagueIds();
            if (leagueTabs.Count > 0 && leagueTabs.Count != leagueIds.Count)
            {
                leagueTabs.Clear();
                NGUITools.DestroyChildren(dataPageLeagueRewardTitleHeader.leagueTabAnchor.transform);
            }
            if (leagueTabs.Count == 0)
            {
                uint seasonId = mpb.ed.selectedSeasonId;
                foreach (uint leagueId in leagueIds)
                {
                    LeagueRewardTitleLeagueTab tab = ResourceManager.CreateObject<LeagueRewardTitleLeagueTab>(dataPageLeagueRewardTitleHeader.leagueTabPrefab, dataPageLeagueRewardTitleHeader.leagueTabAnchor);
                    tab.SetLeagueTab(mpb.leaguePageManager, seasonId, leagueId);
                    tab.SelectLeagueTab(false);
                    leagueTabs.Add(tab);
                }
                dataPageLeagueRewardTitleHeader.leagueTabGrid.Reposition();
            }
            dataPageLeagueRewardTitleHeader.leagueLabel.text = string.Empty;
        }

        /// <summary>
        /// Every tab is told the selected id, and the header label shows that league's name, or
        /// nothing when the id is unknown.
        /// </summary>
        public void SelectLeagueTab(uint leagueId)
        {
            foreach (LeagueRewardTitleLeagueTab tab in leagueTabs)
            {
                tab.SelectLeagueTab(leagueId);
            }
            LeagueLeagueData leagueLeagueData = mpb.ed.GetLeagueLeagueDataFromLeagueId(leagueId);
            dataPageLeagueRewardTitleHeader.leagueLabel.text = leagueLeagueData == null ? string.Empty : mpb.ed.GetLanguageData(leagueLeagueData.leagueNameLangId);
        }
    }

    [System.Serializable]
    public class DataPageLeagueRewardTitleOver
    {
        public GameObject RewardrankingButton;
    }

    [System.Serializable]
    public class PageLeagueRewardTitleOver : PageBase
    {
        private DataPageLeagueRewardTitleOver dataLeagueRewardTitleOver
        {
            get
            {
                return lgpm.dataPageLeagueRewardTitleOver;
            }
        }

        public PageLeagueRewardTitleOver(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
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
            return TransitMode.League_RewardTitle == transitMode;
        }
    }

    /// <summary>
    /// Base for the scroll list pages. When the page turns on, SetPage fills the list and the phase
    /// becomes Update. ReopenPage plays the out tweens, and once they finish SetPage runs again and
    /// the in tweens play; ResetPage skips the out part. ChangePhase ignores a request for the
    /// current phase.
    /// </summary>
    [System.Serializable]
    public class PageLeagueScrollBase : PageBase
    {
        private enum Phase
        {
            Update,
            PageOut,
            PageIn,
        }

        /// <summary>
        /// Starts at Update, the enum's first value.
        /// </summary>
        Phase phase;

        public PageLeagueScrollBase(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                SetPage();
                ChangePhase(Phase.Update);
            }

            UpdatePhase();
        }

        /// <summary>
        /// Example: a record list refresh goes PageOut, then PageIn once isPageOut is true, which
        /// calls SetPage with fresh data, then Update once isPageIn is true.
        /// </summary>
        public void ReopenPage()
        {
            ChangePhase(Phase.PageOut);
        }

        public void ResetPage()
        {
            ChangePhase(Phase.PageIn);
        }

        protected virtual void SetPage()
        {
        }

        /// <summary>
        /// Because a repeated phase is ignored, calling ResetPage during PageIn does not run
        /// SetPage twice.
        /// </summary>
        private void ChangePhase(Phase phase)
        {
            if (this.phase == phase)
            {
                return;
            }
            this.phase = phase;
            switch (phase)
            {
                case Phase.Update:
                    break;
                case Phase.PageOut:
                    foreach (Tween tween in tweens)
                    {
                        tween.SetStartOut(tween.type);
                    }
                    break;
                case Phase.PageIn:
                    SetPage();
                    foreach (Tween tween in tweens)
                    {
                        tween.SetStartIn(tween.type);
                    }
                    break;
            }
        }

        private void UpdatePhase()
        {
            switch (phase)
            {
                case Phase.Update:
                    break;
                case Phase.PageOut:
                    if (isPageOut)
                    {
                        ChangePhase(Phase.PageIn);
                    }
                    break;
                case Phase.PageIn:
                    if (isPageIn)
                    {
                        ChangePhase(Phase.Update);
                    }
                    break;
            }
        }
    }

    [System.Serializable]
    public class DataPageLeagueSelectFriendBattle
    {
    }

    /// <summary>
    /// Friend battle selection for host or guest. Start resets the room state and stops any
    /// connection; after a guest's room search starts, Update watches the connection state to move
    /// into the room or offer a retry.
    /// </summary>
    [System.Serializable]
    public class PageLeagueSelectFriendBattle : PageBase
    {
        /// <summary>
        /// Keeps the move to the room page to a single TransitTo.
        /// </summary>
        bool ExcuteTransitTo = false;

        private DataPageLeagueSelectFriendBattle dataPageLeagueSelectFriendBattle
        {
            get
            {
                return lgpm.dataPageLeagueSelectFriendBattle;
            }
        }

        protected ExitGames.Client.MultiplayCode.MultiplayManager mm
        {
            get { return SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance; }
        }

        public PageLeagueSelectFriendBattle(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Clears the failure, match and last-room state and stops the connection, so each visit
        /// starts with no connection.
        /// </summary>
        public override void Start()
        {
            base.Start();
            mm.isFailed = false;
            mpb.ed.isMatched = false;
            mpb.ed.lastFriendBattleRoomName = string.Empty;
            mm.ConnectStop();

            mpb.um.isClickStandbyOk = false;
            // The top stays on under this page, so its Start does not clear the one-tap flag.
            mpb.leaguePageManager.isClickMatchingButton = false;
            ExcuteTransitTo = false;
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOn)
            {
                CheckFoundTargetRoom();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_SelectFriendBattle == transitMode;
        }

        /// <summary>
        /// Acts only while um.isClickStandbyOk is set. Disconnected or in the lobby with the
        /// room-not-found flag: close the indicator, stop, and offer a retry, where Yes tries the
        /// same room again through ToLeagueMacthing and No clears the latch and reopens the room id
        /// input. Entered: move to the room page once, close the search dialog and clear the back
        /// key callback.
        /// </summary>
        void CheckFoundTargetRoom()
        {
            if (mpb.um.isClickStandbyOk)
            {
                switch (mm.CurrentPlayerState)
                {
                    case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Disconnect:
                    case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby:
                        if (mpb.um.notFountTargetRoom)
                        {
                            cm.ConnectClose();
                            mm.ConnectStop();
                            mpb.um.isClickStandbyOk = false;
                            cm.OpenCommonExDialog(CommonManager.CommonDialogType.LeagueFriendBattleNotExistRoom,
                                (System.Action dialogYes) =>
                                {
                                    dialogYes.Invoke();
                                    lgpm.ToLeagueMacthing(UIManager.FrienfBattleMatchingMode.Guest);
                                },
                                (System.Action dialogNo) =>
                                {
                                    dialogNo.Invoke();
                                    lgpm.isClickMatchingButton = false;
                                    lgpm.OnClickMatching_FriendBattleGuest();
                                });
                            // The flag is cleared as soon as the dialog opens, so it does not
                            // reopen on the next frame.
                            mpb.um.notFountTargetRoom = false;
                            break;
                        }
                        break;
                    case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Entered:
                        if (!ExcuteTransitTo)
                        {
                            lgpm.sm.TransitTo(TransitMode.League_MatchingFriendBattle);
                            cm.CloseDialog();
                            lgpm.sm.ClearBackKeyCallback();
                            ExcuteTransitTo = true;
                        }
                        break;
                }
            }
        }
    }

    [System.Serializable]
    public class DataPageLeagueSelectRanking
    {
        public GameObject worldRankingOnRoot;
        public GameObject worldRankingOffRoot;
        public UILabel worldRankingLabel;
    }

    /// <summary>
    /// Ranking selection; Start shows the world ranking on or off root by whether the season is On
    /// and picks the label text to match.
    /// </summary>
    [System.Serializable]
    public class PageLeagueSelectRanking : PageBase
    {
        private DataPageLeagueSelectRanking dataPageLeagueSelectRanking
        {
            get
            {
                return lgpm.dataPageLeagueSelectRanking;
            }
        }

        public PageLeagueSelectRanking(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            bool isOnSeason = mpb.ed.selectedLeagueSeasonType == LeagueSeasonData.SeasonType.On;
            dataPageLeagueSelectRanking.worldRankingOnRoot.SetActive(isOnSeason);
            dataPageLeagueSelectRanking.worldRankingOffRoot.SetActive(!isOnSeason);
            dataPageLeagueSelectRanking.worldRankingLabel.text = mpb.ed.GetLanguageData(isOnSeason ? "system_844" : "system_845");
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
            return TransitMode.League_SelectRanking == transitMode;
        }
    }

    [System.Serializable]
    public class DataPageLeagueSelectReward
    {
        public GameObject worldRankingOnRoot;
        public GameObject worldRankingOffRoot;
        public UILabel worldRankingLabel;
    }

    /// <summary>
    /// Reward selection; same as ranking selection, with its own on-season text key.
    /// </summary>
    [System.Serializable]
    public class PageLeagueSelectReward : PageBase
    {
        private DataPageLeagueSelectReward dataPageLeagueSelectReward
        {
            get
            {
                return lgpm.dataPageLeagueSelectReward;
            }
        }

        public PageLeagueSelectReward(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            bool isOnSeason = mpb.ed.selectedLeagueSeasonType == LeagueSeasonData.SeasonType.On;
            dataPageLeagueSelectReward.worldRankingOnRoot.SetActive(isOnSeason);
            dataPageLeagueSelectReward.worldRankingOffRoot.SetActive(!isOnSeason);
            dataPageLeagueSelectReward.worldRankingLabel.text = mpb.ed.GetLanguageData(isOnSeason ? "system_847" : "system_845");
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
            return TransitMode.League_SelectReward == transitMode;
        }
    }

    [System.Serializable]
    public class DataPageLeagueTeamDetail
    {
        public GameObject friendListItemPrefab;
        public Transform friendListItemAnchor;
        public GameObject leaguePlatePrefab;
        public Transform leaguePlateAnchor;
        public GameObject unitIconBasePrefab;
        public GameObject unitIconTexturePrefab;
        public Transform[] unitAnchor;
        public UILabel requestFriendLabel;
        public GameObject friendListRoot;
        public GameObject rankingRoot;
        public CommonButtonSetting friendRequestButton;
    }

    /// <summary>
    /// Detail window for another player's team, opened from a record list, a ranking or the friend
    /// battle room. The Open methods store the friend data, the detail type and the mode to return
    /// to, then transit; Start fills the window from that stored state.
    /// </summary>
    [System.Serializable]
    public class PageLeagueTeamDetail : PageBase
    {
        enum TeamDetailType
        {
            FriendList,
            Ranking,
            FriendBattle,
        }
        TeamDetailType teamDetailType;
        Net.FriendData friendData;
        /// <summary>
        /// Mode to return to when the window closes.
        /// </summary>
        TransitMode transitMode;

        FriendListItem friendListItem;
        LeagueLeaguePlate leaguePlate;
        /// <summary>
        /// Six icons created once in CreateObject, one per unitAnchor.
        /// </summary>
        List<UnitIconBase> unitIconBases = new List<UnitIconBase>();

        private DataPageLeagueTeamDetail dataPageLeagueTeamDetail
        {
            get
            {
                return lgpm.dataPageLeagueTeamDetail;
            }
        }

        public PageLeagueTeamDetail(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// The friend request label is empty for the friend-list detail modes and names the player
        /// elsewhere.
        /// </summary>
        public override void Start()
        {
            base.Start();
            mpb.ed.friendListType = ExternalData.FriendListType.LeagueTeamDetail;
            CreateObject();

            switch (mpb.ed.transitParamTo)
            {
                case TransitMode.League_TeamDetailFriendList:
                case TransitMode.League_TeamDetailFriendListFriendBattle:
                    dataPageLeagueTeamDetail.requestFriendLabel.text = string.Empty;
                    break;
                default:
                    dataPageLeagueTeamDetail.requestFriendLabel.text = string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name);
                    break;
            }

            // The friend battle variant uses the stored friend data directly and fills as many
            // icons as friendData.charas has; empty slots are ejected.
            if (teamDetailType == TeamDetailType.FriendBattle)
            {
                friendListItem.SetFriendState(friendData, new Unit[0]);
                leaguePlate.SetLeaguePlate(friendData.rtpvp_title_id);
                for (int i = 0; i < friendData.charas.Length; i++)
                {
                    if (friendData.charas[i] != null && friendData.charas[i].chara_id > 0u)
                    {
                        unitIconBases[i].EditUnitData(false, false, false, friendData.charas[i], false, false, InfiniteScrollItemBase.SortType.Level);
                    }
                    else
                    {
                        unitIconBases[i].SetEject(false);
                    }
                }
                dataPageLeagueTeamDetail.friendListRoot.SetActive(false);
                dataPageLeagueTeamDetail.rankingRoot.SetActive(true);
            }
            else
            {
                // Other variants read nm.detailData.player_detail_list; the break at the end means
                // only its first entry is used. The list item shows that entry, while the plate
                // and icons use the stored friendData, whose charas must cover all six icons. The
                // entry's name, character id and level are then copied into friendData.
                foreach (Net.PlayerData playerData in mpb.nm.detailData.player_detail_list.Values)
                {
                    friendListItem.SetFriendState(new Net.FriendData(playerData),new Unit[0]);
                    leaguePlate.SetLeaguePlate(friendData.rtpvp_title_id);
                    for (int i = 0; i < unitIconBases.Count; i++)
                    {
                        Net.CharaData charaData = friendData.charas[i];
                        if (charaData.chara_id > 0u)
                        {
                            unitIconBases[i].EditUnitData(false, false, false, charaData.Clone, false, false, InfiniteScrollItemBase.SortType.Level);
                        }
                        else
                        {
                            unitIconBases[i].SetEject(false);
                        }
                    }
                    switch (teamDetailType)
                    {
                        case TeamDetailType.FriendList:
                            dataPageLeagueTeamDetail.friendListRoot.SetActive(true);
                            dataPageLeagueTeamDetail.rankingRoot.SetActive(false);
                            // The request button is grayed for the tutorial CPU player.
                            dataPageLeagueTeamDetail.friendRequestButton.ChangeGrayOutMode(mpb.ed.isTutorialCpuPlayer(friendData.player_id));
                            break;
                        case TeamDetailType.Ranking:
                            dataPageLeagueTeamDetail.friendListRoot.SetActive(false);
                            dataPageLeagueTeamDetail.rankingRoot.SetActive(true);
                            break;
                        default:
                            dataPageLeagueTeamDetail.friendListRoot.SetActive(false);
                            dataPageLeagueTeamDetail.rankingRoot.SetActive(false);
                            break;
                    }
                    friendData.player_name = playerData.player_name;
                    friendData.chara_id = playerData.chara_id;
                    friendData.chara_level = playerData.chara_level;
                    break;
                }
            }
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
            return TransitMode.League_TeamDetailFriendList == transitMode
                || TransitMode.League_TeamDetailRankingTitleTotal == transitMode
                || TransitMode.League_TeamDetailRankingTitleMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldMy == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordTotal == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordFriend == transitMode
                || TransitMode.League_TeamDetailRankingWorldRecordMy == transitMode
                || TransitMode.League_TeamDetailFriendBattle == transitMode
                || TransitMode.League_TeamDetailFriendListFriendBattle == transitMode;
        }

        /// <summary>
        /// Creates the list item, plate and six icons only once; later Starts reuse them.
        /// unitAnchor needs at least six entries.
        /// </summary>
        private void CreateObject()
        {
            if (friendListItem == null)
            {
                friendListItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueTeamDetail.friendListItemPrefab, dataPageLeagueTeamDetail.friendListItemAnchor);
            }
            if (leaguePlate == null)
            {
                leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataPageLeagueTeamDetail.leaguePlatePrefab, dataPageLeagueTeamDetail.leaguePlateAnchor);
            }
            if (unitIconBases.Count == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(dataPageLeagueTeamDetail.unitIconBasePrefab, dataPageLeagueTeamDetail.unitAnchor[i]);
                    unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(dataPageLeagueTeamDetail.unitIconTexturePrefab, unitIconBase.transform);
                    unitIconBases.Add(unitIconBase);
                }
            }
        }

        /// <summary>
        /// Stores the friend data and return mode, then opens the detail variant for the record
        /// list on screen; from any other mode nothing opens.
        /// </summary>
        public void OpenFriendListTeamDetail(FriendListItem friendListItem, TransitMode _transitMode)
        {
            teamDetailType = TeamDetailType.FriendList;
            friendData = friendListItem.friendData;
            transitMode = _transitMode;
            switch (mpb.transitMode)
            {
                case TransitMode.League_RecordMatching:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailFriendList);
                    break;
                case TransitMode.League_FriendBattleRecordMatching:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailFriendListFriendBattle);
                    break;
            }
        }

        /// <summary>
        /// Returns to the stored mode and refreshes that list's items in place.
        /// </summary>
        public void CloseFriendListTeamDetail()
        {
            mpb.sm.TransitTo(transitMode);
            switch (transitMode)
            {
                case TransitMode.League_RecordMatching:
                    mpb.leaguePageManager.pageLeagueRecordMatching.UpdateScrollList();
                    break;
                case TransitMode.League_FriendBattleRecordMatching:
                    mpb.leaguePageManager.pageLeagueFriendBattleRecordMatching.UpdateScrollList();
                    break;
            }
        }

        /// <summary>
        /// Sends a friend request for the shown player. Every handled status closes the detail
        /// before closing its dialog; on OK the list is also reset when the scene was entered from
        /// the friend scene, and an unknown status loads the boot scene.
        /// </summary>
        public void OpenFriendRequestConfirm()
        {
            mpb.ed.nm.Request(friendListItem.friendData.player_id,
                (Net.CommonData res) =>
                {
                    switch ((StatusCode)res.status_code)
                    {
                        case StatusCode.OK:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply,
                                (System.Action closeDialog) =>
                                {
                                    CloseFriendListTeamDetail();
                                    closeDialog.Invoke();
                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                    if (mpb.ed.transitParam.scene == SceneList.SceneFriend.ToStringFromEnum())
                                    {
                                        // フレンド管理からきた場合、1度スキップし戻すとリストが残っているので更新
                                        switch (mpb.transitMode)
                                        {
                                            case TransitMode.League_FriendBattleRecordMatching:
                                                mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueFriendBattleRecordMatching();
                                                break;
                                            default:
                                                mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
                                                break;
                                        }
                                    }
                                },
                                friendListItem.friendData.player_name);
                            break;
                        case StatusCode.AlreadyFriendRequest:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest,
                                (System.Action closeDialog) =>
                                {
                                    CloseFriendListTeamDetail();
                                    closeDialog.Invoke();
                                },
                                string.Empty);
                            break;
                        case StatusCode.AlreadyFriend:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready,
                                (System.Action closeDialog) =>
                                {
                                    CloseFriendListTeamDetail();
                                    closeDialog.Invoke();
                                },
                                string.Empty);
                            break;
                        case StatusCode.FullMyFriendList:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList,
                                (System.Action closeDialog) =>
                                {
                                    CloseFriendListTeamDetail();
                                    closeDialog.Invoke();
                                },
                                string.Empty);
                            break;
                        case StatusCode.FullMyFriendRequestList:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList,
                                (System.Action closeDialog) =>
                                {
                                    CloseFriendListTeamDetail();
                                    closeDialog.Invoke();
                                },
                                string.Empty);
                            break;
                        case StatusCode.FullPartnerFriendList:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                (System.Action closeDialog) =>
                                {
                                    CloseFriendListTeamDetail();
                                    closeDialog.Invoke();
                                },
                                string.Empty);
                            break;
                        case StatusCode.FullPartnerFriendAcceptList:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList,
                                (System.Action closeDialog) =>
                                {
                                    CloseFriendListTeamDetail();
                                    closeDialog.Invoke();
                                },
                                string.Empty);
                            break;
                        default:
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                                (System.Action dialogYes) =>
                                {
                                    dialogYes.Invoke();
                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                });
                            break;
                    }
                });
        }

        /// <summary>
        /// Confirms, then sends a friend request to the stored player. On OK the player is added to
        /// nm.requestListData.request_list when that list exists, and the league scene is loaded
        /// again at the stored mode. The full-list and already statuses only close their dialog.
        /// </summary>
        public void OnClickNinkaiFriendRequestOK()
        {
            cm.OpenCommonFriendDialog(friendListItem.friendData, cm.ed.GetLanguageData("system_134"), string.Format(cm.ed.GetLanguageData("system_458"), friendData.player_name), cm.ed.GetLanguageData("ui_other_0053"), cm.ed.GetLanguageData("ui_other_0052"),
                (System.Action friendDialogClose) =>
                {
                    List<ulong> sendPlayerIds = new List<ulong>();
                    sendPlayerIds.Add(friendData.player_id);

                    if (friendDialogClose != null)
                    {
                        friendDialogClose();
                    }
                    cm.ed.nm.Request(friendData.player_id,
                        (Net.CommonData res) =>
                        {
                            switch ((StatusCode)res.status_code)
                            {
                                case StatusCode.OK:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply,
                                        (System.Action closeDialog) =>
                                        {
                                            if (cm.ed.nm.requestListData != null)
                                            {
                                                cm.ed.nm.requestListData.request_list.Add(friendData.player_id.ToString(), friendData);
                                            }
                                            closeDialog.Invoke();
                                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneLeague, transitMode);
                                        },
                                        friendData.player_name);
                                    break;
                                case StatusCode.FullMyFriendList:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList,
                                        (System.Action closeDialog) =>
                                        {
                                            closeDialog.Invoke();
                                        });
                                    break;
                                case StatusCode.FullMyFriendRequestList:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList,
                                        (System.Action closeDialog) =>
                                        {
                                            closeDialog.Invoke();
                                        });
                                    break;
                                case StatusCode.FullPartnerFriendList:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                        (System.Action closeDialog) =>
                                        {
                                            closeDialog.Invoke();
                                        });
                                    break;
                                case StatusCode.FullPartnerFriendAcceptList:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList,
                                        (System.Action closeDialog) =>
                                        {
                                            closeDialog.Invoke();
                                        });
                                    break;
                                case StatusCode.AlreadyFriendRequest:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendWasAlreadyRequested,
                                        (System.Action closeDialog) =>
                                        {
                                            closeDialog.Invoke();
                                        });
                                    break;
                                case StatusCode.AlreadyFriend:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready,
                                        (System.Action closeDialog) =>
                                        {
                                            closeDialog.Invoke();
                                        });
                                    break;
                                default:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                                        (System.Action dialogYes) =>
                                        {
                                            dialogYes.Invoke();
                                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                        });
                                    break;
                            }
                        });
                },
                        (System.Action friendDialogClose) =>
                {
                    if (friendDialogClose != null)
                    {
                        friendDialogClose();
                    }
                }, false);
        }

        /// <summary>
        /// Maps each of the eight ranking modes to its team detail mode and keeps it for
        /// CloseRankingTeamDetail; an unlisted mode stores the data without opening anything.
        /// </summary>
        public void OpenRankingTeamDetail(LeagueRankingItem leagueRankingItem, TransitMode transitMode)
        {
            teamDetailType = TeamDetailType.Ranking;
            friendData = leagueRankingItem.friendData;
            this.transitMode = transitMode;
            switch (transitMode)
            {
                case TransitMode.League_RankingTitleTotal:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingTitleTotal);
                    break;
                case TransitMode.League_RankingTitleMy:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingTitleMy);
                    break;
                case TransitMode.League_RankingWorldTotal:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldTotal);
                    break;
                case TransitMode.League_RankingWorldFriend:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldFriend);
                    break;
                case TransitMode.League_RankingWorldMy:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldMy);
                    break;
                case TransitMode.League_RankingWorldRecordTotal:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldRecordTotal);
                    break;
                case TransitMode.League_RankingWorldRecordFriend:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldRecordFriend);
                    break;
                case TransitMode.League_RankingWorldRecordMy:
                    mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldRecordMy);
                    break;
            }
        }

        public void CloseRankingTeamDetail()
        {
            mpb.sm.TransitTo(transitMode);
        }

        /// <summary>
        /// Ignored once matched; the window returns to League_MatchingFriendBattle when closed.
        /// </summary>
        public void OpenFriendBattleTeamDetail(Net.FriendData teamFriendData)
        {
            if (mpb.ed.isMatched)
            {
                return;
            }
            teamDetailType = TeamDetailType.FriendBattle;
            friendData = teamFriendData;
            transitMode = TransitMode.League_MatchingFriendBattle;
            mpb.sm.TransitTo(TransitMode.League_TeamDetailFriendBattle);
        }
    }

    /// <summary>
    /// Banner effect prefabs for one season type; PageLeagueTop uses the first entry whose
    /// seasonType matches the selected league's.
    /// </summary>
    [System.Serializable]
    public class BannerEffect
    {
        public LeagueSeasonData.SeasonType seasonType;
        public GameObject[] bannerEffectPrefabs;
    }

    [System.Serializable]
    public class DataPageLeagueTop
    {
        public UILabel pereodLabel;
        public UILabel pereodValueLabel;
        public UILabel closedLabel;
        public UILabel battleCoinsLabel;
        public GameObject battleCoinsButton;
        public BoxCollider battleCoinsCollider;
        public GameObject banner;
        public Transform bannerOffset;
        public BoxCollider bannerCollider;
        public BannerLeagueStageBase stageBanner;
        public UISprite bannerBg;
        public UIButtonScale bannerScale;
        public Transform bannerEffectAnchor;
        public BannerEffect[] bannerEffects;
        public Transform detailRoot;
        public UITelopLabel telopLabel;
        public UISprite telopBg;
        public GameObject leagueIconPrefab;
        public Transform leagueIconAnchor;
        public GameObject leaguePlatePrefab;
        public Transform leaguePlateAnchor;
        public GameObject benefitRoot;
        public BoxCollider benefitCollider;
        public UILabel benefitLabel;
        public TextureString benefitTexture;
        public UILabel titlePointLabel;
        public UILabel nextTitlePointLabel;
        public UISlider pointSlider;
        public UILabel rankPointLabel;
        public UILabel rankLabel;
        public GameObject normalBattleRoot;
        public GameObject leaguePromotedBattleRoot;
        public GameObject titlePromotedBattleRoot;
        public GameObject streakRoot;
        public UILabel streakLabel;
        public GameObject promotedEffectPrefab;
        public Transform promotedEffectAnchor;
        public Transform confirmButtonAnchor;
        public GameObject confirmButtonPrefab;
        public Transform promotionUXAnchor;
        public UISprite friendBattleButton;
        public UITexture friendBattleStringTexture;
        public BoxCollider friendBattleButtonCollider;
        public TweenColor friendBattleButtonTween;
        public CommonButtonSetting brigadeButtonSetting;
    }

    /// <summary>
    /// League top page. Start runs on every activation to reset matching state; the banner, telops,
    /// icon, plate, point labels, confirm button and benefit badge are built only on the first
    /// activation.
    /// </summary>
    [System.Serializable]
    public class PageLeagueTop : PageBase
    {
        private bool isInitialized;
        private LeagueLeagueIcon leagueIcon;
        private LeagueLeaguePlate leaguePlate;
        /// <summary>
        /// Index into telops of the message shown now.
        /// </summary>
        private int telopIndex;

        private const float maxBannerWidth = 750f;
        private const float maxBannerHeight = 400f;
        private const int bannerMarginXSize = 0;
        private const int bannerMarginYSize = 0;
        private const float detailMarginYOffset = 6f;

        private List<string> telops = new List<string>();

        private DataPageLeagueTop dataPageLeagueTop
        {
            get
            {
                return lgpm.dataPageLeagueTop;
            }
        }

        public PageLeagueTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            isInitialized = false;
        }

        /// <summary>
        /// Clears the battle-effect and one-tap flags, closes any leftover matching UI, restores
        /// the multiplay region, and turns off the transit mask collider that ToMatching1stTime
        /// turned on.
        /// </summary>
        public override void Start()
        {
            base.Start();
            mpb.leaguePageManager.isStartBattleEffect = false;
            mpb.leaguePageManager.isClickMatchingButton = false;

            // 決戦レース終了時にCloseLeagueMatching()を通らなかった場合、ここでクリアしておく
            cm.CloseLeagueMatching();
            SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.RestoreToOriginalRegion();

            // Arriving with League_SelectFriendBattle as the target disables the system collider.
            if (mpb.ed.transitParam.to == (uint)TransitMode.League_SelectFriendBattle)
            {
                cm.pageManager.dataPageCommon.SystemColliderEnable(false);
            }
            cm.SetTransitMaskCollider(false);

            if (isInitialized)
            {
                return;
            }
            bool isExistSelectedLeague = mpb.ed.isExistSelectedLeague;
            dataPageLeagueTop.pereodLabel.gameObject.SetActive(isExistSelectedLeague);
            dataPageLeagueTop.pereodValueLabel.gameObject.SetActive(isExistSelectedLeague);
            dataPageLeagueTop.closedLabel.gameObject.SetActive(!isExistSelectedLeague);
            dataPageLeagueTop.pereodValueLabel.text = mpb.ed.selectedLeaguePeriodText;

            // The coin label shows the player's cap for Gem_Special.
            dataPageLeagueTop.battleCoinsLabel.text = mpb.ed.getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem_Special).ToString();
            List<JewelShopListData> productList = mpb.ed.nm.GetNekobaaProductList(3u);
            // The coin button works only when GetNekobaaProductList returns products; otherwise
            // its collider is off and every child widget is tinted to 0.25 gray.
            bool enable = productList.Count > 0;
            Color color = enable ? Color.white : new Color(0.25f, 0.25f, 0.25f);
            dataPageLeagueTop.battleCoinsCollider.enabled = enable;
            UIWidget[] widgets = dataPageLeagueTop.battleCoinsButton.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget widget in widgets)
            {
                widget.color = color;
            }

            // バナー・コンテンツ +----------+
            uint seasonId = mpb.ed.selectedSeasonId;
            uint titleId = mpb.ed.selectedLeagueTitleId;
            uint leagueId = mpb.ed.GetLeagueId(titleId);
            if (dataPageLeagueTop.stageBanner != null)
            {
                float maxWidth = maxBannerWidth;
                float maxHeight = maxBannerHeight;
                StageData stageData = mpb.ed.selectedLeagueStageData;

                Net.RtPvPOpenData rtPvPOpenData = mpb.ed.getLeagueOpenData;
                // Without open data, or with news_id below 1, the banner is not tappable and the
                // detail row is hidden; OnClickLeagueTop_EventButton applies the same test.
                if (rtPvPOpenData == null || rtPvPOpenData.news_id < 1)
                {
                    dataPageLeagueTop.bannerCollider.enabled = false;
                    dataPageLeagueTop.bannerScale.enabled = false;
                    dataPageLeagueTop.detailRoot.gameObject.SetActive(false);
                }
                else
                {
                    dataPageLeagueTop.bannerCollider.enabled = true;
                    dataPageLeagueTop.bannerScale.enabled = true;
                    dataPageLeagueTop.detailRoot.gameObject.SetActive(true);

                }

                // Downloaded event banners are looked up by stage id, built-in ones by the stage's
                // image id.
                if (mpb.ed.playerParamInfo.isUseDownLoadEventBanner)
                {
                    dataPageLeagueTop.stageBanner.InitializeBanner(stageData.id);
                }
                else
                {
                    dataPageLeagueTop.stageBanner.Initialize((uint)stageData.imageId);
                }

                int before_depth = dataPageLeagueTop.stageBanner.texture.depth;
                dataPageLeagueTop.stageBanner.texture.depth = before_depth;
                int width = dataPageLeagueTop.stageBanner.texture.width;
                int height = dataPageLeagueTop.stageBanner.texture.height;

                maxWidth = Mathf.Min(maxWidth, width) * 0.5f;
                maxHeight = Mathf.Min(maxHeight, height) * 0.5f;

                // The collider and background take the texture's size, the banner is lifted by
                // half its height, and the effect anchor gets the opposite offset: a 750 x 400
                // texture gives an offset of (0, 200) and an anchor at (0, -200).
                dataPageLeagueTop.bannerCollider.size = new Vector3(width, height, 1f);
                dataPageLeagueTop.bannerBg.width = width;
                dataPageLeagueTop.bannerBg.height = height;

                dataPageLeagueTop.bannerOffset.localPosition = new Vector3(0f, height * 0.5f, 0f);
                dataPageLeagueTop.banner.SetActive(true);
                dataPageLeagueTop.bannerEffectAnchor.localPosition = - dataPageLeagueTop.bannerOffset.localPosition;


                // A banner whose texture did not load is hidden.
                if (dataPageLeagueTop.stageBanner.texture.mainTexture == null)
                {
                    dataPageLeagueTop.banner.SetActive(false);
                }

                // バナーエフェクト
                NGUITools.DestroyChildren(dataPageLeagueTop.bannerEffectAnchor);
                // Existing effects are destroyed first; the new ones come from the first
                // BannerEffect whose seasonType matches the selected league's season type.
                GameObject[] bannerEffectPrefabs = dataPageLeagueTop.bannerEffects.FirstOrDefault(x => { return x.seasonType == mpb.ed.selectedLeagueSeasonType; }).bannerEffectPrefabs;
                foreach (GameObject prefab in bannerEffectPrefabs)
                {
                    ResourceManager.CreateObject(prefab, dataPageLeagueTop.bannerEffectAnchor);
                }
            }
            else
            {
                dataPageLeagueTop.banner.SetActive(false);
            }
            // A league not yet achieved shows one fixed message; otherwise there is one message
            // per campaign, formatted with its value, plus the benefit bonus text when it is not
            // empty.
            telops.Clear();
            if (mpb.ed.leagueLockState == ExternalData.LeagueLockState.NotAchieved)
            {
                telops.Add(mpb.ed.GetLanguageData("system_941"));
            }
            else
            {
                foreach (KeyValuePair<GameConfig.RtPvPCampaignType, float> campaign in mpb.ed.GetRtPvPCampaigns())
                {
                    telops.Add(string.Format(mpb.ed.GetLanguageData(GameConfig.rtpvpCampaignUIList[campaign.Key].text), campaign.Value));
                }
                string leagueBenefitBonusTelop = mpb.ed.selectedLeagueBenefitBonusString;
                if (!string.IsNullOrEmpty(leagueBenefitBonusTelop))
                {
                    telops.Add(leagueBenefitBonusTelop);
                }
            }
            telopIndex = 0;
            // With messages, the first is shown and ChangeTelopCallback advances when it ends;
            // with none, the background is hidden.
            if (telops.Count > 0)
            {
                dataPageLeagueTop.telopLabel.Setup(telops[0]);
                dataPageLeagueTop.telopLabel.SetEndCallback(ChangeTelopCallback);
            }
            else
            {
                dataPageLeagueTop.telopBg.enabled = false;
            }
            // +----------+

            // League Index
            leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>(dataPageLeagueTop.leagueIconPrefab, dataPageLeagueTop.leagueIconAnchor);
            leagueIcon.SetLeagueIcon(seasonId, leagueId);

            // League Plate Index
            leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataPageLeagueTop.leaguePlatePrefab, dataPageLeagueTop.leaguePlateAnchor);
            leaguePlate.SetLeaguePlate(seasonId, titleId);

            // Displayed values are capped: the title point at 9999999 and the next-title and rank
            // points at 99999999, so a title point of 12,345,678 shows as 9999999.
            dataPageLeagueTop.titlePointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), Math.Min(mpb.ed.selectedLeagueTitlePoint, 9999999u).ToString());
            dataPageLeagueTop.nextTitlePointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), Math.Min(mpb.ed.selectedLeagueRemainTitlePointToNextTitle, 99999999u).ToString());
            // The bar is full once the title id reaches the last title id; before that it shows
            // the percentage to the next title.
            dataPageLeagueTop.pointSlider.value = titleId >= mpb.ed.selectedLeagueLastTitleId ? 1f : mpb.ed.selectedLeaguePercentageToNextTitle;
            ulong rank = mpb.ed.selectedLeagueRank;
            if (mpb.ed.selectedLeagueSeasonType == LeagueSeasonData.SeasonType.On)
            {
                dataPageLeagueTop.rankPointLabel.text = mpb.ed.GetLanguageData("common_name_678") + " " + string.Format(mpb.ed.GetLanguageData("system_664"), Math.Min(mpb.ed.selectedLeagueRankPoint, 99999999u).ToString());
                // A rank of 0 shows as "-", and the bracketed hex codes are NGUI color tags around
                // the rank text. Outside an On season the rank point text is replaced and the rank
                // always shows "-".
                dataPageLeagueTop.rankLabel.text = "[FFDC49]" + string.Format(mpb.ed.GetLanguageData("common_name_423"), rank != 0u ? rank.ToString() : "-") + "[FFFFFF]";
            }
            else
            {
                dataPageLeagueTop.rankPointLabel.text = mpb.ed.GetLanguageData("common_name_688");
                dataPageLeagueTop.rankLabel.text = string.Format(mpb.ed.GetLanguageData("common_name_423"), "-");
            }
            LeagueConfirmButton lcb = ResourceManager.CreateObject<LeagueConfirmButton>(dataPageLeagueTop.confirmButtonPrefab, dataPageLeagueTop.confirmButtonAnchor);
            lcb.Initialize(() => { lgpm.OnClickMatching_MatchingButton(dataPageLeagueTop.promotionUXAnchor); });

            // In an On season the badge always shows and is tappable, with the achieved or
            // not-achieved texture; not achieved also shows the remaining play count. Outside an
            // On season it shows, not tappable, only while the bonus is activated, with its
            // remaining play count; otherwise it is hidden.
            if (mpb.ed.selectedLeagueSeasonType == LeagueSeasonData.SeasonType.On)
            {
                if (mpb.ed.isSelectedLeagueBenefitBonusAchieved)
                {
                    dataPageLeagueTop.benefitRoot.SetActive(true);
                    dataPageLeagueTop.benefitRoot.transform.localPosition = new Vector3(320.0f, 108f, 0);
                    dataPageLeagueTop.benefitCollider.enabled = true;
                    dataPageLeagueTop.benefitTexture.fileName = "ninkai_bonus_acquired";
                    dataPageLeagueTop.benefitTexture.SetTexture();
                    dataPageLeagueTop.benefitLabel.text = string.Empty;
                }
                else
                {
                    dataPageLeagueTop.benefitRoot.SetActive(true);
                    dataPageLeagueTop.benefitRoot.transform.localPosition = new Vector3(320.0f, 108f, 0);
                    dataPageLeagueTop.benefitCollider.enabled = true;
                    dataPageLeagueTop.benefitTexture.fileName = "ninkai_bonus_notachieved";
                    dataPageLeagueTop.benefitTexture.SetTexture();
                    dataPageLeagueTop.benefitLabel.text = mpb.ed.selectedLeagueBenefitBonusRemainPlayCount.ToString();
                    dataPageLeagueTop.benefitLabel.transform.localPosition = new Vector3(0, -12.0f, 0);
                }
            }
            else
            {
                if (mpb.ed.isSelectedLeagueBenefitBonusActivated)
                {
                    dataPageLeagueTop.benefitRoot.SetActive(true);
                    dataPageLeagueTop.benefitRoot.transform.localPosition = new Vector3(324.0f, 113f, 0);
                    dataPageLeagueTop.benefitCollider.enabled = false;
                    dataPageLeagueTop.benefitTexture.fileName = "ninkai_bonus_invocation";
                    dataPageLeagueTop.benefitTexture.SetTexture();
                    dataPageLeagueTop.benefitLabel.text = mpb.ed.selectedLeagueBenefitBonusActivateRemainPlayCount.ToString();
                    dataPageLeagueTop.benefitLabel.transform.localPosition = new Vector3(-5.0f, -25f, 0);
                }
                else
                {
                    dataPageLeagueTop.benefitRoot.SetActive(false);
                }
            }
            // The friend battle button is enabled only after the league tutorial battle is
            // complete.
            SetFriendBattleButton(mpb.ed.isCompleteLeagueTutorialBattle);

            isInitialized = true;

            // The queued league popups start except when arriving for the beginner, locked or
            // unlock modes.
            if (mpb.ed.transitParam.to != (uint)TransitMode.League_TopAchievementBeginner
                && mpb.ed.transitParam.to != (uint)TransitMode.League_TopLocked
                && mpb.ed.transitParam.to != (uint)TransitMode.League_TopUnlock)
            {
                mpb.um.POPUP_StartLeagueQueues();
            }
        }

        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// The telop label updates only while the page is on and not tweening.
        /// </summary>
        public override void Update()
        {
            base.Update();
            dataPageLeagueTop.telopLabel.enabled = isOn && !isTweenActive();
        }

        /// <summary>
        /// The top stays on under reward selection, ranking selection and friend battle selection.
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.League_Top == transitMode
                || TransitMode.League_TopNotAchieved == transitMode
                || TransitMode.League_TopNotAchievedDescription == transitMode
                || TransitMode.League_TopAchievementBeginner == transitMode
                || TransitMode.League_TopLocked == transitMode
                || TransitMode.League_TopUnlock == transitMode
                || TransitMode.League_SelectReward == transitMode
                || TransitMode.League_SelectRanking == transitMode
                || TransitMode.League_SelectFriendBattle == transitMode;
        }

        /// <summary>
        /// Cycles through telops: with 3 messages the index goes 0, 1, 2, 0.
        /// </summary>
        private void ChangeTelopCallback()
        {
            if (telops.Count == 0)
            {
                return;
            }

            if (++telopIndex >= telops.Count)
            {
                telopIndex = 0;
            }
            dataPageLeagueTop.telopLabel.Setup(telops[telopIndex]);
        }

        /// <summary>
        /// Disabled: gray tint, no collider and the TweenColor off.
        /// </summary>
        private void SetFriendBattleButton(bool isEnabled)
        {
            dataPageLeagueTop.friendBattleButton.color = isEnabled ? Color.white : Color.gray;
            dataPageLeagueTop.friendBattleStringTexture.color = isEnabled ? Color.white : Color.gray;
            dataPageLeagueTop.friendBattleButtonCollider.enabled = isEnabled;
            dataPageLeagueTop.friendBattleButtonTween.enabled = isEnabled;
        }
    }
}
