using System.Linq;
using UnityEngine;
using Xunit;
using static Frames;

// The other menu's common windows that a screen reaches: the help of the screen's header.
public class OtherMenuScreenTests
{
	[Fact]
	public void TheFusionHeadersHelpShowsItsHelpPage()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			SystemTextPageManager stpm = SingleObject<SystemTextManager>.instance.stpm;
			Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;

			// The fusion screen's header shows its name and the help button.
			SceneManager sm = SingleObject<SceneManager>.instance;
			sm.LoadScene(SceneList.SceneMix, TransitMode.Mix_Top);
			RunUntil(() => sm.nowScene.scene == SceneList.SceneMix.ToString() && !sm.isTransiting);
			// The scene's ten material slots, which the fusion page fills once its fade ends.
			MixMaterialBoard board = Object.FindObjectOfType<MixPageManager>().dataPageMixTop.mixMaterialBoard;
			for (int i = 0; i < 10; i++) { board.materialParentList.Add(new GameObject("Slot" + i).transform); }
			Assert.Equal(ed.GetLanguageData("common_name_11"), stpm.labelContents.sceneLabel.text);
			Assert.True(stpm.labelContents.helpButton.activeSelf);

			// The help button's tap (wired in the system text prefab, not here) opens the header's help.
			cm.OpenHelpPageDialog();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_OtherMenu_HelpDescription);
			GameStart.Run(2);
			CommonPageManager.DataDescription help = cm.pageManager.dataDescription;
			Assert.Equal(ed.GetLanguageData("help_title_3_6"), help.title.text);
			Assert.Equal(ed.GetLanguageData("help_text_3_6"), help.rootParent.GetComponentInChildren<UILabel>().text);

			cm.pageManager.OnClickCloseOtherMenuHelpDescription();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_In);
			GameStart.Run(30);

			// A help text that begins with a picture shows the picture, not its name as text.
			SingleObject<ResourceManager>.instance.getLanguageString["help_text_3_6"] = "[(2D)help_picture]" + ed.GetLanguageData("help_text_3_6");
			cm.OpenHelpPageDialog();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_OtherMenu_HelpDescription);
			GameStart.Run(2);
			Assert.DoesNotContain("help_picture", help.rootParent.GetComponentsInChildren<UILabel>().Select(l => l.text));
			Assert.NotNull(help.rootParent.GetComponentInChildren<UITexture>());
			cm.pageManager.OnClickCloseOtherMenuHelpDescription();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_In);
			// The close leaves no back key of the help's: the next back key (the scene's fade sprite clear) leaves the fusion
			// screen for its unit choice.
			cm.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			RunUntil(() => sm.nowScene.scene == SceneList.SceneUnit.ToString() && !sm.isTransiting);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
