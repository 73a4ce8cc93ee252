/*
 * Sets up and runs a real-time league battle between two players, or against a CPUPlayer, as a
 * partial part of GameManager. Initialize runs first and builds six buddy units (three host, three
 * guest) with twelve life packs, the map and the timers. The StartUp coroutine fills both decks,
 * the speed gauge and the remain gauges, and waits until the thumbnails have loaded. LoadEnd then
 * places the front units on the map. Each frame Update drives the phase state machine, and
 * PrevFixedUpdate and FixedUpdate tick the UI and the units. ReceiveInfo and Next only set fields
 * under locks, and the main-loop code reads and clears those fields.
 */
using UnityEngine;
using Net;
using System.Collections;
using System.Collections.Generic;
using GameBattle;
using ExitGames.Client.MultiplayCode;
using AssetBundleResource;
using System.Linq;
using System;
using Gimmick;

public partial class GameManager
{
	private partial class BattleProcessLeague : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Must run before StartUp and LoadEnd, because it creates the decks, the life packs,
		/// speedInfo, lContainer and the timers that they use.
		/// </summary>
		public void Initialize()
		{
			// Until this flag is set, DisconnectCheck returns false without doing any connection
			// checks, unless a dialog is open.
			isInitialized = true;

			// The same report object is kept in external data and in lbr, so later writes through
			// lbr (isHost, and RecordReport at each TurnChange) can be seen through ed.
			ed.leagueBattleReport = (lbr = new ExternalData.LeagueBattleReport());

			HpBar.gInit();
			// A CPU match creates a CPUPlayer and sets isCPU, which sends disconnect checks,
			// refresh waiting and Touch input down their CPU branches.
			if (gm.bpMng.um.isStartMatchingCpu)
			{
				cpu = new CPUPlayer();
				isCPU = true;
			}

			//スピードメーターに速度差を反映
			LeagueParamData lData = ed.leagueParamData;
			bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;
			lContainer = gm.container.leaguePrefabContainer;

			vsResultMng.Initialize();

			speedInfo = new BattleSpeedManager.Info();
			// The raw value is scaled by 0.001, so for example 1500 becomes 1.5f.
			speedInfo.waitTurn = lData.waitTurn * 0.001f;
			speedInfo.activePoint = lData.goalPoint;
			speedInfo.startActivePoint = lData.startPointList;
			speedInfo.SetUp();

			limit = lData.limit;

			itemData = lData.itemData;
			leagueItemList = itemData.getItemList;

			lSound = lData.sound;

			alertLife = lData.alertLife;

			gm.container.battleTowerManager.gameObject.SetActive(false);

			if (isCPU)
			{
				// In a CPU match this side always plays host, and Disconnect stops the multiplayer
				// link, clears _isNetwork and sets battle mode to Normal.
				_resultCode |= ResultCode.MultiCPU;
				isStartHost = true;
				Disconnect();
			}
			else
			{
				// The chained assignment stores the host flag in the report as well as locally.
				isStartHost = lbr.isHost = SingleObject<MultiplayManager>.instance.IsHost;
			}
			
			// The guest sees a mirrored world, so both players view their own side the same way.
			GameUtility.mirrorWorld = !isStartHost;

			// The map follows the larger league id of the two teams. If no entry matches,
			// FirstOrDefault passes null to SetLeagueMap.
			uint leagueId = GameUtility.Max(ed.GetLeagueId(ed.myLeagueTeam.titleId), ed.GetLeagueId(ed.otherLeagueTeam.titleId));
			gm.mapManager.SetLeagueMap(ed.leagueLeagueDatas.FirstOrDefault(l => l.leagueId == leagueId));

			//アイテムゲット
			gm.itemMng.SetPrevResultPvP((i) => getItemStatus = i);

			//デッキのセットアップ
			_deck = new BuddyUnit[6];
			// Layout of hps: deck slot s owns hps[s*2] for its front and hps[s*2+1] for its back,
			// with slots 0–2 for host and 3–5 for guest. For example, guest i=1 is slot 4, which
			// uses hps[8] and hps[9].
			hps = new LifePack[12];
			hostDeck = new BuddyUnit[3];
			guestDeck = new BuddyUnit[3];
			for (int i = 0; i < 3; i++)
			{
				int index = i * 2;
				BuddyUnit unit;
				//Host
				hostDeck[i] = unit = _deck[i] = gm.CreateBuddyUnit<CharacterHost>(gm.container.unitFrameParents[i]);
				{
					// Each lambda captures a pack declared inside this loop iteration, so each
					// unit's HP callbacks write only to its own pack.
					LifePack hostFrontHpPack = hps[index] = new LifePack(unit.front);
					LifePack hostBackHpPack = hps[index + 1] = new LifePack(unit.back);
					unit.SetFrontHp
					(
						hp => hostFrontHpPack.CreateHP(hp),
						max => hostFrontHpPack.CreateMax(max)
					);

					unit.SetBackHP
					(
						hp => hostBackHpPack.CreateHP(hp),
						max => hostBackHpPack.CreateMax(max)
					);

					// Only the local side's units are marked as player-controlled. Host units get
					// isStartHost and guest units get its negation.
					unit.isPlayer = isStartHost;
					unit.front.SetControlPlayer(isStartHost);
					unit.back.SetControlPlayer(isStartHost);
					unit.SetNumber(i);
				}


				//Guest
				int index2 = (3 + i) * 2;
				guestDeck[i] = unit = _deck[3 + i] = gm.CreateBuddyUnit<CharacterGuest>(gm.container.unitFrameParents[3 + i]);
				{
					LifePack guestFrontHpPack = hps[index2] = new LifePack(unit.front);
					LifePack guestBackHpPack = hps[index2 + 1] = new LifePack(unit.back);
					unit.SetFrontHp
					(
						hp => guestFrontHpPack.CreateHP(hp),
						max => guestFrontHpPack.CreateMax(max)
					);

					unit.SetBackHP
					(
						hp => guestBackHpPack.CreateHP(hp),
						max => guestBackHpPack.CreateMax(max)
					);

					unit.isPlayer = !isStartHost;
					unit.front.SetControlPlayer(!isStartHost);
					unit.back.SetControlPlayer(!isStartHost);
					unit.SetNumber(i);
				}

				//特殊行動の時のプレートのスケール管理
				unit = _deck[(isStartHost ? 1 : 0) * 3 + i];
				unit.plateScale = 0.64f;
				unit.isUpperPlate = true;
			}

			// Uses the same isStartHost-based index as the plate choice above. The new widget
			// spans the camera width around its centre and runs from mid-height up to 667 units
			// below the top.
			Transform topRoot = gm.container.unitFrameTopRoots[isStartHost ? 1 : 0];
			{
				var gui = topRoot.gameObject.AddComponent<UIWidget>();
				if (gui)
				{
					gui.SetAnchor(gm.container.CameraRoot);
					gui.updateAnchors = UIWidget.AnchorUpdate.OnUpdate;
					gui.leftAnchor.Set(0.5f, -1f);
					gui.rightAnchor.Set(0.5f, 1f);
					gui.bottomAnchor.Set(0.5f, 0f);
					gui.topAnchor.Set(1f, -667f);
				}
			}
			Transform root = gm.container.unitFrameRoots[isStartHost ? 1 : 0];
			root.localScale = Vector3.one * 0.64f;
			//16:9の座標に合わせて表示位置調整
			root.localPosition = new Vector3(-128f, 600f, 0f);

			CheckInterruptedData(ImmediateInterruptedData);

			gm.container.autoIcon.cachedGameObject.SetActive(false);

			gm.container.speedIcon.cachedGameObject.SetActive(false);

			gm.container.lifeGauge.cachedGameObject.SetActive(false);

			//ネットワークタイマーを残ターンとして表示
			{
				// The league timer prefab replaces the network timer. Its clock shows the think
				// time and its turn counter shows the turns left.
				var obj = UnityEngine.Object.Instantiate(lContainer.leagueTimePrefab) as BattleLeagueTimer;

				GameUtility.SetTransIdentity(obj.transform, gm.container.unitPanelTopRoot);

				if (gm.container.networkTimer)
				{
					GameObject.Destroy(gm.container.networkTimer.cachedGameObject);
				}

				clockTimer = obj.clock;
				// -1 is the value written back each time no local think countdown is running
				// (StepSetup, refresh phases, the opponent's turn).
				clockTimer.SetCount(-1);
				clockTimer.SetLimit(GetThinkLimit());
				clockTimer.warningCount = ed.leagueParamData.alertClock;

				countTimer = obj.turn;
				countTimer.SetCount(limit.GetLastTurn(_turn.Value));
				countTimer.warningCount = limit.GetWarningTurn();

				if (gm.container.attributeIcon) gm.container.attributeIcon.SetActive(false);
				if (gm.container.stageInfo) gm.container.stageInfo.SetActive(false);

				// Each side's three frames show ranks 1–3 in slot order.
				for (int i = 2; 0 <= i; i--)
				{
					hostDeck[i].frame.SetPlayerRanking(i + 1);
					guestDeck[i].frame.SetPlayerRanking(i + 1);
				}
			}
		}

