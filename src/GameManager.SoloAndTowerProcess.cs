using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UIRect = UIRect;
using UILabel = UILabel;

using GameBattle;
using Net;
using static GameConfig;

/// <summary>
/// バトルをインスタンス化して紐付けするクラス
/// </summary>
public partial class GameManager : MonoBehaviour
{
    private partial class BattleProcessSolo : BattleProcessSupport, IBattleProcessAccessor
    {
        /// <summary>
        /// Advances the battle state machine by exactly one step per call. Most phases are assigned
        /// directly. Some transitions go through CheckDestroyToNextPhase, which receives the
        /// intended next phase. A phase with no matching case keeps its current value, because the
        /// switch has no default.
        /// </summary>
        private void NextPhase()
        {
            switch (phase)
            {
                case Phase.Start:
                    // A battle restored from interrupted data skips the refresh and wave steps and
                    // resumes straight at the turn change.
                    if (isInterruptedSetUp)
                    {
                        phase = Phase.TurnChange;
                        break;
                    }
                    phase = Phase.RefreshWait;
                    break;
                case Phase.WaveSetup:
                    phase = Phase.WaveAttack;
                    break;
                case Phase.WaveAttack:
                    phase = Phase.WaveAtkEnd;
                    break;
                case Phase.WaveAtkEnd:
                    // This does not assign TurnChange directly; it hands the target phase to
                    // CheckDestroyToNextPhase.
                    CheckDestroyToNextPhase(Phase.TurnChange);
                    break;
                case Phase.TurnChange:
                    CheckDestroyToNextPhase(Phase.Prepared);
                    break;
                case Phase.Prepared:
                    // The player picks an action by touch only when the current buddy has a front
                    // unit that is not bound. A buddy with no front unit, or a bound one, goes to
                    // the Bind phase instead.
                    if (currentBuddy.isFront && !currentBuddy.front.buff.isBind())
                        phase = Phase.Touch;
                    else
                        phase = Phase.Bind;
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
                    CheckDestroyToNextPhase(Phase.RefreshWait);
                    break;
                case Phase.RefreshWait:
                    phase = Phase.WaveSetup;
                    break;
                case Phase.RefreshGameClear:
                    phase = Phase.GameClear;
                    break;
                case Phase.RefreshGameOver:
                    phase = Phase.GameOver;
                    break;
                case Phase.NextFloor:
                    phase = Phase.Start;
                    break;
                // GameClear, VSResult and TeamDefeat do not change phase here, so the phase stays
                // put until other code sets it.
                case Phase.GameClear:
                    break;
                // GameOver and GiveUp both pass through Recovery, which returns to RefreshWait.
                // The enemy/wave cycle then starts again from there.
                case Phase.GameOver:
                    phase = Phase.Recovery;
                    break;
                case Phase.VSResult:
                    break;
                case Phase.TeamDefeat:
                    break;
                case Phase.GiveUp:
                    phase = Phase.Recovery;
                    break;
                case Phase.Recovery:
                    phase = Phase.RefreshWait;
                    break;
            }
        }

        /// <summary>
        /// An empty implementation; results reported to the solo process are ignored.
        /// </summary>
        public void Report(BattleCompute.ComputeResult result) { }

        public void Destroy() { }
    }

    private partial class BattleProcessTower : BattleProcessSupport, IBattleProcessAccessor
    {
        /// <summary>
        /// Flattens the slot within the active team (index, 0 to 2) and the team number (deckIdx, 0
        /// to 2) into a position in the nine-entry _deck. A negative index means no slot is
        /// selected and gives -1. For example, with deckIdx 2 and index 1, the result is 1 + 2 * 3
        /// = 7.
        /// </summary>
        protected override int getCurrentDeckIndex
        {
            get { return 0 > index ? -1 : index + deckIdx * 3; }
        }
        protected override IBattleProcessAccessor accessor { get { return this; } }

        /// <summary>
        /// Tower battles report fixed values through the accessor interface: they always run in
        /// auto mode, have no think time and are never networked.
        /// </summary>
        public bool isAutoMode { get { return true; } }
        public float thinkTime { get { return 0f; } set { } }
        public int selectDeck { get { return deckIdx; } }
        /// <summary>
        /// The battle state may change only while the tower manager is not in its team-selection
        /// screen.
        /// </summary>
        public bool isBattleStateChange { get { return !gm.container.battleTowerManager.isSelectingTeam; } }
        public IEnumerable<BuddyUnit> deck { get { return GetIndexDeck(deckIdx); } }
        public IEnumerable<BuddyUnit> view { get { return GetIndexDeck(viewDeckIdx); } }
        public IEnumerable<CharacterUnit> enemies { get { return enemyList; } }
        /// <summary>
        /// A tower battle has no second deck, so this enumerates nothing.
        /// </summary>
        public IEnumerable<BuddyUnit> deck2 { get { yield break; } }
        public bool isNetwork { get { return false; } }
        public bool isMountOffset { get { return true; } }
        /// <summary>
        /// Reflects dialogWait, which OpenBoostWindow sets and FixedUpdate clears again.
        /// </summary>
        public bool isSyncWait { get { return dialogWait; } }
        public string BossBGM { get { return "BGM_013_battle_shinobi_boss"; } }
        public int deadBossId { get { return _deadBossId; } }
        /// <summary>
        /// An alert HP of -1 is reported, and the blind setter discards its value.
        /// </summary>
        public int alertHP { get { return -1; } }
        public bool blind { set {} }

