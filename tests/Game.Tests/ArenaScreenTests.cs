using UnityEngine;
using Xunit;
using static Frames;

// The arena's job from the program's start: its team page left for the unit list's team edit (whose
// scene's manager is not here) and come back to.
public class ArenaScreenTests
{
	// The cached arena screen, come back to, lifts its fade and opens the team page again.
	[Fact]
	public void TheTeamPageComeBackToFromTheUnitListOpensAgain()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			new GameObject("pvp").AddComponent<HomeListItemPvP>().OnClickPvP();
			ArenaPageManager apm = null;
			RunUntil(() => (apm = Object.FindObjectOfType<ArenaPageManager>()) != null && apm.isReady);
			sm.TransitTo(TransitMode.Arena_Location);
			GameStart.Run(60);
			sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_PvPAddMulti);
			RunUntil(() => sm.nowScene.scene == SceneList.SceneUnit.ToString() && !sm.isTransiting);
			cm.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			GameStart.Run(120);
			Assert.Equal(TransitMode.Arena_Location, apm.transitMode);
			Assert.Equal(0f, cm.systemFade.fadeSprite.alpha);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
