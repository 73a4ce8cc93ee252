/*
 * Turn-based battle loops for the PvE and Solo modes of GameManager, each driven by a per-frame
 * Update that dispatches on the current Phase and a NextPhase or shared CheckDestroyToNextPhase
 * step that picks the following phase. The PvE process treats all enemies as one side: each enemy
 * it creates is bound to a shared enemy HP and max-HP pool, and a turn counter decides the winner
 * by comparing that pool with the player's HP once turns run out. The Solo process builds three
 * buddy slots, loads the player's deck into them and, when saved battle data exists, restores map,
 * units and enemies from it. Both modes share the same touch, auto and user-input handling, walk
 * the enemy list one enemy at a time across frames, and record the data needed to resume an
 * interrupted battle.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using UnityEngine;
using GameBattle;
using static GameConfig;
using Net;
using static BattleInfoConnecter;

using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour
{
	partial class BattleProcessPvE : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Looks the character up in normal battle mode and queues its PvP skill and special skill
		/// motions for loading.
		/// </summary>
		void AddPvPUnitMotionList( uint cid )
		{
			var unit = ed.GetUnit( cid, BattleMode.Normal );

			gm.usc.AddLoadList( GameUtility.OrderCreate(unit, ed.GetSkill( unit.skillIdPvP ), ed.GetSkill( unit.sSkillIdPvP ))); 
		}

		/// <summary>
		/// Every call adds its argument to the shared max-HP pool and returns that same
		/// EntangledInt, so each enemy given this delegate reads and writes one combined total.
		/// </summary>
		EntangledInt GetPvPEmMaxHp( int hp )
		{
			pvpEmMaxHP.Value += hp;
			return pvpEmMaxHP;
		}
		/// <summary>
		/// Same pooling as the max-HP getter: hp is added to pvpEmHP and the shared value is
		/// returned, making the enemy side one life total.
		/// </summary>
		EntangledInt GetPvPEmHP( int hp )
		{
			pvpEmHP.Value += hp;
			return pvpEmHP;
		}
		CharacterEnemy EmitEmUnit( CharaData data )
		{
			// Creates a fresh GameObject with a CharacterEnemy component and wires it to the
			// pooled HP delegates before handing it to gm.EmitEmUnit.
			var unit = new GameObject( "unit", typeof(CharacterEnemy) ).GetComponent< CharacterEnemy >();

			unit.SetHPInt( GetPvPEmHP );
			unit.SetMaxHPInt( GetPvPEmMaxHp );
			unit.SetSimulateCall( gm.EmSimulateHp );
			// uniqueId is pre-incremented, so numbering for these enemies starts one above its
			// current value.
			unit.SetNumber( ++uniqueId );
			unit.SetChakraEffect( gm.CreateChakraSignEffect );

			gm.EmitEmUnit( data, unit );

			return unit;
		}
		protected override void CreateEnemyAtTurnStart()
		{
			// A resumed battle builds its enemies in LoadEnd from saved data instead, so nothing
			// is spawned here.
			if ( isInterruptedSetUp )
				return;

			for ( int i = 0; i < gm.unitPvPLength; i++ ) {
				// Enter positions are looked up per PvP slot starting at 1; the first entry is
				// used if the map defines any.
				var list = gm.container.map.GetEnterPositions( i + 1 );
				var unit = EmitEmUnit( pvpDatas[ i ] );
				if ( list.Count > 0 )
					unit.mapPosition = Map.ToPosition( list[ 0 ] );
				else {
					// With no enter position, the slot's deploy floor is mirrored horizontally
					// across the virtual screen, e.g. a floor at x 100 on a width of 1280 places
					// the enemy at x 1180.
					Vector2 pos = Map.ToPosition( gm.container.map.deployFloors[ i ] );
					pos.x = SystemConfig.virtualScreenWidth - pos.x;
					unit.mapPosition = pos;
				}
				// Enemies face left, toward the player side.
				unit.dir = Vector2.left;

				unit.SetHpBar( ()=>gm.CreateHpBar( gm.container.hpBarPrefab ), -1 );
			}
			// Runs after the loop so the life gauge receives the pools once every enemy has been
			// created.
			gm.SetPvPParamLife( pvpEmHP, pvpEmMaxHP );
		}
		public void LoadEnd ()
		{
			DeployFloorUnits(deck);

			if ( isInterruptedSetUp ) {
				var enemies = gm.interruptedData.enemies;
				// Only as many enemies as both the PvP data and the saved enemy list provide are
				// rebuilt.
				int count = Mathf.Min( pvpDatas.Length, enemies.Length );
				var list = new CharacterEnemy[ count ];
				for ( int i = 0; i < count; ++i ) {
					var enemy = list[i] = EmitEmUnit( pvpDatas[i] );
					enemy.SetHpBar( ()=>gm.CreateHpBar( gm.container.hpBarPrefab ), -1 );
				}
				// All units are created and the life gauge set before saved state is reflected
				// onto them in a second pass.
				gm.SetPvPParamLife( pvpEmHP, pvpEmMaxHP );
				for ( int i = 0; i < count; ++i )
					enemies[i].Reflect( list[i], true, ref gm.unitCurrentUniqueId );
			}
		}
		public void NextLoadMap ()
		{
			// Resets the shared enemy pools so the next map's enemies start accumulating from
			// zero.
			pvpEmHP.Value = 0;
			pvpEmMaxHP.Value = 0;
		}
		public void NextLoadEnd ()
		{
		}
		public HpBar CreateHpBar()
		{
			return gm.CreateHpBar( gm.container.hpBarPrefab );
		}
		public bool DisconnectCheck()
		{
			return false;
		}
		public void ReceiveMarker(int index, Vector2 point )
		{
		}
		public void ReceiveStamp(int index, int stampId )
		{
		}
		public void Update ()
		{
			// Each frame handles the current phase; most branches finish by calling NextPhase,
			// while Touch, Action, Bind and EnemyAction stay put until their condition is met.
			switch ( phase ) {
				case Phase.Initialize:
					CreateEnemyAtTurnStart();
					NextPhase();
					break;
				case Phase.TurnChange:
					{
						UpdateInterruption();

						PreBuddyLastUpdate();

						TurnSetUp();

						int selectIndex;
						// Tries the buddies after the current one in rotation, ending with the
						// current one, e.g. index 2 checks 0, 1, then 2; if none can be selected,
						// index keeps its value.
						for ( int i = 1; i <= 3; i++ ) {
							selectIndex = (index + i) % 3;
							if ( UpdateSelectBuddy( selectIndex ) ) {
								index = selectIndex;
								break;
							}
						}
						gm.helpMsg.ViewMessage( BattleHelpMessage.MessageType.None );

						BuddyChangeSetUp();

						NextPhase();
					}
					break;
				case Phase.Prepared:
					// NextPhase runs first so the argument tells UnitPreparation whether the front
					// unit can act (Touch) or is bound (Bind).
					NextPhase();
					UnitPreparation( phase == Phase.Touch );
					break;
				case Phase.Touch:
					// Received info, then auto mode, then manual input is used; once the touch is
					// fixed the input becomes a ConnectInfo stored in receiveInfo, the same field
					// ReceiveInfo fills.
					if ( isReceiveInfo ) {
						bool isSetTouch = SetReceiveInfo( currentBuddy );
						if ( isSetTouch ) {
							NextPhase();
						}
					}
					// AUTO
					else if ( gm.updateAuto ) {
						if ( SetInfo( currentBuddy.front, currentBuddy.front.GetAIActionInfo() ) ) {
							NextPhase();
						}
					}
					// USER INPUT
					else {
						InputUpdate();

						if ( isTouchFix ) {
							CloseCharaDetail();
							receiveInfo = CreateConnectInfo();
							gm.touchMng.Reset();
						}
					}
					break;
				case Phase.Action:
					{
						OtherInputUpdate();
						// Stays in Action until the running action ends, then clears markers.
						if ( isAction == false ) {
							gm.markerMng.Clear();
							NextPhase();
						}
					}
					break;
				case Phase.Bind:
					if ( UpdateBindMessage() )
						NextPhase();
					break;
				case Phase.TurnUpdate:
					BuddyRefresh();

					TurnUpdate();

					NextPhase();
					break;
				case Phase.EnemyPrepared:
					foreach ( CharacterUnit em in gm.GetEmUnits() )
						em.AIPreRefresh();
					// The PvP turn counter drops once per round, after the player's action and
					// before enemies act.
					UpdatePvPTurn();
					NextPhase();
					break;
				case Phase.WaveSetup:
				case Phase.EnemySetUp:
					EnemyTurnSetup();
					// The cursor and length are captured here, so each enemy pass covers the list
					// as it stood at setup.
					emActionIdx = 0;
					emActionLen = enemyList.Count;
					NextPhase();
					break;
				case Phase.WaveAttack:
				case Phase.EnemyAction:
					{
						OtherInputUpdate();
						// Waits while an action is still playing; enemies resume from emActionIdx
						// on a later frame.
						if ( isAction )
							break;

						BeginEnemyAction();

						bool go = true;
						while ( emActionIdx < emActionLen ) {
							// The cursor moves past each enemy before its action is tried, so an
							// enemy that starts an action is not revisited; go becomes false to
							// wait for that action.
							CharacterUnit enemy = enemyList[ emActionIdx++ ];
							if ( SetEnemyInfo( enemy ) ) {
								go = false;
								break;
							}
						}

						EndEnemyAction();

						// Only when every enemy has been processed does the enemy phase end.
						if ( go ) {
							NextPhase();
						}
					}
					break;
				case Phase.WaveAtkEnd:
				case Phase.EnemyEnd:
					gm.markerMng.Clear();
					NextPhase();
					foreach ( CharacterUnit em in gm.GetEmUnits() )
						em.AIRefresh();
					break;
				case Phase.RefreshWait:
					NextPhase();
					break;
				case Phase.RefreshGameOver:
					NextPhase();
					break;
				case Phase.RefreshGameClear:
					NextPhase();
					break;
				case Phase.GameClear:
					UpdateClear();
					break;
				case Phase.GameOver:
					UpdateFailed( false );
					break;
				case Phase.GiveUp:
					UpdateFailed( true );
					break;
				case Phase.Recovery:
					ResetMessage();
					NextPhase();
					break;
			}
		}
		public void PrevFixedUpdate( bool battleUpdate )
		{
		}
		public void FixedUpdate( bool battleUpdate )
		{
			UpdateCharaDetail();
		}
		public void ReceiveInfo( ConnectInfo info )
		{
			receiveInfo = info;
		}
		public void Next()
		{
		}
		void NextPhase()
		{
			switch ( phase ) {
				case Phase.Initialize:
					// A fresh battle goes through RefreshWait into the wave attack first, while a
					// resumed battle goes straight to the player's turn change.
					phase =	(isInterruptedSetUp == false) ? Phase.RefreshWait : Phase.TurnChange;
					break;
				case Phase.WaveSetup:
					phase =	Phase.WaveAttack;
					break;
				case Phase.WaveAttack:
					phase =	Phase.WaveAtkEnd;
					break;
				// After a wave attack, the player's turn starts unless one side has been beaten.
				case Phase.WaveAtkEnd:	// 攻撃後
					CheckDestroyToNextPhase( Phase.TurnChange );
					break;
				case Phase.TurnChange:
					CheckDestroyToNextPhase( Phase.Prepared );
					break;
				case Phase.Prepared:
					// The player can act only with a front unit present and not bound; otherwise
					// Bind shows its message and skips to TurnUpdate.
					if ( currentBuddy.isFront && ( currentBuddy.front.buff.isBind() == false ) )
						phase = Phase.Touch;
					else phase = Phase.Bind;
					break;
				case Phase.Touch:
					phase = Phase.Action;
					break;
				case Phase.Action:
					phase =	Phase.TurnUpdate;
					break;
				case Phase.Bind:
					phase =	Phase.TurnUpdate;
					break;
				case Phase.TurnUpdate:
					CheckDestroyToNextPhase( Phase.EnemyPrepared );
					break;
				case Phase.EnemyPrepared:
					phase =	Phase.EnemySetUp;
					break;
				case Phase.EnemySetUp:
					phase =	Phase.EnemyAction;
					break;
				case Phase.EnemyAction:
					phase =	Phase.EnemyEnd;
					break;
				case Phase.EnemyEnd:	// 攻撃後
					CheckDestroyToNextPhase( Phase.RefreshWait );
					break;
				case Phase.RefreshWait:
					phase =	Phase.WaveSetup;
					break;
				case Phase.RefreshGameOver:
					phase =	Phase.GameOver;
					break;
				case Phase.RefreshGameClear:
					phase =	Phase.GameClear;
					break;
				case Phase.GameClear:
					// プレイヤーが勝ったら終了。
					break;
				case Phase.GameOver:
					phase =	Phase.Recovery;
					break;
				case Phase.GiveUp:
					phase =	Phase.Recovery;
					break;
				case Phase.Recovery:
					phase =	Phase.RefreshWait;
					break;
			}
		}
		public void Report( BattleCompute.ComputeResult result )
		{
		}
		public void Destroy()
		{
		}
		protected override bool CheckAllDefenderDestroy()
		{
			// When turns have run out and the player's HP is below the enemy pool, the player
			// loses; otherwise the base rule decides.
			if ( pvpTurn.Value <= 0 && gm.currentHP.Value < pvpEmHP.Value )
				return true;

			return base.CheckAllDefenderDestroy();
		}
		protected override bool CheckAllAttackerDestroy()
		{
			// With turns run out, a tie in HP goes to the player; an emptied enemy pool also ends
			// the battle as a win.
			if ( pvpTurn.Value <= 0 && pvpEmHP.Value <= gm.currentHP.Value )
				return true;

			if ( pvpEmHP.Value <= 0 )
				return true;

			return false;
		}
		protected override void CheckDestroyToNextPhase( Phase nextPhase )
		{
			// まず、プレイヤーに残りＨＰが無いかチェック
			if ( CheckAllDefenderDestroy() ) {
				phase = Phase.RefreshGameOver;
			}
			else if ( CheckAllAttackerDestroy() ) {
				phase = Phase.RefreshGameClear;
			}
			else {
				phase = nextPhase;
			}
		}
		public override bool BeatOffEnemy( CharacterUnit unit )
		{
			// Sends every other enemy into its death action and reports success.
			foreach ( CharacterUnit em in gm.GetAllEmUnits() ) {
				if ( unit == em ) continue;
				em.DeadAction();
			}
			return true;
		}
		void UpdatePvPTurn()
		{
			// Writes the decremented turn back and shows the same count on the network timer.
			int turn = pvpTurn.Value  - 1;
			pvpTurn.Value = turn;
			netTimer.SetCount( turn );
		}
		public void GetPotion( BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position )
		{
			switch ( type ) {
				default: break;
				case BattleItemManager.PotionType.Heal	:	GetPotion_Heal( itemLevel, position );	break;
				case BattleItemManager.PotionType.Chakra:	GetPotion_Chakra( itemLevel, position );	break;
			}
		}
		public void InterruptedInternal( BattleInterruptedData interruptedData )
		{
			// Stores the remaining PvP turn count (0 when there is no counter), the opponent's
			// name and both starting decks so the battle can be rebuilt.
			interruptedData.turn = pvpTurn != null ? pvpTurn.Value : 0;
			interruptedData.enemyPlayerName = this.PvPEnemyPlayerName;
			interruptedData.startUnits = myDeck;
			interruptedData.startEnemies = pvpDatas;
		}
	}
	partial class BattleProcessSolo : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Cursor into enemyList for the enemy action pass, carried across frames.
		/// </summary>
		int emActionIdx;
		/// <summary>
		/// Number of enemies to process, fixed when the enemy phase is set up.
		/// </summary>
		int emActionLen;
		/// <summary>
		/// Starts empty so StartUp can tell whether saved data supplied a deck.
		/// </summary>
		CharaData[] myDeck = new CharaData[0];

		protected override int getCurrentDeckIndex { get { return index; } }

		protected override IBattleProcessAccessor accessor { get { return this; } }

		/// <summary>
		/// Auto play is allowed in every case except the tutorial.
		/// </summary>
		public bool isAutoMode { get { return gm.tutorialMng.isTutorial == false; } }

		public float thinkTime { get { return 0.0f; } set {} }

		public int selectDeck { get { return 0; } }

		public IEnumerable< BuddyUnit > deck { get { return _deck; } }

		public IEnumerable< BuddyUnit > view { get { return _deck; } }

		public IEnumerable< CharacterUnit > enemies { get { return enemyList; } }

		public IEnumerable< BuddyUnit > deck2 { get { yield break; } }

		public bool isBattleStateChange { get { return true; } }
		public bool isNetwork { get { return false; } }
		public bool isMountOffset { get { return true; } }
		public bool isSyncWait { get { return false; } }
		public string BossBGM { get { return "bgm_6_battle_boss"; } }
		public int deadBossId { get { return 0; } }

		public int alertHP { get { return -1; } }

		public bool blind { set {} }

		public SpriteEffectController CreateStartEffect()
		{
			return gm.CreateStartEffect();
		}

		public SpriteEffectController CreateShadowEffect( CharacterUnit unit )
		{
			return gm.CreateShadowEffect( gm.container.panelCenterRoot );
		}


		void ImmediateInterruptedData( BattleInterruptedData data )
		{
			// Restores the deck the interrupted battle started with.
			this.myDeck = data.startUnits;
		}
		public void InterruptedSetUp()
		{
			CheckInterruptedData( ImmediateInterruptedData );
		}
		public void Initialize()
		{
			gm.container.battleTowerManager.gameObject.SetActive(false);
			gm.container.networkTimer.cachedGameObject.SetActive( false );
			bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;

			// Three buddy slots, each bound to gm's shared HP getters, so all buddies draw on one
			// player life total.
			_deck = new BuddyUnit[ 3 ];
			for ( int i = 0; i < 3; i++ ) {
				var buddy = _deck[i] = gm.CreateBuddyUnit< CharacterUnit >( gm.container.unitFrameParents[ i ], true );
				buddy.SetHp( gm.GetHP, gm.GetMaxHP );
				buddy.SetSimulateHP( gm.SimulateHp );
				buddy.SetNumber( i );
			}

			if ( gm.tutorialMng.isTutorial ) {
				gm.container.autoIcon.cachedGameObject.SetActive( false );
				gm.container.speedIcon.cachedGameObject.SetActive( false );
			}

			// Every buddy frame is marked as player 0.
			for ( int i = 2; 0 <= i; --i ) {
				_deck[ i ].frame.SetPlayerNumber( 0 );
			}
		}
		public IEnumerator StartUp()
		{
			if ( isInterruptedCheck == false )
				CheckInterruptedData( ImmediateInterruptedData );

			var isInterruption = gm.interruptedData != null;
			// A resumed battle reuses the saved map seed so CreateWaveList rebuilds the same waves
			// before saved map state is reflected; a new battle seeds from the tick count.
			if ( isInterruption ) {
				var map = gm.interruptedData.map;
				gm.mapManager.seed = map.seed;
				gm.mapManager.CreateWaveList();
				gm.interruptedData.map.Reflect( gm.mapManager );
			}
			else {
				gm.mapManager.seed = System.Environment.TickCount;
				gm.mapManager.CreateWaveList();
			}
			// Falls back to the current team with friend when no saved deck was restored.
			if ( myDeck.Length == 0 ) {
				myDeck = ed.getCurrentTeamAddFriendCharaDatas;
			}
			var iBuddys = isInterruption == false ? null : gm.interruptedData.deck;
			int iBuddyLen = iBuddys == null ? 0 : iBuddys.Length;
		
			PreLoadThumbnailIconTexture( myDeck );

			// The flag is cleared by the load callback; the loop yields one frame at a time until
			// then.
			var wait = true;
			SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitThumbnailTexture( thumbnailLoads, _ => {
				wait = false;
			});
			while ( wait ) {
				yield return null;
			}

			for ( int i = myDeck.Length - 1; 0 <= i; --i ) {
				var charaData = myDeck[ i ];
				if ( charaData == null )
					continue;

				CharacterUnit unit = null;
				// Deck entries pair into buddies: even indices are fronts and odd are backs, e.g.
				// entry 3 becomes the back unit of buddy 1.
				var j = i / 2;
				var isFront = i % 2 == 0;
				unit = isFront ? _deck[j].front : _deck[j].back;

				unit =	SetUnitData( unit, charaData, BattleMode.Normal );
				LoadUnit( unit );

				// Saved unit state is applied only when the save has an entry for this buddy, then
				// the chakra gauge is refreshed to match.
				if ( isInterruption && j < iBuddyLen ) {
					iBuddys[j].GetUnit( isFront ).Reflect( unit, true, ref gm.unitCurrentUniqueId );
					unit.UpdateChakraGauge();
				}
			}
			for ( int i = 2; 0 <= i; --i ) {
				var buddy = _deck[i];
				buddy.frame.AttrInit( buddy );
				// A full pair buffs each other; a buddy with only a back unit is handed to the
				// change manager.
				if ( buddy.isBack ) {
					if ( buddy.isFront ) {
						buddy.front.SetBuddyBuff( buddy.back, isInterruption );
						buddy.back.SetBuddyBuff( buddy.front, isInterruption );
					}
					else {
						gm.changeMng.SetChangeBuddy( buddy );
					}
				}
			}

			if ( iBuddys != null ) {
				for ( int i = 2; 0 <= i; --i ) {
					// On resume, buddies the save marks as not changed are skipped; buddies marked
					// changed, or with no saved entry, go to NoUpdateChangeBuddy.
					if ( i < iBuddyLen && iBuddys[i].change == false )
						continue;
					gm.changeMng.NoUpdateChangeBuddy( _deck[i] );
				}
			}
		}

		/// <summary>
		/// グリッド情報設定完了と、初期ユニットロード終了後
		/// </summary>
		public void LoadEnd()
		{
			DeployFloorUnits(deck);
			if ( isInterruptedSetUp ) {
				// Each saved enemy is recreated from its wave id, level and type, with two
				// callbacks that apply its saved state, then set up.
				foreach ( var enemy in gm.interruptedData.enemies ) {
					var waveInfo = enemy.waveData.info;
					gm.CreateWaveUnit( ( uint )waveInfo.id, waveInfo.level, waveInfo.GetEnemyType(),
						( e ) => enemy.ReflectLite( e ), ( e ) => enemy.Reflect( e, false, ref gm.unitCurrentUniqueId ) );
					enemy.Setup();
				}
			}
			// Back units are moved to the shared back position and mounted.
			foreach ( var back in gm.GetBackUnits() ) {
				back.mapPosition = GameUtility.BackPosition;
				gm.MountMyUnit( back, false );
			}
		}
		public void NextLoadMap ()
		{
			// The versus life gauge is hidden for the next map.
			gm.container.vsLifeGauge.cachedGameObject.SetActive( false );
		}
		public void NextLoadEnd ()
		{
		}
		public HpBar CreateHpBar()
		{
			return gm.CreateHpBar( gm.container.hpBarPrefab );
		}
		public bool DisconnectCheck()
		{
			return false;
		}
		public void ReceiveMarker(int index, Vector2 point )
		{
		}
		public void ReceiveStamp(int index, int stampId )
		{
		}
		public void Update ()
		{
			switch ( phase ) {
				case Phase.Initialize:
					CreateEnemyAtTurnStart();
					NextPhase();
					break;
				case Phase.TurnChange:
					// While an event is running, this and most later phases hold in place until it
					// ends.
					if ( isEvent )
						break;

					UpdateInterruption();

					PreBuddyLastUpdate();

					TurnSetUp();

					int selectIndex;
					for ( int i = 1; i <= 3; i++ ) {
						selectIndex = (index + i) % 3;
						if ( UpdateSelectBuddy( selectIndex ) ) {
							index = selectIndex;
							break;
						}
					}
					gm.helpMsg.ViewMessage( BattleHelpMessage.MessageType.None );

					BuddyChangeSetUp();

					// checkPoint records tutorial progress at fixed points in the turn.
					checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;
					NextPhase();
					break;
				case Phase.Prepared:
					if ( isEvent )
						break;

					CreateEnemyAtTurnNextEnd();

					checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
					NextPhase();
					// As in PvE, advancing first lets UnitPreparation know whether the front unit
					// may act.
					UnitPreparation( phase == Phase.Touch );
					break;
				case Phase.Touch:
					if ( isEvent )
						break;

					if ( isReceiveInfo ) {
						bool isSetTouch = SetReceiveInfo( currentBuddy );
						if ( isSetTouch ) {
							NextPhase();
						}
					}
					// AUTO
					else if ( gm.updateAuto ) {
						if ( SetInfo( currentBuddy.front, currentBuddy.front.GetAIActionInfo() ) ) {
							NextPhase();
						}
					}
					// USER INPUT
					else {
						InputUpdate();

						if ( isTouchFix ) {
							CloseCharaDetail();
							receiveInfo = CreateConnectInfo();
							gm.touchMng.Reset();
						}
					}
					break;
				case Phase.Action:
					{
						OtherInputUpdate();
						if ( isAction == false ) {
							gm.markerMng.Clear();
							NextPhase();
						}
					}
					break;
				case Phase.Bind:
					if ( UpdateBindMessage() )
						NextPhase();
					break;
				case Phase.TurnUpdate:
					BuddyRefresh();

					TurnUpdate();

					checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;
					NextPhase();
					break;
				case Phase.EnemyPrepared:
					if ( isEvent )
						break;

					CreateEnemyAtTurnNextStart();

					foreach ( CharacterUnit em in gm.GetEmUnits() )
						em.AIPreRefresh();
					// Counts one turn toward sub-mission progress each enemy preparation.
					gm.AddSubAchivement( SubMissionConditionType.TurnCount, 1 );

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
					{
						OtherInputUpdate();

						if ( isEvent )
							break;

						if ( isAction )
							break;

						BeginEnemyAction();

						bool go = true;
						while ( emActionIdx < emActionLen ) {
							// Unlike PvE, the cursor moves past an enemy that started an action
							// only if AIRefreshImmediate returns true; otherwise the same enemy is
							// tried again on a later frame.
							CharacterUnit enemy = enemyList[ emActionIdx ];
							if ( SetEnemyInfo( enemy ) ) {
								if ( enemy.AIRefreshImmediate() ) {
									++emActionIdx;
								}
								go = false;
								break;
							}
							// Enemies that start no action are skipped immediately.
							++emActionIdx;
						}

						EndEnemyAction();

						if ( go ) {
							NextPhase();
						}
					}
					break;
				case Phase.WaveAtkEnd:
				case Phase.EnemyEnd:
					if ( isEvent )
						break;

					checkPoint = BattleTutorialManager.CheckPoint.EnemyActionEnd;
					gm.markerMng.Clear();
					NextPhase();

					// Reaching RefreshWait means no side has been beaten, so the next encounter is
					// spawned.
					if ( phase == Phase.RefreshWait ) {
						// エンカウント
						CreateEnemyAtTurnNextEnd();
					}

					foreach ( CharacterUnit em in gm.GetEmUnits() )
						em.AIRefresh();
					break;
				case Phase.RefreshWait:
					NextPhase();
					break;
				case Phase.RefreshGameOver:
					NextPhase();
					break;
				case Phase.RefreshGameClear:
					NextPhase();
					break;
				case Phase.NextFloor:
					if ( isEvent )
						break;

					// The floor change waits for events and running actions to finish.
					if ( isAction )
						break;

					NextFloor();
					NextPhase();
					break;
				case Phase.GameClear:
					UpdateClear();
					break;
				case Phase.GameOver:
					UpdateFailed( false );
					break;
				case Phase.GiveUp:
					UpdateFailed( true );
					break;
				case Phase.Recovery:
					ResetMessage();
					NextPhase();
					break;
			}
		}
		public void PrevFixedUpdate( bool battleUpdate )
		{
		}
		public void FixedUpdate( bool battleUpdate )
		{
			UpdateCharaDetail();
		}
		public void ReceiveInfo( ConnectInfo info )
		{
			receiveInfo = info;
		}
		public void Next()
		{
		}
		public void GetPotion( BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position )
		{
			switch ( type ) {
				default: break;
				case BattleItemManager.PotionType.Heal	:	GetPotion_Heal( itemLevel, position );	break;
				case BattleItemManager.PotionType.Chakra:	GetPotion_Chakra( itemLevel, position );	break;
			}
		}
		public void InterruptedInternal( BattleInterruptedData interruptedData )
		{
			// Solo saves only the starting deck; map, buddies and enemies come from other fields
			// of the saved data.
			interruptedData.startUnits = myDeck;
		}
	}
}