		/// <summary>
		/// A coroutine that must follow Initialize. Its last step leaves the item-icon factory in
		/// place on speedMng.
		/// </summary>
		public IEnumerator StartUp()
		{
			gm.waveMng.SetMountInCall(MoveInUnit);

			gm.clearMng.SetClearEffectCallBack(gm.CreateVictoryEffect_League);
			gm.failedMng.SetFailedEffectCallBack(gm.CreateDefeatEffect_League);

			gm.failedMng.SetFailedCallBack(gm.FailedBattleExit);

			circleTexture = GameUtility.CreateCircleTexture(CIRCLE_TEXTURE_SIZE, .4f); 

			// Keeps a deck that arrived non-empty in a network match. Otherwise the deck is filled
			// from my or other team's characters, depending on which side is local.
			SetDefaultDeck(ref host, true);
			SetDefaultDeck(ref guest, false);

			//ゲージ生成
			speedMng = new BattleSpeedManager(speedInfo);
			speedMng.Initialize();
			bsViewer = GameObject.Instantiate(lContainer.speedViewerPrefab) as BattleSpeedViewer;
			bsViewer.Initialize();
			GameUtility.SetTransIdentity(bsViewer.cachedTransform, gm.container.unitPanel.cachedTransform);
			speedMng.SetViewer(bsViewer);

			//相手の名前表示
			bLeagueName = GameObject.Instantiate(lContainer.bUILeaugeName) as BattleUILeagueName;
			bLeagueName.Initialize(ed.otherLeagueTeam.playerName);
			//CPU判定を表示するか
			bLeagueName.SetActiveCPU(!ed.isCompleteLeagueTutorialBattle);

			GameUtility.SetTransIdentity(bLeagueName.transform, gm.container.hudPanelTopRoot);

			PreLoadThumbnailIconTexture(host);
			PreLoadThumbnailIconTexture(guest);

			// The load callback clears wait whatever its result, and the loop yields one frame at
			// a time until it does.
			bool wait = true;
			SingleObject<ABRManager>.instance.LoadUnitThumbnailTexture(
				thumbnailLoads,
				(result) => wait = false
			);

			while (wait)
			{
				yield return null;
			}

			// The icon factory is set again before each UnitDeckSetup call, so that each side's
			// setup sees the player or enemy prefab and goal SE that match whether that side is
			// local.
			if (isStartHost)
			{
				speedMng.SetCreateIcon(() => CreateIcon(lContainer.playerIconPrefab, (icon) => CreateArrival(icon, true), lSound.GetGoalSE(true)));
			}
			else
			{
				speedMng.SetCreateIcon(() => CreateIcon(lContainer.enemyIconPrefab, (icon) => CreateArrival(icon, false), lSound.GetGoalSE(false)));
			}

			UnitDeckSetup(host, hostDeck, hostItemBuff, out remainHost);

			if (!isStartHost)
			{
				speedMng.SetCreateIcon(() => CreateIcon(lContainer.playerIconPrefab, (icon) => CreateArrival(icon, true), lSound.GetGoalSE(true)));
			}
			else
			{
				speedMng.SetCreateIcon(() => CreateIcon(lContainer.enemyIconPrefab, (icon) => CreateArrival(icon, false), lSound.GetGoalSE(false)));
			}
			UnitDeckSetup(guest, guestDeck, guestItemBuff, out remainGuest);

			//残機ゲージのセットアップ
			remainUIHost = CreateRemain(isStartHost ? lContainer.playerRemainPrefab : lContainer.enemyRemainPrefab, remainHost, !isStartHost);
			// A remain gauge is anchored to the top root only when it belongs to the opponent: the
			// host gauge above gets !isStartHost and this one gets isStartHost.
			remainUIGuest = CreateRemain(isStartHost ? lContainer.enemyRemainPrefab : lContainer.playerRemainPrefab, remainGuest, isStartHost);


			remainUIHost.SetSE(lSound.RemainDownSE_From, lSound.RemainDownSE_To);
			remainUIGuest.SetSE(lSound.RemainDownSE_From, lSound.RemainDownSE_To);

			// Set last, so any icon requested after setup uses the item prefab and has no arrival
			// callback.
			speedMng.SetCreateIcon(() => CreateIcon(lContainer.itemIconPrefab, null, lSound.SpeedMeterGoalSE_Item));
		}

