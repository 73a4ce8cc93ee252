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
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
