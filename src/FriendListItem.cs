using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using Net;

public class FriendListItem : LanguageUtil
{
	[Serializable]
	public class Common : LeagueRankingFrame
	{
		public GameObject objectParent;
		public GameObject unitIconParent;
		public GameObject RankParent;
		public UILabel nameValue;
		public UILabel rankValue;
		public GameObject newMark;
		public GameObject vsMark;
		public GameObject leaguePlateParent;
		public GameObject cSkillNoticeTextObj;
	}

	[Serializable]
	public class FriendPoint
	{
		public GameObject objectParent;
		public UILabel friendPointValue;
	}

	[Serializable]
	public class Time
	{
		public GameObject objectParent;
		public UILabel timeUnitValue;
	}

	[Serializable]
	public class LastPlayTime
	{
		public GameObject objectParent;
		public UILabel lastPlayTimeUnitValue;
	}

	[Serializable]
	public class MailBox
	{
		public GameObject objectParent;
		public UILabel mailStringValue;
		public GameObject protectMark;
		public GameObject newMark;
	}

	[Serializable]
	public class SendRequest
	{
		public GameObject objectParent;
		public UILabel requestTimeUnitValueLabel;
	}

	[Serializable]
	public class ReceiveRequest
	{
		public GameObject objectParent;
		public UILabel receiveTimeUnitValueLabel;
	}

	[Serializable]
	public class InvaitMail
	{
		public GameObject objectParent;
		public CommonButtonSetting CbsInvailButton;
	}

	[Serializable]
	public class ResultFriendRequest
	{
		public GameObject objectParent;
		public CommonButtonSetting CbsResultFriendRequestButton;
		public UILabel ResultFriendRequestButtonLabel;
	}

	[Serializable]
	public class TeamDetail
	{
		public GameObject objectParent;
		public CommonButtonSetting CbsTeamDetailButton;
		public UILabel TeamDetailButtonLabel;
	}


	public Common commonObj;
	public FriendPoint friendPointObj;
	public Time timeObj;
	public LastPlayTime lastPlayTimeObj;
	public MailBox mailBox;
	public SendRequest sendRequestObj;
	public ReceiveRequest receiveRequestObj;
    public InvaitMail invaitMailObj;
    public ResultFriendRequest resultFriendRequest;
    public TeamDetail teamDetail;
	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;

    public UnitIconBase unitIconBase { get; set; }
    public LeagueLeaguePlate leaguePlate { get; set; }
    
	public FriendData friendData;
    public GameObject leaguePlatePrefab;

	public void Awake()
	{
		// UnitIconの管理クラスを生成

		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, commonObj.unitIconParent.transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
        leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(leaguePlatePrefab, commonObj.leaguePlateParent.transform);

		return;
	}


	public void SetFriendState(FriendData _friendData, params Unit[] _units)
	{
		var sort = InfiniteScrollItemBase.SortType.None;

        // transitParam.to is read as the mode this row is being drawn for; modes not listed here
        // leave the sort at None, which is what the icon receives.
        TransitMode preScene = (TransitMode)ed.transitParam.to;

        switch (preScene) {
        case TransitMode.Friend_SortPanel:
        case TransitMode.Friend_TypeSort:
        case TransitMode.Friend_TypeFilter:
        case TransitMode.Friend_Top_Support_SortPanel:
        case TransitMode.Friend_Top_Support_TypeSort:
        case TransitMode.Friend_Top_Support_TypeFilter:
        case TransitMode.Friend_Top_Invite_SortPanel:
        case TransitMode.Friend_Top_Invite_TypeSort:
        case TransitMode.Friend_Top_Invite_TypeFilter:
        case TransitMode.Friend_MultiTop:
        case TransitMode.Friend_MultiTop_mode:
        case TransitMode.Friend_Top:
        case TransitMode.Friend_Top_Support:
        case TransitMode.Friend_Top_FriendInviteMailList:
            // Only these friend-page modes take the sort from the page's saved sort/filter state,
            // so the cast assumes the cached scene is a FriendPageManager whenever one of them is
            // active.
            FriendPageManager fpm = (FriendPageManager)SingleObject<SceneManager>.instance.GetNowSceneCache();
            sort = (InfiniteScrollItemBase.SortType)fpm.ed.sortFilterState.data.sortType;
            break;
        case TransitMode.Friend_Top_Request:
        case TransitMode.Friend_Top_Accept:
        case TransitMode.League_RecordMatching:
        case TransitMode.League_FriendBattleRecordMatching:
        case TransitMode.League_TeamDetailFriendList:
        case TransitMode.League_TeamDetailFriendListFriendBattle:
        case TransitMode.League_MatchingFriendBattle:
        case TransitMode.League_TeamDetailFriendBattle:
        case TransitMode.LeagueResult_Reward:
        case TransitMode.LeagueResult_RewardDetail:
            // Request, accept and league lists have no sort panel of their own, so they always
            // show the level-sorted icon.
            sort = InfiniteScrollItemBase.SortType.Level;
            break;
        }

		friendData = _friendData;

		SetState(friendData, null, sort, _units);
	}


