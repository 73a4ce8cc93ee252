using System.Linq;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// The friend screen's job from the program's start: the list it opens with, a request sent from a
// row and withdrawn from its row, and a request received refused from its row.
public class FriendScreenTests
{
	// A row of the screen's list for _friend, as the list makes it from its item prefab.
	static FriendListItem Row(FriendData _friend)
	{
		FriendListItem row = new GameObject("row").AddComponent<FriendListItem>();
		row.SetFriendState(_friend);
		return row;
	}

	// The friend dialog that the row's button opened: its yes, then the result's OK (which fetches
	// the list again). Returns the result's text.
	static string Confirm()
	{
		CommonManager cm = SingleObject<CommonManager>.instance;
		RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_FriendDialogWindow);
		Assert.True(NGUIHost.Tap(cm.pageManager.dataPageFriendDialogWindow.window.buttons[0].gameObject));
		RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
		string result = cm.pageManager.dataPageConfirmDialogWindow.bodyText;
		Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
		GameStart.Run(120);
		return result;
	}

	[Fact]
	public void FriendScreenOpensWithTheListThenSendsWithdrawsAndRefusesRequests()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			// Another player asks to be friends (the server's debug call that the debug screen makes).
			Call(cb => nm.AddFriendRequest(cb));

			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
			FriendPageManager fpm = null;
			RunUntil(() => (fpm = Object.FindObjectOfType<FriendPageManager>()) != null && fpm.isReady);

			// The screen opens with the player's friends and the request received, which the footer's badge counts.
			FriendListItem friend = Row(nm.friendListData.friend_list["2"]);
			Assert.Equal("Friend", friend.commonObj.nameValue.text);
			Assert.Equal("3", friend.commonObj.rankValue.text);
			Assert.Equal("2000-01-01", friend.lastPlayTimeObj.lastPlayTimeUnitValue.text);
			Assert.False(friend.commonObj.newMark.activeSelf);	// a friend of long standing is not new
			FriendData requester = nm.requestListData.accept_list.Values.Single();
			Assert.True(cm.RequestCountBatch.activeSelf);

			// A request sent from another player's row, then withdrawn from the row of the requests sent.
			Row(new FriendData { player_id = 3, player_name = "Rival" }).OnClickRequestOK();
			Assert.Equal(string.Format(ed.GetLanguageData("system_4"), "Rival"), Confirm());
			Row(nm.requestListData.request_list["3"]).OnClickRequestCancel();
			Assert.Equal(ed.GetLanguageData("ui_friend_0015"), Confirm());
			Assert.Empty(nm.requestListData.request_list);

			// The request received, refused from its row: its dialog shows the requester's last access.
			Row(requester).OnClickAcceptCanel();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_FriendDialogWindow);
			Assert.Equal(string.Format(ed.GetLanguageData("last_time_minute"), 1), cm.pageManager.dataPageFriendDialogWindow.friendListItem.lastPlayTimeObj.lastPlayTimeUnitValue.text);
			Assert.Equal(ed.GetLanguageData("ui_friend_0019"), Confirm());
			Assert.Empty(nm.requestListData.accept_list);
			Assert.Equal(new[] { "2" }, nm.friendListData.friend_list.Keys);
			Assert.False(cm.RequestCountBatch.activeSelf);
			// A request's accept from a player already a friend shows that, not the network error.
			Row(nm.friendListData.friend_list["2"]).OnClickAcceptOK();
			Assert.Equal(ed.GetLanguageData("system_83"), Confirm());

			// A withdrawal that cannot reach the server shows the network error, not that it cannot be withdrawn.
			Row(new FriendData { player_id = 3, player_name = "Rival" }).OnClickRequestOK();
			Confirm();
			GameStart.server.Stop();
			Row(nm.requestListData.request_list["3"]).OnClickRequestCancel();
			Assert.Equal(ed.GetLanguageData("system_491"), Confirm());
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The helper choice before a quest, left for the quest's team (whose scene's manager is not here) and
	// come back to with the team changed: the cached screen opens again, the team's upload's connecting
	// display closed, and its back key leads on to the play mode choice.
	[Fact]
	public void HelperChoiceComeBackToFromAChangedTeamOpensAgainWithTheBackKeyLive()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			Call(cb => nm.AddChara(new System.Collections.Generic.Dictionary<string, EventInfoData> { { "1", new EventInfoData { chara_id = 1002, num = 1 } } }, cb));
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_Support);
			FriendPageManager fpm = null;
			RunUntil(() => (fpm = Object.FindObjectOfType<FriendPageManager>()) != null && fpm.isReady);
			sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting);
			RunUntil(() => sm.nowScene.scene == SceneList.SceneLocation.ToString() && !sm.isTransiting);
			ed.userInfo.playerData.u_chara_team_mission["1"].member2_chara_no = 2;
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			GameStart.Run(300);
			Assert.Equal(TransitMode.Friend_Top_Support, fpm.transitMode);
			Assert.False(sm.isConnectOpen);
			sm.BackAction();
			RunUntil(() => sm.nowScene.scene == SceneList.SceneMission.ToString());
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
