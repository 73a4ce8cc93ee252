using System;
using System.Collections;
using UnityEngine;
using Net;

/// <summary>
/// フレンド画面 (SceneFriend) のマネージャー: フレンド一覧の行から、申請・申請取り消し・承認・拒否の確認を開いてサーバーに送る
/// </summary>
public class FriendPageManager : ManagerPageBase
{
	/// <summary>Cancel の種類: 送った申請の取り消し</summary>
	const byte CANCEL_TYPE_REQUEST = 1;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneFriend);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		cm.ConnectClose();
		// 一覧の行はフレンド一覧 (フレンド・送った申請・届いた申請) から作るので、取ってから開く
		ed.nm.FriendList((CommonData res) =>
		{
			cm.SceneFadeOut(() =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.Friend_Top, ed.transitParam));
				isReady = true;
			});
		});
	}

	/// <summary>
	/// キャッシュから戻った時 (Start は走らない): チームの送信の接続表示を閉じ、フェードを解いてページを開き直す
	/// </summary>
	private void OnEnable()
	{
		if (isReady)
		{
			cm.ConnectClose();
			cm.SceneFadeOut(() => TransitPage(CheckStartTransitMode(TransitMode.Friend_Top, ed.transitParam)));
		}
	}

	protected override void Update()
	{
		if (!isReady)
		{
			return;
		}
		base.Update();
	}

	/// <summary>
	/// 申請 (_isOK) か申請の取り消しを確認して送る
	/// </summary>
	public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		if (_isOK)
		{
			OpenFriendRequest(this, _friendListItem);
			return;
		}
		FriendData friendData = _friendListItem.friendData;
		cm.OpenCommonFriendDialog(friendData, ed.GetLanguageData("ui_friend_0014"), ed.GetLanguageData("system_56"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"),
			(Action friendDialogClose) =>
			{
				friendDialogClose();
				ed.nm.Cancel(CANCEL_TYPE_REQUEST, new ulong[] { friendData.player_id }, (CommonData res) =>
				{
					OpenResultDialog(this, (StatusCode)res.status_code == StatusCode.OK ? CommonManager.ConfirmDialogType.FriendRequestCancel : (StatusCode)res.status_code == StatusCode.ServiceUnavailable ? CommonManager.ConfirmDialogType.NetworkConflict : CommonManager.ConfirmDialogType.Friend_Irreversible, friendData);
				});
			},
			(Action friendDialogClose) =>
			{
				friendDialogClose();
			});
	}

	/// <summary>
	/// 届いた申請の承認 (_isOK) か拒否を確認して送る
	/// </summary>
	public void OpenFriendAcceptConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		FriendData friendData = _friendListItem.friendData;
		cm.OpenCommonFriendDialog(friendData, ed.GetLanguageData(_isOK ? "system_71" : "ui_friend_0014"), string.Format(ed.GetLanguageData("system_458"), friendData.player_name), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"),
			(Action friendDialogClose) =>
			{
				friendDialogClose();
				ed.nm.Accept(_isOK, new ulong[] { friendData.player_id }, (CommonData res) =>
				{
					switch ((StatusCode)res.status_code)
					{
						case StatusCode.OK:
							// 承認したフレンドは一覧で NEW を付ける
							if (_isOK) { ed.userInfo.AddNewFriend(friendData.player_id); }
							OpenResultDialog(this, _isOK ? CommonManager.ConfirmDialogType.FriendAcceptOk : CommonManager.ConfirmDialogType.FriendAcceptCancel, friendData);
							break;
						case StatusCode.AlreadyFriend:
							OpenResultDialog(this, CommonManager.ConfirmDialogType.FriendAlready, friendData);
							break;
						case StatusCode.FullMyFriendList:
							OpenResultDialog(this, CommonManager.ConfirmDialogType.FullMyFriendList, friendData);
							break;
						case StatusCode.FullPartnerFriendList:
							OpenResultDialog(this, CommonManager.ConfirmDialogType.FullPartnerFriendList, friendData);
							break;
						default:
							OpenResultDialog(this, CommonManager.ConfirmDialogType.NetworkConflict, friendData);
							break;
					}
				});
			},
			(Action friendDialogClose) =>
			{
				friendDialogClose();
			});
	}

	/// <summary>
	/// 申請を確認して送り、結果を出す (フレンド画面とバトル結果画面で共通)
	/// </summary>
	public static void OpenFriendRequest(ManagerPageBase _mpb, FriendListItem _friendListItem)
	{
		FriendData friendData = _friendListItem.friendData;
		_mpb.cm.OpenCommonFriendDialog(friendData, _mpb.ed.GetLanguageData("system_134"), string.Format(_mpb.ed.GetLanguageData("system_458"), friendData.player_name), _mpb.ed.GetLanguageData("ui_other_0053"), _mpb.ed.GetLanguageData("ui_other_0052"),
			(Action friendDialogClose) =>
			{
				friendDialogClose();
				_mpb.ed.nm.Request(friendData.player_id, (CommonData res) =>
				{
					switch ((StatusCode)res.status_code)
					{
						case StatusCode.OK:
							_friendListItem.resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							OpenResultDialog(_mpb, CommonManager.ConfirmDialogType.FriendRequestApply, friendData);
							break;
						case StatusCode.AlreadyFriendRequest:
							_friendListItem.resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							OpenResultDialog(_mpb, CommonManager.ConfirmDialogType.FriendAlreadyRequest, friendData);
							break;
						case StatusCode.AlreadyFriend:
							_friendListItem.resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							OpenResultDialog(_mpb, CommonManager.ConfirmDialogType.FriendAlready, friendData);
							break;
						case StatusCode.FullMyFriendList:
							OpenResultDialog(_mpb, CommonManager.ConfirmDialogType.FullMyFriendList, friendData);
							break;
						default:
							OpenResultDialog(_mpb, CommonManager.ConfirmDialogType.NetworkConflict, friendData);
							break;
					}
				});
			},
			(Action friendDialogClose) =>
			{
				friendDialogClose();
			});
	}

	/// <summary>
	/// 結果の確認を出し、閉じたらフレンド一覧を読み直す
	/// </summary>
	static void OpenResultDialog(ManagerPageBase _mpb, CommonManager.ConfirmDialogType _dialogType, FriendData _friendData)
	{
		_mpb.cm.OpenConfirmDialog(_dialogType, (Action closeDialog) =>
		{
			closeDialog();
			_mpb.ed.nm.FriendList((CommonData res) => { });
		}, _friendData.player_name);
	}
}
