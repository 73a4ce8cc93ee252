using UnityEngine;
using Xunit;

// Issue 17: a new player's boot goes into the tutorial.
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

			Tween open = tm.tpm.rootPageNaviCharaMessageLeft.GetComponent<Tween>();
			open.SetStartIn(open.type);
			tm.tpm.touchEventCollider.gameObject.AddComponent<TutorialEventButton>();
			GameStart.Run(30);
			Assert.True(NGUIHost.Tap(tm.tpm.touchEventCollider.gameObject));
			GameStart.Run(120);
			Assert.Equal((int)TutorialDataAsset.Categorys.TouchEvent, sm.getNowPlayTutorialData.category);
			Assert.Equal("ストーリーをタップして、最初のミッションに挑戦しましょう。", tm.tpm.dataTutorialCommon.naviMessageWindowLeft.naviMessageLabel.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
