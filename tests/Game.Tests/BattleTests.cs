using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// A solo battle from the program's start, played through the touch input to its end.
public class BattleTests
{
	static IEnumerable<CharacterUnit> Units(bool _enemy)
	{
		return UnityEngine.Object.FindObjectsOfType<CharacterUnit>().Where(u => u.isEnemy == _enemy && u.isAlive && u.isMounted);
	}

	// Boots, puts the player's unit in the quest team, starts the mission on the server and loads the
	// battle as the mission page does. The scene's three unit frames (GameReferenceContainer.unitFrameParents,
	// one per buddy) are not written, so the test supplies them before the start-up load hangs the units on them.
	// A new player (_tutorial) keeps the server's tutorial progress, so the battle plays its tutorial.
	// A tower floor (_tower) is started as the tower page does, with the tower's nine frames and three team roots.
	// A buddy (_buddy) has unit 1002 (chara_no 2, given as the debug page gives it) behind the front unit;
	// with _pair unit 1002 is the front of a second buddy instead. With _threeTeams the tower's three teams are units 1001,
	// 1003 and 1004 (chara_no 4, added as the others) alone, and the floor waits for the team to be chosen: the decide
	// button sends out the first.
	static GameManager StartBattle(uint _missionId, ulong _helperId, bool _tutorial = false, bool _tower = false, bool _buddy = false, bool _pair = false, bool _threeTeams = false, bool _ability = false)
	{
		GameStart.Boot(600);
		NetworkManager nm = SingleObject<NetworkManager>.instance;
		ExternalData ed = SingleObject<ExternalData>.instance;
		if (!_tutorial) { Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb)); }
		// The unit's record holds its first ability (the debug page's unit change).
		if (_ability) { CharaData chara = ed.userInfo.playerData.u_chara["1"]; chara.ability_count = 1; Call(cb => nm.ModChara(new Dictionary<string, CharaData> { { "1", chara } }, cb)); }
		if (_buddy || _pair) { Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> { { "1", new EventInfoData { chara_id = 1002, num = 1 } } }, cb)); }
		ed.userInfo.playerData.u_chara_team_mission = new Dictionary<string, CharaTeamMissionData>
		{
			{ "1", new CharaTeamMissionData { team_no = 1, main_team_flag = 1, member1_chara_no = 1, member2_chara_no = _buddy ? 2u : 0u, member3_chara_no = _pair ? 2u : 0u } },
		};
		Call(cb => nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission, cb));
		ed.CacheCharaTeamMissionData();

		uint stamina = ed.getStamina;
		ed.missionId = _missionId;
		ed.battleMode = GameConfig.BattleMode.Normal;
		if (_tower)
		{
			// The tower page: units 1001-1003 (chara_no 1-3, the last two added as the debug page adds them)
			// as the fronts of the first team's three buddies, the open tower's floor chosen, from the team's page.
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> {
				{ "1", new EventInfoData { chara_id = 1002, num = 1 } },
				{ "2", new EventInfoData { chara_id = 1003, num = 1 } },
				{ "3", new EventInfoData { chara_id = 1004, num = 1 } } }, cb));
			for (int i = 0; i < 3; i++) { ed.userInfo.towerTeams[i].teamNo = (uint)(i + 1); }
			ed.userInfo.towerTeams[0].member1CharaNo = 1;
			ed.userInfo.towerTeams[0].member3CharaNo = 2;
			ed.userInfo.towerTeams[0].member5CharaNo = 3;
			if (_threeTeams)
			{
				ed.userInfo.towerTeams[0].member3CharaNo = ed.userInfo.towerTeams[0].member5CharaNo = 0;
				ed.userInfo.towerTeams[1].member1CharaNo = 3;
				ed.userInfo.towerTeams[2].member1CharaNo = 4;
			}
			Assert.True(ed.SetTowerMissionData());
			Assert.Equal(_missionId, ed.missionId);
			ed.battleMode = GameConfig.BattleMode.Tower;
			ed.towerReturnTransitMode = TowerReturnTransitMode.BrigadeTeamTop;
		}
		ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(ed.GetMissionInfo(_missionId).subMission);
		Call(cb => nm.StartSolo(ed.missionId, new ushort[0], _helperId, 0, 0, 0, 0, 0, 0, cb));
		Assert.Equal(stamina - (uint)ed.GetMissionInfo(_missionId).stamina, ed.getStamina);

		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
		GameManager gm = null;
		RunUntil(() => (gm = GameManager.instance) != null && gm.container != null);
		// The tower's three teams of three buddies hang on nine frames under the teams' three roots.
		gm.container.unitFrameParents = Enumerable.Range(0, _tower ? 9 : 3).Select(i => new GameObject("UnitFrameParent" + i).transform).ToArray();
		if (_tower) { gm.container.unitFrameRoots = Enumerable.Range(0, 3).Select(i => new GameObject("UnitFrameRoot" + i).transform).ToArray(); }
		if (_threeTeams)
		{
			// The scene's three team buttons, each with its label script.
			gm.container.battleTowerManager.teamButtons = Enumerable.Range(0, 3).Select(i => { GameObject b = new GameObject("TeamButton" + i); b.AddComponent<TowerChangeTeamButton>().teamIndex = i; return b.AddComponent<UIButton>(); }).ToArray();
			RunUntil(() => gm.container.battleTowerManager.isSelectingTeam);
			Assert.True(NGUIHost.Tap(gm.container.battleTowerManager.decideButton.gameObject));
		}
		RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
		// A solo battle seeds its draws (hits, the enemy's moves) from the clock; a fixed seed from the first
		// touch on makes each run play the same battle.
		typeof(GameManager).GetField("rMT", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, new Utility.RandomMT(5489u));
		return gm;
	}

	// Presses the pointer at a point of the battle's view (the space of the units' viewPosition; on a mirrored field at
	// its mirrored point on the screen), holds it
	// and releases it, as a finger on the screen would: the battle's touch manager reads it through InputManager.
	internal static void Drag(GameManager _gm, Vector2 _view)
	{
		_gm.SafePointConvertToFollow(ref _view, true);
		// The guest of a league battle sees the field mirrored: its touch's x is read mirrored.
		if (GameBattle.GameUtility.mirrorWorld) { _view.x = -_view.x; }
		float scale = _gm.container.vrRoot.screenToVirtualScale;
		Input.SetMousePosition(new Vector3(_view.x / scale + Screen.width * 0.5f, _view.y / scale + Screen.height * 0.5f));
		Input.SetMouseButton(0, true);
		GameStart.Run(5);
		Input.SetMouseButton(0, false);
		GameStart.Run(1);
	}

	// Plays the player's turns until the condition holds: on each touch turn the front unit is dragged to
	// the point _aim gives (from the front unit and the nearest enemy), and the enemies' turns run.
	static void PlayTurns(GameManager _gm, Func<bool> _done, Func<CharacterUnit, CharacterUnit, Vector2> _aim)
	{
		for (int i = 0; i < 6000 && !_done(); i++)
		{
			if (_gm.GetPhase == GameManager.Phase.Touch)
			{
				CharacterUnit me = Acting(_gm);
				CharacterUnit enemy = Units(true).OrderBy(u => (u.viewPosition - me.viewPosition).sqrMagnitude).FirstOrDefault();
				if (enemy != null) { Drag(_gm, _aim(me, enemy)); }
			}
			GameStart.Run(1);
		}
		Assert.True(_done());
	}

	// The front unit of the buddy whose turn it is (the one a drag moves).
	internal static CharacterUnit Acting(GameManager _gm)
	{
		object process = typeof(GameManager).GetField("process", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_gm);
		return ((GameManager.BuddyUnit)process.GetType().GetProperty("selectBuddy").GetValue(process)).front;
	}

	// Next to the enemy (kept inside the field's touch area), on the side farthest from the front unit that
	// no other unit of the player's holds (a press there would pick that unit, not move the front one).
	internal static Vector2 NextTo(CharacterUnit _me, CharacterUnit _enemy)
	{
		Rect area = GameManager.touchArea;
		Vector2 half = GameManager.halfScreen;
		return new[] { Vector2.up, Vector2.right, Vector2.left, Vector2.down }
			.Select(d => _enemy.viewPosition + d * 80f + half)
			.Select(p => new Vector2(Mathf.Clamp(p.x, area.xMin + 1f, area.xMax - 1f), Mathf.Clamp(p.y, area.yMin + 1f, area.yMax - 1f)) - half)
			.OrderBy(p => Units(false).Any(u => u != _me && (u.viewPosition - p).sqrMagnitude <= u.radius * u.radius))
			.ThenByDescending(p => (p - _me.viewPosition).sqrMagnitude).First();
	}

	// The corner of the field's touch area farthest from the enemy that no unit of the player's holds (a drag moves).
	internal static Vector2 AwayFrom(CharacterUnit _me, CharacterUnit _enemy)
	{
		Rect area = GameManager.touchArea;
		return new[] { new Vector2(area.xMin + 40f, area.yMin + 40f), new Vector2(area.xMax - 40f, area.yMin + 40f), new Vector2(area.xMin + 40f, area.yMax - 40f), new Vector2(area.xMax - 40f, area.yMax - 40f) }
			.Select(p => p - GameManager.halfScreen)
			.Where(p => !Units(false).Any(u => (u.viewPosition - p).sqrMagnitude < 80f * 80f))
			.OrderByDescending(p => (p - _enemy.viewPosition).sqrMagnitude).First();
	}

	// A solo battle from the start: the normal attacks take the enemy's HP by the battle's rules until it
	// falls, the clear sends ResultSolo with the turn count and the result page shows the server's rewards
	// (the reward, the unit met for the first time, the helper's reward), where the back key is dead, then
	// leaves for the home. With 90 exp given first (as the debug page gives it), the clear's 10 reach rank 1's
	// total (ranktablebin): the home's header shows rank 2 and the stamina filled up to rank 2's 21, as the server holds them.
	[Fact]
	public void SoloBattleIsWonThroughTouchesAndShowsTheServersRewards()
	{
		EngineHost.Reset();
		try
		{
			// The friend of player.json helps (a helper's reward goes to the player).
			GameManager gm = StartBattle(100001u, 2);
			ExternalData ed = SingleObject<ExternalData>.instance;
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			Call(cb => nm.AddPlayerExp(90, cb));
			Call(cb => nm.Player(cb));
			CharacterUnit enemy = Units(true).Single();
			int hp = enemy.hp;
			PlayTurns(gm, () => enemy.hp < hp, NextTo);
			// A normal attack ("attack:x1") took off HP, not all of it in one blow.
			Assert.True(enemy.isAlive);
			PlayTurns(gm, () => gm.GetPhase == GameManager.Phase.GameClear, NextTo);
			Assert.False(enemy.isAlive);

			// After the clear effect the battle waits for a tap, then reports the clear and opens the result.
			uint exp = ed.userInfo.playerData.u_status.player_exp;
			int turns = gm.getTurn;
			GameStart.Run(300);
			Input.SetMouseButton(0, true);
			GameStart.Run(2);
			Input.SetMouseButton(0, false);
			BattleResultPageManager result = null;
			RunUntil(() => (result = UnityEngine.Object.FindObjectOfType<BattleResultPageManager>()) != null && result.isReady);

			// The server's rewards: 10 exp for each enemy level, the coins laid on the map, the enemy that
			// dropped a card (met for the first time), and the mission recorded as cleared.
			Assert.Equal(10u, ed.missionResultData.getExp);
			Assert.Equal(100u, ed.missionResultData.getCoin);
			Assert.Equal(10u, ed.missionResultData.getFriendPoint);
			Assert.Equal(exp + 10u, ed.userInfo.playerData.u_status.player_exp);
			Assert.True(ed.missionResultData.isClear);
			Assert.True(ed.IsMissionClear(100001u));
			Assert.Equal(1002u, ed.dropResultDataList.Single().charaData.chara_id);
			Assert.True(ed.dropResultDataList.Single().isNew);
			Assert.Equal(1u, ed.userInfo.playerData.u_mission["100001"].clear_count);
			// The mission's one sub-mission (clear within 10 turns) was reported and recorded.
			Assert.InRange(turns, 2, 10);
			Assert.Equal(new[] { true }, ed.GetSubMissionProgress(100001u));
			Assert.False(BattleInterruptedData.Load().useInterruption);

			// The reward page counts the exp and coins up to the reply's values (a tap while it counts skips
			// to them); the next tap moves on to the unit met first.
			Assert.Equal(TransitMode.BattleResult_MainReward, result.transitMode);
			RunUntil(() => result.dataPageMainReward.expLabel.text == "10");
			Assert.NotEqual("100", result.dataPageMainReward.coinLabel.text);
			result.OnClickNext();
			GameStart.Run(1);
			Assert.Equal(TransitMode.BattleResult_MainReward, result.transitMode);
			Assert.Equal("100", result.dataPageMainReward.coinLabel.text);
			Assert.Equal((exp + 10u).ToString(), result.dataPageMainReward.totalExpLabel.text);
			Assert.Equal(ed.userInfo.playerData.u_status.coin.ToString(), result.dataPageMainReward.totalCoinLabel.text);
			result.OnClickNext();
			Assert.Equal(TransitMode.BattleResult_FirstMeeting, result.transitMode);
			Assert.Equal(ed.GetLanguageData(ed.GetUnit(1002).langId), result.dataPageFirstMeeting.unitNameLabel.text);
			result.OnClickNext();
			Assert.Equal(TransitMode.BattleResult_GuestReward, result.transitMode);
			RunUntil(() => result.dataPageGuestReward.friendPointLabel.text == "10");
			Assert.Equal(ed.userInfo.playerData.u_status.friend_point.ToString(), result.dataPageGuestReward.totalFriendPointLabel.text);
			// The back key is dead on the result's pages (it only closes a dialog): the result stays.
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			GameStart.Run(200);
			Assert.True(result != null);
			result.OnClickNext();
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManager>() != null);
			GameStart.Run(60);
			CommonHeader header = SingleObject<CommonManager>.instance.pageManager.dataPageCommon.header;
			Assert.Equal("2", header.rankLabel.text);
			Assert.Equal("21", header.staminaInfo.staminaLabel.text);
			Call(cb => nm.Player(cb));
			Assert.Equal(2u, ed.getPlayerRank);
			Assert.Equal(21u, ed.getStamina);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// An attack's move that ends on a unit pushes it out (GameManager.PushUnit): the front unit is dropped 45
	// above the enemy (past the enemy's touch radius, well inside their two radii), the enemy's attack then
	// ends on it, and at the next touch turn the two stand apart.
	[Fact]
	public void AttackOntoAUnitPushesItOut()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 0);
			CharacterUnit me = Acting(gm);
			CharacterUnit enemy = Units(true).Single();
			Drag(gm, enemy.viewPosition + Vector2.up * 45f);
			RunUntil(() => gm.GetPhase != GameManager.Phase.Touch);
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			Assert.Equal(2, gm.getTurn);
			Assert.InRange((me.viewPosition - enemy.viewPosition).magnitude, me.radius + enemy.radius, float.MaxValue);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The waves are counted as they finish entering (the team's, then the enemies'), so the second
	// one's end plays the start effect and StartUpStatus: the front unit of a buddy shows its buddy status's
	// label at the first touch turn. A turn's save holds the two waves; the battle left for the home and resumed
	// from it (the flag ExternalData.isInterrupted that a resume prompt would set, none is written) skips their
	// entries up to the second and brings the enemy back as it was saved; the skipped team is still mounted.
	[Fact]
	public void SoloBattlesStartGivesTheBuddyItsBuddyStatusAndAResumeSkipsToTheSavedWave()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 0, false, false, true);
			CharacterUnit front = Acting(gm);
			Assert.NotNull(front.buddyBuff);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == front.buddyBuff.text);

			CharacterUnit enemy = Units(true).Single();
			int hp = enemy.hp;
			PlayTurns(gm, () => enemy.hp < hp && gm.GetPhase == GameManager.Phase.Touch, NextTo);
			Assert.Equal(2, BattleInterruptedData.Load().waveCount);
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManager>() != null && GameManager.instance == null);
			SingleObject<ExternalData>.instance.isInterrupted = true;
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
			RunUntil(() => GameManager.instance != null && GameManager.instance.container != null);
			gm = GameManager.instance;
			gm.container.unitFrameParents = Enumerable.Range(0, 3).Select(i => new GameObject("UnitFrameParent" + i).transform).ToArray();
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			Assert.Equal(enemy.hp, Units(true).Single().hp);
			// Its units are mounted without their entrance: the front is on the field and shows its buddy status.
			front = Acting(gm);
			Assert.True(front.isFieldMount);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == front.buddyBuff.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A unit whose record holds an ability has the ability's buff in battle: the shipped ability's turn heal.
	[Fact]
	public void AUnitsAbilityGivesItsBuffInBattle()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 0, _ability: true);
			Assert.Equal(100, Acting(gm).ability.heal);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A loss: the team's HP runs out and the battle asks whether to continue. The confirm's yes brings the
	// team back at full HP (counted against the continue sub-mission); at the next loss its no ends the
	// battle and leaves for the home, with no clear sent and the interruption save cleared.
	// The mission's boss (enemy set 2) arrives in the first wave: the wave's end starts the boss event, whose
	// story is not here, so the event's failed path (GameManager.awi) runs and the battle goes on.
	[Fact]
	public void LostSoloBattleContinuesOnYesAndLeavesOnTheContinueConfirmsNo()
	{
		EngineHost.Reset();
		try
		{
			bool storyFailed = false;
			typeof(GameManager).GetField("awi", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (Action)(() => storyFailed = true));
			GameManager gm = StartBattle(100002u, 0);
			RunUntil(() => storyFailed);
			CommonManager cm = SingleObject<CommonManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			CharacterUnit me = Units(false).Single();
			int maxHp = me.hp;
			// The front unit keeps away from the enemy (it never attacks), so the enemy's attacks win.
			Func<bool> asked = () => gm.IsGameOver() && cm.pageManager.transitMode == TransitMode.Common_DialogWindow;
			PlayTurns(gm, asked, AwayFrom);
			Assert.Equal(TransitMode.Battle_ContinueConfirm, gm.bpMng.transitMode);
			Assert.False(me.isAlive);
			// The confirm shows its language texts, not their keys.
			Assert.Equal("コンティニュー", cm.pageManager.dataPageDialogWindow.headerText);
			Assert.Equal("コンティニューしますか？", cm.pageManager.dataPageDialogWindow.bodyText);

			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			Assert.Equal(maxHp, me.hp);
			Assert.Equal(TransitMode.Battle_Main, gm.bpMng.transitMode);
			Assert.Equal(1, ed.subMissionAchievementInfo.GetAchievementValue(GameConfig.SubMissionConditionType.Continue));

			PlayTurns(gm, asked, AwayFrom);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[1].gameObject));
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManager>() != null && GameManager.instance == null);
			Assert.False(ed.IsMissionClear(100002u));
			Assert.False(BattleInterruptedData.Load().useInterruption);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The back key opens the battle menu, which pauses the battle; back again closes it and the battle runs on.
	// The menu's retire asks its confirm, whose yes gives up: the battle ends as given up and leaves for the home.
	[Fact]
	public void BattleMenuPausesAndItsRetireGivesUpToTheHome()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 0);
			CommonManager cm = SingleObject<CommonManager>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			cm.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_Menu);
			Assert.True(gm.IsUpdatePause());
			sm.BackAction();
			RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_Main);
			Assert.False(gm.IsUpdatePause());
			sm.BackAction();
			RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_Menu);
			Assert.True(NGUIHost.Tap(gm.bpMng.dataPageBattleMenu.giveUpButton.gameObject));
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_DialogWindow);
			Assert.Equal(TransitMode.Battle_GiveUpConfirm, gm.bpMng.transitMode);
			Assert.True(gm.IsUpdatePause());
			Assert.Equal("挑戦終了", cm.pageManager.dataPageDialogWindow.headerText);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManager>() != null && GameManager.instance == null);
			Assert.False(SingleObject<ExternalData>.instance.IsMissionClear(100001u));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A tower from the tower page: the first team's three buddies take turns against each floor's boss until it
	// falls. The first floor's boss gives its boost (the boss list's turn heal), announced in the boost window
	// whose close (the scene's button) moves on to the last floor. The clear is reported (ResultSolo) and the
	// server records the floors, the result page shows the rewards and its last tap returns to the tower's page
	// the tower page chose.
	[Fact]
	public void TowerFloorIsClearedThroughTouchesAndReturnsToTheTower()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100003u, 0, false, true);
			ExternalData ed = SingleObject<ExternalData>.instance;
			Assert.Equal(0, ed.GetSRoadProgressMax(100003u));
			CharacterUnit boss = Units(true).Single();
			BattleTowerManager tower = gm.container.battleTowerManager;
			PlayTurns(gm, () => tower.IsOpenBossBoostWindow(), NextTo);
			Assert.False(boss.isAlive);
			Assert.Equal("3ターンの間、毎ターンHPが100回復", tower.bossBoostLabel.text);
			tower.OnCloseWindow();
			RunUntil(() => Units(true).Any());
			boss = Units(true).Single();
			// On the last floor the boost's banner shows its text.
			Assert.Contains(gm.container.topRoot.GetComponentsInChildren<UILabel>(), l => l.text == "3ターンの間、毎ターンHPが100回復");
			PlayTurns(gm, () => gm.GetPhase == GameManager.Phase.GameClear, NextTo);
			Assert.False(boss.isAlive);
			// Each of the three buddies had its turn; their field skill's heals on touching each other kept the
			// team's shared HP within its maximum.
			Assert.True(gm.getTurn >= 3);
			Assert.All(Units(false), u => Assert.InRange(u.hp, 1, u.maxHp));

			GameStart.Run(300);
			Input.SetMouseButton(0, true);
			GameStart.Run(2);
			Input.SetMouseButton(0, false);
			BattleResultPageManager result = null;
			RunUntil(() => (result = UnityEngine.Object.FindObjectOfType<BattleResultPageManager>()) != null && result.isReady);
			// The floors' rewards (10 exp a level of each floor's level-2 boss) and both floors recorded as cleared.
			Assert.Equal(40u, ed.missionResultData.getExp);
			Assert.True(ed.IsMissionClear(100003u));
			Assert.Equal(2, ed.GetSRoadProgressMax(100003u));
			Assert.True(ed.isGetSelectedTowerCompleteRewards);
			Assert.False(BattleInterruptedData.Load().useInterruption);

			RunUntil(() => result.dataPageMainReward.expLabel.text == "40");
			result.OnClickNext();
			SceneManager sm = SingleObject<SceneManager>.instance;
			RunUntil(() => sm.nowScene.scene == SceneList.SceneTower.ToString() && !sm.isTransiting);
			Assert.Equal((uint)TransitMode.Tower_BrigadeTeamTop, sm.nowScene.to);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A tower floor with three teams: when the first team's one buddy (unit 1001, kept away from the boss) falls, the
	// team choice opens again with the choice moved off the fallen team, so the decide button sends out a team with HP
	// left (the last, unit 1004, its plate showing its icon) and the floor goes on with one team lost. The team buttons
	// show "team N" and each team's one member, with the mark on the chosen team (the first, then the last).
	[Fact]
	public void FallenTowerTeamIsNotChosenAgain()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100003u, 0, false, true, false, false, true);
			ExternalData ed = SingleObject<ExternalData>.instance;
			BattleTowerManager tm = gm.container.battleTowerManager;
			TowerChangeTeamButton[] buttons = tm.teamButtons.Select(b => b.GetComponent<TowerChangeTeamButton>()).ToArray();
			Assert.Equal(new[] { "チーム1", "チーム2", "チーム3" }, buttons.Select(b => b.teamNoLabel.text));
			Assert.All(buttons, b => Assert.Equal("1", b.teamNumLabel.text));
			Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.teamSelectSprite.enabled));
			Assert.Equal(1001u, Acting(gm).chara_id);
			PlayTurns(gm, () => ed.isDefeatTowerTeam, AwayFrom);
			RunUntil(() => tm.isSelectingTeam);
			Assert.Equal(1u, ed.userInfo.towerDefeat);
			Assert.Equal(new[] { false, false, true }, buttons.Select(b => b.teamSelectSprite.enabled));
			Assert.True(NGUIHost.Tap(tm.decideButton.gameObject));
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			Assert.Equal(1004u, Acting(gm).chara_id);
			Assert.NotNull(Acting(gm).GetComponent<UnitBattleGuage>().charaIcon.mainTexture);
			Assert.Equal(1u, ed.userInfo.towerDefeat);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// Mission 100003 is listed by the trial stage 2 and the tower stage 3: its clear in a trial battle (Normal
	// mode) records no tower floor, on the server or in the client's tower progress.
	[Fact]
	public void TrialClearOfATowersMissionRecordsNoFloor()
	{
		EngineHost.Reset();
		try
		{
			GameStart.Boot(600);
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			ed.battleMode = GameConfig.BattleMode.Normal;
			Call(cb => nm.StartSolo(100003u, new ushort[0], 0, 0, 0, 0, 0, 0, 0, cb));
			Call(cb => nm.ResultSolo(ed.userInfo.hash, new uint[0], 2, new ExcludeDropUnitData[0], new ExcludeDropGemData[0], cb));
			Assert.True(ed.IsMissionClear(100003u));
			Call(cb => nm.Player(cb));
			Assert.Empty(ed.userInfo.playerData.u_sroad ?? new Dictionary<string, SRoadData>());
			Assert.Equal(0, ed.GetSRoadProgressMax(100003u));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A lost tower floor after an earlier clear (mission 100001 started and reported, its reply's rewards kept for
	// a result page): the team's buddies keep away from the boss until all teams fall; the "all teams defeated"
	// window's close (the scene's button) asks whether to continue, and its no moves to the result pages, which
	// show no rewards, and their one tap returns to the tower (no helper's reward page).
	[Fact]
	public void LostTowerFloorsResultShowsNoRewards()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100003u, 0, false, true);
			ExternalData ed = SingleObject<ExternalData>.instance;
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			Call(cb => nm.StartSolo(100001u, new ushort[0], 2, 0, 0, 0, 0, 0, 0, cb));
			Call(cb => nm.ResultSolo(ed.userInfo.hash, new uint[0], 2, new ExcludeDropUnitData[0], new ExcludeDropGemData[0], cb));
			Assert.Equal(10u, ed.missionResultData.getExp);
			Assert.Single(ed.dropResultDataList);

			PlayTurns(gm, () => gm.bpMng.transitMode == TransitMode.Battle_DefeatAllTeamsConfirm, AwayFrom);
			gm.container.battleTowerManager.OnCloseWindow();
			RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_ContinueConfirm && cm.pageManager.transitMode == TransitMode.Common_DialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[1].gameObject));
			BattleResultPageManager result = null;
			RunUntil(() => (result = UnityEngine.Object.FindObjectOfType<BattleResultPageManager>()) != null && result.isReady);
			GameStart.Run(120);
			Assert.Equal("0", result.dataPageMainReward.expLabel.text);
			Assert.Equal("0", result.dataPageMainReward.coinLabel.text);
			result.OnClickNext();
			SceneManager sm = SingleObject<SceneManager>.instance;
			RunUntil(() => sm.nowScene.scene == SceneList.SceneTower.ToString() && !sm.isTransiting);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The back key on the tower's "all teams defeated" window closes it as its own close does: the continue question
	// follows, its yes plays on, and the back key then opens the battle menu, back again closes it and a drag plays a turn.
	[Fact]
	public void BackKeyOnTheTowersAllDefeatedWindowContinuesAndTheMenuOpensOnTheNextBackKey()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100003u, 0, false, true);
			CommonManager cm = SingleObject<CommonManager>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			PlayTurns(gm, () => gm.bpMng.transitMode == TransitMode.Battle_DefeatAllTeamsConfirm, AwayFrom);
			cm.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_ContinueConfirm && cm.pageManager.transitMode == TransitMode.Common_DialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			sm.BackAction();
			GameStart.Run(60);
			Assert.Equal(TransitMode.Battle_Menu, gm.bpMng.transitMode);
			sm.BackAction();
			GameStart.Run(60);
			Assert.Equal(TransitMode.Battle_Main, gm.bpMng.transitMode);
			Drag(gm, AwayFrom(Acting(gm), Units(true).First()));
			RunUntil(() => gm.GetPhase != GameManager.Phase.Touch);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A new player's first battle plays the battle tutorial: the first step shows its help and lets only
	// an attack on the target through (a move away from it is refused); the attack on the first turn
	// opens the next step, which halts the battle until a tap, and the next turn opens the step after it.
	// The third turn's step asks for an attack together with a friend: the new player's one unit has no
	// friend to point at, so its attack passes, the enemy falls and the result pages lead to the home.
	[Fact]
	public void NewPlayersFirstBattleStepsThroughTheTutorialAtItsCheckPointsToItsResult()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 2, true);
			BattleHelpMessage help = gm.container.helpMessage;
			UILabel text = help.GetComponentInChildren<UILabel>(true);
			BattleTutorialManager btm = SingleObject<BattleTutorialManager>.instance;
			Assert.Equal("敵ユニットの近くへ自分のユニットをドラッグして攻撃しよう！", text.text);
			CharacterUnit me = Units(false).First();
			CharacterUnit enemy = Units(true).Single();
			Vector2 start = me.viewPosition;
			int hp = enemy.hp;

			Drag(gm, AwayFrom(me, enemy));
			GameStart.Run(60);
			Assert.Equal(GameManager.Phase.Touch, gm.GetPhase);
			Assert.Equal(start, me.viewPosition);

			Drag(gm, NextTo(me, enemy));
			RunUntil(() => btm.isTutorialUpdate());
			Assert.True(enemy.hp < hp);
			Assert.Equal("攻撃すると敵のHPが減ります。HPが0になると倒せます。", text.text);
			GameManager.Phase halted = gm.GetPhase;
			GameStart.Run(120);
			Assert.Equal(halted, gm.GetPhase);

			Input.SetMouseButton(0, true);
			GameStart.Run(1);
			Input.SetMouseButton(0, false);
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			Assert.Equal(2, gm.getTurn);
			Assert.Equal("属性には相性があります。有利な属性の敵を狙おう！", text.text);

			PlayTurns(gm, () => gm.getTurn == 3 && gm.GetPhase == GameManager.Phase.Touch, NextTo);
			Assert.Equal("味方の近くへ動くと、味方と一緒に攻撃できます。", text.text);
			PlayTurns(gm, () => gm.GetPhase == GameManager.Phase.GameClear, NextTo);
			Assert.Equal(3, gm.getTurn);
			GameStart.Run(300);
			Input.SetMouseButton(0, true);
			GameStart.Run(2);
			Input.SetMouseButton(0, false);
			BattleResultPageManager result = null;
			RunUntil(() => (result = UnityEngine.Object.FindObjectOfType<BattleResultPageManager>()) != null && result.isReady);
			Assert.True(SingleObject<ExternalData>.instance.IsMissionClear(100001u));
			foreach (TransitMode page in new[] { TransitMode.BattleResult_MainReward, TransitMode.BattleResult_FirstMeeting, TransitMode.BattleResult_GuestReward })
			{
				Assert.Equal(page, result.transitMode);
				GameStart.Run(200);
				result.OnClickNext();
			}
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManager>() != null);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The scene's three unit frames (GameReferenceContainer.unitFrameParents) stand in a row below the field. The icon
	// touches test each plate's world position times half the virtual height (y down); the back plate hangs on the
	// frame's under frame (a placeholder at the frame's origin), so the back icon's smaller area takes the centre and
	// the front icon is pressed 60 to its right. Returns the acting buddy's icon point.
	static Vector2 PlaceFrames(GameManager _gm)
	{
		for (int i = 0; i < 3; i++) { _gm.container.unitFrameParents[i].position = new Vector3(-0.8f + 0.8f * i, 1.5f, 0f); }
		return (Vector2)Acting(_gm).cacheTrans.position * (SystemConfig.virtualScreenHeight * 0.5f);
	}

	// Presses a finger at a point of the icon space (held for _hold frames), slides it by _slide and lifts it.
	internal static void Press(GameManager _gm, Vector2 _icon, Vector2 _slide, int _hold = 2)
	{
		float scale = _gm.container.vrRoot.screenToVirtualScale;
		Func<Vector2, Vector3> mouse = p => new Vector3(p.x / scale + Screen.width * 0.5f, -p.y / scale + Screen.height * 0.5f);
		Input.SetMousePosition(mouse(_icon));
		Input.SetMouseButton(0, true);
		GameStart.Run(_hold);
		Input.SetMousePosition(mouse(_icon + _slide));
		GameStart.Run(2);
		Input.SetMouseButton(0, false);
		GameStart.Run(1);
	}

	// A tap on the front unit's icon switches its attack to its skill: with too little chakra it stays on the attack
	// and says so; with the gauge full (one chakra a turn, three) the skill ("attack:x2") is chosen, its hit takes
	// twice the normal attack's 450 (unit 1001's 300 attack, x1.5 on the enemy's attribute) and the gauge is paid.
	// A hold on the icon first opens the unit's detail with its skill, and the back key closes it.
	[Fact]
	public void FrontIconTapSwitchesToTheSkillWhichPaysTheGaugeAndHitsTwice()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 0, false, false, true);
			Vector2 icon = PlaceFrames(gm) + Vector2.right * 60f;
			CharacterUnit me = Acting(gm);
			CharacterUnit enemy = Units(true).Single();
			Press(gm, icon, Vector2.zero, 40);
			Assert.Equal(TransitMode.Battle_CharaDetail, gm.bpMng.transitMode);
			Assert.Equal("強打", gm.bpMng.dataPageBattleCharaDetail.battleCharaDetail.skillName.text);
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			GameStart.Run(60);
			Assert.Equal(TransitMode.Battle_Main, gm.bpMng.transitMode);
			Assert.False(SingleObject<ExternalData>.instance.isBattleCharaDetail);
			Press(gm, icon, Vector2.zero);
			Assert.Equal(CharacterBase.UseAttackType.Attack, me.attackType);
			Assert.Equal(BattleHelpMessage.MessageType.SkillLack, gm.container.helpMessage.messageType);

			PlayTurns(gm, () => gm.GetPhase == GameManager.Phase.Touch && me.current_chakra == me.max_chakra, AwayFrom);
			Press(gm, icon, Vector2.zero);
			Assert.Equal(CharacterBase.UseAttackType.Skill, me.attackType);
			int hp = enemy.hp;
			Drag(gm, NextTo(me, enemy));
			RunUntil(() => gm.GetPhase != GameManager.Phase.Touch);
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			Assert.Equal(900, hp - enemy.hp);
			// The three paid, one piled up at the next turn's start.
			Assert.Equal(1, me.current_chakra);
			Assert.Equal(CharacterBase.UseAttackType.Attack, me.attackType);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// Sliding the back icon up swaps the buddy's front and back: unit 1002 takes the front's place on the field and
	// the turn, 1001 leaves the field for the back; sliding the front icon down swaps them back.
	[Fact]
	public void IconSlideSwapsTheBuddysFrontAndBack()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 0, false, false, true);
			Vector2 icon = PlaceFrames(gm);
			CharacterUnit first = Acting(gm);
			Vector2 at = first.viewPosition;
			Press(gm, icon, Vector2.up * 20f);
			GameStart.Run(60);
			CharacterUnit second = Acting(gm);
			Assert.Equal(1002u, second.chara_id);
			Assert.Same(first, second.currentBuddy.back);
			Assert.True(second.isFieldMount);
			Assert.False(first.isFieldMount);
			Assert.Equal(at, second.viewPosition);
			Assert.Equal(GameManager.Phase.Touch, gm.GetPhase);
			// The new front attacks: 1002's 320 attack on an enemy of its own attribute.
			CharacterUnit enemy = Units(true).Single();
			int hp = enemy.hp;
			Drag(gm, NextTo(second, enemy));
			RunUntil(() => gm.GetPhase != GameManager.Phase.Touch);
			RunUntil(() => gm.GetPhase == GameManager.Phase.Touch);
			Assert.Equal(320, hp - enemy.hp);

			Press(gm, icon + Vector2.right * 60f, Vector2.down * 20f);
			GameStart.Run(60);
			Assert.Same(first, Acting(gm));
			Assert.True(first.isFieldMount);
			Assert.False(second.isFieldMount);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// Chains: a unit whose normal attack's range holds the target of a friend's attack joins it (its
	// chain, GameUtility.SearchChainUnit): after 1001's turn next to the enemy, 1002 (the second buddy's front)
	// attacks it and 1001 chains in, so the enemy loses 1002's 320 and 1001's 450 (300, x1.5 on its attribute).
	[Fact]
	public void AFriendInRangeChainsIntoTheAttack()
	{
		EngineHost.Reset();
		try
		{
			GameManager gm = StartBattle(100001u, 0, false, false, false, true);
			CharacterUnit first = Acting(gm);
			CharacterUnit enemy = Units(true).Single();
			PlayTurns(gm, () => gm.getTurn == 2 && gm.GetPhase == GameManager.Phase.Touch, NextTo);
			CharacterUnit second = Acting(gm);
			Assert.Equal(1002u, second.chara_id);
			Assert.Contains(first, GameBattle.GameUtility.SearchChainUnit(Units(false), enemy.mapPosition));
			int hp = enemy.hp;
			Drag(gm, NextTo(second, enemy));
			RunUntil(() => gm.GetPhase != GameManager.Phase.Touch);
			RunUntil(() => enemy.hp < hp);
			GameStart.Run(10);
			Assert.Equal(320 + 450, hp - enemy.hp);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