        /// <summary>
        /// A flat list of character data, two entries per buddy. Entry 2 * d is the front unit of
        /// buddy d and entry 2 * d + 1 is its back unit, so nine buddies need 18 entries. It starts
        /// empty so that StartUp can tell whether restored data already filled it.
        /// </summary>
        private Net.CharaData[] myDeck = new Net.CharaData[0];
        /// <summary>
        /// A cursor into enemyList that persists across frames while enemies act one at a time.
        /// emActionLen is fixed when the enemy phase is set up.
        /// </summary>
        private int emActionIdx;
        private int emActionLen;
        /// <summary>
        /// deckIdx is the team actually fighting. viewDeckIdx is the team currently shown in the
        /// selection UI; the two differ while the player is previewing a team.
        /// </summary>
        private int deckIdx;
        private int viewDeckIdx;
        /// <summary>
        /// A bit mask with one bit per team slot, set as each slot finishes leaving the field
        /// during a team change. The value 0x7 means all three slots are done.
        /// </summary>
        private int changeBit;
        /// <summary>
        /// The boss id killed on the current floor, or 0 if none. It triggers the boss boost effect
        /// and window in BossBoostGet.
        /// </summary>
        private int _deadBossId;
        private bool dialogWait;
        private BattleFailedManager defeatMng;
        private DeployMarker[] deployMarkers;
        /// <summary>
        /// Pooled HP for each team. The three buddies of a team share one counter through the
        /// delegates set in Initialize.
        /// </summary>
        private EntangledInt[] deckHP;
        private EntangledInt[] deckMaxHP;

        public SpriteEffectController CreateStartEffect()
        {
            return gm.CreateTowerStart();
        }
        public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
        {
            return gm.CreateShadowEffect(gm.container.panelCenterRoot);
        }

        /// <summary>
        /// 中断を即反映するデータ
        /// </summary>
        /// <param name="data"></param>
        private void ImmediateInterruptedData(global::Net.BattleInterruptedData data)
        {
            // Passed to CheckInterruptedData as a callback. It keeps the restored start units so
            // that StartUp does not reload them from the user's tower teams.
            myDeck = data.startUnits;
        }

        /// <summary>
        /// 中断を反映する
        /// </summary>
        public void InterruptedSetUp()
        {
            // The tower team data is rebuilt only when CheckInterruptedData reports that
            // interrupted data applies.
            if(CheckInterruptedData(ImmediateInterruptedData))
            {
                deckIdx = gm.interruptedData.selectDeck;
                gm.interruptedData.BossBoostReflect(gm.friendBossBoost);

                // Rebuilds the three tower teams from startUnits in blocks of six, using the same
                // pairing StartUp uses. Team i takes entries i * 6 to i * 6 + 5. For example, i =
                // 1 gives teamNo 2 built from entries 6 to 11. A null entry is stored as character
                // number 0. Entries up to index 17 are read.
                ed.userInfo.towerTeams = new System.Collections.Generic.List<TowerTeamData>();
                for (int i = 0; i < 3; ++i)
                {
                    var towerTeams = new TowerTeamData();
                    towerTeams.teamNo = ( uint ) ( i + 1 );
                    var chData = gm.interruptedData.startUnits[i * 6 ];
                    towerTeams.member1CharaNo = ( ulong ) ( chData != null ? chData.chara_no : 0 );
                    chData = gm.interruptedData.startUnits[i * 6 + 1 ];
                    towerTeams.member2CharaNo = ( ulong ) ( chData != null ? chData.chara_no : 0 );
                    chData = gm.interruptedData.startUnits[i * 6 + 2 ];
                    towerTeams.member3CharaNo = ( ulong ) ( chData != null ? chData.chara_no : 0 );
                    chData = gm.interruptedData.startUnits[i * 6 + 3 ];
                    towerTeams.member4CharaNo = ( ulong ) ( chData != null ? chData.chara_no : 0 );
                    chData = gm.interruptedData.startUnits[i * 6 + 4 ];
                    towerTeams.member5CharaNo = ( ulong ) ( chData != null ? chData.chara_no : 0 );
                    chData = gm.interruptedData.startUnits[i * 6 + 5 ];
                    towerTeams.member6CharaNo = ( ulong ) ( chData != null ? chData.chara_no : 0 );
                    ed.userInfo.towerTeams.Add( towerTeams );
                }

                // The remaining tower progress (used teams, defeats and the boss killed before the
                // interruption) is copied back from the saved data.
                ed.userInfo.towerUsedTeams = gm.interruptedData.towerUsedTeams;
                ed.userInfo.towerDefeat = gm.interruptedData.towerDefeat;
                _deadBossId = gm.interruptedData.deadBossId;
            }
        }