		public void LoadEnd()
		{
			// Only front units are placed here. Host slot i uses deployFloors[i] and back units
			// are skipped.
			for (int i = 0, n = hostDeck.Length; i < n; ++i)
			{
				BuddyUnit unit = hostDeck[i];
				if (!unit.isFront)
				{
					continue;
				}

				unit.front.mapPosition = MapToAreaCenter(Map.ToPosition(gm.container.map.deployFloors[i]));
				gm.AddPushUnit(unit.front);
			}

			for (int i = 0, n = guestDeck.Length; i < n; ++i)
			{
				BuddyUnit unit = guestDeck[i];
				if (!unit.isFront)
				{
					continue;
				}

				// Enter positions are asked for with the 1-based slot number, and only the first
				// one is used.
				List<IVector2> enterPositions = gm.container.map.GetEnterPositions(i + 1);
				if (enterPositions.Count != 0)
				{
					unit.front.mapPosition = MapToAreaCenter(Map.ToPosition(enterPositions[0]));
				}
				else
				{
					//enterPositionsがない場合は、自陣側反転
					Vector2 pos = Map.ToPosition(gm.container.map.deployFloors[i]);
					// Mirrors the host floor across the virtual screen. With a width of 640, for
					// example, x=100 becomes 540.
					pos.x = SystemConfig.virtualScreenWidth - pos.x;
					unit.front.mapPosition = MapToAreaCenter(pos);
				}

				gm.AddPushUnit(unit.front);
			}

			// Pushes all queued front units at once, before the waves emit them.
			gm.PushCharacterUpdate();

			// The local side's deck emits before the opponent's.
			WaveIn(isStartHost ? hostDeck : guestDeck);
			WaveIn(isStartHost ? guestDeck : hostDeck);

			gm.waveMng.WaveCountIncrement();
			gm.waveMng.SetEmpty();

			// Back units are parked at BackPosition and mounted without being shown.
			foreach (CharacterUnit unit in gm.GetBackUnits())
			{
				unit.mapPosition = GameUtility.BackPosition;
				gm.MountMyUnit(unit, false);
			}
		}

