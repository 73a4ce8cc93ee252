/*
 * Fills one opponent row of the matching record: the embedded FriendListItem, a formatted
 * title-point label and at most one win, lose or draw marker. Awake creates the FriendListItem, so
 * the setters need Awake to have run first.
 */
using Net;
using UnityEngine;

public class LeagueMatchingRecordItem : LanguageUtil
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
		this.friendListItem = ResourceManager.CreateObject<FriendListItem>(this.friendListItemPrefab, this.friendListItemAnchor);
	}

	public void SetMatchingRecordItem(InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord record)
	{
		this.friendListItem.SetFriendState(record.ToFriendData(), new Unit[0]);
		this.titlePointLabel.text = string.Format(this.ed.GetLanguageData("system_664"), this.getTitlePointText(record.playerId, record.titlePoint));
		// All markers are cleared first, so a reused item shows at most one. A result outside the
		// three cases shows none.
		this.resultWin.SetActive(false);
		this.resultLose.SetActive(false);
		this.resultDraw.SetActive(false);
		switch (record.result)
		{
		case ExternalData.LeagueRecordMatchingInfo.Result.Win:
			this.resultWin.SetActive(true);
			break;
		case ExternalData.LeagueRecordMatchingInfo.Result.Lose:
			this.resultLose.SetActive(true);
			break;
		case ExternalData.LeagueRecordMatchingInfo.Result.Draw:
			this.resultDraw.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Fills the row from an opponent's player data. In a friend battle the points line is hidden,
	/// and no result marker is shown in any case.
	/// </summary>
	public void SetMatchingRecordItem(FriendData opponentPlayerData, uint titlePoint)
	{
		this.friendListItem.SetFriendState(opponentPlayerData, new Unit[0]);
		if (this.ed.isFriendBattle)
		{
			this.titlePointString.SetActive(false);
			this.titlePointLabel.gameObject.SetActive(false);
		}
		else
		{
			this.titlePointString.SetActive(true);
			this.titlePointLabel.text = string.Format(this.ed.GetLanguageData("system_664"), this.getTitlePointText(opponentPlayerData.player_id, titlePoint));
		}
		this.resultWin.SetActive(false);
		this.resultLose.SetActive(false);
		this.resultDraw.SetActive(false);
	}

	/// <summary>
	/// Shows or hides the friend request button inside the embedded FriendListItem.
	/// </summary>
	public void SetFriendRequestButtonActive(bool enabled)
	{
		this.friendListItem.resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(enabled);
	}

	/// <summary>
	/// Tutorial CPU opponents show " - " instead of a number, in both setters.
	/// </summary>
	private string getTitlePointText(ulong playerId, uint titlePoint)
	{
		return (!this.ed.isTutorialCpuPlayer(playerId)) ? titlePoint.ToString() : " - ";
	}
}
