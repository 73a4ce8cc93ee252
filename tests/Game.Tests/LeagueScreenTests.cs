using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon;
using Net;
using UnityEngine;
using Xunit;

// Screens' jobs from the program's start: the league entered from the home and left from its
// result, its matching and battle against a second client of the run, a friend battle's guest; the friend list fetched and a received request accepted through FriendPageManager.
public class LeagueScreenTests
{
	// Runs frames until the call's callback arrives.
	static CommonData Call(System.Action<System.Action<CommonData>> _call)
	{
		CommonData res = null;
		_call(r => res = r);
		for (int i = 0; i < 2000 && res == null; i++) { GameStart.Run(1); }
		Assert.NotNull(res);
		return res;
	}

	// Opens the friend screen and fetches the list; returns the one request received.
	static FriendData OpenFriendScreenWithARequest()
	{
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
		GameStart.Run(300);
		FriendPageManager fpm = Object.FindObjectOfType<FriendPageManager>();
		Assert.NotNull(fpm);
		Assert.True(fpm.isReady);

		NetworkManager nm = SingleObject<NetworkManager>.instance;
		Assert.Equal((int)StatusCode.OK, Call(cb => nm.FriendList(cb)).status_code);
		return nm.requestListData.accept_list.Values.Single();
	}

	// The request's row, as the list makes it from its item prefab, and its accept button; then the
	// confirm's OK. Ends on the result dialog.
	static void AcceptThroughTheRow(FriendData _requester)
	{
		CommonManager cm = SingleObject<CommonManager>.instance;
		FriendListItem row = new GameObject("row").AddComponent<FriendListItem>();
		row.SetFriendState(_requester);
		row.OnClickAcceptOK();
		GameStart.Run(5);
		Assert.Equal(TransitMode.Common_FriendDialogWindow, cm.pageManager.transitMode);
		Assert.True(NGUIHost.Tap(cm.pageManager.dataPageFriendDialogWindow.window.buttons[0].gameObject));
		GameStart.Run(120);
		Assert.Equal(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
	}

	// Runs frames until the scene's manager is there, supplies the league top's banner effects
	// (scene-authored, one per season type), then runs frames until the top is shown (or the top of its lock state).
	static LeaguePageManager OpenLeagueTop(TransitMode _top = TransitMode.League_Top)
	{
		LeaguePageManager lpm = null;
		for (int i = 0; i < 2000 && lpm == null; i++) { GameStart.Run(1); lpm = Object.FindObjectOfType<LeaguePageManager>(); }
		Assert.NotNull(lpm);
		lpm.dataPageLeagueTop.bannerEffects = new[] { new LeaguePageManager.BannerEffect { seasonType = LeagueSeasonData.SeasonType.On, bannerEffectPrefabs = new GameObject[0] } };
		GameStart.Run(120);
		Assert.True(lpm.isReady);
		Assert.Equal(_top, lpm.transitMode);
		return lpm;
	}

	[Fact]
	public void LeagueOpensItsTopForTheOpenSeasonAndTheResultsNextReturnsToIt()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			uint season = ed.getOpenLeagueSeasonId;
			Assert.NotEqual(0u, season);

			// The home's league button: the open season is selected and its record fetched first.
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop();
			Assert.Equal(season, ed.selectedSeasonId);
			Assert.Equal(season, ed.selectedLeaguePlayerLeagueData.rtpvp_id);
			// The top's plate names the player's title.
			Assert.Equal("見習い", Object.FindObjectOfType<LeagueLeaguePlate>().titleLabel.text);
			// The field effect button's window lists the league mission's field effects.
			lpm.OnClickLeagueTop_FieldEffectButton();
			CommonPageManager cpm = SingleObject<CommonManager>.instance.pageManager;
			GameStart.Run(120);
			Assert.Equal(TransitMode.Common_RoomGimmickWindow, cpm.transitMode);
			Assert.Equal("回復の床\n毎ターン、床の上のユニットのHPが回復します。", cpm.dataPageRoomGimmickWindow.bodyText);
			cpm.pageRoomGimmickWindow.Close();
			GameStart.Run(120);
			// Ranked by the server behind the other player of the season (3; the player is 1 there), as the
			// world ranking lists them.
			Assert.Equal(2u, ed.selectedLeagueRank);
			// The title ranking: the season's league plate, then the plate of the player's own title (the
			// selected one) asks for that title and lists its holders.
			lpm.OnClickLeagueSelectRanking_RankingTitle();
			GameStart.Run(120);
			Object.FindObjectOfType<LeagueRankingPlateItem>().OnClickRankingPlate();
			GameStart.Run(120);
			Assert.Equal(TransitMode.League_RankingTitleSelectTitle, lpm.transitMode);
			Object.FindObjectsOfType<LeagueRankingPlateItem>().Single(p => p.selectSprite.activeSelf).OnClickRankingPlate();
			GameStart.Run(120);
			Assert.Equal(TransitMode.League_RankingTitleTotal, lpm.transitMode);
			Assert.Equal(ed.selectedLeagueTitleId, ed.selectedTitleRankingTitleId);
			Assert.Equal(new[] { 3ul, 1ul }, ed.GetLeagueRankingInfos(ExternalData.LeagueRankingType.TitleTotal).Select(r => r.playerId));
			lpm.OpenLeagueRankingWorldTotal();
			GameStart.Run(120);
			Assert.Equal(TransitMode.League_RankingWorldTotal, lpm.transitMode);
			Assert.Equal(new[] { 3ul, 1ul }, ed.GetLeagueRankingInfos(ExternalData.LeagueRankingType.WorldTotal).Select(r => r.playerId));
			// Its "My" tab asks for the world ranking around the player.
			lpm.OnClickLeagueRankingWorldHeader_MyButton();
			GameStart.Run(120);
			Assert.Equal(TransitMode.League_RankingWorldMy, lpm.transitMode);
			Assert.Equal(new[] { 3ul, 1ul }, ed.GetLeagueRankingInfos(ExternalData.LeagueRankingType.WorldMy).Select(r => r.playerId));

			// The reward pages (their rows' prefab is the scene's): the season's ranking bands and a reward for each title.
			SupplyTheRewardRows(lpm.dataPageLeagueRankingReward.scrollList, typeof(InfiniteScrollLeagueRankingRewardListItem));
			SupplyTheRewardRows(lpm.dataPageLeagueTitleReward.scrollList, typeof(InfiniteScrollLeagueTitleRewardListItem));
			lpm.OnClickLeagueRewardHeader_RewardRanking();
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_RewardRanking);
			GameStart.Run(30);
			Assert.Equal(new[] { "1位", "2～10位", "11～100位" }, RewardRows(lpm.dataPageLeagueRankingReward.scrollList));
			// A card shown again for a band whose frame follows another prize puts the frame's badge on the frame's icon.
			LeagueRewardItem card = lpm.dataPageLeagueRankingReward.scrollList.GetItems()[0].GetComponentInChildren<LeagueRewardItem>(true);
			foreach ((int jewel, uint frame) in new[] { (0, 1u), (5, 2u) })
			{
				ExternalData.LeagueRewardInfo band = new ExternalData.LeagueRewardInfo(ExternalData.LeagueRewardInfo.RewardType.Ranking, "1", new LeagueReward { jewel = jewel }, 0, frame);
				card.SetRankingRewardItem(new InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward(0, band));
			}
			Assert.Equal("icon_league_frame_2", card.leagueRankingFrameBadge.transform.parent.GetComponent<PresentIconBase>().iconSprite.spriteName);
			lpm.OnClickLeagueRewardHeader_RewardTitle();
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_RewardTitle);
			GameStart.Run(30);
			Assert.Equal(new[] { "見習い", "挑戦者" }, RewardRows(lpm.dataPageLeagueTitleReward.scrollList));

			// The battle's end leaves a result; the result screen's Next goes back to the top (a first loss's Next would
			// show its advice first).
			ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Draw);
			sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward);
			LeagueResultPageManager lrpm = null;
			for (int i = 0; i < 2000 && lrpm == null; i++) { GameStart.Run(1); lrpm = (LeagueResultPageManager)sm.GetSceneCache(SceneList.SceneLeagueResult.ToString()); }
			// Each campaign label sits in its badge, which the page hides when there is no campaign.
			foreach (UILabel label in new[] { lrpm.dataPageLeagueResultReward.rankPointCampaignLabel, lrpm.dataPageLeagueResultReward.coinCampaignLabel, lrpm.dataPageLeagueResultReward.titlePointCampaignLabel })
			{
				label.transform.parent = new GameObject("badge").transform;
			}
			GameStart.Run(120);
			Assert.True(lrpm.isReady);
			Assert.Equal(TransitMode.LeagueResult_Reward, lrpm.transitMode);

			lrpm.OnClickRewardNextButton();
			OpenLeagueTop();
			Assert.Equal(SceneList.SceneLeague.ToString(), sm.nowScene.scene);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A reward list's row prefab, as the scene holds it: its reward item with the four item labels.
	static void SupplyTheRewardRows(InfiniteScrollCommonListBase _list, System.Type _row)
	{
		LeagueRewardItem item = new GameObject("rewardItem").AddComponent<LeagueRewardItem>();
		item.rewardItemLabels = Enumerable.Range(0, 4).Select(i => new GameObject("itemLabel" + i) { transform = { parent = item.transform } }).ToArray();
		item.rewardItemName = item.rewardItemLabels.Select(l => l.AddComponent<UILabel>()).ToArray();
		GameObject row = new GameObject("row");
		row.SetActive(false);
		((InfiniteScrollCommonListItemBase)row.AddComponent(_row)).commonListItemPrefab = item.gameObject;
		_list.listItemPrefab = row;
	}

	// The texts of a reward list's rows (the row's band or title), in the list's order.
	static IEnumerable<string> RewardRows(InfiniteScrollCommonListBase _list)
	{
		return _list.GetItems().Select(r => r.GetComponentInChildren<LeagueRewardItem>(true).rewardValue.text);
	}

	// The team page's set-all button: the unit list's six-slot panel (its scene is not here; the test
	// supplies it) chooses units 1-6 and commits; all six are the league team, the first two swapped by a drag on the
	// position change, uploaded on the way home.
	[Fact]
	public void TheSixSlotPanelsChoiceIsTheLeagueTeamTheServerHolds()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb)).status_code);
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> { { "1", new EventInfoData { chara_id = 1002, num = 5 } } }, cb)).status_code);
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop();
			lpm.OnClickLeagueTop_BrigadeButton();
			GameStart.Run(60);
			// The position change left by the back key: the team page's list scrolls again.
			lpm.OnClickLeagueBrigade_ChangePosition();
			GameStart.Run(60);
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			GameStart.Run(60);
			Assert.Equal((TransitMode.League_BrigadeTeam, true), (lpm.transitMode, lpm.dataPageLeagueBrigadeTeam.rollListAdviserCollider.enabled));
			lpm.OnClickLeagueBrigade_SetAllUnits();
			for (int i = 0; i < 2000 && (sm.nowScene.scene != SceneList.SceneUnit.ToString() || sm.isTransiting); i++) { GameStart.Run(1); }
			ed.ClearAllSelectCharaData();
			for (uint no = 1; no <= 6; no++) { ed.AddSelectCharaData(ed.GetPlayerCharaData(no).chara_id, 0, no, (int)no); }
			new GameObject("UnitLeagueAddMulti").AddComponent<UnitLeagueAddMulti>().OnClickLeagueAddMultiCommit();
			LeaguePageManager.BannerEffect[] bannerEffects = lpm.dataPageLeagueTop.bannerEffects;
			for (lpm = null; lpm == null; lpm = Object.FindObjectOfType<LeaguePageManager>()) { GameStart.Run(1); }
			// The scene's roll list holds the list items, each with its six slots.
			lpm.dataPageLeagueBrigadeTeam.rollListAdviser.contents = lpm.dataPageLeagueBrigadeTeam.brigadeListContents;
			foreach (LeagueBrigadeListItem item in lpm.brigadeListItems)
			{
				item.itemUnits = Enumerable.Range(0, 6).Select(i => new GameObject("unit").AddComponent<LeagueBrigadeListItemUnit>()).ToArray();
				foreach (LeagueBrigadeListItemUnit unit in item.itemUnits) { unit.transform.parent = item.transform; }
			}
			GameStart.Run(300);
			Assert.Equal(SceneList.SceneLeague.ToString(), sm.nowScene.scene);
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			// On the position change unit 1's icon is pressed and dragged onto unit 2's slot, whose collider the
			// engine reports; the release swaps the two.
			lpm.OnClickLeagueBrigade_ChangePosition();
			GameStart.Run(60);
			LeagueBrigadeListItemUnit[] slots = lpm.brigadeListItems.Single(item => item.teamIndex == ed.currentLeagueTeamNo - 1).itemUnits;
			UnitIconBase held = slots[0].unitIconBase;
			Input.SetMouseButton(0, true);
			UICamera.Notify(held.gameObject, "OnPress", true);
			GameStart.Run(2);
			Input.SetMousePosition(new Vector3(200f, 0f));
			GameStart.Run(2);
			held.SendMessage("OnTriggerEnter", slots[1].unitIconBase.iconCollider);
			Input.SetMouseButton(0, false);
			UICamera.Notify(held.gameObject, "OnPress", false);
			GameStart.Run(60);
			Assert.Equal((2ul, 1ul), (slots[0].unitIconBase.charaNo, slots[1].unitIconBase.charaNo));
			sm.BackAction();
			GameStart.Run(60);
			// The back key to the top uploads the team within the scene; the top closes its connecting display.
			lpm.dataPageLeagueTop.bannerEffects = bannerEffects;
			sm.BackAction();
			GameStart.Run(300);
			Assert.Equal((uint)TransitMode.League_Top, sm.nowScene.to);
			Assert.False(sm.isConnectOpen);
			sm.BackAction();
			GameStart.Run(300);
			Assert.Equal(SceneList.SceneHome.ToString(), sm.nowScene.scene);
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.Player(cb)).status_code);
			Assert.Equal(new ulong[] { 2, 1, 3, 4, 5, 6 }, ed.currentLeagueTeamCharaNos);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The matching screen's player prefab (scene-authored) with its six unit slots.
	static void SupplyTheMatchingPlayerPrefab()
	{
		LeagueMatchingPlayer prefab = new GameObject("matchingPlayerPrefab").AddComponent<LeagueMatchingPlayer>();
		prefab.unitAnchors = Enumerable.Range(0, 6).Select(i => new GameObject("unit" + i) { transform = { parent = prefab.transform } }.transform).ToArray();
		SingleObject<CommonManager>.instance.pageManager.dataPageCommonLeagueMatching.matchingPlayerPrefab = prefab.gameObject;
	}

	// A second client of the room service (the season's other player, 3 on the server) connects to the
	// lobby with its own team; its frames are run by hand.
	static MultiplayManager ConnectTheOtherClient(string _lobby, string _password, bool _isHost)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ExternalData.LeagueTeam mine = ed.myLeagueTeam;
		MultiplayManager other = new GameObject("Other").AddComponent<MultiplayManager>();
		other.enabled = false;
		ed.myLeagueTeam = new ExternalData.LeagueTeam { seasonId = ed.selectedSeasonId, playerID = 3, playerName = "Other", teamCharacters = new[] { new CharaData(1003), null, null, null, null, null } };
		other.ConnectLeague(_lobby, _password, _isHost);
		ed.myLeagueTeam = mine;
		other.Client.Service();
		return other;
	}

	// The top's matching button: the player waits alone in a room of the season's matching lobby; the
	// season's other player (3 on the server) enters the same lobby with its own team.
	static MultiplayManager MatchFromTheTop()
	{
		MultiplayManager mm = SingleObject<MultiplayManager>.instance;
		// A player in the league has done the tutorial, which masks the battle's touches until then.
		Frames.Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
		SingleObject<UIManager>.instance.OnClickLeague();
		LeaguePageManager lpm = OpenLeagueTop();
		SupplyTheMatchingPlayerPrefab();
		lpm.OnClickMatching_MatchingButton(new GameObject("effectAnchor").transform);
		// (A promotion battle's effect plays first.)
		Frames.RunUntil(() => lpm.transitMode == TransitMode.League_Matching && mm.PlayerCountInRoom == 1);
		MultiplayManager other = ConnectTheOtherClient(mm.LobbyId, string.Empty, false);
		Assert.Equal(2, other.PlayerCountInRoom);
		return other;
	}

	// After the host's start ("Rpg", its start reply holds the outcomes) the other, as guest, answers "Rpr" and
	// the battle loads; the scene's unit frames (six, and the two sides' roots) are supplied before its set-up,
	// the other is ready and the battle runs to its first turn.
	static void StartTheBattle(MultiplayManager _other)
	{
		if (!_other.IsHost) { _other.Client.SetRequestSyncSingle("Rpr"); }
		GameManager gm = null;
		Frames.RunUntil(() => (gm = GameManager.instance) != null && gm.container != null);
		gm.container.unitFrameParents = Enumerable.Range(0, 6).Select(i => new GameObject("UnitFrameParent" + i).transform).ToArray();
		gm.container.unitFrameTopRoots = Enumerable.Range(0, 2).Select(i => new GameObject("UnitFrameTopRoot" + i).transform).ToArray();
		gm.container.unitFrameRoots = Enumerable.Range(0, 2).Select(i => new GameObject("UnitFrameRoot" + i).transform).ToArray();
		_other.SendBattleReady();
		Frames.RunUntil(() => gm.GetPhase == GameManager.Phase.RefreshWait);
	}

	// Plays the battle by turns to its end. The other client does what its program would: it answers each
	// turn-ready ("Next", the battle connecter's event 2) with its own, and while the program shows that the
	// opponent is choosing, it sends its choice (event 1: the point its unit moves to, a normal attack, no
	// buddy change) from _otherAim (its unit, the program's). On the program's turns its unit is dragged next
	// to the other's. The result screen's reward page counts the points up to the outcome's (_eachFrame, if
	// given, looks at it after each of those frames). _firstTurn, if given, acts at the program's first turn on its unit;
	// _myAim, if given, is where the program's unit goes in place of next to the other's.
	static LeagueResultPageManager PlayToTheResultScreen(MultiplayManager _other, System.Func<CharacterUnit, CharacterUnit, Vector2> _otherAim, System.Action<LeagueResultPageManager> _eachFrame = null, System.Action<CharacterUnit> _firstTurn = null, System.Func<CharacterUnit, CharacterUnit, Vector2> _myAim = null)
	{
		GameManager gm = GameManager.instance;
		_other.Client.onEvent += (code, sender, content) => { if (code == 2) { _other.Client.RaiseEvent(2, content, false); } };
		LeagueResultPageManager lrpm = null;
		for (int i = 0; i < 60000 && (lrpm = Object.FindObjectOfType<LeagueResultPageManager>()) == null; i++)
		{
			_other.Client.Service();
			if (gm && gm.GetPhase == GameManager.Phase.Touch)
			{
				// The host's units are the defenders, the guest's the attackers.
				bool host = SingleObject<MultiplayManager>.instance.IsHost;
				CharacterUnit mine = Object.FindObjectsOfType<CharacterUnit>().Single(u => u.isMounted && u.isDefender == host), its = Object.FindObjectsOfType<CharacterUnit>().Single(u => u.isMounted && u.isDefender != host);
				if (gm.container.helpMessage.messageType != BattleHelpMessage.MessageType.FriendTime)
				{
					_firstTurn?.Invoke(mine);
					_firstTurn = null;
					BattleTests.Drag(gm, (_myAim ?? BattleTests.NextTo)(mine, its));
				}
				else
				{
					Vector2 aim = _otherAim(its, mine);
					_other.Client.RaiseEvent(1, new object[] { aim.x, aim.y, (byte)0, false }, false);
					Frames.RunUntil(() => gm.GetPhase != GameManager.Phase.Touch);
				}
			}
			GameStart.Run(1);
		}
		// Each campaign label sits in its badge, which the page hides when there is no campaign.
		foreach (UILabel label in new[] { lrpm.dataPageLeagueResultReward.rankPointCampaignLabel, lrpm.dataPageLeagueResultReward.coinCampaignLabel, lrpm.dataPageLeagueResultReward.titlePointCampaignLabel })
		{
			label.transform.parent = new GameObject("badge").transform;
		}
		Frames.RunUntil(() => lrpm.isReady && lrpm.transitMode == TransitMode.LeagueResult_Reward);
		for (int i = 0; i < 600; i++)
		{
			GameStart.Run(1);
			_eachFrame?.Invoke(lrpm);
		}
		return lrpm;
	}

	// The top's matching button when the league's rules give the CPU: the search ends on the CPU (its start
	// sent with its id), the scene's unit frames are supplied, and the battle is played against it: the
	// program's unit is dragged next to the CPU's on its own turns, the CPU acts on its. Ends on the result screen.
	static GameManager MeetTheCPUFromTheTop(LeaguePageManager _lpm)
	{
		SupplyTheMatchingPlayerPrefab();
		_lpm.OnClickMatching_MatchingButton(new GameObject("effectAnchor").transform);
		GameManager gm = null;
		Frames.RunUntil(() => (gm = GameManager.instance) != null && gm.container != null, 4000);
		Assert.True(SingleObject<UIManager>.instance.isStartMatchingCpu);
		return gm;
	}

	static LeagueResultPageManager PlayTheCPU(GameManager gm)
	{
		gm.container.unitFrameParents = Enumerable.Range(0, 6).Select(i => new GameObject("UnitFrameParent" + i).transform).ToArray();
		gm.container.unitFrameTopRoots = Enumerable.Range(0, 2).Select(i => new GameObject("UnitFrameTopRoot" + i).transform).ToArray();
		gm.container.unitFrameRoots = Enumerable.Range(0, 2).Select(i => new GameObject("UnitFrameRoot" + i).transform).ToArray();
		LeagueResultPageManager lrpm = null;
		for (int i = 0; i < 60000 && (lrpm = Object.FindObjectOfType<LeagueResultPageManager>()) == null; i++)
		{
			if (gm && gm.GetPhase == GameManager.Phase.Touch && gm.container.helpMessage.messageType != BattleHelpMessage.MessageType.FriendTime)
			{
				CharacterUnit mine = BattleTests.Acting(gm);
				CharacterUnit its = Object.FindObjectsOfType<CharacterUnit>().Where(u => u.isMounted && !u.isDefender).OrderBy(u => (u.viewPosition - mine.viewPosition).sqrMagnitude).First();
				BattleTests.Drag(gm, BattleTests.NextTo(mine, its));
			}
			GameStart.Run(1);
		}
		Assert.NotNull(lrpm);
		foreach (UILabel label in new[] { lrpm.dataPageLeagueResultReward.rankPointCampaignLabel, lrpm.dataPageLeagueResultReward.coinCampaignLabel, lrpm.dataPageLeagueResultReward.titlePointCampaignLabel })
		{
			label.transform.parent = new GameObject("badge").transform;
		}
		GameStart.Run(600);
		return lrpm;
	}

	// A player on a losing streak of three (the league's CPU rule) meets the league's CPU from the top, whose plate
	// names the league; the VS names the CPU, its title and league; the battle's result is reported and recorded, and the
	// top's battle record lists it.
	[Fact]
	public void RankedMatchingOnALosingStreakMeetsTheCPUAndItsBattleIsRecorded()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			Frames.Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			Frames.Call(cb => nm.ModRtPvP(1, 0, 3, 0, 0, 0, 1, 0, 3, 0, cb));
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop();
			Assert.Equal("初級リーグ", Object.FindObjectOfType<LeagueLeaguePlate>().leagueLabel.text);
			GameManager gm = MeetTheCPUFromTheTop(lpm);
			Assert.Equal(102ul, ed.otherLeagueTeam.playerID);
			LeagueMatchingVSPlayer vs = Object.FindObjectsOfType<LeagueMatchingVSPlayer>().Single(p => p.playerNameLabel.text != ed.myLeagueTeam.playerName);
			Assert.Equal(("League CPU", "見習い", "初級リーグ"), (vs.playerNameLabel.text, vs.titleLabel.text, vs.leagueLabel.text));
			// The opponent's panel, hidden by its own Start after it was filled in, is shown again.
			Assert.True(vs.anchor.gameObject.activeSelf);
			LeagueResultPageManager lrpm = PlayTheCPU(gm);
			// The CPU's six units take the program's one.
			Assert.Equal(GameConfig.LeagueResultType.Lose, ed.leagueResultData.result);
			RtPvPData record = ed.selectedLeaguePlayerLeagueData;
			Assert.Equal((4u, 4u), (record.lose_count, record.loses_count));
			// The back key goes to the top, whose battle record lists the battle against the CPU, named with its leader unit.
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			lpm = OpenLeagueTop();
			lpm.OpenLeagueRecordMatching();
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_RecordMatching);
			GameStart.Run(60);
			InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord row = Object.FindObjectsOfType<InfiniteScrollLeagueMatchingRecordListItem>().Single(r => r.record != null).record;
			Assert.Equal((102ul, "League CPU", 1003u, 10u), (row.playerId, row.playerName, row.charas[0].chara_id, row.titlePoint));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// A player that the server flags for the league's tutorial CPU battle (its record's rtpvp_cpu_flag, read by the
	// boot's Player) finds the beginner's gate on the top, whose "?" explains it; its matching meets the practice CPU.
	// The lost tutorial battle shows its result page and then its advice, whose Next goes to the league, still locked; the won one
	// clears the flag: its result's Next shows the unlock page once, and the league is open from then on.
	[Fact]
	public void FlaggedPlayerPlaysTheTutorialCPUBattleToOpenTheLeague()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(0);
		try
		{
			GameStart.server.SetPlayerField("tutorial_id", ExternalData.TutorialEndProgress);
			GameStart.server.SetPlayerField("rtpvp_cpu_flag", 1);
			GameStart.Run(600);
			ExternalData ed = SingleObject<ExternalData>.instance;
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			TutorialPageManager tpm = SingleObject<TutorialManager>.instance.tpm;
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop(TransitMode.League_TopAchievementBeginner);
			Object.FindObjectOfType<LeagueConfirmButton>().OnClickDescription();
			Frames.RunUntil(() => tpm.isOpenDescriptionDisplay);
			Assert.Equal("リーグへの道", tpm.dataPageDescription.dataDescription1.headerLabel.text);
			tpm.OnClickDescriptionEvent();
			Frames.RunUntil(() => !tpm.isOpenDescriptionDisplay);

			GameManager gm = MeetTheCPUFromTheTop(lpm);
			Assert.Equal(101ul, ed.otherLeagueTeam.playerID);
			LeagueResultPageManager lrpm = PlayTheCPU(gm);
			Assert.Equal((GameConfig.LeagueResultType.Lose, ExternalData.LeagueBattleKind.TutorialBattle), (ed.leagueResultData.result, ed.leagueResultData.battleKind));
			Assert.Equal(TransitMode.LeagueResult_TutorialBattle, lrpm.transitMode);
			lrpm.OnClickRewardNextButton();
			Frames.RunUntil(() => tpm.isOpenDescriptionDisplay);
			Assert.Equal("次の試合へのアドバイス", tpm.dataPageDescription.dataDescription1.headerLabel.text);
			tpm.OnClickDescriptionEvent();
			Frames.RunUntil(() => !tpm.isOpenDescriptionDisplay);
			// The advice page's Next, as the result's, goes to the top.
			lrpm.OnClickRewardNextButton();
			lpm = OpenLeagueTop(TransitMode.League_TopLocked);

			// Six units of level 10 as the league team (as the team page sends it), read with the record as the boot reads it;
			// they win the practice CPU's battle, which clears the flag: read again, the league opens.
			Frames.Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> { { "1", new EventInfoData { chara_id = 1003, chara_level = 10, num = 6 } } }, cb));
			Frames.Call(cb => nm.TeamRtPvP(new Dictionary<string, CharaTeamLeagueData> { { "1", new CharaTeamLeagueData { team_no = 1, member1_chara_no = 2, member2_chara_no = 3, member3_chara_no = 4, member4_chara_no = 5, member5_chara_no = 6, member6_chara_no = 7, main_team_flag = 1 } } }, cb));
			Frames.Call(cb => nm.Player(cb));
			SingleObject<UIManager>.instance.OnClickLeague();
			lrpm = PlayTheCPU(MeetTheCPUFromTheTop(OpenLeagueTop(TransitMode.League_TopLocked)));
			Assert.Equal(GameConfig.LeagueResultType.Win, ed.leagueResultData.result);
			lrpm.OnClickRewardNextButton();
			OpenLeagueTop(TransitMode.League_TopUnlock);
			// The back key goes straight home (the battle's end kept what was installed); the next visit opens the top.
			SceneManager sm = SingleObject<SceneManager>.instance;
			SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			GameStart.Run(300);
			Assert.Equal((uint)TransitMode.Home_Home, sm.nowScene.to);
			SingleObject<UIManager>.instance.OnClickLeague();
			OpenLeagueTop();
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// With no season open (the season ended after the boot), the league's tap shows the out-of-period
	// dialog and the player stays on the home.
	[Fact]
	public void LeagueWithNoOpenSeasonShowsTheOutOfPeriodDialogAndStaysHome()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			ed.m_rtpvp_open[ed.getOpenLeagueSeasonId.ToString()].ed_date = System.DateTime.Now.AddDays(-1);
			Assert.Equal(0u, ed.getOpenLeagueSeasonId);

			SingleObject<UIManager>.instance.OnClickLeague();
			GameStart.Run(120);
			Assert.Equal(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
			Assert.Equal(ed.GetLanguageData("common_name_732"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(120);
			Assert.Null(Object.FindObjectOfType<LeaguePageManager>());
			Assert.Equal(SceneList.SceneHome.ToString(), sm.nowScene.scene);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A title promotion battle's win (the record's upgrade_flag) on the result screen: each of its three detail pages
	// (rank points, league coins, title points) names itself, its total and its rows by their texts, not their keys.
	[Fact]
	public void PromotionWinsDetailPagesShowTheirTexts()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			SingleObject<UIManager>.instance.OnClickLeague();
			OpenLeagueTop();
			ed.selectedLeaguePlayerLeagueData.upgrade_flag = 1;
			Frames.Call(cb => SingleObject<NetworkManager>.instance.RtPvPStartHost(ed.selectedSeasonId, 3, ed.userInfo.hash, cb));
			ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Win);
			Assert.Equal(ExternalData.LeagueBattleKind.TitlePromotion, ed.leagueResultData.battleKind);
			sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward);
			LeagueResultPageManager lrpm = null;
			Frames.RunUntil(() => (lrpm = (LeagueResultPageManager)sm.GetSceneCache(SceneList.SceneLeagueResult.ToString())) != null);
			LeagueResultPageManager.DataPageLeagueResultReward reward = lrpm.dataPageLeagueResultReward;
			foreach (UILabel label in new[] { reward.rankPointCampaignLabel, reward.coinCampaignLabel, reward.titlePointCampaignLabel })
			{
				label.transform.parent = new GameObject("badge").transform;
			}
			Frames.RunUntil(() => lrpm.isReady && reward.nextButton.activeSelf);

			LeagueResultPageManager.DataPageLeagueResultRewardDetail detail = lrpm.dataPageLeagueResultRewardDetail;
			foreach ((GameObject button, Transform rows) in new[] { (reward.rankDetailButton, detail.rankAnchor), (reward.coinDetailButton, detail.coinAnchor), (reward.titleDetailButton, detail.titleAnchor) })
			{
				lrpm.OnClickDetailButton(button);
				Frames.RunUntil(() => lrpm.transitMode == TransitMode.LeagueResult_RewardDetail);
				IEnumerable<string> texts = rows.GetComponentsInChildren<LeagueResultDetailItem>(true).Select(r => r.titleLabel.text).Append(detail.pageTitle.text).Append(detail.totalTitle.text);
				Assert.DoesNotContain(texts, t => t.StartsWith("common_name_"));
				lrpm.OnClickDetailClose();
				Frames.RunUntil(() => lrpm.transitMode == TransitMode.LeagueResult_Reward);
			}
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The program's league page matches from its top; the other player is a second client of the room
	// service in this run, with its own team. Both clients share this run's ExternalData, so the other
	// side's inbox is served by hand and looked at last.
	[Fact]
	public void TwoClientsMatchInARoomSeeEachOthersTeamAndTheWinnerSeesAWinsPointsAndItsRecord()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			MultiplayManager other = MatchFromTheTop();
			ExternalData.LeagueTeam mine = ed.myLeagueTeam;

			// The program's side: the other's team arrives, the host starts the match against it.
			for (int i = 0; i < 2000 && mm.LocalPlayer.SyncKey != "Rpg"; i++) { GameStart.Run(1); }
			Assert.Equal(3ul, ed.otherLeagueTeam.playerID);
			Assert.Equal(3ul, ed.opponentPlayerData.opponentId);
			Assert.Equal(1003u, ed.otherLeagueTeam.teamCharacters[0].chara_id);

			// The other side receives the program's team and the host's "Rpg".
			other.Client.Service();
			Assert.Equal("Rpg", other.LocalPlayer.SyncKey);
			Assert.Equal(ed.getPlayerId, ed.otherLeagueTeam.playerID);
			Assert.Equal(mine.teamCharacters.Select(c => c?.chara_id), ed.otherLeagueTeam.teamCharacters.Select(c => c?.chara_id));

			// The ranked battle by turns: the other's unit moves away on each of its turns, the program's
			// follows and attacks until the other's HP is gone, so the program wins. The result screen shows a
			// win's points from the start's outcomes (the season's rules on the server), and the reported
			// result changed the server's record. The total title points label counts with the gained points.
			StartTheBattle(other);
			List<string> titlePoints = new List<string>();
			LeagueResultPageManager lrpm = PlayToTheResultScreen(other, BattleTests.AwayFrom, r => titlePoints.Add(r.dataPageLeagueResultReward.getTitlePointLabel.text + " " + r.dataPageLeagueResultReward.titlePointLabel.text));
			Assert.Equal(GameConfig.LeagueResultType.Win, ed.leagueResultData.result);
			Assert.Equal(Enumerable.Range(0, 21).Select(n => string.Format(ed.GetLanguageData("system_664"), n)).Select(p => p + " " + p), titlePoints.Distinct());
			Assert.Equal(string.Format(ed.GetLanguageData("system_664"), 30), lrpm.dataPageLeagueResultReward.getRankPointLabel.text);
			Assert.Equal("3", lrpm.dataPageLeagueResultReward.getCoinLabel.text);
			RtPvPData record = ed.selectedLeaguePlayerLeagueData;
			Assert.Equal((30u, 20u, 1u, 1u, 0u), (record.ranking_pt, record.title_pt, record.win_count, record.wins_count, record.lose_count));
			Assert.False(ed.isLeagueResultData);

			// The result's Next goes back to the top; its battle record lists the battle: the opponent (its name,
			// title and leader unit from the server's log) and the win.
			lrpm.OnClickRewardNextButton();
			LeaguePageManager lpm = OpenLeagueTop();
			lpm.OpenLeagueRecordMatching();
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_RecordMatching);
			GameStart.Run(60);
			InfiniteScrollLeagueMatchingRecordListItem row = Object.FindObjectsOfType<InfiniteScrollLeagueMatchingRecordListItem>().Single(r => r.record != null);
			FriendListItem opponent = row.GetComponentInChildren<FriendListItem>(true);
			Assert.Equal(("Rival", "4", 1u), (opponent.commonObj.nameValue.text, opponent.commonObj.rankValue.text, row.record.titleId));
			Assert.Equal(1003u, row.record.charas[0].chara_id);
			Assert.True(row.getLeagueMatchingRecordItem.resultWin.activeSelf);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The program as guest of a ranked battle: the other waits alone in a room of the season's matching lobby, the
	// program's matching joins it; the host's start (its start request as player 3, naming the program, then "Rpg")
	// starts the guest's. The guest's field is mirrored; the program's unit follows and attacks the other's, which
	// moves away, until the program wins and sees a win's points.
	[Fact]
	public void RankedBattleAsGuestIsWonOnTheMirroredField()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			Frames.Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop();
			SupplyTheMatchingPlayerPrefab();
			MultiplayManager host = ConnectTheOtherClient("_RP" + ed.selectedLeagueMatchingGroup.ToString("D4"), string.Empty, false);
			lpm.OnClickMatching_MatchingButton(new GameObject("effectAnchor").transform);
			Frames.RunUntil(() => mm.PlayerCountInRoom == 2);
			Assert.False(mm.IsHost);
			host.Client.Service();
			Frames.RunUntil(() => ed.otherLeagueTeam != null && ed.otherLeagueTeam.playerID == 3ul);

			ulong me = ed.userInfo.playerId;
			ed.userInfo.playerId = 3;
			Frames.Call(cb => SingleObject<NetworkManager>.instance.RtPvPStartHost(ed.selectedSeasonId, me, ed.userInfo.hash, cb));
			ed.userInfo.playerId = me;
			host.Client.SetRequestSyncSingle("Rpg");
			StartTheBattle(host);
			LeagueResultPageManager lrpm = PlayToTheResultScreen(host, BattleTests.AwayFrom);
			Assert.Equal(GameConfig.LeagueResultType.Win, ed.leagueResultData.result);
			Assert.Equal(string.Format(ed.GetLanguageData("system_664"), 30), lrpm.dataPageLeagueResultReward.getRankPointLabel.text);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The ranked matching finds no one before its matching time: the wider search's dialog stays open (no connection-lost
	// dialog over it, the top page does not close it), and its Yes searches again; the other joins and the battle starts.
	[Fact]
	public void RankedMatchingTimedOutOffersTheWiderSearchWhoseYesMatchesTheOther()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			ed.playerParamInfo.league.leagueMatchingTime = 2000;
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop();
			SupplyTheMatchingPlayerPrefab();
			lpm.OnClickMatching_MatchingButton(new GameObject("effectAnchor").transform);
			Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_DialogWindow);
			GameStart.Run(60);
			Assert.Equal(TransitMode.League_Top, lpm.transitMode);
			Assert.Equal(TransitMode.Common_DialogWindow, cm.pageManager.transitMode);
			Assert.Equal(ed.GetLanguageData("system_894"), cm.pageManager.dataPageDialogWindow.bodyText);

			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_Matching && mm.PlayerCountInRoom == 1);
			MultiplayManager other = ConnectTheOtherClient(mm.LobbyId, string.Empty, false);
			Frames.RunUntil(() => mm.LocalPlayer.SyncKey == "Rpg");
			Frames.RunUntil(() => GameManager.instance != null);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// A matched start that the server cannot take: after the wait the connection-lost dialog's OK returns to
	// the top, whose back key leads home, and the next matching waits in a room of its own for the next other player.
	[Fact]
	public void RankedMatchingAfterAStartTheServerCouldNotTakeWaitsForTheNextOther()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			mm.LeagueTimeoutAfterMatchingSec = 1f;
			Frames.Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop();
			SupplyTheMatchingPlayerPrefab();
			lpm.OnClickMatching_MatchingButton(new GameObject("effectAnchor").transform);
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_Matching && mm.PlayerCountInRoom == 1);
			int port = new System.Uri(GameStart.server.Url).Port;
			GameStart.server.Stop();
			ConnectTheOtherClient(mm.LobbyId, string.Empty, false);
			Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_Top && !SingleObject<SceneManager>.instance.isTransiting);
			GameStart.server = new GameServer.Server();
			GameStart.server.Start(port);
			SceneManager sm = SingleObject<SceneManager>.instance;
			cm.systemFadeSprite.color = Color.clear;
			sm.BackAction();
			Frames.RunUntil(() => sm.nowScene.scene == SceneList.SceneHome.ToString() && !sm.isTransiting);
			SingleObject<UIManager>.instance.OnClickLeague();
			lpm = OpenLeagueTop();
			SupplyTheMatchingPlayerPrefab();
			lpm.OnClickMatching_MatchingButton(new GameObject("effectAnchor").transform);
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_Matching && mm.PlayerCountInRoom == 1);
			GameStart.Run(60);
			Assert.False(ed.isMatched);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// A matched start that the server refuses (a season it does not hold is not open): the dialog's OK goes
	// home, and the next matching meets the next other player.
	[Fact]
	public void RankedStartRefusedAsNotOpenGoesHomeAndTheNextMatchingMeetsTheNextOther()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			MatchFromTheTop();
			ed.selectedSeasonId++;
			Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			ed.selectedSeasonId--;
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => sm.nowScene.scene == SceneList.SceneHome.ToString() && !sm.isTransiting);
			MatchFromTheTop();
			Frames.RunUntil(() => mm.LocalPlayer.SyncKey == "Rpg");
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The same match and battle, lost: the other's unit attacks next to the program's on each of its turns
	// and, stronger, takes the program's HP first. The result screen shows a loss's points, and the server's
	// record counts the loss; its title points are taken off, not below 0. At the first turn a hold on the program's
	// icon opens its detail in the league's layout (the cost gone, the speed shown; the speed prefab's labels supplied)
	// and the back key's menu shows the opponent's name, league and title in place of the mission.
	[Fact]
	public void RankedBattleLostByHPShowsTheLossPoints()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			MultiplayManager other = MatchFromTheTop();
			Frames.RunUntil(() => mm.LocalPlayer.SyncKey == "Rpg");
			ExternalData.LeagueTeam opponent = ed.otherLeagueTeam;
			StartTheBattle(other);
			GameManager gm = GameManager.instance;
			Transform spd = (Resources.Load("Prefabs/BattleCharaDetail/Spd") as GameObject).transform;
			foreach (string label in new[] { "Num", "Text" }) { new GameObject(label).AddComponent<UILabel>().transform.parent = spd; }
			for (int i = 0; i < 6; i++) { gm.container.unitFrameParents[i].position = new Vector3(-0.8f + 0.3f * i, 1.5f, 0f); }
			LeagueResultPageManager lrpm = PlayToTheResultScreen(other, BattleTests.NextTo, null, mine =>
			{
				BattleTests.Press(gm, (Vector2)mine.cacheTrans.position * (SystemConfig.virtualScreenHeight * 0.5f), Vector2.zero, 40);
				Assert.Equal(TransitMode.Battle_CharaDetail, gm.bpMng.transitMode);
				Assert.False(gm.bpMng.changePageLayout.charaCost);
				Assert.Equal(mine.viewSpd.ToString(), gm.bpMng.changePageLayout.charaStatus.GetComponentsInChildren<UILabel>(true).Single(l => l.name == "Num").text);
				SingleObject<CommonManager>.instance.systemFadeSprite.color = Color.clear;
				SingleObject<SceneManager>.instance.BackAction();
				Frames.RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_Main);
				// The other client, in the same process, wrote the program's own team there on its match.
				ed.otherLeagueTeam = opponent;
				SingleObject<SceneManager>.instance.BackAction();
				Frames.RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_Menu);
				Assert.Equal("Other", gm.bpMng.changePageLayout.leagueInfoEnemyName.text);
				Assert.Equal(ed.GetLeagueLeagueText(opponent.titleId), gm.bpMng.changePageLayout.leagueInfoLeagueText.text);
				Assert.Equal(ed.GetLeagueTitleText(opponent.titleId), gm.bpMng.changePageLayout.leagueInfoLeagueTitle.text);
				SingleObject<SceneManager>.instance.BackAction();
				Frames.RunUntil(() => gm.bpMng.transitMode == TransitMode.Battle_Main);
			});
			Assert.Equal(GameConfig.LeagueResultType.Lose, ed.leagueResultData.result);
			Assert.Equal(string.Format(ed.GetLanguageData("system_664"), 5), lrpm.dataPageLeagueResultReward.getRankPointLabel.text);
			Assert.Equal("1", lrpm.dataPageLeagueResultReward.getCoinLabel.text);
			RtPvPData record = ed.selectedLeaguePlayerLeagueData;
			Assert.Equal((5u, 0u, 0u, 1u, 1u), (record.ranking_pt, record.title_pt, record.win_count, record.lose_count, record.loses_count));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The same match, where each side's unit keeps away from the other's: no unit falls, and the battle ends at the
	// league's turn limit (leagueparamdata), judged on the remaining HP: the other's unit, with more HP, wins.
	[Fact]
	public void RankedBattleReachesItsTurnLimitAndIsJudgedOnTheRemainingHP()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			MultiplayManager other = MatchFromTheTop();
			Frames.RunUntil(() => SingleObject<MultiplayManager>.instance.LocalPlayer.SyncKey == "Rpg");
			StartTheBattle(other);
			// The other's unit attacks the program's once; at the first turn with the league's heal potion standing on the field
			// the program's unit is moved onto it and uses it: by the other's next turn its HP is raised by the potion's rate
			// (10%) and the potion is gone.
			GameManager gm = GameManager.instance;
			BattleItemPotion potion = null;
			int hp = 0, attacks = 0;
			PlayToTheResultScreen(other, (its, mine) =>
			{
				if (potion != null && hp != 0) { Assert.Equal((hp + 100, false), (mine.hp, potion.isUseItem())); hp = 0; }
				return attacks++ == 0 ? BattleTests.NextTo(its, mine) : BattleTests.AwayFrom(its, mine);
			}, null, _myAim: (mine, its) =>
			{
				if (potion != null) { return BattleTests.AwayFrom(mine, its); }
				potion = ((IEnumerable<BattleItemPotion>)typeof(GameManager).GetField("itemMng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gm)).FirstOrDefault(i => i.isUseItem() && i.IsHit(i.mapPosition));
				hp = mine.hp;
				return potion?.mapPosition ?? BattleTests.AwayFrom(mine, its);
			});
			Assert.True(potion != null && hp == 0);
			Assert.Equal((0, 0), (ed.leagueBattleReport.deadUnit_Player, ed.leagueBattleReport.deadUnit_Opponent));
			Assert.Equal(GameConfig.LeagueResultType.Lose, ed.leagueResultData.result);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The same match, left by the other at the battle's first turn: the disconnect dialog (its text named by
	// key) opens, and its OK ends the battle as a win on the league result screen, whose back key goes to
	// the league top.
	[Fact]
	public void RankedBattleLeftByTheOtherEndsOnTheDisconnectDialogAsAWin()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager other = MatchFromTheTop();
			Frames.RunUntil(() => SingleObject<MultiplayManager>.instance.LocalPlayer.SyncKey == "Rpg");
			StartTheBattle(other);
			other.ConnectStop();
			Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.Equal(ed.GetLanguageData("system_796"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => Object.FindObjectOfType<LeagueResultPageManager>() != null);
			Assert.Equal(GameConfig.LeagueResultType.Win, ed.leagueResultData.result);
			GameStart.Run(120);
			cm.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			OpenLeagueTop();
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// Two ranked battles, each won when the other leaves: after each, the record page (left by the league's
	// button from the result screen) lists every battle so far, the second visit too.
	[Fact]
	public void RecordPageAfterASecondRankedBattleListsBoth()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			CommonManager cm = SingleObject<CommonManager>.instance;
			for (int battles = 1; battles <= 2; battles++)
			{
				MultiplayManager other = MatchFromTheTop();
				Frames.RunUntil(() => SingleObject<MultiplayManager>.instance.LocalPlayer.SyncKey == "Rpg");
				StartTheBattle(other);
				other.ConnectStop();
				Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
				Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
				Frames.RunUntil(() => Object.FindObjectOfType<LeagueResultPageManager>() != null);
				SingleObject<UIManager>.instance.OnClickLeague();
				LeaguePageManager lpm = OpenLeagueTop();
				lpm.OpenLeagueRecordMatching();
				Frames.RunUntil(() => lpm.transitMode == TransitMode.League_RecordMatching);
				GameStart.Run(60);
				Assert.Equal(battles, Object.FindObjectsOfType<InfiniteScrollLeagueMatchingRecordListItem>().Count(r => r.record != null));
			}
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// Title points at the next title's (leaguetitle) make the next ranked battle the promotion battle, whose win (each
	// battle here won when the other leaves) raises the title and shows the raised title's plate on the result; from the
	// league's last title the promotion battle is the league's, and its win raises the title into the next league.
	[Fact]
	public void APromotionBattleFromTheThresholdRaisesTheTitleAndFromTheLeaguesLastTitleTheLeague()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			foreach ((uint points, uint title, ExternalData.LeagueBattleKind kind, string raised) in new[] { (80u, 1u, ExternalData.LeagueBattleKind.TitlePromotion, "挑戦者"), (180u, 2u, ExternalData.LeagueBattleKind.LeaguePromotion, "達人") })
			{
				Frames.Call(cb => SingleObject<NetworkManager>.instance.ModRtPvP(1, 0, 0, 0, 0, points, title, 0, 0, 0, cb));
				foreach (ExternalData.LeagueBattleKind battle in new[] { ExternalData.LeagueBattleKind.Normal, kind })
				{
					MultiplayManager other = MatchFromTheTop();
					Frames.RunUntil(() => SingleObject<MultiplayManager>.instance.LocalPlayer.SyncKey == "Rpg");
					StartTheBattle(other);
					other.ConnectStop();
					Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
					Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
					LeagueResultPageManager lrpm = null;
					Frames.RunUntil(() => (lrpm = Object.FindObjectOfType<LeagueResultPageManager>()) != null);
					Assert.Equal(battle, ed.leagueResultData.battleKind);
					foreach (UILabel label in new[] { lrpm.dataPageLeagueResultReward.rankPointCampaignLabel, lrpm.dataPageLeagueResultReward.coinCampaignLabel, lrpm.dataPageLeagueResultReward.titlePointCampaignLabel })
					{
						label.transform.parent = new GameObject("badge").transform;
					}
					GameStart.Run(900);
					RtPvPData record = ed.selectedLeaguePlayerLeagueData;
					Assert.Equal(battle == kind ? (ed.GetLeagueTitleIds()[(int)title], 0) : (title, 1), (record.title_id, (int)record.upgrade_flag));
				}
				Assert.Equal(1f, Object.FindObjectsOfType<LeagueLeaguePlate>().Single(p => p.titleLabel.text == raised).GetComponent<UIWidget>().alpha);
			}
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The guest of a friend battle (past the tutorial), after the back key from its selection to the top: the
	// other client hosts the room of its ID. An ID with no room opens the "room not found" dialog, whose No
	// asks for the ID again; the host's ID joins its room, and the guest moves from the friend-battle selection
	// to the matching page with the host's team, and starts the host's friend battle; its result page's back key leaves the
	// rematch lobby, and its result goes to the friend battles' record.
	[Fact]
	public void FriendBattleGuestFindsNoRoomThenJoinsTheHostsAndItsLossIsRecordedApartFromTheSeason()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			Frames.Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<UIManager>.instance.OnClickLeague();
			LeaguePageManager lpm = OpenLeagueTop();
			SupplyTheMatchingPlayerPrefab();
			lpm.OnClickMatching_Common(null, true);
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_SelectFriendBattle);
			// The back key to the top, whose friend battle button then opens the selection again.
			cm.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			GameStart.Run(120);
			Assert.Equal(TransitMode.League_Top, lpm.transitMode);
			lpm.OnClickMatching_Common(null, true);
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_SelectFriendBattle);
			MultiplayManager host = ConnectTheOtherClient("_FB1234567", "1234567", true);

			lpm.OnClickMatching_FriendBattleGuest();
			cm.pageManager.dataPageRoomIDInputWindow.roomIdInput.value = "7654321";
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageRoomIDInputWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => cm.pageManager.dataPageDialogWindow.bodyText == ed.GetLanguageData("system_902"));
			Assert.Equal(TransitMode.League_SelectFriendBattle, lpm.transitMode);

			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[1].gameObject));
			GameStart.Run(60);
			cm.pageManager.dataPageRoomIDInputWindow.roomIdInput.value = "123-4567";
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageRoomIDInputWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_MatchingFriendBattle);
			Assert.True(ed.isFriendBattle);
			Assert.Equal(2, mm.PlayerCountInRoom);
			Assert.False(mm.IsHost);
			// The host, on the guest's entry, sends its team (both clients share ExternalData, so its inbox first).
			host.Client.Service();
			Frames.RunUntil(() => ed.otherLeagueTeam != null && ed.otherLeagueTeam.playerID == 3ul);
			// The host's row opens its team detail (the scene's six unit anchors supplied); the back key closes it to the
			// room, the host still in it.
			lpm.dataPageLeagueTeamDetail.unitAnchor = Enumerable.Range(0, 6).Select(i => new GameObject("UnitAnchor" + i).transform).ToArray();
			FriendListItem hostRow = null;
			Frames.RunUntil(() => (hostRow = lpm.dataPageLeagueMatchingFriendBattle.otherPlayerItemAnchor.GetComponentInChildren<FriendListItem>()) != null);
			hostRow.OnClickTeamDetail();
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_TeamDetailFriendBattle);
			cm.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			GameStart.Run(60);
			Assert.Equal((TransitMode.League_MatchingFriendBattle, 2), (lpm.transitMode, mm.PlayerCountInRoom));

			// The host's start (its program's start request as player 3, naming the program, then "Rpg"): the guest
			// starts too and loads a friend battle, not a ranked one.
			ulong me = ed.userInfo.playerId;
			ed.userInfo.playerId = 3;
			Frames.Call(cb => SingleObject<NetworkManager>.instance.RtPvPPracticeStartHost(me, "host", cb));
			ed.userInfo.playerId = me;
			host.Client.SetRequestSyncSingle("Rpg");
			Frames.RunUntil(() => GameManager.instance != null);
			Assert.Equal(ExternalData.LeagueBattleKind.FriendBattle, ed.GetLeagueResultData(GameConfig.LeagueResultType.Win).battleKind);

			// The program loses its room at the first turn: the disconnect dialog's OK ends the friend battle as a
			// loss. The friend battles' record lists the loss against the host and counts it; the season's record is unchanged.
			StartTheBattle(host);
			mm.ConnectStop();
			Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.Equal(ed.GetLanguageData("system_797"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			Frames.RunUntil(() => Object.FindObjectOfType<LeagueResultPageManager>() != null);
			// The result page waits in the rematch lobby; the back key to the friend request page leaves it, as
			// the finish button does.
			LeagueResultPageManager lrpm = Object.FindObjectOfType<LeagueResultPageManager>();
			Frames.RunUntil(() => lrpm.isReady && mm.PlayerCountInRoom == 1);
			cm.systemFadeSprite.color = Color.clear;
			SingleObject<SceneManager>.instance.BackAction();
			Frames.RunUntil(() => lrpm.transitMode == TransitMode.LeagueResult_FriendBattleFriendRequest);
			Assert.False(mm.Client.IsConnected);
			SingleObject<UIManager>.instance.OnClickLeague();
			lpm = OpenLeagueTop();
			lpm.OpenLeagueFriendBattleRecordMatching();
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_FriendBattleRecordMatching);
			GameStart.Run(60);
			LeagueFriendBattleMatchingRecordItem row = Object.FindObjectsOfType<LeagueFriendBattleMatchingRecordItem>().Single();
			Assert.True(row.resultLose.activeSelf);
			Assert.Equal("Rival", row.GetComponentInChildren<FriendListItem>(true).commonObj.nameValue.text);
			Assert.Equal(("1", "0", "1"), (lpm.dataPageLeagueFriendBattleMatchingRecord.battleCountLabel.text, lpm.dataPageLeagueFriendBattleMatchingRecord.winCountLabel.text, lpm.dataPageLeagueFriendBattleMatchingRecord.loseCountLabel.text));
			Assert.Equal((0u, 0u), (ed.selectedLeaguePlayerLeagueData.win_count, ed.selectedLeaguePlayerLeagueData.lose_count));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	// The program hosts a friend battle twice (the second time it reopens its room through the dialog's Yes); the
	// other joins with the room's ID and leaves at the first turn, and the disconnect dialog's OK ends each as a
	// win. The friend battles' record then counts both.
	[Fact]
	public void TwoHostedFriendBattlesWonAreBothCountedInTheFriendBattleRecord()
	{
		EngineHost.Reset();
		RoomService.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			LeaguePageManager lpm = null;
			for (int battles = 1; battles <= 2; battles++)
			{
				SingleObject<UIManager>.instance.OnClickLeague();
				lpm = OpenLeagueTop();
				SupplyTheMatchingPlayerPrefab();
				lpm.OnClickMatching_Common(null, true);
				Frames.RunUntil(() => lpm.transitMode == TransitMode.League_SelectFriendBattle);
				lpm.OnClickMatching_FriendBattleHost();
				if (battles == 2) { Assert.True(NGUIHost.Tap(cm.pageManager.dataPageDialogWindow.window.buttons[0].gameObject)); }
				Frames.RunUntil(() => lpm.dataPageLeagueMatchingFriendBattle.passLabel.text != string.Empty);
				MultiplayManager other = ConnectTheOtherClient("_FB" + ed.userInfo.friendBattleRoomId, ed.userInfo.friendBattleRoomId, false);
				Frames.RunUntil(() => mm.LocalPlayer.SyncKey == "Rph" && ed.otherLeagueTeam != null);
				lpm.OnClickMatching_FriendBattleStart();
				Frames.RunUntil(() => mm.LocalPlayer.SyncKey == "Rpg");
				StartTheBattle(other);
				other.ConnectStop();
				Frames.RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
				Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
				Frames.RunUntil(() => Object.FindObjectOfType<LeagueResultPageManager>() != null);
			}
			SingleObject<UIManager>.instance.OnClickLeague();
			lpm = OpenLeagueTop();
			lpm.OpenLeagueFriendBattleRecordMatching();
			Frames.RunUntil(() => lpm.transitMode == TransitMode.League_FriendBattleRecordMatching);
			GameStart.Run(60);
			Assert.Equal(("2", "2", "0"), (lpm.dataPageLeagueFriendBattleMatchingRecord.battleCountLabel.text, lpm.dataPageLeagueFriendBattleMatchingRecord.winCountLabel.text, lpm.dataPageLeagueFriendBattleMatchingRecord.loseCountLabel.text));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
			RoomService.Reset();
		}
	}

	[Fact]
	public void FriendScreenAcceptsARequestAndFetchesTheListAgain()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			// Another player asks to be friends (the server's debug call that the debug screen makes).
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.AddFriendRequest(cb)).status_code);

			FriendData requester = OpenFriendScreenWithARequest();
			int friends = nm.friendListData.friend_list.Count;

			AcceptThroughTheRow(requester);

			// The result dialog; closing it fetches the list again, now with the new friend.
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(120);
			Assert.Empty(nm.requestListData.accept_list);
			Assert.Equal(friends + 1, nm.friendListData.friend_list.Count);
			Assert.True(nm.friendListData.friend_list.ContainsKey(requester.player_id.ToString()));
			// The new friend's row in the friend list shows its NEW mark the first time only.
			SingleObject<ExternalData>.instance.friendListType = ExternalData.FriendListType.List;
			FriendListItem row = new GameObject("row").AddComponent<FriendListItem>();
			row.SetFriendState(nm.friendListData.friend_list[requester.player_id.ToString()]);
			Assert.True(row.commonObj.newMark.activeSelf);
			row.SetFriendState(nm.friendListData.friend_list[requester.player_id.ToString()]);
			Assert.False(row.commonObj.newMark.activeSelf);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void AcceptingWithAFullListShowsTheFullListDialog()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			// The player's data as the server holds it (a debug page call loads it); the friend list
			// filled to the player's cap with requests received and accepted.
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb)).status_code);
			uint cap = ed.userInfo.playerData.u_status.friend_list_cap;
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.FriendList(cb)).status_code);
			for (int n = nm.friendListData.friend_list.Count; n < cap; n++)
			{
				Assert.Equal((int)StatusCode.OK, Call(cb => nm.AddFriendRequest(cb)).status_code);
				Assert.Equal((int)StatusCode.OK, Call(cb => nm.FriendList(cb)).status_code);
				ulong[] ids = nm.requestListData.accept_list.Values.Select(f => f.player_id).ToArray();
				Assert.Equal((int)StatusCode.OK, Call(cb => nm.Accept(true, ids, cb)).status_code);
			}
			Assert.Equal((int)StatusCode.OK, Call(cb => nm.AddFriendRequest(cb)).status_code);

			FriendData requester = OpenFriendScreenWithARequest();
			AcceptThroughTheRow(requester);
			Assert.Equal(ed.GetLanguageData("system_512"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);

			// Closing it fetches the list again: the request is still there, the list still full.
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			GameStart.Run(120);
			Assert.Equal((int)cap, nm.friendListData.friend_list.Count);
			Assert.True(nm.requestListData.accept_list.ContainsKey(requester.player_id.ToString()));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
