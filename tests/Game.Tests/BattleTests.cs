using System;
using System.Collections.Generic;
using Net;
using UnityEngine;
using Xunit;

// Issue 6: the battle scene, from the program's start into a solo battle.
public class BattleTests
{
	// Runs frames until the condition holds (or a limit passes).
	static void RunUntil(Func<bool> _done, int _limit = 2000)
	{
		for (int i = 0; i < _limit && !_done(); i++) { GameStart.Run(1); }
		Assert.True(_done());
	}

	// Makes a call and runs frames until its answer is in.
	static void Call(Action<Action<CommonData>> _call)
	{
		CommonData res = null;
		_call(r => res = r);
		RunUntil(() => res != null);
		Assert.Equal((int)StatusCode.OK, res.status_code);
	}

	// Boots, puts the player's unit in the quest team and sends it as the team page does, starts the
	// mission on the server and loads the battle as the mission page does. The battle's scene sets up
	// GameManager, its page manager and the solo process, then its start-up load stops where the
	// scene's authored objects are needed: BattleProcessSolo.Initialize hangs each buddy's unit frame
	// on container.unitFrameParents, which the unwritten scene leaves empty (and after it the map
	// load needs the mission's map list from the master data asset, also not here).
	[Fact]
	public void SoloBattleStartsOnTheServerAndSetsUpTheBattleScene()
	{
		EngineHost.Reset();
		try
		{
			GameStart.Boot(600);
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));

			ed.userInfo.playerData.u_chara_team_mission = new Dictionary<string, CharaTeamMissionData>
			{
				{ "1", new CharaTeamMissionData { team_no = 1, main_team_flag = 1, member1_chara_no = 1 } },
			};
			Call(cb => nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission, cb));
			ed.CacheCharaTeamMissionData();
			Assert.Equal(1ul, ed.getCurrentTeamAddFriendCharaDatas[0].chara_no);

			uint stamina = ed.getStamina;
			ed.missionId = 100001u;
			ed.battleMode = GameConfig.BattleMode.Normal;
			Call(cb => nm.StartSolo(ed.missionId, new ushort[0], 0, 0, 0, 0, 0, 0, 0, cb));
			Assert.False(string.IsNullOrEmpty(ed.userInfo.hash));
			Assert.Equal(stamina - 1, ed.getStamina);

			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
			GameManager gm = null;
			RunUntil(() => (gm = GameManager.instance) != null && gm.bpMng != null && gm.bpMng.isReady);
			GameStart.Run(120);

			Assert.Equal(SceneList.SceneBattle.ToString(), SingleObject<SceneManager>.instance.nowScene.scene);
			Assert.NotNull(gm.container);
			Assert.Equal(GameConfig.BattleMode.Normal, gm.battleMode);
			Assert.Equal(TransitMode.Battle_Main, gm.bpMng.transitMode);
			// The start-up load runs behind the connect display, which shows its progress: it has
			// passed the sync and reached the setting step (2 of 19) where the solo process is set up.
			Assert.True(SingleObject<SceneManager>.instance.isConnectOpen);
			Assert.Equal("10%", SingleObject<CommonManager>.instance.pageManager.dataPageConnecting.progressLabel.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
