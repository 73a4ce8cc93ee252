using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// The co-op battle (BattleMode.Multi). Its start (the room, the members' units, the mission's start request) is the
// location scene's, which is not here, so the test does it as that scene would: the program's player hosts a room of
// the realtime room service, a second client of the run joins it, each member brings one unit (the room's order is the
// buddies' order), the mission starts on the server and the battle loads. Both play it by turns to its end.
public class CoopBattleTests
{
	// The program's player hosts the room, the other (3) joins; each brings one unit, the mission starts on the server
	// and the battle loads with the scene's three unit frames. The other is ready and answers each turn-ready ("Next",
	// the connecter's event 2) with its own.
	static GameManager StartCoopBattle(out MultiplayManager _other)
	{
		NetworkManager nm = SingleObject<NetworkManager>.instance;
		ExternalData ed = SingleObject<ExternalData>.instance;
		MultiplayManager mm = SingleObject<MultiplayManager>.instance;
		Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));

		mm.Connect(ed.getPlayerId.ToString(), ed.getPlayerName, "_MP");
		mm.CreateRoom("coop", 2);
		GameStart.Run(3);
		MultiplayManager other = _other = new GameObject("Other").AddComponent<MultiplayManager>();
		other.enabled = false;
		other.Connect("3", "Other", "_MP");
		other.Client.Service();
		other.JoinRoom("coop");
		other.Client.Service();
		GameStart.Run(3);
		Assert.Equal(2, mm.PlayerCountInRoom);
		Assert.True(mm.IsHost);

		ed.multi_player_list.player_list = new Dictionary<string, MultiJoinPlayerData>
		{
			{ ed.getPlayerId.ToString(), new MultiJoinPlayerData { player_id = ed.getPlayerId, player_name = ed.getPlayerName, u_chara_multi = new[] { new CharaData(1001), null } } },
			{ "3", new MultiJoinPlayerData { player_id = 3, player_name = "Other", u_chara_multi = new[] { new CharaData(1003), null } } },
		};
		ed.missionId = 100001u;
		ed.battleMode = GameConfig.BattleMode.Multi;
		ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(ed.GetMissionInfo(100001u).subMission);
		Call(cb => nm.StartSolo(ed.missionId, new ushort[0], 0, 0, 0, 0, 0, 0, 0, cb));
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Multi);
		GameManager gm = null;
		RunUntil(() => (gm = GameManager.instance) != null && gm.container != null);
		gm.container.unitFrameParents = Enumerable.Range(0, 3).Select(i => new GameObject("UnitFrameParent" + i).transform).ToArray();
		other.SendBattleReady();
		other.Client.onEvent += (code, sender, content) => { if (code == 2) { other.Client.RaiseEvent(2, content, false); } };
		return gm;
	}

	// Plays the battle by turns until the result page or the team's fall (or until _stop, given the turns so far, says so on a
	// turn): each turn's acting unit goes next to the enemy on the side away from the other units (with _away, to the corner
	// farthest from it): the program's by a drag on its turns, the other's by its choice (event 1) while the program shows
	// it is the other's turn. Returns the other's turns.
	static int PlayCoopBattle(GameManager gm, MultiplayManager other, System.Func<int, bool> _stop = null, bool _away = false)
	{
		System.Func<CharacterUnit, Vector2> aim = _away ? (enemy => BattleTests.AwayFrom(null, enemy)) : enemy =>
		{
			CharacterUnit[] team = Object.FindObjectsOfType<CharacterUnit>().Where(u => !u.isEnemy && u.isMounted).ToArray();
			Rect area = GameManager.touchArea;
			Vector2 half = GameManager.halfScreen;
			return new[] { Vector2.up, Vector2.right, Vector2.left, Vector2.down }.Select(d => enemy.viewPosition + d * 80f + half)
				.Select(p => new Vector2(Mathf.Clamp(p.x, area.xMin + 1f, area.xMax - 1f), Mathf.Clamp(p.y, area.yMin + 1f, area.yMax - 1f)) - half)
				.OrderByDescending(p => team.Min(u => (u.viewPosition - p).sqrMagnitude)).First();
		};
		int turns = 0, otherTurns = 0;
		UILabel help = gm.container.helpMessage.GetComponentInChildren<UILabel>(true);
		for (int i = 0; i < 20000 && Object.FindObjectOfType<BattleResultPageManager>() == null && !(gm && gm.IsGameOver()); i++)
		{
			other.Client.Service();
			if (gm && gm.GetPhase == GameManager.Phase.Touch)
			{
				if (_stop != null && _stop(turns)) { break; }
				turns++;
				CharacterUnit enemy = Object.FindObjectsOfType<CharacterUnit>().First(u => u.isEnemy && u.isAlive && u.isMounted);
				if (gm.container.helpMessage.messageType != BattleHelpMessage.MessageType.MultiPlayer) { BattleTests.Drag(gm, aim(enemy)); }
				else
				{
					Assert.Equal(GameBattle.GameUtility.HelpMultiPlayer, help.text);
					Vector2 p = aim(enemy);
					other.Client.RaiseEvent(1, new object[] { p.x, p.y, (byte)0, false }, false);
					otherTurns++;
					RunUntil(() => gm.GetPhase != GameManager.Phase.Touch);
				}
			}
			if (gm && gm.GetPhase == GameManager.Phase.GameClear) { Input.SetMouseButton(0, true); GameStart.Run(2); Input.SetMouseButton(0, false); }
			GameStart.Run(1);
		}
		return otherTurns;
	}

	[Fact]
	public void CoopBattlePlayedByBothReachesTheResult()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			MultiplayManager other;
			GameManager gm = StartCoopBattle(out other);
			uint exp = ed.userInfo.playerData.u_status.player_exp;
			// On the program's turn the stamp button shows (the shipped stamps are open from rank 1); its menu lists them,
			// and a stamp chosen there (the prefab button's handler) goes to the other; the other's stamp shows here.
			for (int k = 0; k < 3000 && gm.GetPhase != GameManager.Phase.Touch; k++) { other.Client.Service(); GameStart.Run(1); }
			Assert.True(gm.container.multiStampMenu.multiStampButtonObject.activeSelf);
			object[] stamp = null;
			other.Client.onEvent += (code, sender, content) => { if (code == 6) { stamp = (object[])content; } };
			gm.OpenMultiStampMenu();
			GameStart.Run(3);
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiStampItemButton[] stamps = cm.battleMultiStamp.GetComponentsInChildren<MultiStampItemButton>();
			Assert.Equal(3, stamps.Length);
			stamps[1].OnClickMultiStampSelect();
			for (int k = 0; k < 20 && stamp == null; k++) { other.Client.Service(); GameStart.Run(1); }
			Assert.Equal(new object[] { 0, 2 }, stamp);
			int frames = gm.container.panelRoot.GetComponentsInChildren<UITexture>().Length;
			other.Client.RaiseEvent(6, new object[] { 1, 3 }, false);
			for (int k = 0; k < 20 && gm.container.panelRoot.GetComponentsInChildren<UITexture>().Length == frames; k++) { other.Client.Service(); GameStart.Run(1); }
			Assert.Equal(frames + 1, gm.container.panelRoot.GetComponentsInChildren<UITexture>().Length);
			int otherTurns = PlayCoopBattle(gm, other);
			BattleResultPageManager result = Object.FindObjectOfType<BattleResultPageManager>();
			ed.multi_player_list.player_list["2"] = new MultiJoinPlayerData { player_id = 2, player_name = "Friend", u_chara_multi = new[] { new CharaData(1002), null } };
			// The other chose on its turns; the program's clear was reported and the result page shows the server's
			// rewards for the mission (10 exp for the enemy's level, the coins laid on the map), recorded as cleared.
			Assert.True(otherTurns > 0);
			Assert.Equal(exp + 10u, ed.userInfo.playerData.u_status.player_exp);
			Assert.True(ed.IsMissionClear(100001u));
			Assert.Equal(1u, ed.userInfo.playerData.u_mission["100001"].clear_count);
			RunUntil(() => result.isReady && result.dataPageMainReward.expLabel.text == "10");
			RunUntil(() => result.dataPageMainReward.coinLabel.text == "100");
			// The other's row (made from the result's item prefab) offers the request; its button (the prefab's) opens the
			// confirm, whose yes sends it: the server holds the request, and once its notice closes the row shows the state
			// of a friend's. A player on the server's friend list (2, also in the room's list) shows as a friend.
			FriendListItem[] rows = result.dataPageMultiFriendRequest.friendListItemAnchor.GetComponentsInChildren<FriendListItem>();
			Assert.Equal("フレンド登録済み", rows.Single(r => r.friendData.player_id == 2).resultFriendRequest.ResultFriendRequestButtonLabel.text);
			FriendListItem row = rows.Single(r => r.friendData.player_id == 3);
			Assert.Equal("Other", row.commonObj.nameValue.text);
			Assert.Equal("フレンド申請", row.resultFriendRequest.ResultFriendRequestButtonLabel.text);
			row.OnClickFirstmeetingRequest();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_FriendDialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageFriendDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			Assert.Equal("フレンド登録済み", row.resultFriendRequest.ResultFriendRequestButtonLabel.text);
			Call(cb => SingleObject<NetworkManager>.instance.FriendList(cb));
			Assert.Contains("3", SingleObject<NetworkManager>.instance.requestListData.request_list.Keys);
			// The battle's end left the room; the other is sent out of it.
			Assert.Null(mm.CurrentRoom);
			other.Client.Service();
			Assert.Null(other.CurrentRoom);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// A lost co-op battle after an earlier clear (mission 100001 started and reported, its reply's rewards kept for a result
	// page): both keep away from the enemy until the team falls; the continue confirm's no moves to the result page, which
	// shows no rewards.
	[Fact]
	public void LostCoopBattlesResultShowsNoRewards()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager other;
			GameManager gm = StartCoopBattle(out other);
			Call(cb => nm.StartSolo(100001u, new ushort[0], 0, 0, 0, 0, 0, 0, 0, cb));
			Call(cb => nm.ResultSolo(ed.userInfo.hash, new uint[0], 2, new ExcludeDropUnitData[0], new ExcludeDropGemData[0], cb));
			Assert.Equal(10u, ed.missionResultData.getExp);
			PlayCoopBattle(gm, other, null, true);
			RunUntil(() => gm.IsGameOver() && cm.pageManager.transitMode == TransitMode.Common_DialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[1].gameObject));
			BattleResultPageManager result = null;
			RunUntil(() => (result = Object.FindObjectOfType<BattleResultPageManager>()) != null && result.isReady);
			GameStart.Run(120);
			Assert.Equal("0", result.dataPageMainReward.expLabel.text);
			Assert.Equal("0", result.dataPageMainReward.coinLabel.text);
			Assert.Empty(ed.dropResultDataList);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The team falls and the other answers its continue confirm first: its yes closes the program's confirm and both play
	// on; at the next fall its no takes the program to the result page, its confirm closed.
	[Fact]
	public void TheOthersAnswerToTheContinueConfirmClosesTheProgramsConfirm()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager other;
			GameManager gm = StartCoopBattle(out other);
			foreach (byte answer in new byte[] { 3, 4 })
			{
				PlayCoopBattle(gm, other, null, true);
				RunUntil(() => gm.IsGameOver() && cm.pageManager.transitMode == TransitMode.Common_DialogWindow);
				other.Client.RaiseEvent(answer, new object[0], false);
				RunUntil(() => { other.Client.Service(); return cm.pageManager.transitMode == TransitMode.Common_In; }, 300);
			}
			RunUntil(() => Object.FindObjectOfType<BattleResultPageManager>() != null);
			Assert.Equal(TransitMode.Common_In, cm.pageManager.transitMode);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The other leaves the room after the first two turns: the battle menu opens and the dialog names the other; after
	// its OK and the back key (closing the menu) the program plays on alone by its turns to the clear and its result page.
	[Fact]
	public void CoopBattleLeftByTheOtherPlaysOnAloneToTheResult()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager other;
			GameManager gm = StartCoopBattle(out other);
			PlayCoopBattle(gm, other, turns => turns == 2);
			other.ConnectStop();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.Equal(string.Format(GameBattle.GameUtility.DisconnectUser, "Other"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			// The leave opened the battle menu under the dialog, which holds the battle until the back key closes it.
			Assert.Equal(TransitMode.Battle_Menu, gm.bpMng.transitMode);
			cm.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			Assert.Equal(0, PlayCoopBattle(gm, other));
			Assert.NotNull(Object.FindObjectOfType<BattleResultPageManager>());
			Assert.True(ed.IsMissionClear(100001u));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The program loses its connection at the second turn: the disconnect dialog says so, and its OK leaves the battle
	// for the quest's room (the location scene).
	[Fact]
	public void CoopBattleCutOffShowsTheDisconnectDialogAndLeavesForTheLocation()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager other;
			GameManager gm = StartCoopBattle(out other);
			PlayCoopBattle(gm, other, turns => turns == 1);
			SingleObject<MultiplayManager>.instance.ConnectStop();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.Equal("サーバーから切断されました。", cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => SingleObject<SceneManager>.instance.nowScene.scene == SceneList.SceneLocation.ToString());
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}
}
