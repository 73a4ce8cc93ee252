/*
 * Two nested battle processes for GameManager: a networked multiplayer battle and a PvE battle
 * that shows opponents with PvP-style data. Each builds three buddy slots in Initialize. StartUp
 * is a coroutine that fills those slots from character data after the thumbnails finish loading,
 * so it needs Initialize to have run first. In the multiplayer process, Update drives a phase
 * state machine through NextPhase. Network callbacks (ReceiveInfo, Next) only set lock-guarded
 * values, which the main update later reads in the Touch phase and in PrevFixedUpdate. Marker and
 * stamp traffic is gated by IsCommunicationPhase, and DisconnectCheck reacts to players leaving
 * the room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GameBattle;

public partial class GameManager : MonoBehaviour {

	private partial class BattleProcessMulti : BattleProcessSupport, IBattleProcessAccessor {

		/// <summary>
		/// Creates three buddy slots that read HP through the GameManager's HP accessors, hides the
		/// auto and speed icons, and sets up the network timer with MULTI_THINK_TIME as its limit.
		/// </summary>
		public void Initialize() {
			gm.container.battleTowerManager.gameObject.SetActive(false);
			bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;

			// Each slot holds a front and a back unit, and StartUp maps character index idx to
			// slot idx / 2, so up to six characters fit.
			_deck = new BuddyUnit[3];
			for (int idx = 0; idx < 3; ++idx) {
				var unit = gm.CreateBuddyUnit<CharacterUnit>(gm.container.unitFrameParents[idx], true);
				unit.SetHp(gm.GetHP, gm.GetMaxHP);
				unit.SetSimulateHP(gm.SimulateHp);
				unit.SetNumber(idx);
				_deck[idx] = unit;
			}

			if (CheckInterruptedData(ImmediateInterruptedData)) {}

			if (SingleObject<CommonManager>.isInstance) {
				// Lets the common UI send stamps through this process; Destroy sets the callback
				// back to null.
				SingleObject<CommonManager>.instance.multiStampCallback = SendStamp;
			}

			gm.container.autoIcon.cachedGameObject.SetActive(false);
			gm.container.speedIcon.cachedGameObject.SetActive(false);

			netTimer = gm.container.networkTimer;
			netTimer.cachedGameObject.SetActive(true);
			// A count of -1 is the same value that UpdateSelector and the refresh phases write
			// when the local player is not choosing.
			netTimer.SetCount(-1);
			netTimer.SetLimit(MULTI_THINK_TIME);
			netTimer.warningCount = 10;

			// Slots 0, 1 and 2 are shown as players 1, 2 and 3.
			for (int idx = 2; 0 <= idx; --idx) {
				_deck[idx].frame.SetPlayerNumber(idx + 1);
			}
		}

		public IEnumerator StartUp() {
			inputMng = InputManager.getInstance;

			halfScreen = gm.container.vrRoot.virtualHalfScreen;

			gm.mapManager.CreateWaveList();

			gm.markerMng.SetCommunication(gm.CreatePointMarkerEffect, gm.CreatePointWaveEffect, gm.CreateStampFrame, _deck);

			// Falls back to the multi team data only when no deck was filled in earlier.
			if (myDeck.Length == 0) {
				myDeck = ed.getMultiTeamCharaData.ToArray();
			}
			PreLoadThumbnailIconTexture(myDeck);
			bool wait = true;
			// Polls the flag once per frame until the loader's callback clears it; the coroutine
			// does not continue until that callback runs.
			SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitThumbnailTexture(thumbnailLoads, result => { wait = false; });
			while (wait) {
				yield return null;
			}

			// Even indexes go to the front and odd ones to the back. For example, idx 5 gives di 2
			// and the back unit of slot 2, while idx 0 is the front of slot 0. A null entry leaves
			// that side unset.
			for (int idx = myDeck.Length - 1; 0 <= idx; --idx) {
				var chara = myDeck[idx];
				if (chara == null) {
					continue;
				}

				CharacterUnit unit = null;
				int di = idx / 2;
				unit = idx % 2 != 0 ? _deck[di].back : _deck[di].front;

				unit = SetUnitData(unit, chara, GameConfig.BattleMode.Multi);

				LoadUnit(unit);
			}

			for (int idx = 2; 0 <= idx; --idx) {
				var buddy = _deck[idx];
				buddy.frame.AttrInit(buddy);

				// With both units present, each gets the other's buddy buff; a slot where isBack
				// holds but isFront does not is handed to the change manager instead.
				if (buddy.isBack) {
					if (buddy.isFront) {
						buddy.front.SetBuddyBuff(buddy.back, false);
						buddy.back.SetBuddyBuff(buddy.front, false);
					} else {
						gm.changeMng.SetChangeBuddy(buddy);
					}
				}
			}
		}

		public void LoadEnd() {
			// Floor units are placed first, and then every back unit is moved to the shared back
			// position and mounted.
			DeployFloorUnits(deck);

			foreach (var unit in gm.GetBackUnits()) {
				unit.mapPosition = GameUtility.BackPosition;
				gm.MountMyUnit(unit, false);
			}
		}

		public void NextLoadMap() {
			gm.container.vsLifeGauge.cachedGameObject.SetActive(false);
		}

		public void NextLoadEnd() {}

		public HpBar CreateHpBar() {
			return gm.CreateHpBar(gm.container.hpBarPrefab);
		}

		/// <summary>
		/// Returns true when a dialog is already open or when the host has left and this client is
		/// not the host; in every other case it returns false, even after showing the
		/// leaving-player dialog. Checks only run in the listed phases.
		/// </summary>
		public bool DisconnectCheck() {
			if (!_isNetwork) {
				return false;
			}

			if (gm.isDialog) {
				return true;
			}

			switch (phase) {
			case Phase.Start:
			case Phase.Touch:
			case Phase.GameOver:
			case Phase.RefreshWait:
			case Phase.RefreshGameOver:
			case Phase.RefreshGameClear:
				{
					// Set only in RefreshGameClear; in that phase the leaving-player dialog below
					// is skipped.
					bool isGameOver = (phase == Phase.RefreshGameClear);

					ExitGames.Client.MultiplayCode.MultiplayManager inst = SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance;

					bool isHostExit = inst.IsHostPlayerExist;

					// With no host left, the client stops the connection, continues as a Normal
					// battle offline and shows an error dialog. Closing the dialog resets the
					// mission hash, saves, and loads the location scene with a transit mode chosen
					// by IsHost at that moment.
					if (!isHostExit && !inst.IsHost) {
						SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.ConnectStop();

						gm.connecter.SyncPause();

						gm.battleMode = GameConfig.BattleMode.Normal;
						_isNetwork = false;
						gm.connecter.ExitMulti();
						gm.isDialog = true;
						SingleObject<CommonManager>.instance.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.MultiDisconnectError,
							closeDialog => {
								closeDialog();
								ed.userInfo.ResetMissionHash();
								ed.userInfo.Save();
								SingleObject<SceneManager>.instance.LoadScene(
									SceneList.SceneLocation,
									!SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.IsHost ?
									TransitMode.Map1503 : TransitMode.Map1502
								);
							}
						);
						return true;
					}

					string playerName = string.Empty;
					// The first check rebuilds the player order and gets the name of whoever left;
					// an empty name means nobody left, so nothing more is done.
					if (gm.isFirstDisconnectCheck) {
						gm.isFirstDisconnectCheck = false;
						playerName = SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.CheckAndRebuildPlayersOrder();

						if (playerName == string.Empty) {
							break;
						}
					} else { 
						if (inst.LeftPlayerCount == 0) {
							break;
						}
						// 自分向けの処理
						if (ed.transitParam.to == (uint)TransitMode.Battle_Multi) {
							gm.bpMng.sm.TransitTo(TransitMode.Battle_Menu, false, false);
							break;
						}

						// Pulls up to two names, joined as "A, B" when two players have left.
						playerName = inst.PullLeftPlayerName();
						if (inst.LeftPlayerCount > 0) {
							playerName += ", " + inst.PullLeftPlayerName();
						}
					}

					// 正常終了待機中の最後の１人が抜けたとき
					if (inst.IsHost && inst.PlayerCountInRoom <= 1) {
						inst.ConnectStop();

						gm.battleMode = GameConfig.BattleMode.Normal;
						_isNetwork = false;
						gm.connecter.ExitMulti();
					}

					if (!isGameOver) {
						gm.connecter.SyncPause();
						// Sync is paused while the dialog is open, and the selector is refreshed
						// because the connecter may give the turn to another player.
						UpdateSelector();

						gm.isDialog = true;
						SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Open(
							string.Empty,
							string.Format(GameUtility.DisconnectUser, playerName),
							ed.GetLanguageData("common_name_372"),
							closeDialog => {
								closeDialog();
                                gm.connecter.SyncRestart();
								gm.isDialog = false;

								// ここに処理が通る際は2人目が切断した時
								// そのため、切断チェックを再度行うことで自分以外の切断を検出する
								gm.connecter.DisconnectNextCheck();
								// Runs again after sync restarts, so a second player who left is
								// reported in a new dialog.
								DisconnectCheck();
							}
                            , false
							, CommonButtonSetting.ButtonType.orange
						);
					}
				}
				break;
			}
			return false;
		}

		// マーカー送信
		private void SendPointMsg(Vector2 point, bool isSend) {
			// The player who is choosing the action in the Touch phase sends no markers.
			if (selectPlayer && phase == Phase.Touch) {
				return;
			}
			if (gm.blind) {
				return;
			}
			// アップデート停止中は送信しない
			if (gm.updatePause) {
				return;
			}
			// オプション設定
			if (!GameUtility.isSendMarker) {
				return;
			}
			if (!IsCommunicationPhase(false)) {
				return;
			}

			if (isSend) {
				if (!GameManager.touchArea.Contains(point + GameManager.halfScreen)) {
					return;
				}
				// 既存のマーカーを削除する
				gm.markerMng.ResetPointMarker(gm.connecter.currentIndex);
				gm.connecter.SendPoint(point);
			} else {
				ReceiveMarker(gm.connecter.currentIndex, point, false);
			}
		}

		private void SendStamp(uint id) {
			// Stamps go out only while networked, not blinded and in a phase that allows stamps.
			if (!_isNetwork) {
				return;
			}
			if (gm.blind) {
				return;
			}
			if (!IsCommunicationPhase(true)) {
				return;
			}
			gm.connecter.SendStamp((int)id);
		}

		public void ReceiveMarker(int index, Vector2 point) {
			ReceiveMarker(index, point, true);
		}

		/// <summary>
		/// Snaps the marker to a unit under the point (speed 80), or else to a usable potion that
		/// was hit (speed 55), or leaves it on the free point (speed 35).
		/// </summary>
		private void ReceiveMarker(int index, Vector2 point, bool isSend) {
			if (!IsCommunicationPhase(false)) {
				return;
			}

			gm.SafeFollowConvertToPoint(ref point, true);
			// マーカーの移動パラメータ
			float velocity = 35f;

			CharacterUnit untx = GameUtility.GetTouchTarget(point, null, gm.GetAliveAllUnits());
			MarkerManager.IMarkerPoint target = null;

			if (untx) {
				point = untx.mapPosition;
				target = untx;
				velocity = 80f;
			} else {
				// The loop has no break, so when several potions match, the last one wins.
				foreach (BattleItemPotion potx in gm.itemMng) {
					if (!potx.IsHit(point) || !potx.isUseItem()) {
						continue;
					}
					point = potx.mapPosition;
					target = potx;
					velocity = 55f;
				}
			}

			{
				// The area test uses the unflipped point; y is negated only for display.
				bool inArea = GameManager.touchArea.Contains(point + GameManager.halfScreen);
				point.y = -point.y;
				gm.markerMng.ViewPointMarker(index, velocity, target, point, isSend, inArea);
			}
		}

		public void ReceiveStamp(int index, int stampId) {
			if (!IsCommunicationPhase(true)) {
				return;
			}

			gm.markerMng.ViewStamp(index, (uint)stampId);
		}

		public void Update() {
			switch (phase) {
			case Phase.Start:
				CreateEnemyAtTurnStart();
				NextPhase();
				break;
			case Phase.TurnChange:
				PreBuddyLastUpdate();
				TurnSetUp();

				// Tries the next slots in turn order, wrapping around: from index 2 it checks 0,
				// then 1, then 2. If none can be selected, index and the selector stay as they
				// were.
				for (int i = 1; i <= 3; ++i) {
					int ni = (index + i) % 3;
					if (UpdateSelectBuddy(ni)) {
						index = ni;
						UpdateSelector();
						break;
					}
				}

				BuddyChangeSetUp();
				checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;
				NextPhase();
				break;
			case Phase.Prepared:
				if (isEvent) {
					break;
				}

				CreateEnemyAtTurnNextEnd();
				checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
				NextPhase();
				// The argument tells UnitPreparation whether NextPhase picked Touch rather than
				// Bind.
				UnitPreparation(phase == Phase.Touch);
				break;
			case Phase.Touch:
				if (isEvent) {
					break;
				}
				// While info from the network is pending, local input is skipped; the phase only
				// advances once SetReceiveInfo accepts that info for the current buddy.
				lock(syncInfo) {
					if (isReceiveInfo) {
						if (SetReceiveInfo(currentBuddy)) {
							NextPhase();
						}
						break;
					}
				}
				InputUpdate();
				if (isTouchFix) {
					CloseCharaDetail();
					// ゲーム画面(ここしか行き来しないので)に戻る際に、相手にメッセージ送って同期
					// 通信
					gm.SendInfo(CreateConnectInfo());
					gm.touchMng.Reset();
				} else if (selectPlayer && _isNetwork) {
					// Only the choosing player counts down. The time drops by the frame time,
					// never goes below 0 and is shown on the timer, and at 0 a timeout is sent.
					netTimer.SetTime(multiThinkTime = Mathf.Max(0f, multiThinkTime - Time.deltaTime));
					if (multiThinkTime <= 0f) {
						CloseCharaDetail();
						SendTimeOut();
					}
                }
				break;
			case Phase.Action:
				OtherInputUpdate();
				if (!isAction) {
					gm.markerMng.Clear();
					NextPhase();
				}
				break;
			case Phase.Bind:
				if (UpdateBindMessage()) {
					NextPhase();
				}
				break;
			case Phase.TurnUpdate:
				BuddyRefresh();
				TurnUpdate();
				checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;
				NextPhase();
				break;
			case Phase.EnemyPrepared:
				if (isEvent) {
					break;
				}
				CreateEnemyAtTurnNextStart();
				foreach (var em in gm.GetEmUnits()) {
					em.AIPreRefresh();
				}
				gm.AddSubAchivement(GameConfig.SubMissionConditionType.TurnCount, 1);
				NextPhase();
				break;
			case Phase.WaveSetup:
			case Phase.EnemySetUp:
				EnemyTurnSetup();
				emActionIdx = 0;
				emActionLen = enemyList.Count;
				NextPhase();
				break;
			case Phase.WaveAttack:
			case Phase.EnemyAction:
				OtherInputUpdate();
				if (isEvent) {
					break;
				}
				if (isAction) {
					break;
				}
				BeginEnemyAction();
				bool IsEmEnd = true;
				// Walks the enemies from emActionIdx and stops at the first one SetEnemyInfo
				// accepts. If AIRefreshImmediate returns true the index moves past it; otherwise
				// the same enemy is tried again next frame. emActionLen is captured at setup, so
				// enemies added later are not walked.
				while (emActionIdx < emActionLen) {
					var em = enemyList[emActionIdx];
					if (SetEnemyInfo(em)) {
						// 複数同時に行動する場合があるため、即時に判定
						if (em.AIRefreshImmediate()) {
							++emActionIdx;
						}
						IsEmEnd = false;
						break;
					}
					++emActionIdx;
				}
				EndEnemyAction();
				if (IsEmEnd) {
					NextPhase();
				}
				break;
			case Phase.WaveAtkEnd:
			case Phase.EnemyEnd:
				if (isEvent) {
					break;
				}
				checkPoint = BattleTutorialManager.CheckPoint.EnemyActionEnd;
				gm.markerMng.Clear();
				NextPhase();
				// NextPhase may lead somewhere other than RefreshWait, so enemies are only created
				// when it arrived there.
				if (phase == Phase.RefreshWait) {
					CreateEnemyAtTurnNextEnd();
				}
				foreach (var em in gm.GetEmUnits()) {
					em.AIRefresh();
				}
				break;

			case Phase.RefreshWait:
			case Phase.RefreshGameOver:
			case Phase.RefreshGameClear:
				// These phases wait; they advance only through ReceiveNext once the network calls
				// Next.
				RefreshWait();
				ConnectRefreshWait();
				netTimer.SetCount(-1);
				break;
			case Phase.NextFloor:
				if (isEvent) {
					break;
				}
				if (isAction) {
					break;
				}
				NextFloor();
				NextPhase();
				break;
			case Phase.GameClear:
				UpdateClear();
				break;
			case Phase.GameOver:
				UpdateFailed(false);
				break;
			case Phase.GiveUp:
				UpdateFailed(true);
				break;
			case Phase.Recovery:
				ResetMessage();
				NextPhase();
				break;
			}
			// Touch, hold and move preview the marker, and End sends it.
			if (!_isNetwork) {
				return;
			}
			switch (inputMng.Action) {
			case InputManager.TouchAction.Touch:
			case InputManager.TouchAction.Hold:
			case InputManager.TouchAction.Move:
				SendPointMsg(inputMng.TouchPos - halfScreen, false);
				break;
			case InputManager.TouchAction.End:
				SendPointMsg(inputMng.TouchPos - halfScreen, true);
				break;
			}
		}

		public void PrevFixedUpdate(bool battleUpdate) {
			// Passes false only during Start, then consumes any pending Next signal.
			gm.connecter.BattleUpdate(phase != Phase.Start);
			ReceiveNext();
		}

		public void FixedUpdate(bool battleUpdate) {
			UpdateCharaDetail();
		}

		public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info) {
			// May be called from the network side; the lock pairs with the read in the Touch
			// phase.
			lock(syncInfo) {
				receiveInfo = info;
			}
		}

		public void Next() {
			lock(syncNext) {
				receiveNext = true;
			}
		}

		//敵ターン終了・ゲーム続行か敗北待機か勝利待機
		private void ReceiveNext() {
			// Consumes the flag once. Only the refresh phases advance, and NextPhase leaves
			// RefreshVSResult unchanged.
			lock(syncNext) {
				if (!receiveNext) {
					return;
				}
				receiveNext = false;

				switch (phase) {
				case Phase.RefreshWait:
				case Phase.RefreshGameOver:
				case Phase.RefreshGameClear:
				case Phase.RefreshVSResult:
					NextPhase();
					break;
				}
			}
		}

		public void GetPotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position) {
			switch (type) {
			case BattleItemManager.PotionType.Heal:
				GetPotion_Heal(itemLevel, position);
				break;
			case BattleItemManager.PotionType.Chakra:
				GetPotion_Chakra(itemLevel, position);
				break;
			}
		}

		public void InterruptedInternal(Net.BattleInterruptedData interruptedData) {}

		private void UpdateSelector() {
			// The connecter decides whether the local player chooses for the buddy at index.
			// Non-choosers get the message help and spectator touch mode, and the timer is reset.
			selectPlayer = gm.connecter.SetSelectorIndex(index);

			gm.helpMsg.ViewMessage(selectPlayer ?
				BattleHelpMessage.MessageType.Touch :
				BattleHelpMessage.MessageType.Message
			);

			gm.touchMng.SetSpector(!selectPlayer);

			if (selectPlayer && _isNetwork) {
				multiThinkTime = MULTI_THINK_TIME;
			} else if (netTimer) {
				netTimer.SetCount(-1);
			}
		}

		/// <summary>
		/// 現在のフェーズでマーカー・スタンプの通信を許可するかどうか
		/// </summary>
		/// <param name="isStamp">スタンプ判定か？</param>
		public bool IsCommunicationPhase(bool isStamp) {
			switch (_phase) {
			case Phase.RefreshWait: return false;
			case Phase.RefreshGameOver: return false;
			case Phase.RefreshGameClear: return false;
			case Phase.RefreshVSResult: break;
			case Phase.NextFloor: return false;
			case Phase.GameClear:
				if (isStamp) {
					break;
				}
				return false;
			case Phase.GameOverTowerSetup: break;
			case Phase.GameOverTower: break;
			case Phase.GameOver: return false;
			case Phase.VSResult: break;
			case Phase.TeamDefeat: break;
			case Phase.GiveUp: return false;
			case Phase.Start:
			case Phase.WaveSetup:
			case Phase.WaveAttack:
			case Phase.WaveAtkEnd:
				return false;
			}
			return true;
		}

		private void NextPhase() {
			// Normal order: Start, WaveSetup, WaveAttack, WaveAtkEnd, RefreshWait, TurnChange,
			// Prepared, Touch or Bind, Action, TurnUpdate, EnemyPrepared, EnemySetUp, EnemyAction,
			// EnemyEnd. Where CheckDestroyToNextPhase is called, its argument is the normal
			// successor, and that call sets the phase. GameOver and GiveUp go through Recovery
			// back to RefreshWait.
			switch (phase) {
			case Phase.Start:
				phase = Phase.WaveSetup;
				break;
			case Phase.WaveSetup:
				phase = Phase.WaveAttack;
				break;
			case Phase.WaveAttack:
				phase = Phase.WaveAtkEnd;
				break;
			case Phase.WaveAtkEnd:
				CheckDestroyToNextPhase(Phase.RefreshWait);
				break;
			case Phase.StepSetup:
				break;
			case Phase.StepReady:
				break;
			case Phase.StepUpdate:
				break;
			case Phase.TurnChange:
				CheckDestroyToNextPhase(Phase.Prepared);
				break;
			case Phase.Prepared:
				// Choosing an action needs a present front unit that is not bound; otherwise the
				// turn goes to Bind.
				if (currentBuddy.isFront && !currentBuddy.front.buff.isBind()) {
					// 行動選択
					phase = Phase.Touch;
				} else {
					// 行動スキップ
					phase = Phase.Bind;
				}
				break;
			case Phase.Touch:
				phase = Phase.Action;
				break;
			case Phase.Action:
				phase = Phase.TurnUpdate;
				break;
			case Phase.Bind:
				phase = Phase.TurnUpdate;
				break;
			case Phase.TurnUpdate:
				CheckDestroyToNextPhase(Phase.EnemyPrepared);
				break;
			case Phase.EnemyPrepared:
				phase = Phase.EnemySetUp;
				break;
			case Phase.EnemySetUp:
				phase = Phase.EnemyAction;
				break;
			case Phase.EnemyAction:
				phase = Phase.EnemyEnd;
				break;
			case Phase.EnemyEnd:
				CheckDestroyToNextPhase(Phase.WaveSetup);
				break;
			case Phase.RefreshWait:
				phase = Phase.TurnChange;
				break;
			case Phase.RefreshGameClear:
				phase = Phase.GameClear;
				break;
			case Phase.RefreshVSResult: // Nothing
				break;
			case Phase.RefreshGameOver:
				phase = Phase.GameOver;
				break;
			case Phase.NextFloor:
				phase = Phase.Start;
				break;
			case Phase.GameOverTowerSetup: // Nothing
				break;
			case Phase.GameOverTower: // Nothing
				break;
			case Phase.GameClear: // Nothing
				break;
			case Phase.GiveUp:
				phase = Phase.Recovery;
				break;
			case Phase.GameOver:
				phase = Phase.Recovery;
				break;
			case Phase.TeamDefeat: // Nothing
				break;
			case Phase.VSResult: // Nothing
				break;
			case Phase.Recovery:
				phase = Phase.RefreshWait;
				break;
			}
		}

		public void Report(BattleCompute.ComputeResult result) {
			// Nothing
		}

		public void Destroy() {
			// Clears the stamp callback first, then stops the connection only while networked and
			// still in a room.
			if (SingleObject<CommonManager>.isInstance) {
				SingleObject<CommonManager>.instance.multiStampCallback = null;
			}

			// 切断準備
			if (_isNetwork && SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.isInstance) {
				var inst = SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance; 
				if (inst.CurrentRoom != null) {
					inst.ConnectStop();
				}
			}
		}
	}

	private partial class BattleProcessPvE : BattleProcessSupport, IBattleProcessAccessor {

		/// <summary>
		/// Filled from interrupted data; Initialize turns a null into an empty string before it
		/// reaches the life gauge.
		/// </summary>
		private string PvPEnemyPlayerName = string.Empty;

		/// <summary>
		/// Progress and fixed length of the enemy action loop for one enemy phase.
		/// </summary>
		private int emActionIdx, emActionLen;

		/// <summary>
		/// Starts empty so that StartUp's Length == 0 check picks the current PvP team.
		/// </summary>
		private Net.CharaData[] myDeck = new Net.CharaData[0];

		private Net.CharaData[] pvpDatas;
		/// <summary>
		/// Turn count shown on the network timer; it is restored from interrupted data when
		/// resuming.
		/// </summary>
		private EntangledInt pvpTurn;

		private BattleNetworkTimer netTimer;	// PvPターンを表示するため

		private EntangledInt pvpEmHP, pvpEmMaxHP;

		private int uniqueId;

		protected override int getCurrentDeckIndex {
			get { return index; }
		}

		protected override IBattleProcessAccessor accessor {
			get { return this; }
		}

		public bool isAutoMode {
			get { return true; }
		}

		public float thinkTime {
			get { return 0f; }
			set {}
		}

		public int selectDeck { get { return 0; } }

		/// <summary>
		/// The deck and view both expose the same three slots, and the enemies are the live enemy
		/// list.
		/// </summary>
		public IEnumerable<BuddyUnit> deck { get { return _deck; } }
		public IEnumerable<BuddyUnit> view { get { return _deck; } }
		public IEnumerable<CharacterUnit> enemies { get { return enemyList; } }
		/// <summary>
		/// Yields nothing, so this process has no second deck.
		/// </summary>
		public IEnumerable<BuddyUnit> deck2 { get { yield break; } }

		public bool isBattleStateChange { get { return true; } }

		public bool isNetwork { get { return false; } }

		public bool isMountOffset { get { return true; } }

		public bool isSyncWait { get { return false; } }

		public string BossBGM { get { return "bgm_6_battle_boss"; } }

		public int deadBossId { get { return 0; } }

		public int alertHP { get { return -1; } }

		public bool blind { set {} }

		public SpriteEffectController CreateStartEffect() {
			return gm.CreateStartEffect();
		}

		public SpriteEffectController CreateShadowEffect(CharacterUnit unit) {
			return gm.CreateShadowEffect(gm.container.panelCenterRoot);
		}

		public void InterruptedSetUp() {}

		/// <summary>
		/// Restores the opponent name, starting units and starting enemies from saved battle data.
		/// </summary>
		private void ImmediateInterruptedData(Net.BattleInterruptedData data) {
			PvPEnemyPlayerName = data.enemyPlayerName;
			myDeck = data.startUnits;
			pvpDatas = data.startEnemies;
		}

		public void Initialize() {

			gm.container.battleTowerManager.gameObject.SetActive(false);

			bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;

			_deck = new BuddyUnit[3];
			for (int idx = 0; idx < 3; ++idx) {
				// Same slot setup as the multiplayer process, except that false is passed to
				// CreateBuddyUnit.
				var unit = gm.CreateBuddyUnit<CharacterUnit>(gm.container.unitFrameParents[idx], false);
				unit.SetHp(gm.GetHP, gm.GetMaxHP);
				unit.SetSimulateHP(gm.SimulateHp);
				unit.SetNumber(idx);
				_deck[idx] = unit;
			}

			// A random map is chosen only when there is no interrupted data to resume from.
			if (!CheckInterruptedData(ImmediateInterruptedData)) {
				gm.mapManager.SetRandomMap();
			}

			if (PvPEnemyPlayerName == null) {
				PvPEnemyPlayerName = string.Empty;
			}

			pvpTurn = new EntangledInt(ed.PvPParamData.arenaTurn);
			pvpEmHP = new EntangledInt(0);
			pvpEmMaxHP = new EntangledInt(0);

			gm.container.vsLifeGauge.SetPvPMode(true, PvPEnemyPlayerName);
			gm.container.vsLifeGauge.cachedGameObject.SetActive(true);
			// The opponent life gauge starts at 0 of 0.
			gm.container.vsLifeGauge.SetLife(pvpEmHP, pvpEmMaxHP, 0, 0);

			netTimer = gm.container.networkTimer;
			netTimer.cachedGameObject.SetActive(true);
			// The timer shows the turn count with a warning at 3 and is moved by the menu shift
			// space.
			netTimer.ChangeClockLayout();
			netTimer.SetCount(pvpTurn.Value);
			netTimer.warningCount = 3;
			netTimer.cachedTransform.localPosition -= GameUtility.cMenuShiftSpace;

			// Under frames are hidden and every slot gets player number 0.
			for (int idx = 2; 0 <= idx; --idx) {
				var frame = _deck[idx].frame;
				frame.underFrame.gameObject.SetActive(false);
				frame.SetPlayerNumber(0);
			}
		}

		public IEnumerator StartUp() {
			gm.clearMng.SetClearEffectCallBack(gm.CreateVictoryEffect);
			gm.failedMng.SetFailedEffectCallBack(gm.CreateDefeatEffect);

			// Resuming is detected by non-null interrupted data; its per-slot buddies are then
			// applied to the loaded units.
			bool isInterruption = gm.interruptedData != null;

			if (myDeck.Length == 0) {
				myDeck = ed.getCurrentPvPTeamAddFriendCharaDatas;
			}

			// 割り込み時
			Net.BattleInterruptedData.InterruptedBuddy[] iBuddys = isInterruption ? gm.interruptedData.deck : null;
			int iBuddyLen = iBuddys == null ? 0 : iBuddys.Length;

			PreLoadThumbnailIconTexture(myDeck);
			bool wait = true;
			SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitThumbnailTexture(thumbnailLoads, result => { wait = false; });
			while (wait) {
				yield return null;
			}

			for (int idx = myDeck.Length - 1; 0 <= idx; --idx) {
				var chara = myDeck[idx];

				if (chara == null) {
					continue;
				}

				CharacterUnit unit = null;
				int di = idx / 2;
				bool isFront = idx % 2 == 0;
				unit = !isFront ? _deck[di].back : _deck[di].front;

				unit = SetUnitData(unit, chara, GameConfig.BattleMode.PvP);
				LoadUnit(unit);

				// 割込時は割り込みデータをユニットにロードし直す
				if (isInterruption && di < iBuddyLen) {
					// Applies the saved side (front or back) of slot di to the fresh unit. Slots
					// beyond the saved deck length keep their loaded state.
					iBuddys[di].GetUnit(isFront).Reflect(unit, true, ref gm.unitCurrentUniqueId);
					unit.UpdateChakraGauge();
				}
			}

			for (int idx = 2; 0 <= idx; --idx) {
				var buddy = _deck[idx];
				buddy.frame.AttrInit(buddy);
			}

			if (isInterruption) {
				// The saved turn overrides the configured arena turn count.
				pvpTurn.Value = gm.interruptedData.turn;
				netTimer.SetCount(pvpTurn.Value);
			}
			// pvpDatas must be non-null here, since both Length and the foreach would throw
			// otherwise; each opponent's chara_id is queued for motion loading.
			gm.unitPvPLength = pvpDatas.Length;
			foreach (var pvp in pvpDatas) {
				AddPvPUnitMotionList(pvp.chara_id);
			}
		}
	}
}