		private void WaveIn(BuddyUnit[] deck)
		{
			for (int i = 0, n = deck.Length; i < n; ++i)
			{
				if (!deck[i].isFront)
				{
					continue;
				}
				gm.waveMng.MyDeckEmit(deck[i]);
			}
		}

		public void NextLoadMap()
		{
			gm.container.vsLifeGauge.cachedGameObject.SetActive(false);
		}

		public void NextLoadEnd()
		{
		}

		public HpBar CreateHpBar()
		{
			return gm.CreateHpBar(gm.container.hpBarPrefab);
		}

		/// <summary>
		/// Returns true only while a dialog is open. Both sub-checks return false on every path, so
		/// their work lies in side effects such as opening the disconnect window.
		/// </summary>
		public bool DisconnectCheck()
		{
			if (gm.isDialog)
			{
				return true;
			}

			if (!isInitialized)
			{
				return false;
			}

			return (isCPU) ? DisconnectCheck_CPU() : DisconnectCheck_Default();
		}

		/// <summary>
		/// Does nothing after the CPU has been marked disconnected or once result data exists. That
		/// makes the timeout window open at most once.
		/// </summary>
		private bool DisconnectCheck_CPU()
		{
			if (cpu.isDisconnect ||
				ed.isLeagueResultData)
			{
				return false;
			}

			// Reachability is copied into the CPU each call, so cpu.isTimeOut can follow the
			// device's network state.
			cpu.connected = Application.internetReachability != NetworkReachability.NotReachable;

			switch (phase)
			{
				case GameManager.Phase.Start:
				case GameManager.Phase.Touch:
				case GameManager.Phase.RefreshWait:
					if (cpu.isTimeOut)
					{
						OpenDisconnectWindow(false);
						cpu.SetDisconnect();
					}
					break;
			}

			return false;
		}

