using UnityEngine;
using Xunit;

// A new player's boot goes into the tutorial; the debug page's tutorial end frees the home.
public class TutorialTests
{
	// The server's player has not done the tutorial: the boot opens the home and starts the steps of
	// progress 0 there. The start event passes on to the first message, whose full-screen collider a
	// tap moves on to the next step. The scene would hold the collider's tutorial button and the
	// window's opening tween (taps wait until it has played); the test supplies both.
	[Fact]
	public void NewPlayerBootsIntoTheTutorialAndATapMovesItOn()
	{
		EngineHost.Reset();
		try
		{
			GameStart.Boot(600);
			ExternalData ed = SingleObject<ExternalData>.instance;
			TutorialManager tm = SingleObject<TutorialManager>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			Assert.True(ed.isTutorialOpen);
			Assert.Equal(SceneList.SceneHome.ToString(), sm.nowScene.scene);
			Assert.Equal(TutorialManager.TutorialState.Play, tm.tutorialState);
			Assert.Equal((int)TutorialDataAsset.Categorys.FocusEvent, sm.getNowPlayTutorialData.category);
			Assert.Equal("ようこそ！\nまずは遊び方を説明します。", tm.tpm.dataTutorialCommon.naviMessageWindowLeft.naviMessageLabel.text);
			Assert.True(tm.tpm.touchEventCollider.enabled);

			// A tap while the window is still opening is refused and does not use up the step.
			Tween open = tm.tpm.rootPageNaviCharaMessageLeft.GetComponent<Tween>();
			open.SetStartIn(open.type);
			tm.tpm.touchEventCollider.gameObject.AddComponent<TutorialEventButton>();
			Assert.True(NGUIHost.Tap(tm.tpm.touchEventCollider.gameObject));
			GameStart.Run(30);
			Assert.Equal((int)TutorialDataAsset.Categorys.FocusEvent, sm.getNowPlayTutorialData.category);
			Assert.True(NGUIHost.Tap(tm.tpm.touchEventCollider.gameObject));
			GameStart.Run(120);
			Assert.Equal((int)TutorialDataAsset.Categorys.TouchEvent, sm.getNowPlayTutorialData.category);
			Assert.Equal("ストーリーをタップして、最初のミッションに挑戦しましょう。", tm.tpm.dataTutorialCommon.naviMessageWindowLeft.naviMessageLabel.text);

			// The Story item of the home's carousel (HomeRollListAdviser.homeListItems), marked in the scene as
			// the one the tutorial guides to, answers; the team's cost is within the rank's, so it moves on.
			HomeListItemStory story = new GameObject("Story").AddComponent<HomeListItemStory>();
			story.isOn = true;
			story.OnClickStoryMission();
			GameStart.Run(120);
			Assert.Equal(SceneList.SceneMission.ToString(), sm.nowScene.scene);
			Assert.Equal(TransitMode.Mission_Story_Stage_Normal, (TransitMode)(int)ed.transitParam.to);

			// The debug page's tutorial end sends 7 and reboots: the home's items then answer a tap, unmarked too.
			sm.LoadScene(SceneList.SceneDebugAPI, TransitMode.Debug_APITop);
			GameStart.Run(300);
			Object.FindObjectOfType<DebugAPIPageManager>().OnClickTutoriaEnd();
			GameStart.Run(120);
			Assert.True(NGUIHost.Tap(SingleObject<CommonManager>.instance.pageManager.dataPageConfirmFrameWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => sm.nowScene.scene == SceneList.SceneHome.ToString() && Object.FindObjectOfType<HomeManager>() != null);
			Assert.False(ed.isTutorialOpen);
			new GameObject("Story").AddComponent<HomeListItemStory>().OnClickStoryMission();
			GameStart.Run(120);
			Assert.Equal(SceneList.SceneMission.ToString(), sm.nowScene.scene);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// Boots to the tutorial's first message with the scene's opening tween and tutorial button supplied, and taps it
	// on to the Story step.
	static TutorialManager BootToTheStoryStep()
	{
		GameStart.Boot(600);
		TutorialManager tm = SingleObject<TutorialManager>.instance;
		Tween open = tm.tpm.rootPageNaviCharaMessageLeft.GetComponent<Tween>();
		open.SetStartIn(open.type);
		tm.tpm.touchEventCollider.gameObject.AddComponent<TutorialEventButton>();
		GameStart.Run(60);
		Assert.True(NGUIHost.Tap(tm.tpm.touchEventCollider.gameObject));
		GameStart.Run(120);
		Assert.Equal((int)TutorialDataAsset.Categorys.TouchEvent, SingleObject<SceneManager>.instance.getNowPlayTutorialData.category);
		return tm;
	}

	// Makes a debug page's tutorial call, whose dialog's OK reboots to the home.
	static void DebugReboot(System.Action<DebugAPIPageManager> _call)
	{
		SceneManager sm = SingleObject<SceneManager>.instance;
		sm.LoadScene(SceneList.SceneDebugAPI, TransitMode.Debug_APITop);
		GameStart.Run(300);
		_call(Object.FindObjectOfType<DebugAPIPageManager>());
		GameStart.Run(120);
		Assert.True(NGUIHost.Tap(SingleObject<CommonManager>.instance.pageManager.dataPageConfirmFrameWindow.window.buttons[0].gameObject));
		Frames.RunUntil(() => sm.nowScene.scene == SceneList.SceneHome.ToString() && Object.FindObjectOfType<HomeManager>() != null);
		GameStart.Run(200);
	}

	// The tutorial ended at its Story step (the debug page's end): the rebooted home shows no navi window, mask,
	// focus, cursor or collider of that step, and announces the achievement categories opened once.
	[Fact]
	public void AfterTheTutorialsEndTheHomeKeepsNoStepsWindowOrMask()
	{
		EngineHost.Reset();
		try
		{
			TutorialManager tm = BootToTheStoryStep();
			Assert.NotEqual(0, tm.tpm.contents.childCount);
			DebugReboot(d => d.OnClickTutoriaEnd());
			Assert.False(SingleObject<ExternalData>.instance.isTutorialOpen);
			// The home announces the achievement categories that rank 1 opened (2 and 5), one window each with the
			// category's description; the window's close (the scene's button) moves on, and the next home announces none.
			foreach (int category in new[] { 2, 5 })
			{
				Assert.Equal(TransitMode.Tutorial_BeginnerDescription, tm.tpm.transitMode);
				Assert.Equal(category, tm.tpm.dataPageBeginnerAchievement.achievementData.category);
				Assert.Contains(SingleObject<ExternalData>.instance.GetLanguageData("achievement_category_text_" + category), tm.tpm.dataPageBeginnerDescription.rootParent.GetComponentInChildren<UILabel>().text);
				tm.tpm.OnClickBeginnerAchievementCancel();
				GameStart.Run(60);
			}
			Assert.Equal(TransitMode.Tutorial_None, tm.tpm.transitMode);
			Assert.Equal(0, tm.tpm.contents.childCount);
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			GameStart.Run(200);
			Assert.Equal(TransitMode.Tutorial_None, tm.tpm.transitMode);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The debug page's tutorial start (the player deleted) reboots into the first message again: a tap moves it on.
	[Fact]
	public void ATutorialStartedAgainMovesOnFromItsFirstMessage()
	{
		EngineHost.Reset();
		try
		{
			TutorialManager tm = BootToTheStoryStep();
			DebugReboot(d => d.OnClickTutoriaStart());
			SceneManager sm = SingleObject<SceneManager>.instance;
			Assert.Equal((int)TutorialDataAsset.Categorys.FocusEvent, sm.getNowPlayTutorialData.category);
			Assert.True(NGUIHost.Tap(tm.tpm.touchEventCollider.gameObject));
			GameStart.Run(120);
			Assert.Equal((int)TutorialDataAsset.Categorys.TouchEvent, sm.getNowPlayTutorialData.category);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
