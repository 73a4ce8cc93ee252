using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// The unit menu's job from the program's start: its rows, and the team row's team setting (whose
// scene's manager is not here, so the test edits the team as its page would) left back to the menu:
// the server refuses the team while it is over its cost, and takes it once it is not; a refusal as the
// session's first upload is not followed by the other teams' uploads. The other rows and the full unit
// list's dialog lead to the unit list's pages, whose scene's manager is not here: only their headers show.
public class UnitMenuScreenTests
{
	[Fact]
	public void TheMenusTeamRowsTeamOverItsCostIsKeptThereAndOnceWithinItIsUploadedOnTheWayBack()
	{
		EngineHost.Reset();
		Boot();
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;

			// The footer's unit button: the menu's rows in their order, each with its text.
			sm.LoadScene(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top);
			UnitMenuPageManager umpm = null;
			RunUntil(() => (umpm = Object.FindObjectOfType<UnitMenuPageManager>()) != null && umpm.isReady);
			RunUntil(() => UICamera.FirstEnabled() != null);
			InfiniteScrollUnitMenuListItem[] rows = umpm.dataPageUnitMenu.list.GetComponentsInChildren<InfiniteScrollUnitMenuListItem>(true);
			Assert.Equal(new[] { "common_name_10", "common_name_11", "common_name_13", "common_name_539", "common_name_14", "common_name_15", "system_771" }.Select(ed.GetLanguageData),
				rows.Select(r => r.label.text));
			// The header over the screen shows the menu's title.
			SystemTextPageManager stpm = SingleObject<SystemTextManager>.instance.stpm;
			Assert.True(stpm.pageHeader.isOn);
			Assert.Equal("ユニット", stpm.labelContents.sceneLabel.text);

			// The team row leads to the team setting.
			Assert.True(NGUIHost.Tap(rows[0].gameObject));
			RunUntil(() => sm.nowScene.scene == SceneList.SceneLocation.ToString());
			GameStart.Run(60);

			// Units 2-5 put into the main team's slots: cost 35, over the rank's 30. On the back (the scene's fade
			// sprite clear) the server refuses the team: the team cost dialog naming team 1, the team setting stays,
			// the team is still unsent.
			CharaTeamMissionData team = ed.userInfo.playerData.u_chara_team_mission["1"];
			team.member2_chara_no = 2; team.member3_chara_no = 3; team.member4_chara_no = 4; team.member5_chara_no = 5;
			cm.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			GameStart.Run(120);
			Assert.Equal(SceneList.SceneLocation.ToString(), sm.nowScene.scene);
			Assert.Equal(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
			CommonDialogBase window = CostDialog(cm);
			Assert.True(ed.ModifiedCharaTeamMissionData());
			Assert.True(NGUIHost.Tap(window.buttons[0].gameObject));
			GameStart.Run(60);

			// Unit 5 taken out (cost 26): the back reaches the menu, and the server holds the team.
			team.member5_chara_no = 0;
			sm.BackAction();
			RunUntil(() => sm.nowScene.scene == SceneList.SceneUnitMenu.ToString() && umpm.transitMode == TransitMode.UnitMenu_Top);
			Assert.False(ed.ModifiedCharaTeamMissionData());
			Assert.Equal("ユニット", stpm.labelContents.sceneLabel.text);
			Call(cb => nm.Player(cb));
			team = ed.userInfo.playerData.u_chara_team_mission["1"];
			Assert.Equal(new ulong[] { 1, 2, 3, 4, 0 }, new[] { team.member1_chara_no, team.member2_chara_no, team.member3_chara_no, team.member4_chara_no, team.member5_chara_no });
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The session's first upload: the team setting's edit (its commit raises the member change flag) left
	// for the home. The server refuses the quest team; its dialog stays up with the connecting display
	// closed, and the arena and league teams, never opened, are not uploaded after it. Then the server
	// cannot be reached.
	[Fact]
	public void AnOverCostTeamAsTheFirstUploadShowsItsDialogAndNoOtherTeamIsSent()
	{
		EngineHost.Reset();
		Boot();
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			sm.LoadScene(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top);
			UnitMenuPageManager umpm = null;
			RunUntil(() => (umpm = Object.FindObjectOfType<UnitMenuPageManager>()) != null && umpm.isReady && UICamera.FirstEnabled() != null);
			sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top);
			RunUntil(() => sm.nowScene.scene == SceneList.SceneLocation.ToString());
			GameStart.Run(60);

			CharaTeamMissionData team = ed.userInfo.playerData.u_chara_team_mission["1"];
			team.member2_chara_no = 2; team.member3_chara_no = 3; team.member4_chara_no = 4; team.member5_chara_no = 5;
			ed.isMemberChange = true;
			cm.systemFadeSprite.color = Color.clear;
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			GameStart.Run(120);
			Assert.Equal(SceneList.SceneLocation.ToString(), sm.nowScene.scene);
			Assert.Equal(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
			CostDialog(cm);
			Assert.False(sm.isConnectOpen);
			// No other team was taken after the refusal: the member change flag still stands.
			Assert.True(ed.isMemberChange);

			// Within its cost, with the server down: the upload's connecting display closes, the team setting
			// stays with the team unsent and the back key live.
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(60);
			team.member5_chara_no = 0;
			GameStart.server.Stop();
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			GameStart.Run(120);
			Assert.False(sm.isConnectOpen);
			Assert.Equal(TransitMode.Common_In, cm.pageManager.transitMode);
			Assert.Equal(SceneList.SceneLocation.ToString(), sm.nowScene.scene);
			Assert.True(ed.ModifiedCharaTeamMissionData());
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The menu's other rows: each asks for the unit list's scene (not here) in its row's mode under its
	// header (the album's row is scrolled to), whose help shows its page, and the back key returns to the menu.
	[Fact]
	public void TheMenusRowsOpenTheirUnitListPagesUnderTheirHeadersAndTheBackKeyReturns()
	{
		EngineHost.Reset();
		Boot();
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			SystemTextPageManager stpm = SingleObject<SystemTextManager>.instance.stpm;
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			var rows = new[] { (2, TransitMode.Unit_EvolveSelect, "ユニット選択", "4_1"), (3, TransitMode.Unit_ExceedLimitSelect, "限界突破", "4_8"), (4, TransitMode.Unit_SellAddMulti, "売却", null),
				(5, TransitMode.Unit_Top, "ユニット一覧", null), (6, TransitMode.Unit_Album_Top, "図鑑", null), (7, TransitMode.Unit_Material, "素材一覧", null) };
			foreach ((int menuId, TransitMode mode, string header, string help) in rows)
			{
				UnitMenuPageManager umpm = OpenMenu();
				if (menuId == 6) { umpm.dataPageUnitMenu.list.table.Scroll(umpm.dataPageUnitMenu.list.table.scrollMax); }
				InfiniteScrollUnitMenuListItem row = null;
				RunUntil(() => (row = umpm.dataPageUnitMenu.list.GetComponentsInChildren<InfiniteScrollUnitMenuListItem>()
					.FirstOrDefault(r => ((InfiniteScrollUnitMenuListItem.UnitMenu)r.itemData).menuData.menuId == menuId)) != null);
				Assert.True(NGUIHost.Tap(row.gameObject));
				RunUntil(() => sm.nowScene.scene == SceneList.SceneUnit.ToString() && !sm.isTransiting);
				Assert.Equal(mode, (TransitMode)(int)ed.transitParam.to);
				Assert.Equal(header, stpm.labelContents.sceneLabel.text);
				// The header's help (evolution, limit break) shows its page; the back key closes it.
				Assert.Equal(help != null, stpm.labelContents.helpButton.activeSelf);
				if (help != null)
				{
					CommonManager cm = SingleObject<CommonManager>.instance;
					cm.OpenHelpPageDialog();
					RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_OtherMenu_HelpDescription);
					GameStart.Run(2);
					Assert.Equal(ed.GetLanguageData("help_title_" + help), cm.pageManager.dataDescription.title.text);
					sm.BackAction();
					RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_In);
				}
				sm.BackAction();
				RunUntil(() => sm.nowScene.scene == SceneList.SceneUnitMenu.ToString() && umpm.transitMode == TransitMode.UnitMenu_Top && !sm.isTransiting);
				Assert.Equal("ユニット", stpm.labelContents.sceneLabel.text);
			}
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// With the unit list full, the move to the stories (the home's story button) opens the full list's
	// dialog; its sale and fusion buttons open the unit list's sale and base selections, as the menu's rows do,
	// and the back key there returns to the menu.
	[Fact]
	public void AFullUnitListsSaleAndFusionButtonsOpenTheSaleAndTheFusionBaseSelections()
	{
		EngineHost.Reset();
		Boot();
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			SystemTextPageManager stpm = SingleObject<SystemTextManager>.instance.stpm;
			Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> {
				{ "1", new EventInfoData { chara_id = 1002, num = (uint)(ed.getCharaListMax - ed.userCharas.Count) } } }, cb));
			Call(cb => nm.Player(cb));
			cm.systemFadeSprite.color = Color.clear;
			foreach ((int button, TransitMode mode, string header) in new[] { (0, TransitMode.Unit_SellAddMulti, "売却"), (2, TransitMode.Unit_MixSelect, "ユニット選択") })
			{
				OpenMenu();
				sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_PlayMode);
				RunUntil(() => cm.isOpenCharaListFullDialog);
				Assert.True(NGUIHost.Tap(cm.pageManager.dataPageCharaListFullDialogWindow.window.buttons[button].gameObject));
				RunUntil(() => sm.nowScene.scene == SceneList.SceneUnit.ToString() && !sm.isTransiting);
				Assert.Equal(mode, (TransitMode)(int)ed.transitParam.to);
				RunUntil(() => stpm.labelContents.sceneLabel.text == header);
				sm.BackAction();
				RunUntil(() => sm.nowScene.scene == SceneList.SceneUnitMenu.ToString() && !sm.isTransiting);
			}
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The footer's unit button: the menu, ready to be tapped.
	static UnitMenuPageManager OpenMenu()
	{
		SceneManager sm = SingleObject<SceneManager>.instance;
		sm.LoadScene(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top);
		UnitMenuPageManager umpm = null;
		RunUntil(() => (umpm = Object.FindObjectOfType<UnitMenuPageManager>()) != null && umpm.isReady && umpm.transitMode == TransitMode.UnitMenu_Top && !sm.isTransiting);
		RunUntil(() => UICamera.FirstEnabled() != null);
		return umpm;
	}

	// Past the tutorial, with units 1002-1005 added (chara_no 2-5) as the debug page adds them.
	static void Boot()
	{
		GameStart.Boot(600);
		NetworkManager nm = SingleObject<NetworkManager>.instance;
		Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
		SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
		Dictionary<string, EventInfoData> units = new Dictionary<string, EventInfoData>();
		for (uint i = 1; i <= 4; i++) { units.Add(i.ToString(), new EventInfoData(i, 1, (uint)GameConfig.PresentItemType.Charactor) { chara_id = 1001 + i, chara_level = 1 }); }
		Call(cb => nm.AddChara(units, cb));
	}

	// The team cost dialog naming team 1.
	static CommonDialogBase CostDialog(CommonManager _cm)
	{
		CommonDialogBase window = _cm.pageManager.dataPageConfirmDialogWindow.window;
		Assert.Equal("チームコスト超過", window.headerLabel.text);
		Assert.Equal("選択しているユニットたちのCostが、選択チームの最大Costを超えています。\n(#チーム [ff0000]1[-])", window.bodyLabel.text);
		return window;
	}
}
