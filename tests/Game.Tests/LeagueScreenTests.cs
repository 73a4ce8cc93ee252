using System.Linq;
using Net;
using UnityEngine;
using Xunit;

// Issue 9: a screen's job from the program's start. The league top cannot open here: it needs the
// league season assets and the banner effects that the scene authors. So this is the friend screen's
// job: the friend list fetched and a received request accepted through FriendPageManager.
public class LeagueScreenTests
{
	// Runs frames until the call's callback arrives.
	static CommonData Call(System.Action<System.Action<CommonData>> _call)
	{
		CommonData res = null;
		_call(r => res = r);
		for (int i = 0; i < 2000 && res == null; i++) { GameStart.Run(1); }
		Assert.NotNull(res);
		return res;
	}

	[Fact]
	public void FriendScreenAcceptsARequestAndFetchesTheListAgain()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			// Another player asks to be friends (the server's debug call that the debug screen makes).
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.AddFriendRequest(cb)).status_code);

			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
			GameStart.Run(300);
			FriendPageManager fpm = Object.FindObjectOfType<FriendPageManager>();
			Assert.NotNull(fpm);
			Assert.True(fpm.isReady);

			Assert.Equal((int)StatusCode.OK, Call(cb => nm.FriendList(cb)).status_code);
			FriendData requester = nm.requestListData.accept_list.Values.Single();
			int friends = nm.friendListData.friend_list.Count;

			// The request's row, as the list makes it from its item prefab, and its accept button.
			FriendListItem row = new GameObject("row").AddComponent<FriendListItem>();
			row.SetFriendState(requester);
			row.OnClickAcceptOK();
			GameStart.Run(5);
			Assert.Equal(TransitMode.Common_FriendDialogWindow, cm.pageManager.transitMode);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageFriendDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(120);

			// The result dialog; closing it fetches the list again, now with the new friend.
			Assert.Equal(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(120);
			Assert.Empty(nm.requestListData.accept_list);
			Assert.Equal(friends + 1, nm.friendListData.friend_list.Count);
			Assert.True(nm.friendListData.friend_list.ContainsKey(requester.player_id.ToString()));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