		private bool DisconnectCheck_Default()
		{
			if (!_isNetwork)
			{
				return false;
			}

			// Latched once: an empty room gives Disconnect, one player left gives EnemyDisconnect,
			// and two or more leave it Null for the next check.
			if (disconnectResult == ResultCode.Null)
			{
				int num = SingleObject<MultiplayManager>.instance.PlayerCountInRoom;
				if (num <= 1)
				{
					disconnectResult = ((num != 0) ? ResultCode.EnemyDisconnect : ResultCode.Disconnect);
				}
			}

			switch (phase)
			{
				// In refresh phases a lone player advances at once instead of waiting for the
				// peer's Next.
				case Phase.RefreshGameOver:
				case Phase.RefreshGameClear:
				case Phase.RefreshVSResult:
					if(SingleObject<MultiplayManager>.instance.PlayerCountInRoom <= 1)
					{
						NextPhase();
					}
					break;
				case Phase.Start:
				case Phase.Touch:
				case Phase.RefreshWait:
					// The window opens only with a latched result, no pending give-up and no
					// result yet. Its call to Disconnect clears _isNetwork, so later calls return
					// early.
					if (gm.isSendGiveUp ||
						ed.isLeagueResultData ||
						disconnectResult == ResultCode.Null)
					{
						break;
					}
					OpenDisconnectWindow(disconnectResult == ResultCode.EnemyDisconnect);
					break;
			}

			return false;
		}