	public void SetDialogFriendState(FriendData _friendData)
	{
		friendData = _friendData;
		SetStateDialogFriend(friendData);

	}

	public void SetMailState(MailData _mailData)
	{
		// The partner must already be in the fetched mail player list; the dictionary lookup
		// throws if the id is missing.
		PlayerData playerData = ed.nm.mailListData.player_list[_mailData.partner_player_id.ToString()];
		friendData = new FriendData(playerData);
        SetState(friendData, _mailData, InfiniteScrollItemBase.SortType.Level);
	}

	public void SetFriestMeetingRequestFriendState(FriendData _friendData)
	{
        friendData = _friendData;
        SetState(friendData, null, InfiniteScrollItemBase.SortType.Level);
	}

    public void SetChangeFrameState(FriendData _friendData)
    {
        // This sets the shared list type before SetState reads it, so later rows built through
        // SetState also take the ChangeFrame layout until something else resets it.
        ed.friendListType = ExternalData.FriendListType.ChangeFrame;
        friendData = _friendData;
        SetState(friendData, null, InfiniteScrollItemBase.SortType.Level);
    }

    /// <summary>
    /// Every path first hides all optional parts, then turns on only those the current
    /// friendListType needs; a new list type must show its own parts or they stay hidden.
    /// </summary>
    private void SetState(FriendData _friendData, MailData _mailData, InfiniteScrollItemBase.SortType _sortType, params Unit[] _units)
    {
        CharaData charaData = new CharaData(_friendData);

        // friendData here is the field, which every public caller assigns before calling, so it
        // matches _friendData.
        unitIconBase.EditUnitData(true, true, false, charaData, false, false, _sortType, friendData);
        leaguePlate.SetLeaguePlate(ed.GetSeasonId(ed.openLeagueStageId), _friendData.rtpvp_title_id);

        DisableAllFriendIconItem();

        commonObj.objectParent.SetActive(true);
        commonObj.RankParent.SetActive(true);
        commonObj.nameValue.text = _friendData.player_name;
        commonObj.rankValue.text = _friendData.player_rank.ToString();
        commonObj.leaguePlateParent.SetActive(true);

        // The connect-skill notice only appears for rows that would give friend points; a row with
        // zero points never shows it even when the skill matches.
        var addPoint = _friendData.add_friend_point > 0;
        var isConnectSkillNoticed = (addPoint && CommonManager.IsConnectSkillNoticed(_units, charaData.chara_id));
        commonObj.cSkillNoticeTextObj.SetActive(isConnectSkillNoticed);
        
        switch (ed.friendListType)
		{
			// 最終ログイン
			case ExternalData.FriendListType.List:
				{
					lastPlayTimeObj.objectParent.SetActive(true);
					lastPlayTimeObj.lastPlayTimeUnitValue.text = ed.GetLastTimeText(_friendData.last_access_date);
					commonObj.newMark.SetActive(ed.userInfo.IsNewFriend(_friendData.player_id));
					// 一度見せた NEW は消す
					ed.userInfo.DeleteNewFriend(_friendData.player_id);
				}
				break;
			// 友情ポイント 贈る・返事を返す
			case ExternalData.FriendListType.FriendSelect:
				{
					friendPointObj.objectParent.SetActive(true);
					if (ed.IsCampaignFPValue())
					{
						// Under a campaign the points are scaled and rounded up, e.g. 5 points at
						// a 1.5 rate show as 8, in yellow NGUI colour markup.
						friendPointObj.friendPointValue.text = string.Format("[FFFF00]{0}[-]", Mathf.CeilToInt(_friendData.add_friend_point * ed.GetCampaignFPValue()));
					}
					else
					{
						friendPointObj.friendPointValue.text = _friendData.add_friend_point.ToString();
					}

					timeObj.objectParent.SetActive(true);

                    string status = String.Empty;
                    string text = String.Empty;

                    int type = 0;

                    if (_friendData.IsFriend())
                    {
                        // Types 2 and 3 are the only ones that add an expiry warning; any other
                        // value leaves the label empty. Non-friends get a fixed text.
                        type = TimeUtility.FriendTimeType(_friendData.hidden_date, null, null, null, null);

                        //フレンド解除5日前
                        if (type == 2)
                        {
                            status = ed.GetLanguageData("common_name_179");
                            text = String.Format(status, TimeUtility.FriendTimeData(_friendData.hidden_date, null, null, null, null));
                        }
                        //フレンド解除当日
                        else if (type == 3)
                        {
                            status = ed.GetLanguageData("common_name_180");
                            text = String.Format(status, TimeUtility.FriendTimeData(_friendData.hidden_date, null, null, null, null));
                        }
                        else
                        {
                            text = String.Empty;
                        }
                    }
                    else
                    {
                        text = ed.GetLanguageData("common_name_60");
                    }

					timeObj.timeUnitValue.text = text;
				}
				break;
			//リクエスト中
			case ExternalData.FriendListType.Request:
				{
					sendRequestObj.objectParent.SetActive(true);
					sendRequestObj.requestTimeUnitValueLabel.text = ed.GetLastTimeText(_friendData.last_access_date);
				}
				break;
			// リクエスト受け
			case ExternalData.FriendListType.Accept:
				{
					receiveRequestObj.objectParent.SetActive(true);
					receiveRequestObj.receiveTimeUnitValueLabel.text = ed.GetLastTimeText(_friendData.last_access_date);
				}
				break;
			// メールボックス
			case ExternalData.FriendListType.MailBox:
				{
					commonObj.RankParent.SetActive(false);
					mailBox.objectParent.SetActive(true);
					string str = string.Empty;
                    
                    // The preview keeps at most 13 characters plus "..." once the converted
                    // message reaches 14; a 13-character message is shown whole. Tabs and line
                    // breaks are stripped afterwards, so the visible text can end up shorter than
                    // 13.
                    if (ed.ConvertMailMessage(_mailData.message).Length >= 14)
                    {
                        str = ed.ConvertMailMessage(_mailData.message).Substring(0, 13) + "...";
                    }
                    else
                    {
                        str = ed.ConvertMailMessage(_mailData.message);
                    }
                    
                    string[] rep = new string[] { "\t", "\n", "\r" };
                    foreach (var key in rep)
                    {
                        str = str.Replace(key, String.Empty);
                    }

					mailBox.mailStringValue.text = str;
					if (_mailData.protect_flag == 1)
					{
						mailBox.protectMark.SetActive(true);
					}
					else
					{
						mailBox.protectMark.SetActive(false);
					}
                    // A mail counts as new until its number appears in the read list; an empty
                    // list marks every mail as new.
                    var check = true;
                    foreach (var item in ed.userInfo.readedMails)
                    {
                        if (item == _mailData.mail_no)
                        {
                            check = false;
                            break;
                        }
                    }
                    mailBox.newMark.SetActive(check);
                    
				}
				break;
            // メールによるフレンド誘い
            case ExternalData.FriendListType.FriendInviteMailList:
				{
					invaitMailObj.objectParent.SetActive(true);
                    if (ed.userInfo.selectMissionData != null && ed.userInfo.selectMissionData.invitedMailFriends != null)
                    {
                        //招待済み
                        invaitMailObj.CbsInvailButton.ChangeGrayOutMode(ed.userInfo.selectMissionData.invitedMailFriends.Contains(friendData.player_id));
                    }
                }
				break;
            //対戦サーバーのときの画面
            case ExternalData.FriendListType.ResultFriendRequest:
                {
                    resultFriendRequest.objectParent.SetActive(true);

                    SetResultFriendRequestState();
                }
                break;
            //リーグマッチング
            case ExternalData.FriendListType.LeagueRecordMatching:
                {
                    commonObj.RankParent.SetActive(false);
					commonObj.vsMark.SetActive(true);
					commonObj.leaguePlateParent.SetActive(false);

                    teamDetail.objectParent.SetActive(true);
                }
                break;
            //チーム詳細
            case ExternalData.FriendListType.LeagueTeamDetail:
                {
					commonObj.leaguePlateParent.SetActive(false);
                }
                break;
            //リーグ結果
            case ExternalData.FriendListType.LeagueResultRequest:
                {
                    commonObj.RankParent.SetActive(true);
                    commonObj.vsMark.SetActive(true);
					commonObj.leaguePlateParent.SetActive(false);

                    resultFriendRequest.objectParent.SetActive(true);

                    // Only on the league result main screen is the request button always greyed
                    // out; other entries keep the prefab's state.
                    if (ed.transitParam.to == (int)TransitMode.LeagueResult_Main)
                        {
                            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                        }
                }
                break;
			case ExternalData.FriendListType.ChangeFrame:
				{
                    commonObj.RankParent.SetActive(false);
					commonObj.nameValue.enabled = false;
					commonObj.newMark.SetActive(false);
					commonObj.leaguePlateParent.SetActive(false);
				}
				break;
            case ExternalData.FriendListType.LeagueFriendBattleMatcing:
                {
                    commonObj.RankParent.SetActive(true);
					commonObj.leaguePlateParent.SetActive(true);

                    teamDetail.objectParent.SetActive(true);
                    resultFriendRequest.objectParent.SetActive(false);
                }
                break;
             
            case ExternalData.FriendListType.LeagueFriendBattleResult:
                {
                    commonObj.RankParent.SetActive(true);
					commonObj.leaguePlateParent.SetActive(true);

                    teamDetail.objectParent.SetActive(false);

                    resultFriendRequest.objectParent.SetActive(true);

                    // The panel stays visible but its button is hidden, leaving only the panel's
                    // other content.
                    resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(false);
                }
                break;
                
            case ExternalData.FriendListType.LeagueFriendBattleResultFriendRequest:
                {
                    commonObj.RankParent.SetActive(true);
					commonObj.leaguePlateParent.SetActive(true);

                    teamDetail.objectParent.SetActive(false);

                    resultFriendRequest.objectParent.SetActive(true);

                    resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }

		// リーグプレート表示時は名前を左に寄せる
		commonObj.nameValue.transform.localPosition = commonObj.nameValue.transform.localPosition.SetX(commonObj.leaguePlateParent.activeSelf ? -40f : 0f);

		// フレームを設定
		SetFriendDataFrame(_friendData);
	}

	/// <summary>
	/// Dialog rows skip the list-type switch and the league plate; last login only shows for a
	/// valid time.
	/// </summary>
	private void SetStateDialogFriend(FriendData _friendData)
	{
		CharaData charaData = new CharaData(_friendData);

		unitIconBase.EditUnitData(true, true, false, charaData, false, false, InfiniteScrollItemBase.SortType.Level, null);

		DisableAllFriendIconItem();

		commonObj.objectParent.SetActive(true);
		commonObj.nameValue.text = _friendData.player_name;
		commonObj.rankValue.text = _friendData.player_rank.ToString();

		// 最終ログインが有効な時刻でない場合、非表示
		var isDisp = TimeUtility.isValidTime(TimeUtility.GetUnixTime(_friendData.last_access_date));
		lastPlayTimeObj.objectParent.SetActive(isDisp);
		if (isDisp)
		{
			lastPlayTimeObj.lastPlayTimeUnitValue.text = ed.GetLastTimeText(_friendData.last_access_date);
		}

		// フレームを設定
		SetFriendDataFrame(_friendData);
	}

	/// <summary>
	/// Management-support friends replace the ranked frame with their own background, so the rank
	/// frame parts are hidden by hand instead of going through SetFrame.
	/// </summary>
	private void SetFriendDataFrame(FriendData _friendData)
	{
		if (_friendData.isManagementSupport)
		{
			commonObj.managementSupportBg.enabled = true;
			commonObj.baseBg.enabled = false;
			commonObj.rankBgLeft.enabled = false;
			commonObj.rankbgRight.enabled = false;
			commonObj.rankDecorationLeft.enabled = false;
			commonObj.rankDecorationRight.enabled = false;
		}
		else
		{
			commonObj.managementSupportBg.enabled = false;
			commonObj.SetFrame(_friendData.rtpvp_frame_id);
		}

	}

	/// <summary>
	/// This also hides the common block and the skill notice, so callers must turn the common block
	/// back on themselves.
	/// </summary>
	private void DisableAllFriendIconItem()
	{
		commonObj.objectParent.SetActive(false);
		friendPointObj.objectParent.SetActive(false);
		timeObj.objectParent.SetActive(false);
		lastPlayTimeObj.objectParent.SetActive(false);
		mailBox.objectParent.SetActive(false);
		sendRequestObj.objectParent.SetActive(false);
		receiveRequestObj.objectParent.SetActive(false);
		invaitMailObj.objectParent.SetActive(false);
        resultFriendRequest.objectParent.SetActive(false);
        teamDetail.objectParent.SetActive(false);
        commonObj.cSkillNoticeTextObj.SetActive(false);
	}

	public void SetResultFriendRequestState()
    {
        // An existing friend gets a greyed button with one label and everyone else an enabled
        // button with another, so calling this again after a request updates the button.
        if (ed.IsExsistFriendData(friendData.player_id))
        {
            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
            resultFriendRequest.ResultFriendRequestButtonLabel.text = ed.GetLanguageData("common_name_58");
        }
        else
        {
            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(false);
            resultFriendRequest.ResultFriendRequestButtonLabel.text = ed.GetLanguageData("common_name_148");
        }
    }

	public void OnClickRequestOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        ed.selectPlayerId = friendData.player_id;
        ed.selectFriendData = this.friendData;

		// Unknown scene names fall through to the friend page, which must then be the cached
		// scene.
		switch (ed.transitParam.scene)
        {
            case "SceneFriend":
            default:
                sm.GetNowSceneCache().friendPageManager.OpenFriendRequestConfirmWindow(this, true);
                break;

            case "SceneBattleResult":
                sm.GetNowSceneCache().battleResultPageManager.OpenFriendRequestConfirmWindow(this, true);
                break;
            case "SceneLeague":
                sm.GetNowSceneCache().leaguePageManager.OpenFriendRequestConfirmWindow(this, true);
                break;
            case "SceneLeagueResult":
                sm.GetNowSceneCache().leagueResultPageManager.OpenFriendRequestConfirmWindow(this, true);
                break;
        }
	}

