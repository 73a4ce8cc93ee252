using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartBootsThroughTheStartUpCallToTheHomeScreen()
	{
		EngineHost.Reset();
		GameStart.Boot(60);
		try
		{
			// The shared managers the boot scene's manager made.
			CommonManager cm = Object.FindObjectOfType<CommonManager>();
			TutorialManager tm = Object.FindObjectOfType<TutorialManager>();
			Assert.NotNull(cm);
			Assert.NotNull(tm);
			GameStart.Run(540);

			NetworkManager nm = SingleObject<NetworkManager>.instance;
			Assert.Equal((int)StatusCode.OK, nm.startUpData.status_code);
			Assert.True(SceneManager.isInitializeCommon);
			HomeManager home = Object.FindObjectOfType<HomeManager>();
			Assert.NotNull(home);
			Assert.True(home.isReady);
			Assert.Equal(SceneList.SceneHome.ToString(), SingleObject<SceneManager>.instance.nowScene.scene);

			// They live on past the boot scene: the home has the same ones.
			Assert.True(cm);
			Assert.Same(cm, SingleObject<CommonManager>.instance);
			Assert.True(tm);
			Assert.Same(tm, SingleObject<TutorialManager>.instance);

			// The player's record came from the server: its player id, name and the day's first login,
			// and the home's header shows it.
			ExternalData ed = SingleObject<ExternalData>.instance;
			Assert.Equal(1ul, ed.getPlayerId);
			Assert.Equal("Player", ed.getPlayerName);
			Assert.Equal(1u, ed.userInfo.dateData.login_total_count);
			Assert.Equal("Player", cm.pageManager.dataPageCommon.header.nameLabel.text);
			Assert.Equal("1", home.presentBoxCountLabel.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void AFailedStartUpCallRetriedAfterTheServerComesBackReachesTheHome()
	{
		EngineHost.Reset();
		GameStart.Boot(0);
		int port = new System.Uri(GameStart.server.Url).Port;
		GameStart.server.Stop();
		try
		{
			GameStart.Run(120);
			CommonManager cm = SingleObject<CommonManager>.instance;
			Assert.Equal(SceneList.SceneBoot.ToString(), SingleObject<SceneManager>.instance.nowScene.scene);

			// The server is back; the error dialog's OK boots again.
			GameStart.server = new GameServer.Server();
			GameStart.server.Start(port);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(600);
			Assert.Equal(SceneList.SceneHome.ToString(), SingleObject<SceneManager>.instance.nowScene.scene);
			Assert.True(Object.FindObjectOfType<HomeManager>().isReady);

			// A session's state (a league match's, a clear's result, a unit chosen), then a call that fails: the error
			// dialog's OK reboots, and the rebooted home starts with that state cleared.
			ExternalData ed = SingleObject<ExternalData>.instance;
			ed.isMatched = true;
			ed.myLeagueTeam = ed.otherLeagueTeam = new ExternalData.LeagueTeam();
			ed.battleMode = GameConfig.BattleMode.League;
			ed.missionResultData = new ExternalData.MissionResultData { getExp = 10 };
			ed.selectCharaList.Add(null);
			GameStart.server.Stop();
			bool failed = false;
			SingleObject<NetworkManager>.instance.Player(res => failed = !NetworkManager.IsConflictResponseOk((StatusCode)res.status_code));
			Frames.RunUntil(() => failed);
			GameStart.server = new GameServer.Server();
			GameStart.server.Start(port);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(600);
			Assert.True(Object.FindObjectOfType<HomeManager>().isReady);
			Assert.Equal((false, null, null, GameConfig.BattleMode.Normal, 0u, 0), (ed.isMatched, ed.myLeagueTeam, ed.otherLeagueTeam, ed.battleMode, ed.missionResultData.getExp, ed.selectCharaList.Count));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void ANewsBannerOnTheHomeOpensTheNewsPageInTheWebView()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			SingleObject<UIManager>.instance.OnClickHomeBanner(1u);
			GameStart.Run(5);
			Assert.Equal(WebviewPageManager.GetPageURL("news.html", "id=1"), SingleObject<WebViewManager>.instance.previousURL);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A home banner whose link (its scene, a URL query as the web view's links are) names the summon screen
	// opens that screen.
	[Fact]
	public void AHomeBannersSceneLinkOpensItsScreen()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			BannerHomeBase banner = Object.FindObjectOfType<HomeManager>().homeBannerRollListAdviser.bannerHomes.Single();
			banner.data.scene = "scene=SceneGacha&to=" + (int)TransitMode.Gasha_Top;
			banner.OnClickHomeBanner();
			GashaPageManager gpm = null;
			Frames.RunUntil(() => (gpm = Object.FindObjectOfType<GashaPageManager>()) != null && gpm.isReady);
			Assert.Equal(SceneList.SceneGacha.ToString(), SingleObject<SceneManager>.instance.nowScene.scene);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void TheHomeShowsItsBannerAndOnReturnTheNewPresentCount()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			HomeManager home = Object.FindObjectOfType<HomeManager>();
			SceneManager sm = SingleObject<SceneManager>.instance;
			// The home banner's image came from the server, so the banner stays on the roll list; the
			// entry's popups have run (none is due).
			Assert.True(SingleObject<ExternalData>.instance.banners.ContainsKey(2));
			Assert.True(home.homeBannerRollListAdviser.bannerHomes.Single());
			Assert.True(SingleObject<UIManager>.instance.isEndHomePopupAction);

			// An achievement's reward goes to the present box; back on the home from another screen the
			// badge counts it.
			Frames.Call(cb => SingleObject<NetworkManager>.instance.AchievementList(cb));
			SingleObject<NetworkManager>.instance.AchievementGet(new List<uint> { 1 }, null);
			GameStart.Run(60);
			// The client's record shows it received, so the rebuilt list no longer offers it.
			Assert.True(SingleObject<ExternalData>.instance.IsReceiveAchievement(1));
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
			GameStart.Run(300);
			// A league team change (its team kept as the league scene keeps it on entry) is uploaded on the
			// move home, behind the connect display.
			ExternalData ed = SingleObject<ExternalData>.instance;
			ed.CacheCharaTeamLeagueData();
			ed.SetCurrentLeagueTeamNo(2);
			// A news for the home is open (the server's masters have none).
			SingleObject<NetworkManager>.instance.startUpData.m_news = new Dictionary<string, Net.NewsData> { { "1", new Net.NewsData { news_id = 1,
				url = "scene=SceneHome&to=" + (int)TransitMode.Home_Home, op_date = System.DateTime.Now.AddDays(-1), ed_date = System.DateTime.Now.AddDays(1) } } };
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			GameStart.Run(300);
			Assert.True(home.isReady);
			Assert.Equal(TransitMode.Home_Home, home.transitMode);
			Assert.Equal("2", home.presentBoxCountLabel.text);
			Assert.False(ed.ModifiedCharaTeamLeagueData());
			Assert.False(sm.isConnectOpen);
			Assert.Equal(TransitMode.Common_In, SingleObject<CommonManager>.instance.pageManager.transitMode);

			// The news opened as the home's popup and is counted as seen; its close link lets the next popup open.
			WebViewManager wvm = SingleObject<WebViewManager>.instance;
			Assert.Equal(TransitMode.Webview_NewsWebview, wvm.wvpm.transitMode);
			Assert.Equal(1, ed.userInfo.GetPlayNewsCount(1));
			Assert.False(SingleObject<UIManager>.instance.isEndHomePopupAction);
			wvm.OpenCallbackWebview(WebviewPageManager.GetPageURL("news.html", "id=1&close"));
			GameStart.Run(5);
			Assert.Equal(TransitMode.Transit_NONE, wvm.wvpm.transitMode);
			Assert.True(SingleObject<UIManager>.instance.isEndHomePopupAction);

			// Seen once, it does not open again; a news page's scene link closes the view and moves there.
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
			GameStart.Run(300);
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			GameStart.Run(300);
			Assert.Equal(TransitMode.Transit_NONE, wvm.wvpm.transitMode);
			SingleObject<UIManager>.instance.OnClickHomeBanner(1u);
			GameStart.Run(5);
			wvm.OpenCallbackWebview("scene=SceneFriend&to=" + (int)TransitMode.Friend_Top);
			GameStart.Run(300);
			Assert.Equal(TransitMode.Transit_NONE, wvm.wvpm.transitMode);
			Assert.Equal(SceneList.SceneFriend.ToString(), sm.nowScene.scene);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
