/*
 * Fills the league friend detail panel for one player: name, rank, id and last play time; a league
 * plate for their title; league ranking and points; and a unit detail built from the same data.
 * Which action buttons appear depends on the Caller the panel was opened from, and tutorial CPU
 * players get dash placeholders. SetFriendDetail must run first. It hides every button, then
 * ResetFromCaller turns on the ones that apply, and ResetFavoriteButton reflects the favourite
 * flag.
 */
using UnityEngine;
using Net;

public class LeagueFriendDetail : MonoBehaviour
{
    public enum Caller
    {
        FriendList,
        SerchId,
        AcceptList,
        RequestList,
        MatchingList,
    }

    public UILabel userNameLabel;
    public UILabel userRankLabel;
    public UILabel userIdLabel;
    public UILabel userLastPlayTimeLabel;
    public UISprite userFavoriteSprite;

    public Transform friendUnitDetailAnchor;
    public GameObject friendUnitDetailPrefab;

    public GameObject requestButton;
    public CommonButtonSetting cbsRequestButton;

    public GameObject removeButton;
    public CommonButtonSetting cbsRemoveButton;

    public GameObject requestCancelButton;
    public GameObject receiveCancelButton;
    public GameObject receiveOkButton;

    public GameObject leaguePlatePrefab;
    public Transform leaguePlateAnchor;
    public GameObject leagueRankText;
    public UILabel leagueRank;
    public UILabel leagueRankIsNotOpen;
    public UILabel leagueRankPoint;

    [System.NonSerialized]
    public string acceptFriendName;
    [System.NonSerialized]
    public string rejectFriendName;
    [System.NonSerialized]
    public bool openConfirmDialog;

    private FriendData friendData;
    /// <summary>
    /// Decides which buttons ResetFromCaller shows.
    /// </summary>
    private Caller caller;
    private LeagueLeaguePlate leaguePlate;

    private UnitDetailInfo unitDetailObject;

    private void Awake()
    {
        this.friendData = null;
        this.caller = Caller.FriendList;
        this.leaguePlate = null;
    }

    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    public void SetFriendDetail(FriendData friendData, Caller caller)
    {
        this.friendData = friendData;
        this.caller = caller;

        // Tutorial CPU players show a dash for rank, id, last play time, ranking and ranking
        // points.
        bool isCpu = ed.isTutorialCpuPlayer(friendData.player_id);

        userNameLabel.text = friendData.player_name;
        if (isCpu)
        {
            SetLabelDisableValue(userRankLabel);
            SetLabelDisableValue(userIdLabel);
            SetLabelDisableValue(userLastPlayTimeLabel);
        }
        else
        {
            userRankLabel.text = friendData.player_rank.ToString();
            userIdLabel.text = friendData.public_id.ToString();
            userLastPlayTimeLabel.text = ed.GetLastTimeText(friendData.last_access_date);
        }

        if (leaguePlate == null)
        {
            // The plate and the unit detail are created on the first call and reused by later
            // calls.
            leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(leaguePlatePrefab, leaguePlateAnchor);
        }
        leaguePlate.SetLeaguePlate(friendData.rtpvp_title_id);

        // The ranking row appears only while a league ranking is open; otherwise a not-open
        // message replaces it.
        if (ed.isExistOpenLeagueRanking)
        {
            leagueRank.gameObject.SetActive(true);
            leagueRankText.SetActive(true);
            leagueRankIsNotOpen.gameObject.SetActive(false);
            string valuestr = !isCpu ? friendData.rtpvp_ranking.ToString() : "-";
            leagueRank.text = string.Format(ed.GetLanguageData("common_name_423"), valuestr);
        }
        else
        {
            leagueRank.gameObject.SetActive(false);
            leagueRankText.SetActive(false);
            leagueRankIsNotOpen.gameObject.SetActive(true);
            leagueRankIsNotOpen.text = ed.GetLanguageData("common_name_653");
        }
        // Ranking points are shown whether or not a ranking is open.
        string valuestr2 = !isCpu ? friendData.rtpvp_ranking_pt.ToString() : "-";
        leagueRankPoint.text = string.Format(ed.GetLanguageData("system_664"), valuestr2);

        // Every button is hidden first, so only the ones that ResetFromCaller enables remain
        // visible.
        DisableAllButtons();
        ResetFromCaller();

        if (unitDetailObject == null)
        {
            unitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(friendUnitDetailPrefab, friendUnitDetailAnchor);
        }
        // The unit detail is built from a CharaData made from the friend data.
        unitDetailObject.Initialize(new CharaData(friendData), UnitDetailInfo.UnitDetailType.Normal);

        acceptFriendName = null;
        rejectFriendName = null;
        openConfirmDialog = false;
    }

    private void DisableAllButtons()
    {
        requestButton.SetActive(false);
        removeButton.SetActive(false);
        requestCancelButton.SetActive(false);
        receiveCancelButton.SetActive(false);
        receiveOkButton.SetActive(false);
        userFavoriteSprite.enabled = false;
    }

    public void ResetFavoriteButton()
    {
        // Looks the player up by ed.selectPlayerId, not by the stored friendData.
        FriendData friend = ed.GetFriendData(ed.selectPlayerId);
        if (friend.favorite_flag == 0)
        {
            userFavoriteSprite.spriteName = "favo_friend_icon_off";
        }
        else
        {
            userFavoriteSprite.spriteName = "favo_friend_icon_on";
        }
        // A favourite friend (flag not 0) passes true, greying out the remove button.
        cbsRemoveButton.ChangeGrayOutMode(friend.favorite_flag != 0);
    }

    private void ResetFromCaller()
    {
        ResetFavoriteButton();

        switch (caller)
        {
            case Caller.FriendList:
                removeButton.SetActive(true);
                userFavoriteSprite.enabled = true;
                break;

            case Caller.SerchId:
                //仲間申請許諾チェック
                if (friendData.friend_status == 1)
                {
                    removeButton.SetActive(true);
                }
                else
                if (friendData.friend_status == 2)
                {
                    requestCancelButton.SetActive(true);
                }
                else
                {
                    requestButton.SetActive(true);
                }
                break;

            case Caller.AcceptList:
                receiveCancelButton.SetActive(true);
                receiveOkButton.SetActive(true);
                break;

            case Caller.RequestList:
                requestCancelButton.SetActive(true);
                break;

            case Caller.MatchingList:
                FriendData friend = ed.GetFriendData(ed.selectPlayerId);
                // A non-zero player_id from the lookup means the player is already a friend.
                if (friend.player_id != 0)
                {
                    removeButton.SetActive(true);
                    userFavoriteSprite.enabled = true;
                    requestButton.SetActive(false);
                }
                else
                {
                    userFavoriteSprite.enabled = false;
                    requestButton.SetActive(true);
                    removeButton.SetActive(false);
                    cbsRequestButton.ChangeGrayOutMode(ed.isTutorialCpuPlayer(friendData.player_id)); // CPUだったらボタングレーアウト
                }
                break;
        }
    }

    private void SetLabelDisableValue(UILabel targetLabel)
    {
        // Used for tutorial CPU players: the label is centred and shows a single dash.
        targetLabel.alignment = NGUIText.Alignment.Center;
        targetLabel.text = "-";
    }
}