        public void Initialize() 
        {
            // The defeat manager calls DefeatEnd when the defeat sequence finishes. UpdateDefeat
            // drives it each frame.
            defeatMng = new BattleFailedManager();
            defeatMng.Initialize();
            defeatMng.SetFailedCallBack(DefeatEnd);
            defeatMng.SetFailedEffectCallBack(gm.CreateDefeatEffect);
            gm.container.battleTowerManager.gameObject.SetActive(true);
            gm.container.networkTimer.cachedGameObject.SetActive(false);

            bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;
            for(int i = 0; i < 3; ++i)
            {
                // Each team root receives three frame parents. Parents 0 to 2 go under root 0,
                // parents 3 to 5 under root 1, and parents 6 to 8 under root 2.
                gm.container.unitFrameParents[i * 3 + 0].parent = gm.container.unitFrameRoots[i];
                gm.container.unitFrameParents[i * 3 + 1].parent = gm.container.unitFrameRoots[i];
                gm.container.unitFrameParents[i * 3 + 2].parent = gm.container.unitFrameRoots[i];
            }
            // Team HP pools start at zero. They are built up by the units' HP delegates, which add
            // their values through GetHP and GetMaxHP.
            deckHP = new EntangledInt[3];
            deckMaxHP = new EntangledInt[3];
            for(int i = 0; i < 3; ++i)
            {
                deckHP[i] = new EntangledInt( 0 );
                deckMaxHP[i] = new EntangledInt( 0 );
            }
            deployMarkers = new DeployMarker[3];
            for(int i = 0; i < 3; ++i)
            {
                deployMarkers[i] = new DeployMarker();
            }

            // Nine buddies are created, three per team, in team-major order.
            _deck = new BuddyUnit[9];
            for (int i = 0; i < 9; ++i)
            {
                var unit = _deck[i] = gm.CreateBuddyUnit<CharacterUnit>( gm.container.unitFrameParents[i], true);
                // This local copy, which shadows the field, is captured by the lambdas below. Each
                // unit therefore reads and writes its own team's pool. For example, unit 5 gets 5
                // / 3 = team 1.
                int deckIdx = i / 3;
                unit.SetHp( hp => GetHP( deckIdx, hp ), hp=>GetMaxHP( deckIdx, hp ) );
                unit.SetSimulateHP( gm.SimulateHp );
                unit.SetNumber( i );
            }
            // Team 0 is the one shown first.
            ChangeDeck(0);
            gm.container.battleTowerManager.SetTeamRoots(
                gm.container.unitFrameRoots[0], gm.container.unitFrameRoots[1], gm.container.unitFrameRoots[2]
            );
            if(gm.tutorialMng.isTutorial)
            {
                gm.container.autoIcon.cachedGameObject.SetActive(false);
                gm.container.speedIcon.cachedGameObject.SetActive(false);
            }
            // Gives each frame its slot number within its team (1 to 3). For example, frames 2, 5
            // and 8 all show 3.
            for(int i=8; 0<=i; --i) _deck[i].frame.SetPlayerRanking(i%3+1);
            if(gm.tutorialMng.isTutorial)
            {
                gm.container.autoIcon.cachedGameObject.SetActive(false);
                gm.container.speedIcon.cachedGameObject.SetActive(false);
            }
        }

