using UnityEngine;
using Xunit;

public class DebugScreenTests
{
	[Fact]
	public void DebugItemChangeSetsTheJewelsOnTheServerAndTheInputShowsThem()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneDebugAPI, TransitMode.Debug_APITop);
			GameStart.Run(300);
			DebugAPIPageManager page = Object.FindObjectOfType<DebugAPIPageManager>();
			Assert.NotNull(page);
			Assert.True(page.isReady);
			ExternalData ed = SingleObject<ExternalData>.instance;
			uint jewel = ed.getPlayerJewel + 123;

			// Player API → item change → jewel: the input window opens holding the current count.
			page.OnClickPlayerAPI();
			GameStart.Run(30);
			page.OnClickModItem();
			GameStart.Run(30);
			page.OnClickModItemSelectJewel();
			GameStart.Run(30);
			UIInput input = page.dataPageModItemInputWindow.itemNumInput;
			Assert.Equal((jewel - 123).ToString(), input.label.text);

			input.value = jewel.ToString();
			page.OnClickModItemInputOK();
			GameStart.Run(120);
			Assert.Equal(jewel, ed.getPlayerJewel);

			// The result dialog's OK goes back to the item select; choosing jewel again shows the new count.
			CommonDialogBase dialog = SingleObject<CommonManager>.instance.pageManager.dataPageConfirmFrameWindow.window;
			Assert.True(NGUIHost.Tap(dialog.buttons[0].gameObject));
			GameStart.Run(30);
			Assert.Equal(TransitMode.Debug_ModItemSelect, (TransitMode)(int)ed.transitParam.to);
			page.OnClickModItemSelectJewel();
			GameStart.Run(30);
			Assert.Equal(jewel.ToString(), input.label.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void DebugAddAllUnitsShowsItsResultAndTheAddUnitPageShowsTheTypeAndTheCopies()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneDebugAPI, TransitMode.Debug_APITop);
			GameStart.Run(300);
			DebugAPIPageManager page = Object.FindObjectOfType<DebugAPIPageManager>();
			ExternalData ed = SingleObject<ExternalData>.instance;
			int owned = ed.userInfo.playerData.u_chara.Count;
			// The add-unit page's type slots and connect-skill labels, which the scene holds.
			DebugAPIPageManager.DataPageAddCharaParam param = page.dataPageAddCharaParam;
			for (int i = 0; i < param.charaType.Length; i++)
			{
				param.attrMask[i] = new GameObject("attrMask");
				param.charaType[i] = new GameObject("charaType");
				param.charaTypeLabel[i] = param.charaType[i].AddComponent<UILabel>();
			}
			for (int i = 0; i < param.connectSkillLabel.Length; i++)
			{
				param.connectSkillLabel[i] = new GameObject("connectSkillLabel").AddComponent<UILabel>();
				param.connectSkillConditionsLabel[i] = new GameObject("connectSkillConditionsLabel").AddComponent<UILabel>();
			}

			// Unit API → add all units → yes: the units go out in their batch and the result dialog follows the reply.
			page.OnClickCharaAPI();
			GameStart.Run(30);
			page.OnClickAddCharaAll();
			GameStart.Run(30);
			CommonManager cm = SingleObject<CommonManager>.instance;
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageFrameWindow.window.buttons[0].gameObject));
			CommonDialogSetting result = cm.pageManager.dataPageConfirmFrameWindow;
			Frames.RunUntil(() => result.window != null && result.window.bodyLabel.text == "キャラクターを一括で追加しました");
			Assert.Equal(owned + ed.gameUnits.Count, ed.userInfo.playerData.u_chara.Count);

			// The add-unit page shows the first unit with its type and the copy just added.
			Assert.True(NGUIHost.Tap(result.window.buttons[0].gameObject));
			GameStart.Run(30);
			page.OnClickAddChara();
			GameStart.Run(30);
			Assert.Equal("攻撃", param.charaTypeLabel[0].text);
			Assert.Equal("所持数：2", param.theNumberOfPossessionLabel.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void DebugMissionOpenAlbumAllAndNoPvPRowsReachTheServerAndShowTheirTexts()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneDebugAPI, TransitMode.Debug_APITop);
			GameStart.Run(300);
			DebugAPIPageManager page = Object.FindObjectOfType<DebugAPIPageManager>();
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;

			// Mission API → mission progress → open normal: the normal mission goes out cleared, the hard one stays out.
			page.OnClickMissionAPI();
			GameStart.Run(30);
			page.OnClickModMission();
			GameStart.Run(30);
			page.OnClickOpenNormalMission();
			Frames.RunUntil(() => cm.pageManager.dataPageConfirmFrameWindow.window != null && cm.pageManager.dataPageConfirmFrameWindow.window.bodyLabel.text == "ミッションの進捗を更新しました");
			Assert.Equal(1, ed.getPlayerMissionClearData["100001"].clear_flag);
			Assert.False(ed.getPlayerMissionClearData.ContainsKey("100002"));
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmFrameWindow.window.buttons[0].gameObject));
			GameStart.Run(30);

			// Unit API → album → register all → yes: every unit of the album goes out and the player's book holds them.
			page.OnClickCharaAPI();
			GameStart.Run(30);
			page.OnClickModCharaBook();
			GameStart.Run(30);
			page.OnClickCharaSelectAll();
			GameStart.Run(30);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => cm.pageManager.dataPageConfirmFrameWindow.window.bodyLabel.text == "キャラクター図鑑を更新しました");
			Assert.Equal(ed.gameUnits.Count, ed.userInfo.playerData.u_chara_book.Count);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmFrameWindow.window.buttons[0].gameObject));
			GameStart.Run(30);

			// PvP API → point, with no PvP open: the message reads as text, not as its key.
			page.OnClickPvPAPI();
			GameStart.Run(30);
			page.OnClickModPvPPoint();
			GameStart.Run(30);
			Assert.Equal("現在開催中の無幻城はありません。", cm.pageManager.dataPageConfirmFrameWindow.window.bodyLabel.text);

			// League lock state → the tutorial battle's button: the override holds through the next moves, and the league
			// opens locked; the reset gives the player's own state back.
			// (The window's four state buttons are the scene's; the scene saves no map of them, the window makes it.)
			DebugAPIPageManager.DataPageNinkaiLockStateWindow lockWindow = page.dataPageNinkaiLockStateWindow;
			lockWindow.StateChangeButtons = null;
			lockWindow.lockButton = new GameObject("lock").AddComponent<CommonButtonSetting>();
			lockWindow.achivementButton = new GameObject("achivement").AddComponent<CommonButtonSetting>();
			lockWindow.tutorialBatteleButton = new GameObject("tutorialBattele").AddComponent<CommonButtonSetting>();
			lockWindow.tutorialBatteleWinButton = new GameObject("tutorialBatteleWin").AddComponent<CommonButtonSetting>();
			page.OnClickLeagueLockState();
			GameStart.Run(30);
			page.OnClickLeagueLockStateUpdate(lockWindow.tutorialBatteleButton);
			SingleObject<UIManager>.instance.OnClickLeague();
			Frames.RunUntil(() => Object.FindObjectOfType<LeaguePageManager>()?.transitMode == TransitMode.League_TopLocked, 4000);
			page.OnClickLeagueLockStateReset();
			Assert.Equal(ExternalData.LeagueLockState.Open, ed.leagueLockState);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