	public void OnClickFirstmeetingRequest()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.selectPlayerId = friendData.player_id;
		ed.selectFriendData = this.friendData;
		
		cm.OpenCommonFriendDialog(this.friendData, ed.GetLanguageData("system_134"), string.Format(ed.GetLanguageData("system_458"), friendData.player_name), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), (friendDialogClose) =>
		{
			if (friendDialogClose != null)
			{
				friendDialogClose();
			}


			// 申請リクエスト
			ed.nm.Request(this.friendData.player_id, res =>
			{
				switch ((StatusCode)res.status_code)
				{
					case StatusCode.OK:
						// 表示反映
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, closeDialog =>
							{
								if (ed.nm.requestListData != null)
								{
									ed.nm.requestListData.request_list.Add(this.friendData.player_id.ToString(), this.friendData);
								}

								closeDialog();

								SetResultFriendRequestState();
							}, friendData.player_name
							);
						break;
					case StatusCode.FullMyFriendList:
						// 自分のフレンドリストが満タン
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, closeDialog =>
							{
								closeDialog();
							});
						break;
					case StatusCode.FullMyFriendRequestList:
						// 自分の申請リストが満タン
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, closeDialog =>
							{
								closeDialog();
							});
						break;
					case StatusCode.FullPartnerFriendList:
						// 相手のフレンドリストが満タン
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, closeDialog =>
							{
								closeDialog();
							});
						break;
					case StatusCode.FullPartnerFriendAcceptList:
						// 相手の申請受付リストが満タン
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, closeDialog =>
							{
								closeDialog();
							});
						break;
					case StatusCode.AlreadyFriendRequest:
						// 相手がリクエストを送ってきている
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible, closeDialog =>
							{
								closeDialog();
							});
						break;
					case StatusCode.AlreadyFriend:
						// フレンドです
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready, closeDialog =>
							{
								closeDialog();
							});
						break;
					// Any status not handled above is treated as a conflict and sends the player
					// back to the boot scene.
					default:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes =>
							{
								dialogYes();
								SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
							});
						break;
				}
			});
		},(friendDialogClose) =>{
			if(friendDialogClose != null)
			{
				friendDialogClose();
			}
		});
	}

	public void OnClickRequestCancel()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.selectPlayerId = friendData.player_id;
		ed.selectFriendData = this.friendData;
		sm.GetNowSceneCache().friendPageManager.OpenFriendRequestConfirmWindow(this, false);
	}

	public void OnClickAcceptOK()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		sm.GetNowSceneCache().friendPageManager.OpenFriendAcceptConfirmWindow(this, true);
	}

	public void OnClickAcceptCanel()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		sm.GetNowSceneCache().friendPageManager.OpenFriendAcceptConfirmWindow(this, false);
	}

	// フレンド誘いメール送信
	public void OnClickInvaitMail()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		string msg = ed.playerParamInfo.sendMailId.ToString();
		
		// This assumes a mission is selected; the multiplayer lobby, password and region are sent
		// with it so the friend can join the same room.
		UInt32 missionId = (UInt32)ed.userInfo.selectMissionData.mission_id;
		string lobbyID = SingleObject<MultiplayManager>.instance.LobbyId;
		string roomPassword = SingleObject<MultiplayManager>.instance.RoomPassword;
        string regionCode = SingleObject<MultiplayManager>.instance.regionCode;

		ed.nm.Send(friendData.player_id, msg, missionId, lobbyID, roomPassword, regionCode, res =>
		{
			switch ((StatusCode)res.status_code)
			{
				case StatusCode.OK:
					// フレンド誘い
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendInvaitMailApply, closeDialogOK =>
						{
							closeDialogOK();
							invaitMailObj.CbsInvailButton.ChangeGrayOutMode(true);
                            // The player is recorded as invited only after the OK dialog closes,
                            // which is what greys this row out when the list is rebuilt.
                            ed.userInfo.selectMissionData.SetInvitedFriend(friendData.player_id);
						},commonObj.nameValue.text);
					break;
				case StatusCode.ContainedNgwordMail:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendInvaitMailNGWord, closeDialogOK =>
						{
							closeDialogOK();
							// On an NG-word rejection the player is taken to the mail editor to
							// change the message.
							sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
						});
					break;
				default:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes =>
						{
							dialogYes();
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
					break;
			}
		});
	}

    public void OnClickTeamDetail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Team details can only be opened from the league scene; in other scenes the click does
        // nothing but play the sound.
        switch (ed.transitParam.scene)
        {
            case "SceneLeague":
            {
                ed.nm.Detail(friendData.player_id, res =>
                {
                    if (NetworkManager.IsConflictResponseOk((StatusCode)(res.status_code)))
                    {
                        // The window is opened only when the detail response is accepted, and it
                        // is given the current scene's target mode.
                        sm.GetNowSceneCache().leaguePageManager.OpenFriendListTeamDetailWindow(this, (TransitMode)(int)sm.nowScene.to);
                    }
                });
            }
            break;
        }
    }
}