        public IEnumerator StartUp()
        {
            // Applies deckIdx, which InterruptedSetUp may already have restored, before any unit
            // data is loaded.
            StartDeck( deckIdx );
            bool isInterruption = gm.interruptedData != null;
            if( isInterruption )
            {
                // A resumed battle reuses the saved seed, so CreateWaveList can regenerate the
                // same waves before the saved map state is applied on top.
                gm.mapManager.seed = gm.interruptedData.map.seed;
                gm.mapManager.CreateWaveList();
                gm.interruptedData.map.Reflect( gm.mapManager );
            }
            else
            {
                // A fresh battle seeds the wave list from the system tick count.
                gm.mapManager.seed = Environment.TickCount;
                gm.mapManager.CreateWaveList();
            }

            // This is reached only when no restored start units were kept, so the user's saved
            // tower teams supply all characters.
            if(myDeck.Length == 0)
            {
                myDeck = ed.GetTowerTeamAllCharaDatas().ToArray();
            }

            // Saved per-buddy state, indexed like _deck. It is null for a fresh battle.
            var iBuddys = !isInterruption ? null : gm.interruptedData.deck;
            int iBuddyLen = iBuddys == null ? 0 : iBuddys.Length;

            PreLoadThumbnailIconTexture( myDeck );
            bool wait = true;
            // The loop below yields once per frame until the thumbnail loader's callback clears
            // wait. Units are not set up before their icons are loaded.
            SingleObject< AssetBundleResource.ABRManager >.instance.LoadUnitThumbnailTexture( thumbnailLoads, result =>
            {
                wait = false;
            } );
            while(wait)
            {
                yield return null;
            }

            // Maps each character entry to a buddy and a side. For example, i = 7 gives d = 3 and
            // an odd index, so it becomes the back unit of buddy 3 (team 1, slot 0). Null entries
            // leave that side empty.
            for(int i = myDeck.Length - 1; 0 <= i; --i)
            {
                var charaData = myDeck[ i ];
                if( charaData == null ) continue;
                CharacterUnit unit = null;
                int d = i / 2;
                bool f = i % 2 == 0;
                unit = !f ? _deck[d].back : _deck[ d ].front;

                unit = SetUnitData( unit, charaData, GameConfig.BattleMode.Tower );
                // Saved state is applied only when the saved buddy list covers index d. The chakra
                // gauge is then refreshed to match.
                if( isInterruption && d < iBuddyLen )
                {
                    iBuddys[ d ].GetUnit( f ).Reflect( unit, true, ref gm.unitCurrentUniqueId );
                    unit.UpdateChakraGauge();
                }
            }

            // The loop variable shadows the field, so this.deckIdx is used on purpose. Only the
            // three buddies of the active team are loaded.
            for(int deckIdx=2; 0<=deckIdx; --deckIdx)
            {
                LoadBuddy(_deck[this.deckIdx*3+deckIdx]);
            }
            for(int i = 8; 0 <= i; --i)
            {
                var unit = _deck[i];
                unit.frame.AttrInit(unit);
                // A buddy with both units gives each unit the other's buddy buff. A buddy with
                // only a back unit is registered with the change manager instead.
                if(unit.isBack)
                {
                    if(unit.isFront)
                    {
                        unit.front.SetBuddyBuff(unit.back, isInterruption);
                        unit.back.SetBuddyBuff(unit.front, isInterruption);
                    }
                    else
                    {
                        gm.changeMng.SetChangeBuddy(unit);
                    }
                }
            }
            if(iBuddys != null)
            {
                for(int i = 2; 0 <= i; --i)
                {
                    // Calls NoUpdateChangeBuddy on _deck[i] for i from 2 down to 0, unless a saved
                    // entry exists for i and its change flag is false.
                    if(i < iBuddyLen && !iBuddys[i].change) continue;
                    gm.changeMng.NoUpdateChangeBuddy(_deck[i]);
                }
            }
        }
        public void LoadEnd()
        {
            // Places the active team's units on the floor first. Saved enemies are then recreated
            // for a resumed battle.
            DeployFloorUnits(deck);
            if(isInterruptedSetUp)
            {
                var emList = gm.interruptedData.enemies;
                foreach(var em in emList)
                {
                    var d = em.waveData.info;
                    // CreateWaveUnit is given two callbacks that apply the saved enemy state,
                    // first the light version and then the full one. Each saved enemy's Setup runs
                    // right after its creation call.
                    gm.CreateWaveUnit( ( uint ) d.id, d.level, d.GetEnemyType(), e =>
                    {
                        em.ReflectLite( e );
                    },e =>
                    {
                        em.Reflect( e, false, ref gm.unitCurrentUniqueId );
                    } );
                    em.Setup();
                }
            }
            SpriteEffectController risingEffect = null;
            // The effect returned for one marker is passed into the next marker's DeployCreate
            // call, so the three markers are created in order 0 to 2 with that value handed along.
            for(int i=0; i<3; ++i)
            {
                var marker = deployMarkers[i];
                risingEffect = marker.DeployCreate(gm, risingEffect, i);
                marker.SetDeployPosition( gm.container.map.deployFloors[i] );
            }
            // Back units are mounted off the field at BackPosition, with false passed to
            // MountMyUnit, unlike the front units placed above.
            foreach(var unit in gm.GetBackUnits())
            {
                unit.mapPosition = GameUtility.BackPosition;
                gm.MountMyUnit(unit, false);
            }
        }
        public void NextLoadMap()
        {
            gm.container.vsLifeGauge.cachedGameObject.SetActive( false );
        }
        /// <summary>
        /// After moving to a new floor, the markers are moved to that floor's deploy tiles. The
        /// dead boss id is cleared so the new floor starts without a pending boss boost.
        /// </summary>
        public void NextLoadEnd()
        {
            for(int i = 0; i < 3; ++i)
            {
                deployMarkers[i].SetDeployPosition(gm.container.map.deployFloors[i]);
            }
            _deadBossId = 0;
        }
        public HpBar CreateHpBar()
        {
            return gm.CreateHpBar(gm.container.hpBarPrefab);
        }

        /// <summary>
        /// A tower battle runs offline, so it never reports a disconnect. Incoming markers and
        /// stamps are ignored.
        /// </summary>
        public bool DisconnectCheck()
        {
            return false;
        }
        public void ReceiveMarker(int index, Vector2 point)
        {
        }
        public void ReceiveStamp(int index, int stampId)
        {
        }

