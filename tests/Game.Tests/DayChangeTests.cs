using UnityEngine;
using Xunit;
using static Frames;

// The day change while playing: the game was left open past midnight.
public class DayChangeTests
{
	// A move after midnight stops at the day change dialog; its OK boots again, whose Date call counts
	// the new day's login, and the home opens with no further dialog.
	[Fact]
	public void AMovePastMidnightShowsTheDayChangeAndItsOkBootsIntoTheNewDaysLogin()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			// Past the tutorial, as a player who has done it boots: its steps are not playing.
			Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
			GameStart.Run(300);

			// Midnight passes: the day the game recorded at its last move is the day before, and the
			// server's clock is on the day after its record of the login.
			ed.userInfo.lastAccessDay = System.DateTime.Now.AddDays(-1).Day;
			GameStart.server.clockOffset = System.TimeSpan.FromDays(1);
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.Equal(ed.GetLanguageData("system_225"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.Equal(SceneList.SceneFriend.ToString(), sm.nowScene.scene);
			Assert.Equal(System.DateTime.Now.Day, ed.userInfo.lastAccessDay);

			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			HomeManager home = null;
			RunUntil(() => (home = Object.FindObjectOfType<HomeManager>()) != null && home.isReady);
			Assert.Equal(SceneList.SceneHome.ToString(), sm.nowScene.scene);
			Assert.NotEqual(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
			Assert.Equal(2u, ed.userInfo.dateData.login_total_count);
			Assert.Equal(2u, ed.userInfo.dateData.login_continuity_count);
			Assert.Equal(1, ed.userInfo.dateData.login_total_flag);

			// The same day, the next move goes through.
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
			GameStart.Run(300);
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			GameStart.Run(300);
			Assert.Equal(SceneList.SceneHome.ToString(), sm.nowScene.scene);
			Assert.NotEqual(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The game is started again the next day against the same server (a player past the tutorial): the
	// save holds the day of the last move, the day before. The boot's own calls count the new day's
	// login, so it moves on to the home with no day change dialog.
	[Fact]
	public void AStartOnTheNextDayOpensTheHomeWithNoDayChangeDialog()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		GameServer.Server server = GameStart.server;
		try
		{
			Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			server.clockOffset = System.TimeSpan.FromDays(1);
			EngineHost.Reset();
			UserInfo saved = new UserInfo().Load();
			saved.lastAccessDay = System.DateTime.Now.AddDays(-1).Day;
			saved.Save();
			GameStart.Boot(0);
			GameStart.server.Stop();
			HttpConnect.serverUrl = server.Url;
			GameStart.Run(600);
			ExternalData ed = SingleObject<ExternalData>.instance;
			Assert.Equal(SceneList.SceneHome.ToString(), SingleObject<SceneManager>.instance.nowScene.scene);
			Assert.NotEqual(TransitMode.Common_ConfirmDialogWindow, SingleObject<CommonManager>.instance.pageManager.transitMode);
			Assert.Equal(2u, ed.userInfo.dateData.login_total_count);
			Assert.Equal(System.DateTime.Now.Day, ed.userInfo.lastAccessDay);
		}
		finally
		{
			server.Stop();
			EngineHost.Reset();
		}
	}
}
