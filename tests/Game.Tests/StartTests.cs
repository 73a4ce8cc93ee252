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
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			GameStart.Run(300);
			Assert.True(home.isReady);
			Assert.Equal(TransitMode.Home_Home, home.transitMode);
			Assert.Equal("2", home.presentBoxCountLabel.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