        /// <summary>
        /// Runs every frame and dispatches on phase. Most cases do their work once and then call
        /// NextPhase. A case that breaks early, for example while isEvent or isAction is true, is
        /// retried on the next frame.
        /// </summary>
        public void Update()
        {
            switch (phase)
            {
                case Phase.Start:
                    CreateEnemyAtTurnStart();
                    NextPhase();
                    break;
                case Phase.ChangeDeck:
                    if(isEvent) break;
                    StartChangeDeck();
                    NextPhase();
                    break;
                // This stays in ChangeWait, updating input and the decide button, until the tower
                // manager's select callback calls SelectDeck.
                case Phase.ChangeWait:
                    OtherInputUpdate();
                    UpdateChangeDeck();
                    break;
                // Nothing is done per frame here. The phase is moved on by NextPhase calls made
                // outside Update.
                case Phase.ChangeStart: break;
                case Phase.TurnChange:
                    UpdateInterruption();
                    PreBuddyLastUpdate();
                    TurnSetUp();
                    // A round-robin search for the next selectable buddy in the active team. It
                    // starts after the current slot and wraps, so all three slots are tried, the
                    // current one last. For example, index 2 tries 0, 1, 2, and index -1 (set by
                    // SelectDeck) tries 0, 1, 2. If none succeeds, index is left unchanged.
                    for (int i = 1; i <= 3; ++i)
                    {
                        var tmpIdx = (index + i) % 3;
                        if (UpdateSelectBuddy(tmpIdx + deckIdx * 3))
                        {
                            index = tmpIdx;
                            break;
                        }
                    }
                    gm.helpMsg.ViewMessage( BattleHelpMessage.MessageType.None );
                    BuddyChangeSetUp();
                    checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;
                    NextPhase();
                    break;
                case Phase.Prepared:
                    if(isEvent) break;
                    CreateEnemyAtTurnNextEnd();
                    checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
                    NextPhase();
                    // This runs after NextPhase, so it learns whether the buddy will act by touch
                    // (true) or is bound (false).
                    UnitPreparation(phase == Phase.Touch);
                    break;
                case Phase.Touch:
                    if(isEvent) break;
                    // Action input has three sources, checked in order: received info, the auto
                    // AI, and manual touch. The manual branch only stores receiveInfo and resets
                    // the touch state; it does not advance the phase in this frame.
                    if(isReceiveInfo)
                    {
                        if(SetReceiveInfo(currentBuddy))
                        {
                            NextPhase();
                        }
                    }
                    else if(gm.updateAuto)
                    {
                        if(SetInfo(currentBuddy.front, currentBuddy.front.GetAIActionInfo()))
                        {
                            NextPhase();
                        }
                    }
                    else
                    {
                        InputUpdate();
                        if(isTouchFix)
                        {
                            CloseCharaDetail();
                            receiveInfo = CreateConnectInfo();
                            gm.touchMng.Reset();
                        }
                    }
                    break;
                case Phase.Action:
                    OtherInputUpdate();
                    // The phase waits until every running unit action has finished before markers
                    // are cleared and the turn moves on.
                    if(isAction) break;
                    gm.markerMng.Clear();
                    NextPhase();
                    break;
                case Phase.Bind:
                    if (UpdateBindMessage())
                        NextPhase();
                    break;
                case Phase.TurnUpdate:
                    BuddyRefresh();
                    TurnUpdate();
                    checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;
                    NextPhase();
                    break;
                case Phase.EnemyPrepared:
                    if(isEvent) break;
                    CreateEnemyAtTurnNextStart();
                    foreach (var emUnit in gm.GetEmUnits())
                    {
                        emUnit.AIPreRefresh();
                    }
                    gm.AddSubAchivement( SubMissionConditionType.TurnCount, 1 );
                    NextPhase();
                    break;
                case Phase.WaveSetup:
                case Phase.EnemySetUp:
                    EnemyTurnSetup();
                    // The cursor covers the enemies present at setup time. Enemies added later are
                    // not included in this pass.
                    emActionIdx = 0;
                    emActionLen = enemyList.Count;
                    NextPhase();
                    break;
                case Phase.WaveAttack:
                case Phase.EnemyAction:
                {
                    OtherInputUpdate();
                    if(isAction) break;
                    if(!BossBoostGet()) break;
                    BeginEnemyAction();
                    if(isAction) break;
                    if(!BossBoostGet()) break;
                    bool end = true;
                    for(; emActionIdx < emActionLen; ++emActionIdx)
                    {
                        var emUnit = enemyList[emActionIdx];
                        if(SetEnemyInfo(emUnit))
                        {
                            if(emUnit.AIRefreshImmediate()) ++emActionIdx;
                            end = false;
                            break;
                        }
                    }
                    EndEnemyAction();
                    if(end) NextPhase();
                }
                break;
                case Phase.WaveAtkEnd:
                case Phase.EnemyEnd:
                    if(isEvent) break;
                    checkPoint = BattleTutorialManager.CheckPoint.EnemyActionEnd;
                    gm.markerMng.Clear();
                    NextPhase();
                    // CreateEnemyAtTurnNextEnd runs only when this transition leads to
                    // RefreshWait.
                    if(phase == Phase.RefreshWait) CreateEnemyAtTurnNextEnd();
                    foreach(var emUnit in gm.GetEmUnits())
                    {
                        emUnit.AIRefresh();
                    }
                    break;
                case Phase.RefreshWait:
                case Phase.RefreshGameOver:
                case Phase.RefreshGameClear:
                    NextPhase();
                    break;
                case Phase.NextFloor:
                    if(isEvent) break;
                    if(isAction) break;
                    // A floor change waits for events, unit actions and the boss boost sequence.
                    // The boss boost is checked before the floor advances.
                    if(!BossBoostGet()) break;
                    gm.boostMng.BoostCheck(gm.friendBossBoost, true);
                    NextFloor();
                    NextPhase();
                    break;
                case Phase.GameClear:
                    UpdateClear();
                    break;
                case Phase.GameOverTowerSetup:
                    UpdateGameOverTowerSetup();
                    break;
                case Phase.GameOverTower:
                    UpdateGameOverTower();
                    break;
                case Phase.GameOver:
                    UpdateFailed();
                    break;
                case Phase.TeamDefeat:
                    UpdateDefeat();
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

        public void PrevFixedUpdate(bool battleUpdate)
        {}

        /// <summary>
        /// Clearing dialogWait on each fixed step means isSyncWait is true only from
        /// OpenBoostWindow until the next fixed step.
        /// </summary>
        public void FixedUpdate(bool battleUpdate)
        {
            UpdateCharaDetail();
            dialogWait = false;
        }

        private void StartChangeDeck()
        {
            var towerMng = gm.container.battleTowerManager;
            List<int> hps = new List<int>();
            // Collects each team's pooled HP for the selection screen. Every buddy of a team at 0
            // HP or below is tinted gray, and the others white.
            for(int deckIdx = 0; deckIdx < 3; ++deckIdx)
            {
                var hp = deckHP[deckIdx].Value;
                hps.Add(hp);
                var color = 0 >= hp ? Color.gray : Color.white;
                for(int dIdx = 0; dIdx < 3; ++dIdx)
                {
                    _deck[deckIdx * 3 + dIdx].color = color;
                }
            }
            UpdateDeployMarker(deckIdx);
            // The tower manager passes 1-based team numbers, so 1 is subtracted (number 3 becomes
            // team 2). The first callback previews a team and the second commits the choice.
            towerMng.SelectTeam(hps, (number) => ChangeDeck((int)number - 1),
                (number) => SelectDeck((int)number - 1));
            gm.UpdateAutoIcon();
            gm.container.battleTowerManager.EnableDecideButton( true );
        }

        private void UpdateChangeDeck()
        {
            // The decide button stays enabled only while the transit mode is Battle_Main.
            gm.container.battleTowerManager.EnableDecideButton( gm.bpMng.transitMode == global::TransitMode.Battle_Main );
        }

        private void UpdateDeployMarker(int setDeckId)
        {
            // During a resumed setup, every marker is hidden whatever id is passed in.
            if( isInterruptedSetUp ) setDeckId = -1;

            // A negative id hides all three markers. Otherwise each slot's marker is shown only if
            // that buddy of the given team has a front unit. For example, setDeckId 1 checks
            // _deck[3] to _deck[5].
            for(int dIdx = 2; 0 <= dIdx; --dIdx)
            {
                if(setDeckId < 0)
                {
                    deployMarkers[dIdx].SetActive(false);
                }
                else
                {
                    var unit = _deck[setDeckId * 3 + dIdx];
                    deployMarkers[dIdx].SetActive(unit.isFront);
                }
            }
        }
        public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
        {
            receiveInfo = info;
        }

        public void Next()
        {}
        /// <summary>
        /// Only the first boss killed on a floor is recorded. Later kills, non-boss units and
        /// destructible boss parts go straight to the base handling.
        /// </summary>
        public override bool BeatOffEnemy(CharacterUnit unit)
        {
            //ボスを倒してたら何もしない
            if (_deadBossId != 0) return base.BeatOffEnemy(unit);

            //ボスじゃないなら何もしない
            if (unit.bossId == 0) return base.BeatOffEnemy( unit );

            //ボスの破壊できるパーツの時はパスする
            if ( unit.bossParts == BossBase.Parts.Destructible ) return base.BeatOffEnemy( unit );

            //死亡したboss情報を記録する(後ですぐに使います)
            gm.friendBossBoost.SetBoost( gm.container.battleTowerManager.GetBossBoost( unit.bossId ) );
            // The boost is set on friendBossBoost before the id is stored. BossBoostGet then plays
            // the effect and clears the id.
            _deadBossId = unit.bossId;

            return base.BeatOffEnemy( unit );
        }

        //アイテム取得
        public void GetPotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position)
        {
            // Potion types other than Heal and Chakra have no effect here.
            switch (type)
            {
            case BattleItemManager.PotionType.Heal:
                GetPotion_Heal(itemLevel, position);
                break;
            case BattleItemManager.PotionType.Chakra:
                GetPotion_Chakra(itemLevel, position);
                break;
            }
        }
        public void InterruptedInternal(Net.BattleInterruptedData interruptedData)
        {
            // Saves the current character list so that a resumed battle rebuilds the same teams
            // through ImmediateInterruptedData.
            interruptedData.startUnits = myDeck;
        }

        /// <summary>
        /// Adds hp to the team's pool and returns the shared pool object. A call with 0 just reads
        /// it. For example, two team 1 units adding 300 and 200 leave deckHP[1] at 500.
        /// </summary>
        private EntangledInt GetHP(int i, int hp)
        {
            deckHP[i].Value += hp;
            return deckHP[i];
        }
        private EntangledInt GetMaxHP(int i, int hp)
        {
            deckMaxHP[i].Value += hp;
            return deckMaxHP[i];
        }
        private void StartDeck(int index)
        {
            // The tower manager numbers teams from 1, so index 0 becomes team number 1.
            uint number = ( uint ) ( index + 1 );
            deckIdx = index;
            gm.container.battleTowerManager.SetSelectTeamCallback((number) => ChangeDeck((int)number - 1),
                (number) => SelectDeck((int)number - 1));
            gm.container.battleTowerManager.ChangeTeam( number);
            ChangeDeck(index);
        }
        /// <summary>
        /// Previews a team: it updates the viewed team, the HP display, the used-team record and
        /// the markers, but leaves deckIdx unchanged.
        /// </summary>
        private void ChangeDeck(int index)
        {
            viewDeckIdx = index;
            gm.SetSelectHP(deckHP[index], deckMaxHP[index]);
            ed.UpdateUsedTowerTeam((uint)(index + 1));
            UpdateDeployMarker(index);
        }
        private void SelectDeck(int index)
        {
            // Commits the chosen team. The first NextPhase always runs, and choosing the team
            // already in play advances a second time and returns without reloading anything.
            NextPhase();
            CloseCharaDetail();
            if(deckIdx == index)
            {
                if( ! gm.container.battleTowerManager.isAutoSelected )
                {
                    var effect = gm.CreateSortiePressEffect();
                    effect.SetPlayEndDestroy( true );
                    effect.PlayEffect();
                }
                gm.UpdateAutoIcon( true );
                NextPhase();
                UpdateDeployMarker( -1 );
                return;
            }
            // An index of -1 makes the TurnChange round-robin start again at slot 0 of the new
            // team. changeBit must be cleared before any EndTeleport call below.
            this.index = -1;
            changeBit = 0;
            PreBuddyLastUpdate();
            currentBuddy = null;
            int lastIdx = deckIdx;
            deckIdx = index;
            for(int i = 0; i < 3; ++i)
            {
                var bitI = 1 << i;
                var buddy = _deck[lastIdx * 3 + i];
                // A living front unit is teleported to BackPosition and reports completion through
                // EndTeleport. A slot with a dead front unit, or none, reports completion at once.
                if(buddy.isFront && buddy.front.isAlive)
                {
                    var retsu = new CharacterUnit.TeleportUnitData(buddy.front, 0.0f, ()=>EndTeleport(bitI, buddy, lastIdx));
                    retsu.exitPoint = GameUtility.BackPosition;
                    gm.unitAction.Add(retsu);
                    gm.tempUnitUpdate.Add(buddy.front);
                }
                else
                {
                    EndTeleport(bitI, buddy, lastIdx);
                }
            }
            // The change sound plays only when at least one unit action was queued.
            if(gm.unitAction.size != 0)
            {
                gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_BUDDY_CHANGE_AUDIO, SingleObject<global::ExternalData>.instance.getSEVolume, false);
            }
            ChangeDeck(index);
        }
        private bool EndTeleport(int bit, BuddyUnit endBuddy, int lastIdx)
        {
            // Each slot sets its own bit, and the reload starts once all three are set. For
            // example, if slots 0 and 2 report at once, changeBit is 5; when slot 1's teleport
            // ends, it becomes 7. The method always returns false.
            changeBit |= bit;
            if(changeBit != 0x7)return false;
            gm.StartCoroutine(ReloadUnitWaitSync(lastIdx));
            return false;
        }
        private IEnumerator ReloadUnitWaitSync(int lastIdx)
        {
            // Waits until every queued teleport has finished before the old team's sprite
            // controllers are removed.
            while(gm.unitAction.size != 0)
            {
                yield return null;
            }
            gm.tempUnitUpdate.Clear();
            for(int i = 0; i < 3; ++i)
            {
                var idx = lastIdx * 3 + i;
                var unit = _deck[idx];
                if(unit.isFront) unit.front.RemoveSpriteController();
                if(unit.isBack) unit.back.RemoveSpriteController();
            }
            // The map reload is stepped by hand, and each of its values is re-yielded through this
            // coroutine. The new team is brought in only after the map is ready, and the phase
            // then advances.
            var rout = gm.LoadCoroutine(gm.ReloadMap());
            while(rout.MoveNext()) yield return rout.Current;
            UpdateDeployMarker( -1 );
            MemberIn();
            gm.UpdateAutoIcon();
            NextPhase();
        }
        private void MemberIn()
        {
            // Only living front units of the active team walk in. Back units are mounted at
            // BackPosition without moving, and dead front units are skipped.
            for (int i = 0; i < 3; ++i)
            {
                var idx = deckIdx * 3 + i;
                var buddy = _deck[idx];
                if (buddy.isFront)
                {
                    var unit = buddy.front;
                    if (unit.isAlive)
                    {
                        gm.MountMyUnit(unit, true);
                        unit.MountController();
                        var outPos = Vector2.zero;
                        var outPos2 = MapToAreaCenter(Map.ToPosition(gm.container.map.deployFloors[i]));
                        unit.mapPosition = outPos2;
                        outPos = outPos2;
                        // The walk starts one scaled screen height to the left of the target, but
                        // never further left than -0.6 of it. For example, with v = 1000 and a
                        // target x of 200, the start x is max(-800, -600) = -600.
                        var v = SystemConfig.virtualScreenHeight * gm.screenRate;
                        outPos.x = Mathf.Max(outPos.x - v, -v*0.6f);
                        gm.unitAction.Add(new CharacterUnit.MoveUnitData(unit, outPos, unit.mapPosition, false, (u) =>
                        {
                            gm.AddPushUnit(u);
                            u.AnimIdle();
                        } ));
                    }
                }
                if (buddy.isBack)
                {
                    var unit = buddy.back;
                    gm.MountMyUnit(unit, false);
                    unit.mapPosition = GameUtility.BackPosition;
                }
            }
        }