		/// <summary>
		/// Closes any battle menu first, then records the result, sends it, shows a one-button
		/// dialog and finally drops the connection.
		/// </summary>
		private void OpenDisconnectWindow(bool isWin)
		{
			switch ((TransitMode)ed.transitParam.to)
			{
				case TransitMode.Battle_Menu:
				case TransitMode.Battle_GiveUpConfirm:
				case TransitMode.Battle_GiveUp:
				case TransitMode.Battle_CharaDetail:
				case TransitMode.Battle_OtherMenu_Setting:
					gm.bpMng.sm.TransitTo(TransitMode.Battle_Main);
					break;
			}

			string str;
			if (isWin)
			{
				// The win message and result flag depend on gm.call_giveup: an enemy give-up
				// versus an enemy disconnection.
				str = ed.GetLanguageData((!gm.call_giveup) ? "system_796" : "system_794");

				_resultCode |= (!gm.call_giveup) ? ResultCode.EnemyDisconnection : ResultCode.EnemyGiveUp;

				uint victoryNum = 1, defeatNum = 0, turn = (uint)gm.getTurn, combo = (uint)gm.getMaxCombo;
				ed.SetLeagueResultData(victoryNum, defeatNum, turn, combo);

				ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Win);
			}
			else
			{
				str = ed.GetLanguageData("system_797");

				_resultCode |= ResultCode.Disconnection;

				uint victoryNum = 2, defeatNum = 2, turn = (uint)gm.getTurn, combo = (uint)gm.getMaxCombo;
				ed.SetLeagueResultData(victoryNum, defeatNum, turn, combo);

				ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Lose);
			}
			SendLeagueResult();
			// The vsResultMng end callback chooses clear or failed exit to match the outcome.
			vsResultMng.SetEndCallBack(isWin ? (Action)gm.ClearBattleExit : gm.FailedBattleExit);

			// While this is true, DisconnectCheck returns true. The button callback clears it and
			// advances the phase with the win flag.
			gm.isDialog = true;

			SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Open(string.Empty, str, ed.GetLanguageData("common_name_372"), (closeDialog) =>
			{
				closeDialog();

				gm.isDialog = false;

				NextPhase(isWin);
			}, false, CommonButtonSetting.ButtonType.orange);

			Disconnect();
		}

		/// <summary>バトルの結果をサーバーに記録させる (フレンド対戦は対戦記録だけで、成績を変えない)</summary>
		private void SendLeagueResult()
		{
			SingleObject<NetworkManager>.instance.RtPvPResult(null);
		}

		/// <summary>
		/// Stops the multiplayer link and clears _isNetwork, which makes DisconnectCheck_Default
		/// return early from then on. It also returns the game to normal battle mode.
		/// </summary>
		private void Disconnect()
		{
			SingleObject<MultiplayManager>.instance.ConnectStop();

			_isNetwork = false;

			gm.battleMode = GameConfig.BattleMode.Normal;

			gm.connecter.ExitMulti();
		}

		public void ReceiveMarker(int index, Vector2 point)
		{
		}

		public void ReceiveStamp(int index, int stampId)
		{
		}

		/// <summary>
		/// A per-frame phase machine. Each case either breaks to wait another frame or calls
		/// NextPhase once its condition is met.
		/// </summary>
		public void Update()
		{
			switch (phase)
			{
				case GameManager.Phase.Start:
					NextPhase();
					break;
				// Resets the clock and help message, updates passives for both decks, sets up the
				// turn and opens the speed viewer.
				case GameManager.Phase.StepSetup:
					clockTimer.SetCount(-1);
					gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
					isNextUnit = false;
					UpdatePassiveStatus(hostDeck);
					UpdatePassiveStatus(guestDeck);
					PreBuddyLastUpdate();

					TurnSetUp();

					bsViewer.Open();

					NextPhase();
					break;
				// The gauge is only advanced after the viewer has finished opening.
				case GameManager.Phase.StepReady:
					if (!bsViewer.isOpen)
					{
						break;
					}
					speedMng.Next();
					NextPhase();
					break;
				// Advances once speedMng.Update returns true. The viewer stays open only if the
				// next phase loops back to StepReady.
				case GameManager.Phase.StepUpdate:
					OtherInputUpdate();
					if (!speedMng.Update())
					{
						break;
					}
					NextPhase();
					if (phase != GameManager.Phase.StepReady)
					{
						bsViewer.Close();
					}
					break;
				case GameManager.Phase.TurnChange:
					{
						ed.RecordTotalDamage();

						Net.BattleInterruptedData.RecordReport(lbr);

						UpdateSelector();

						// Shows HP for the acting slot: the front pack, or the back pack when
						// currentBuddy.change is set. For example, index 2 with a change reads
						// hps[5].
						int id = index * 2 + ((currentBuddy != null && currentBuddy.change) ? 1 : 0);
						gm.SetSelectHP(hps[id].currentHP, hps[id].currentMaxHP);

						// When the turns left reach limit.countDown or fewer, a countdown plays
						// instead of a plain counter update.
						int turn = limit.GetLastTurn(_turn.Value);
						if (turn <= limit.countDown)
						{
							PlayCountDown(turn);
						}
						else
						{
							countTimer.SetCount(turn);
						}

						BuddyChangeSetUp();
						DefeatedResultRefrect();

						gm.gimmickDead = false;
						checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;

						NextPhase();
					}
					break;
				// NextPhase comes first so that UnitPreparation can be told whether the phase
				// landed on Touch.
				case GameManager.Phase.Prepared:
					checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
					NextPhase();
					UnitPreparation(phase == GameManager.Phase.Touch);
					break;
				case GameManager.Phase.Touch:
					// Received info is handled before any local input. If SetReceiveInfo fails,
					// the phase stays in Touch, and breaking inside the lock still releases it.
					lock(syncInfo)
					{
						if (isReceiveInfo)
						{
							if (SetReceiveInfo(currentBuddy))
							{
								NextPhase();
							}
							break;
						}
					}

					InputUpdate();

					// A fixed touch sends the local action to the peer and resets touch state.
					if (isTouchFix)
					{
						CloseCharaDetail();
						
						gm.SendInfo(CreateConnectInfo());
						gm.touchMng.Reset();
					}
					else if (selectPlayer)
					{
						// The think time counts down and is clamped at zero. For example, 0.3 left
						// with a 0.5 frame delta becomes 0 and sends a timeout.
						clockTimer.SetTime(multiThinkTime = Mathf.Max(0f, multiThinkTime - Time.deltaTime));
						if (0f < multiThinkTime)
						{
							break;
						}
						CloseCharaDetail();

						SendTimeOut();
					}
					else if (isCPU)
					{
						// The CPU keeps thinking until done, then leaves Touch once
						// SetAIActionInfo succeeds.
						if (cpu.isThink)
						{
							cpu.Update();
						}
						else if(cpu.SetAIActionInfo())
						{
							gm.touchMng.Reset();
							NextPhase();
						}
					}
					break;
				case GameManager.Phase.Action:
					OtherInputUpdate();
					// Waits while the action plays, then applies defeats and clears markers.
					if (isAction)
					{
						break;
					}
					DefeatedResultRefrect();
					gm.markerMng.Clear();
					NextPhase();
					break;
				case GameManager.Phase.TurnUpdate:
					BuddyRefresh();
					TurnUpdate();
					DefeatedResultRefrect();
					hostItemBuff.TurnUpdate();
					guestItemBuff.TurnUpdate();

					checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;

					NextPhase();
					break;
				// Refresh phases wait here. ReceiveNext, called from PrevFixedUpdate, or a lone
				// player in DisconnectCheck_Default moves them on.
				case GameManager.Phase.RefreshWait:
				case GameManager.Phase.RefreshGameOver:
				case GameManager.Phase.RefreshGameClear:
				case GameManager.Phase.RefreshVSResult:
					if(isCPU)
					{
						RefreshWait_CPU();
					}
					else
					{
						RefreshWait();
					}
					ConnectRefreshWait();
					clockTimer.SetCount(-1);
					break;
				case GameManager.Phase.GameClear:
					UpdateClear();
					break;
				case GameManager.Phase.GameOver:
					UpdateFailed(false);
					break;

				case GameManager.Phase.GiveUp:
					UpdateFailed(true);
					break;
				case GameManager.Phase.VSResult:
					UpdateVSResult();
					break;
			}
		}

		/// <summary>
		/// The connecter's battle update is told false only in Start. Each UI element is ticked
		/// only if it exists.
		/// </summary>
		public void PrevFixedUpdate(bool battleUpdate)
		{
			gm.connecter.BattleUpdate(phase != Phase.Start);

			if (bsViewer)
			{
				bsViewer.BattleUpdate();
			}

			if (bLeagueName) bLeagueName.BattleUpdate();

			if (remainUIHost) remainUIHost.BattleUpdate();
			if (remainUIGuest) remainUIGuest.BattleUpdate();

			// Runs after the connecter update so that a Next received this tick can advance a
			// refresh phase.
			ReceiveNext();
		}

		/// <summary>
		/// Both decks are updated from the last slot down. The character detail updates only when
		/// UpdateCharaDetail returns true.
		/// </summary>
		public void FixedUpdate(bool battleUpdate)
		{
			for (int i = hostDeck.Length - 1; 0 <= i; i--)
			{
				hostDeck[i].LeagueUpdate();
			}
			for (int i = guestDeck.Length - 1; 0 <= i; i--)
			{
				guestDeck[i].LeagueUpdate();
			}

			if (UpdateCharaDetail())
			{
				bcDetail.LeagueUpdate();
			}

			HpBar.gUpdate();
		}

		/// <summary>
		/// Only stores the info under syncInfo, the same lock the Touch phase reads it under.
		/// </summary>
		public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
		{
			lock (syncInfo)
			{
				receiveInfo = info;
			}
		}

		public void Next()
		{
			lock (syncNext)
			{
				receiveNext = true;
			}
		}

		/// <summary>
		/// Consumes the flag set by Next under the same lock.
		/// </summary>
		private void ReceiveNext()
		{
			lock (syncNext)
			{
				if (!receiveNext)
				{
					return;
				}
				// The flag is cleared even in phases that ignore it, so a Next arriving outside a
				// refresh phase is dropped.
				receiveNext = false;

				switch (phase)
				{
					case Phase.RefreshWait:
					case Phase.RefreshGameOver:
					case Phase.RefreshGameClear:
					case Phase.RefreshVSResult:
						NextPhase();
						break;
				}
			}
		}

		/// <summary>
		/// In CPU matches the other side's input is simulated, and a Next is sent once
		/// cpu.isLastConnect holds.
		/// </summary>
		private void RefreshWait_CPU()
		{
			gm.OtherInputUpdate();

			if (cpu.isLastConnect)
			{
				gm.SendNext();
			}
		}

		/// <summary>
		/// Sends each potion type to its handler. Types not listed here are ignored.
		/// </summary>
		public void GetPotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position)
		{
			switch (type)
			{
				case BattleItemManager.PotionType.Heal:
					GetPotion_HealPvP(itemLevel, position);
					break;
				case BattleItemManager.PotionType.Chakra:
					GetPotion_ChakraPvP(itemLevel, position);
					break;
				case BattleItemManager.PotionType.Bind:
					GetPotion_BindPvP(itemLevel, position);
					break;
				case BattleItemManager.PotionType.AtkUp:
					GetPotion_AtkUp(itemLevel, position);
					break;
				case BattleItemManager.PotionType.SpeedUp:
					GetPotion_SpeedUp(itemLevel, position);
					break;
				case BattleItemManager.PotionType.AtkDown:
					GetPotion_AtkDown(itemLevel, position);
					break;
				case BattleItemManager.PotionType.SpeedDown:
					GetPotion_SpeedDown(itemLevel, position);
					break;
				case BattleItemManager.PotionType.ExChakra:
					GetPotion_ExChakraPvP(itemLevel, position);
					break;
			}
		}

		public void InterruptedInternal(BattleInterruptedData interruptedData)
		{
		}

		/// <summary>
		/// The prefab parameter is reused to hold the new instance, which is registered with the
		/// viewer on the unit-panel render queue. arrivalCall may be null, as it is for item icons.
		/// </summary>
		private BattleSpeedIcon CreateIcon(BattleSpeedIcon prefab, Func<BattleSpeedIcon, SpriteEffectController> arrivalCall, string se)
		{
			prefab = GameObject.Instantiate(prefab) as BattleSpeedIcon;
			prefab.Initialize();
			prefab.startingRenderQueue = gm.renderQueue_unitPanel;
			prefab.SetSE(se);
			prefab.SetArrivalCallBack(arrivalCall);
			bsViewer.AddSpeedIcon(prefab);
			return prefab;
		}

		private BattleRemain CreateRemain(BattleRemain prefab, Remain data, bool isTopAnchor = false)
		{
			prefab = GameObject.Instantiate(prefab) as BattleRemain;
			prefab.Initialize(data);
			prefab.SetParticleCreate(() => gm.CreateParticle(gm.container.unitPanel, gm.renderQueue_unitPanel));
			GameUtility.SetTransIdentity(prefab.cachedTransform, isTopAnchor ? gm.container.unitPanelTopRoot : gm.container.unitPanel.cachedTransform);
			return prefab;
		}

		/// <summary>
		/// A negative per-turn timer means the default think time is used.
		/// </summary>
		private float GetThinkLimit()
		{
			float timer = limit.GetTimer(_turn.Value);
			return (timer < 0f) ? DEFAULT_MULTI_THINK_TIME : timer;
		}

		/// <summary>
		/// Same formula as GetThinkLimit, used to give the CPU its think time.
		/// </summary>
		private float GetCpuThinkLimit()
		{
			float timer = limit.GetTimer(_turn.Value);
			return (timer < 0f) ? DEFAULT_MULTI_THINK_TIME : timer;
		}

		/// <summary>
		/// Decides who picks this turn, sets spectator mode and the help message, and either starts
		/// the local think timer or hands the turn to the CPU.
		/// </summary>
		private void UpdateSelector()
		{
			// 0 when there is no current buddy or its front is a defender, otherwise 1. In CPU
			// matches the local player selects only on 0.
			int num = (currentBuddy == null || currentBuddy.front.isDefender) ? 0 : 1;
			if (isCPU)
			{
				selectPlayer = num == 0;
			}
			else
			{
				selectPlayer = gm.connecter.SetSelectorIndex(num);
			}

			gm.helpMsg.ViewMessage(selectPlayer ? BattleHelpMessage.MessageType.None : BattleHelpMessage.MessageType.FriendTime);
			gm.touchMng.SetSpector(!selectPlayer);

			if (selectPlayer)
			{
				float timer = GetThinkLimit();
				multiThinkTime = timer;

				// A shrink alert plays when this turn's limit is below the last one the local
				// player had, for example 30 then 20. lastTime changes only on local turns.
				if (timer < lastTime)
				{
					PlayShrinkAlert();
				}

				lastTime = timer;
			}
			else
			{
				clockTimer.SetCount(-1);

				if (isCPU)
				{
					cpu.Refresh(currentBuddy, GetCpuThinkLimit());
				}
			}
		}

		/// <summary>
		/// Assigns through ref so the caller's host or guest field is replaced.
		/// </summary>
		private void SetDefaultDeck(ref CharaData[] deck, bool isHost)
		{
			// A CPU match always overwrites the deck, even a non-empty one.
			if (deck.Length != 0 && !isCPU)
			{
				return;
			}

			if (isHost == isStartHost)
			{
				deck = ed.myLeagueTeam.teamCharacters;
			}
			else
			{
				deck = ed.otherLeagueTeam.teamCharacters;
			}
		}
	}
}
