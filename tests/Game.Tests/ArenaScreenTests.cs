using System.Linq;
using UnityEngine;
using Xunit;
using static Frames;

// The arena's job from the program's start: its team page left for the unit list's team edit (whose
// scene's manager is not here) and come back to, and its team's connect skills.
public class ArenaScreenTests
{
	// The team page shows each arena team on the list's items and shows them again when the list moves to another team.
	// The cached arena screen, come back to, lifts its fade and opens the team page again.
	// The connect skill button lists each of the team's units whose connect skill the others meet.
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
			ExternalData ed = SingleObject<ExternalData>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			// Two arena teams: the first with units 1001-1003 (chara_no 1-3), the second empty.
			Call(cb => nm.AddChara(new System.Collections.Generic.Dictionary<string, Net.EventInfoData> {
				{ "1", new Net.EventInfoData { chara_id = 1002, num = 1 } },
				{ "2", new Net.EventInfoData { chara_id = 1003, num = 1 } } }, cb));
			ed.userInfo.playerData.u_chara_team_pvp = new System.Collections.Generic.Dictionary<string, Net.CharaTeamPvPData>
			{
				{ "1", new Net.CharaTeamPvPData { team_no = 1, main_team_flag = 1, member1_chara_no = 1, member2_chara_no = 2, member3_chara_no = 3 } },
				{ "2", new Net.CharaTeamPvPData { team_no = 2 } },
			};
			Call(cb => nm.TeamPvP(ed.userInfo.playerData.u_chara_team_pvp, cb));
			new GameObject("pvp").AddComponent<HomeListItemPvP>().OnClickPvP();
			ArenaPageManager apm = null;
			RunUntil(() => (apm = Object.FindObjectOfType<ArenaPageManager>()) != null && apm.isReady);
			// The scene's list holds an item per team, each with its three unit slots.
			ArenaLocationRollListAdviser list = apm.dataPageArenaLocation.rollListAdviser;
			ArenaListItem[] items = new ArenaListItem[2];
			for (int i = 0; i < 2; i++)
			{
				items[i] = new GameObject("item" + i).AddComponent<ArenaListItem>();
				items[i].transform.parent = list.contents;
				items[i].itemUnits = items[i].TabItem.itemUnits = new[] { 0, 1, 2 }.Select(j => new GameObject("unit" + j).AddComponent<ArenaLocationListItemUnit>()).ToArray();
			}
			sm.TransitTo(TransitMode.Arena_Location);
			GameStart.Run(60);
			// Each item shows its team: its name, its total HP, its units.
			Assert.Equal(new[] { "1/2", "2/2" }, items.Select(i => i.deckNo.text));
			Assert.Equal(new[] { ed.GetPvPTeamTotalHp(1).ToString(), "0" }, items.Select(i => i.totalHp.text));
			Assert.Equal(1001u, items[0].TabItem.itemUnits[0]._unit.id);
			// Connect skill 1 asks for a unit of attribute 1, which only 1001 is: 1002 and 1003 meet it with 1001.
			items[0].OnClickConnectSkillButton();
			GameStart.Run(5);
			Assert.Equal("2", Object.FindObjectOfType<LocationConnectSkillWindowHeader>().countLabel.text);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageNested1Window.window.buttons[0].gameObject));
			GameStart.Run(30);
			// The second team gets the unit (as its edit would), then the list moves to it: the current team changes and
			// the items show the teams again.
			ed.userInfo.playerData.u_chara_team_pvp["2"].member1_chara_no = 1;
			list.springPanel.target = list.scrollView.localPosition = new Vector3(-list.itemSize, 0f, 0f);
			list.springPanel.enabled = true;
			GameStart.Run(5);
			Assert.Equal(2, ed.getCurrentPvPTeamNo);
			Assert.Equal(ed.GetPvPTeamTotalHp(2).ToString(), items[1].totalHp.text);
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