        private void UpdateGameOverTowerSetup()
        {
            var towerMng = gm.container.battleTowerManager;
            // Opens the confirmation window once and then moves to the phase that waits for it to
            // close.
            towerMng.OpenDefeatAllTeamsConfirmWindow();
            NextPhase();
        }
        private void UpdateGameOverTower()
        {
            var towerMng = gm.container.battleTowerManager;
            if(towerMng.IsOpenDefeatAllTeamsConfirmWindow()) return;
            NextPhase();
        }
        private void UpdateDefeat()
        {
            // IsFailed means the defeat sequence starts only once. After that, only
            // defeatMng.Update runs each frame until the sequence calls DefeatEnd.
            if(!defeatMng.IsFailed())
            {
                gm.timeMng.SetTime_Failed();
                defeatMng.GameDefeat();
                ed.DefeatUsedTowerTeam();
            }
            defeatMng.Update();
        }
        /// <summary>
        /// Callback set in Initialize. It lets the defeat manager continue, resets the failed-time
        /// state and advances the phase.
        /// </summary>
        private void DefeatEnd()
        {
            PreBuddyLastUpdate();
            defeatMng.Continue();
            gm.timeMng.SetTime_Failed(false);
            NextPhase();
        }

        #region Interface
        /// <summary>
        /// Yields the three buddies of team idx and stops early at the end of _deck. For example,
        /// idx 2 yields entries 6, 7 and 8, and idx 3 yields nothing.
        /// </summary>
        private IEnumerable<BuddyUnit> GetIndexDeck(int idx)
        {
            for(int dIdx = 0, bIdx = idx * 3; dIdx < 3; ++dIdx)
            {
                if(bIdx + dIdx >= _deck.Length) break;
                yield return _deck[bIdx + dIdx];
            }
        }
        #endregion

        private bool BossBoostGet()
        {
            if(isEvent) return false;
            // When a boss was killed, the boost effect is played once, and the boss id is copied
            // into a local so the callback still has it after the field is cleared. The boost
            // window opens when the effect is destroyed.
            if(_deadBossId > 0)
            {
                int bossId = _deadBossId;
                gm.floorEffect = gm.CreateBoostGetEffect();
                gm.floorEffect.PlayEffect();
                gm.floorEffect.SetPlayEndDestroy(true);
                gm.floorEffect.SetActive(true);
                gm.floorEffect.SetDestroyEndCallback(() => OpenBoostWindow(bossId));
                _deadBossId = 0;
            }

            // Returns true only when no floor effect exists (Unity's bool conversion is false for
            // a missing or destroyed object) and the boost window is closed. Callers wait while
            // this returns false.
            return !gm.floorEffect && !gm.container.battleTowerManager.IsOpenBossBoostWindow();
        }

        private void OpenBoostWindow(int bossId)
        {
            // Opening the boost window sets dialogWait, which FixedUpdate clears on its next step.
            gm.container.battleTowerManager.OpenBossBoostWindow( bossId );
            dialogWait = true;
        }
    }
}
