/*
 * Shows one opponent row for league friend battles. A FriendListItem created in Awake holds the
 * player display, and this item adds title points and a win, lose or draw marker. One overload
 * fills the row from a stored matching record; the other fills it from an opponent's FriendData
 * and shows no result.
 */
using UnityEngine;
using Net;

public class LeagueFriendBattleMatchingRecordItem : LanguageUtil
{
    public GameObject friendListItemPrefab;
    public Transform friendListItemAnchor;
    public GameObject titlePointString;
    public UILabel titlePointLabel;
    public GameObject resultWin;
    public GameObject resultLose;
    public GameObject resultDraw;
    private FriendListItem friendListItem;

    public void Awake()
    {
        // Created once here; both setters rely on Awake having run first.
        friendListItem = ResourceManager.CreateObject<FriendListItem>(friendListItemPrefab, friendListItemAnchor);
    }

    public void SetMatchingRecordItem(InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord record)
    {
        // An empty unit array is passed, so the friend row receives no units.
        friendListItem.SetFriendState(record.ToFriendData(), new Unit[0]);
        titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), record.titlePoint.ToString());

        // All three markers are cleared first, so a result outside the three cases leaves none
        // shown.
        resultWin.SetActive(false);
        resultLose.SetActive(false);
        resultDraw.SetActive(false);
        switch (record.result)
        {
            case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Win:
                resultWin.SetActive(true);
                break;
            case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Lose:
                resultLose.SetActive(true);
                break;
            case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Draw:
                resultDraw.SetActive(true);
                break;
        }
    }

    public void SetMatchingRecordItem(FriendData opponentPlayerData, uint titlePoint)
    {
        friendListItem.SetFriendState(opponentPlayerData, new Unit[0]);
        // In friend battles, both the title point caption and its value are hidden.
        if (ed.isFriendBattle)
        {
            // フレンド対戦の場合は称号ポイントは出さない
            titlePointString.SetActive(false);
            titlePointLabel.gameObject.SetActive(false);
        }
        else
        {
            titlePointString.SetActive(true);
            titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), titlePoint.ToString());
        }
        // No result is known in this overload, so all markers stay hidden.
        resultWin.SetActive(false);
        resultLose.SetActive(false);
        resultDraw.SetActive(false);
    }

    public void SetFriendRequestButtonActive(bool enabled)
    {
        // Toggles the friend request button inside the FriendListItem created in Awake.
        friendListItem.resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(enabled);
    }
}
