/*
 * Runs the battle between maps and frames: a coroutine tears down the old map and loads the next,
 * another rebuilds sprite load lists, a snapshot method saves the battle for interruption, and
 * OnDestroy releases everything. Enemy units are built from character data, wired with effect and
 * label callbacks, then mounted with sprite controllers and boss staging. LateUpdate walks a
 * priority chain where the first matching condition blocks parts of the frame, then runs process,
 * unit, item, lost-object, sync and task updates in a fixed order. Network receivers only set
 * flags such as call_continue, and LateUpdate acts on them on the next frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Must run under StartCoroutine, because it waits on nested coroutines. Each SetProgress marks
    /// the stage reached, and each yield return null spreads the work over frames. Loading of the
    /// new map starts near the top, and the old map's objects are cleared while it loads.
    /// Completion is only polled later, at the MapManager stage.
    /// </summary>
    private IEnumerator NextLoadMap()
    {
        SetProgress(ProgressNextLoadMap.LoadMap);
        this.markerMng.ResetCommunication();
        this.srm.ListClear();
        // The map index advances before StartLoadMap, so the load that follows targets the new
        // map.
        this.mapManager.GoToNextMap();

        this.mapManager.StartLoadMap();     // 新しいマップを読み込み
        this.process.NextLoadMap();
        this.connectMng.Reset();
        yield return null;

        SetProgress(ProgressNextLoadMap.MarkerMng);
        this.markerMng.Clear();
        this.markerMng.Update(this.blind);

        //ボスブーストのターンを*10して保存
        this.friendBossBoost.MaxTurnFormat();
        this.enemyBossBoost.MaxTurnFormat();

        this.itemMng.Reset();

        // カード削除
        for (int i = cards.Count - 1; 0 <= i; i--)
        {
            cards[i].Destroy();
        }
        this.cards.Clear();

        // ギミック削除
        if (this.gimmickCount != 0)
        {
            for (int i = this.gimmickCount - 1; 0 <= i; i--)
            {
                // The index goes by ref, so RemoveGimmick may change it, and the loop then
                // decrements from whatever value it leaves.
                RemoveGimmick(ref i);
            }
            this.gimmicks.Clear();
            this.gimmickCount = 0;
            // The mesh is rebuilt from the now empty gimmick list, so no old gimmick geometry
            // stays drawn on the new map.
            this.gimmickView.UpdateGimmickMesh(this.gimmicks, true);
        }

        for (int i = this.lostObjects.size - 1; 0 <= i; i--)
        {
            lostObjects[i].Trash();
        }
        this.lostObjects.Clear();        
        this.labelMng.Destroy();
        this.screenMng.NormalZoomSetting();

        // The sprite controller is detached before the GameObject is queued for destruction.
        // Clearing the list keeps later code from touching enemies that Unity destroys at the end
        // of the frame.
        foreach (var enemy in this.process.enemyList)
        {
            enemy.RemoveSpriteController();
            GameObject.Destroy(enemy.gameObject);
        }
        this.process.enemyList.Clear();

        SetProgress(ProgressNextLoadMap.BGM);
        this.PlayBGM();
        yield return null;

        SetProgress(ProgressNextLoadMap.Unit);
        // Front and back units survive the map change but lose their sprite controllers. Their
        // orders are queued on usc so their sprites can be created again for the new map.
        foreach (var unit in GetMyUnits())
        {
            unit.RemoveSpriteController();
            this.usc.AddLoadList(unit.order);
        }

        SetProgress(ProgressNextLoadMap.BackUnit);
        foreach (var unit in GetBackUnits())
        {
            unit.RemoveSpriteController();
            this.usc.AddLoadList(unit.order);
        }
        this.usc.Refresh();
        yield return null;

        SetProgress(ProgressNextLoadMap.MapManager);
        this.esc.Refresh();
        // Waits one frame at a time until the map manager reports the load done. If it never
        // finishes, this coroutine never gets past this point.
        while (!this.mapManager.isFinishedLoadMap)
        {
            yield return null;
        }

        if (this.mapManager.IsBonusMap())
        {
            // A bonus map starts its wave count over.
            this.waveMng.ResetWaveCount();
        }

        SetProgress(ProgressNextLoadMap.LoadAll);
        this.UpdateMapFloorLabel();
        this.SetMapItem();
        // SetGimmickLoadList fills the load list before srm.LoadAll runs. LoadEndGimmick waits for
        // LoadAll to finish first.
        this.SetGimmickLoadList();
        this.SetMapGimmick();
        yield return StartCoroutine(this.srm.LoadAll());
        yield return StartCoroutine(this.LoadEndGimmick());


        SetProgress(ProgressNextLoadMap.Setting);
        //ドロップを取得できないケースがあるクリアを失敗にしない為先に通知
        this.process.NextLoadEnd();
        yield return null;
        // The seed comes from Environment.TickCount, so wave generation differs on each load and
        // is not reproducible. It is set before CreateWaveList runs.
        this.mapManager.seed = Environment.TickCount;
        this.mapManager.CreateWaveList();
        {
            // d counts every deck entry and f only the front ones. A front buddy at deck index d
            // goes to deployFloors[d]. For a deck of back, front, front, floors 1 and 2 are used
            // and f ends at 2. deployFloors needs an entry for the highest front index.
            int d = 0;
            int f = 0;
            foreach (var buddy in this.process.deck)
            {
                if (buddy.isFront)
                {
                    buddy.front.mapPosition = Map.ToPosition(this.container.map.deployFloors[d]);
                    this.waveMng.MyDeckEmit(buddy);
                    ++f;
                }
                ++d;
            }
            if (f == 0)
            {
                // With no front buddy, nothing is emitted, so the wave count is advanced here
                // directly.
                this.waveMng.WaveCountIncrement();
            }
        }
        foreach (var unit in GetBackUnits())
        {
            // Back units are mounted without an effect and parked at the shared back position
            // rather than on a floor.
            MountMyUnit(unit, false);
            unit.mapPosition = GameBattle.GameUtility.BackPosition;
        }

        // Runs after the old map's objects are destroyed, so their assets no longer count as used.
        SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets();
    }
    /// <summary>
    /// Rebuilds the sprite load lists without changing the map: SpriteStudio map objects from the
    /// resource cache, AI attacker motions, front and back unit orders, then gimmicks. After that
    /// it loads everything in one pass. It is a coroutine and returns when srm.LoadAll completes.
    /// </summary>
    IEnumerator ReloadMap()
    {
        // ロード中にリロードした時の対策
        this.srm.ListClear();

        MapObjSpriteCreate mosc = SingleObject<MapObjSpriteCreate>.instance;
        foreach (var cache in SingleObject<ResourceManager>.instance.cacheMapObjects)
        {
            if (cache.isSpriteStudio)
            {
                mosc.AddLoadList(cache.mapObjId);
            }
        }

        this.LoadAIUnitMotionList();

        foreach (var unit in GetMyUnits())
        {
            this.usc.AddLoadList(unit.order);
        }
        foreach (var unit in GetBackUnits())
        {
            this.usc.AddLoadList(unit.order);
        }

        this.SetGimmickLoadList();
        yield return StartCoroutine(this.srm.LoadAll());
    }

    /// <summary>
    /// Builds the interruption snapshot from the live battle and saves it. Initialize runs before
    /// any field is written, and Save runs last, after process has added its own state through
    /// InterruptedInternal. The enemy and gimmick arrays are reallocated only when their length
    /// changes, so slots from an earlier snapshot are reused.
    /// </summary>
    void UpdateInterruption()
    {
        // 中断情報不足の場合新規生成
        if (this.interruptedData == null)
        {
            this.interruptedData = new Net.BattleInterruptedData();
        }

        // 初期化
        this.interruptedData.Initialize();

        this.interruptedData.waveCount     = this.waveMng.waveCount;
        this.interruptedData.dropsFloor    = this.dropsFloor.ToArray();
        this.interruptedData.drops         = this.drops.ToArray();
        this.interruptedData.raritys       = this.dropRares;
        this.interruptedData.map.Record(this.mapManager);
        this.interruptedData.selectIndex   = this.process.selectIndex;
        this.interruptedData.selectDeck    = this.process.selectDeck;
        this.interruptedData.gimmickDead   = this.gimmickDead;
        this.interruptedData.currentTurn   = this.process.turn;
        this.interruptedData.turnRand      = this.turnRand;
        this.interruptedData.maxCombo      = this.maxCombo.Value;
        this.interruptedData.towerUsedTeams = this.ed.userInfo.towerUsedTeams;
        this.interruptedData.towerDefeat   = this.ed.userInfo.towerDefeat;
        this.interruptedData.deadBossId    = this.process.deadBossId;      // 倒したボスのエネミー
        this.interruptedData.lastMapId     = this.process.changeMapId;   // 最後のマップID

        this.interruptedData.BossBoostRecord(this.friendBossBoost);

        this.waveMng.ResetSkip();
        this.interruptedData.SetSelectBuddys(this.process.deckList);

        // Writes 18 entries, indices 17 down to 0, each cast to SubMissionConditionType, so
        // subMissions needs at least 18 slots.
        for (var i = 17; 0 <= i; --i)
        {
            this.interruptedData.subMissions[i] = this.ed.subMissionAchievementInfo.GetAchievementValue((GameConfig.SubMissionConditionType)i);
        }

        var enemyList = this.process.enemyList;
        var arrayLength = enemyList.Count;
        if (this.interruptedData.enemies.Length != arrayLength)
        {
            this.interruptedData.enemies = new CharacterUnit.InterruptedUnit[arrayLength];
        }

        var enemies = this.interruptedData.enemies;
        // The check uses a pre-decrement. With 3 enemies it visits 2, 1 and 0, and then --i gives
        // -1 and the loop stops. With 0 enemies the body never runs.
        for (int i = arrayLength; 0 <= --i; )
        {
            // An existing InterruptedUnit in the slot is reused. A new one is made only for an
            // empty slot.
            var data = enemies[i] ?? new CharacterUnit.InterruptedUnit();
            data.Record(this.process.enemyList[i]);
            enemies[i] = data;
        }

        this.interruptedData.item.Record(this.itemMng);

        if (this.interruptedData.gimmicks.Length != this.gimmickCount)
        {
            this.interruptedData.gimmicks = new Gimmick.Status[this.gimmickCount];
        }
        for (int i = this.gimmickCount - 1; 0 <= i; --i)
        {
            // Record runs first so the gimmick's status is current. The status object is then
            // stored in the snapshot.
            this.gimmicks[i].Record();
            this.interruptedData.gimmicks[i] = this.gimmicks[i].status;
        }

        this.interruptedData.useInterruption = true;
        this.interruptedData.version       = SingleObject<ProjectManager>.instance.versionInfo.Version;

        this.process.InterruptedInternal(this.interruptedData);

        this.interruptedData.Save();

        this.ed.RecordTotalDamage();
    }

    /// <summary>
    /// Teardown runs in order. An open confirm dialog is closed, global flags and the screen sleep
    /// timeout are restored, cards and the map are removed, and tasks get Final before their list
    /// is released. Managers and static pools are then freed. Process, the container and the static
    /// instance are cleared last.
    /// </summary>
    void OnDestroy()
    {
        // ユーザー設定画面を開いたまま戦闘終了した場合対応
        if (isDialog && SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.isOn)
        {
            SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Close();
        }
        
        // mirrorWorld is static and would otherwise carry over into the next battle.
        GameBattle.GameUtility.mirrorWorld = false;
        this.mapManager.DeleteMap();
        this.unitAction.Release();
        UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // カード削除
        for (int i = cards.Count - 1; 0 <= i; i--)
        {
            cards[i].Destroy();
        }
        this.cards.Clear();

        //マスタデータ作成時のカメラのON/OFFを元に戻す
        if (SingleObject<ProjectManager>.isInstance)
        {
            var obj = SingleObject<ProjectManager>.instance.frameCameraObject;
            if (obj)
            {
                obj.SetActive(true);
            }
        }

        for (int i = this.taskList.size - 1; 0 <= i; i--)
        {
            // Each task gets Final before the list is released, the same way finished tasks are
            // ended in LateUpdate.
            taskList[i].Final();
        }
        this.taskList.Release();

        for (int i = this.lostObjects.size - 1; 0 <= i; i--)
        {
            lostObjects[i].Trash();
        }
        this.lostObjects.Release();

        // 各マネージャの開放処理
        this.connectMng.Destroy();
        this.itemMng.Destroy();
        this.boostMng.Destroy();
        this.timeMng.Destroy();
        this.screenMng.Destroy();
        this.failedMng.Destroy();
        this.clearMng.Destroy();
        this.changeMng.Destroy();
        this.waveMng.Destroy();
        this.labelMng.Destroy();
        this.touchMng.Destroy();
        this.markerMng.Destroy();
        this.actionMng.Destroy();
        this.tutorialMng.ViewClose();

        this.criAudioMng = null;
        SumiLine.Free();
        PolyLine.Free();
        BattleParticle.Free();
        BattleRangeBlock.Free();
        SpriteUserSettingManager.Reset();

        AssetBundleResource.ABRManager.DeleteAllCaches();

        BattleCompute.BuffStatus.Free();

        // 入力デバイスのデリート(EditorFix)
        InputManager.Delete();
        // バディステックの状態のフリー
        BuddyUnit.Free();

        foreach (var unit in this.process.enemyList)
        {
            // Unity's boolean check skips enemies whose objects are already destroyed.
            if (unit)
            {
                GameObject.Destroy(unit.gameObject);
            }
        }
        this.process.enemyList.Clear();

        this.process.Destroy();
        process = null;
        GameObject.Destroy(this._container);
        _container = null;
        _instance = null;
    }
    /// <summary>
    /// An escaping enemy counts by 1 toward the AllDestroyEnemy sub mission and is reported to the
    /// map manager as dead.
    /// </summary>
    void EscapeReceive(CharacterUnit unit)
    {
        AddSubAchivement(GameConfig.SubMissionConditionType.AllDestroyEnemy, 1);
        this.mapManager.ReceiveEnemyIsDead(unit);
    }

    /// <summary>
    /// Makes a fresh GameObject with a CharacterEnemy from a character id and level, with
    /// ability_count fixed at 10. preInitSetup sees the enemy before any wiring. initSetupImmediate
    /// runs after EmitEmUnit, with enemyType already set. Bosses go through MountBossSetting. Other
    /// enemies get an HP bar, with -1 passed where friendly units pass process.alertHP.
    /// </summary>
    public CharacterUnit CreateWaveUnit(
        uint cid, uint level, WaveInfo.Type waveType, Action<CharacterEnemy> preInitSetup, Action<CharacterEnemy> initSetupImmediate
        )
    {
        var data = new Net.CharaData();
        data.chara_id = cid;
        data.chara_level = level;
        data.ability_count = 10;

        var enemy = new GameObject("unit", new Type[] { typeof(CharacterEnemy) }).GetComponent<CharacterEnemy>();

        {
            if (preInitSetup != null)
            {
                preInitSetup(enemy);
            }

            EmitEmUnit(data, enemy);

            enemy.enemyType = waveType; // 外側から呼ばれることはない為

            if (initSetupImmediate != null)
            {
                initSetupImmediate(enemy);
            }
        }

        if (enemy.isBoss)
        {
            MountBossSetting(enemy);
        }
        else
        {
            enemy.SetHpBar(this.process.CreateHpBar, -1);
        }

        return enemy;
    }

    /// <summary>
    /// Parents the enemy under the manager and sets the battle mode before SettingUnit. It then
    /// wires mirrored sides: the enemy's own field buff comes from GetEmField and the opposing one
    /// from GetMyField. Its current decks are the enemy units and its enemy deck is the player's
    /// units. WaveTurn runs before the enemy is handed to the wave manager.
    /// </summary>
    void EmitEmUnit(Net.CharaData data, CharacterEnemy enemy)
    {
        enemy.cacheTrans.parent = this.cachedTransform;


        enemy.SetBattleMode(this.ed.battleMode);


        this.SettingUnit(data, enemy);

        enemy.SetDeadReceiveCall(process.BeatOffEnemy);

        enemy.SetFieldBuff(this.GetEmField);
        enemy.SetFieldBuffEnemy(this.GetMyField);

        enemy.SetCurrentDeck(GetEmUnits());
        enemy.SetAllCurrentDeck(GetAllEmUnits());
        enemy.SetEnemyDeck(GetMyUnits());

        enemy.SetTargetSelectCall(this.GetEnemyTargetDeck);
        enemy.SetLabelCreateCall(() => { return this.CreateUILabel(this.container.panelRoot); });

        enemy.WaveTurn();

        this.waveMng.EmDeckEmit(enemy);
    }

    /// <summary>
    /// Clears the shared id, setting it to -1, on the first alive unit with the given unique id,
    /// then stops. If no unit matches, nothing changes.
    /// </summary>
    void DeadRemoveSharedBind(int uniqueId)
    {
        foreach (CharacterUnit unit in GetAliveAllUnits())
        {
            if (unit.uniqueId == uniqueId)
            {
                unit.buff.SetSharedId(-1);
                break;
            }
        }
    }

    /// <summary>
    /// Null data returns at once, so the unit gets no unique id and no callbacks. The
    /// post-increment issues ids in creation order: with the counter at 5, the unit gets 5 and the
    /// counter moves to 6. InitStatusLabelController runs last, after all callbacks are set.
    /// </summary>
    void SettingUnit(Net.CharaData data, CharacterUnit unit)
    {
        if (data == null)
        {
            return;
        }
        unit.SetUnitData(data);
        unit.SetUniqueId(unitCurrentUniqueId++);
        unit.SetSmokeEffectCreateCall(this.CreateSmokeEffect);
        unit.SetTransEndEffectCreateCall(this.CreateTransEndEffect);
        unit.SetTeleportEffectCreateCall(this.CreateTeleportEffect);
        unit.SetChainTeleportEffectCreateCall(this.CreateChainTeleportEffect);
        unit.SetScapeGoatEffectCreateCall(this.CreateScapeGoatEffect);
        unit.SetSumiLineCreateCall(this.CreateSumiLine);
        unit.SetDamageEmitCall(this.EmitDamageLabel);
        unit.SetHitEmitCall(this.EmitHitLabel);
        unit.SetSlipEmitCall(this.CreateDamageLabel);
        unit.SetHealEmitCall(this.EmitHealLabel);
        unit.SetMissEmitCall(this.EmitMissLabel);
        unit.SetStandBySkillEffect(CreateStandBySkillEffect);
        unit.SetStandBySecretEffect(CreateStandBySecretEffect);
        unit.SetStandByRareEffect(CreateStandByRareEffect);
        unit.SetExtremeUnitEffect(CreateExtremeUnitEffect);
        unit.SetStartSkillEffect(CreateStartSkillEffect);
        unit.SetStartSecretEffect(CreateStartSecretEffect);
        unit.SetStatusUpEffectCreateCall(this.CreateStatusUpEffect);
        unit.SetStatusDownEffectCreateCall(this.CreateStatusDownEffect);
        unit.SetStatusLabelCreateCall(this.CreateStatusLabel);
        unit.SetBuddyLabelCreateCall(this.CreateBuddyLabel);
        unit.SetHitTypeCall(this.CreateHitTypeEffect);
        unit.SetMoveAreaCall(this.MoveAreaPoint);
        unit.SetEscapeReceiveCall(this.EscapeReceive);
        unit.SetSharedRemoveCall(DeadRemoveSharedBind);
        unit.SetGimmickList(this.getGimmickList);

        unit.InitStatusLabelController();
    }

    /// <summary>
    /// For each cached attacker image id, looks up the Normal mode unit, collects the skills its AI
    /// data refers to, and builds a sprite order. The order is stored in cachedAIOrderList and
    /// queued on usc in the same expression. The cache array is reallocated only when the id count
    /// changes.
    /// </summary>
    public void LoadAIUnitMotionList()
    {
        var idList = this.mapManager.cacheAttackerImage;
        var count = idList.Count;
        if (this.cachedAIOrderList.Length != count)
        {
            this.cachedAIOrderList = new UnitSpriteCreate.OrderInfo[count];
        }

        for (int i = 0; i < count; i++)
        {
            var unitData = this.ed.GetUnit(idList[i], GameConfig.BattleMode.Normal);

            var aidata   = this.ed.GetAIData((int)unitData.aiid);
            var skilList = new List<Skill>();
            foreach (var sid in aidata.FindSkillIds())
            {
                var skillData = this.ed.GetSkill(sid);
                skilList.Add(skillData);
            }

            this.usc.AddLoadList(
                this.cachedAIOrderList[i] = GameBattle.GameUtility.OrderCreate(unitData, skilList.ToArray())
                );
        }
    }

    /// <summary>
    /// Queues the orders cached by LoadAIUnitMotionList for gimmick loading, so it depends on that
    /// method having run first.
    /// </summary>
    void ReloadAIUnitGimmick()
    {
        for (int i = this.cachedAIOrderList.Length - 1; 0 <= i; i--)
        {
            this.usc.AddLoadGimmickList(this.cachedAIOrderList[i]);
        }
    }
    /// <summary>
    /// Returns every character id reachable through AI data from cid, without duplicates. cid
    /// itself appears only if some AI in the chain refers back to it.
    /// </summary>
    public List<uint> GetUnitIdListInAIData(uint cid)
    {
        var idList = new List<uint>();
        this.AddUnitIdListInAIData(cid, ref idList);

        return idList;
    }
    /// <summary>
    /// Depth-first recursion. The Contains check stops revisits, so reference cycles end. Example:
    /// A's AI names B then C, and B's AI names A. The result is B, A, C, since C is already listed
    /// when A's own loop reaches it. Contains is a linear scan on each step.
    /// </summary>
    void AddUnitIdListInAIData(uint cid, ref List<uint> idList)
    {
        var unitData = this.ed.GetUnit(cid, GameConfig.BattleMode.Normal);
        var aiData   = this.ed.GetAIData((int)unitData.aiid);
        foreach (var characterId in aiData.FindCharacterIds())
        {
            if (idList.Contains(characterId)) continue;

            idList.Add(characterId);
            this.AddUnitIdListInAIData(characterId, ref idList);
        }
    }
    /// <summary>
    /// A resurrected enemy is only marked mounted. It gets an effect on its existing controller, or
    /// null during wave skip, and skips MountUnit and the enemy list. New enemies are mounted with
    /// the enemy boss boost, added to enemyList and registered as a boss if valid. During wave skip
    /// the method returns before the player's units turn toward them and before any mount effect is
    /// made.
    /// </summary>
    SpriteEffectController MountEmUnit(CharacterUnit enemy)
    {
        if (enemy.IsResurrected())
        {
            enemy.isMounted = true;
            return this.waveMng.waveSkip ? null : this.CreateMountEffect(enemy, enemy.ControllerTrans);
        }
        enemy.isMounted = true;

        SpriteUnitController mapObj = this.MountUnit(enemy, this.enemyBossBoost);

        enemy.NearTargetDir();
        this.process.enemyList.Add(enemy);

        if (SingleObject<BossBattleManager>.instance.IsValidBoss(enemy))
        {
            SingleObject<BossBattleManager>.instance.CreateBoss(BossBase.Camp.Foe, enemy, waveMng.waveSkip);
        }

        this.process.IsWaveTurn();

        if (this.waveMng.waveSkip)
        {
            return null;
        }

        foreach (var mine in GetMyUnits())
        {
            mine.NearTargetDir(enemy);
        }

        return this.CreateMountEffect(enemy, mapObj.cachedTransform);
    }

    /// <summary>
    /// Mounts a friendly unit with the friend boss boost, gives it an HP bar using process.alertHP,
    /// activates it and runs one BattleUpdate. It returns null in every case, so no mount effect
    /// comes back for friendly units.
    /// </summary>
    SpriteEffectController MountMyUnit(CharacterUnit mine, bool effect = false)
    {
        mine.isMounted = true;
        this.MountUnit(mine, this.friendBossBoost);
        mine.SetHpBar(this.process.CreateHpBar, this.process.alertHP);
        mine.dir = mine.dir;
        mine.gameObject.SetActive(true);
        mine.BattleUpdate();

        return null;
    }

    /// <summary>
    /// Creates the sprite controller from the unit's order and puts it in the center panel at unit
    /// scale. It starts inactive and in the stand pose. The plate, shadow and buff callbacks are
    /// closures over this unit and controller. The map position snaps to the area center only when
    /// mount offset is on and no wave skip is active.
    /// </summary>
    SpriteUnitController MountUnit(CharacterUnit unit, BossBoostData bossBoost)
    {
        var mapObj = this.usc.CreateUnit(unit.order);

        mapObj.cachedTransform.parent = this.container.panelCenterRoot;
        mapObj.SetLayer(this.viewLayer);
        mapObj.SetRenderQueue(renderQueue_centerPanel);
        mapObj.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        mapObj.SetActive(false);
        mapObj.PlayStand();

        if (this.process.isMountOffset && !this.waveMng.waveSkip)
        {
            unit.mapPosition = MapToAreaCenter(unit.mapPosition);
        }

        unit.SetSpriteController(mapObj);
        unit.SetBossBoost(bossBoost);
        unit.SetPlateSprite(() => { return CreateTextureString(this.container.panel); });
        unit.SetShadowSprite(()=>{ return process.CreateShadowEffect(unit); });
        unit.SetBuffEffectEnumerator(UpdateBuffEffect(unit, mapObj));

        return mapObj;
    }

    void PlayBGM()
    {
        var param = new TransitParam();
        param.scene = "SceneBattle";
        SingleObject<SceneManager>.instance.PlayBattleSceneBGM(param);
    }

    /// <summary>
    /// Does nothing without an AudioManager. A stage-specific boss track is preferred.
    /// process.BossBGM is the fallback when that name is null or empty.
    /// </summary>
    void PlayBossBGM()
    {
        if (SingleObject<AudioManager>.isInstance)
        {
            var bgm = ed.GetUniqueBttleBGM(ed.stageId, ed.battleMode, GameConfig.BattleType.Boss);
            if (!string.IsNullOrEmpty(bgm))
            {
                this.audioMng.BGMPlay(bgm, ed.getBgmVolume);
            }
            else
            {
                this.audioMng.BGMPlay(process.BossBGM, ed.getBgmVolume);
            }
        }
    }

    /// <summary>
    /// Has three paths. Wave skip shows the boss gauge at once, with its flag true, and clears
    /// bossEvent. A boss that is not the first gets NextBossSetting and the gauge at once. The
    /// first boss, with no floor effect running and not yet mounted, pauses the BGM and plays an
    /// entrance effect. Any other case only sets the PvP mode and the simulate callback at the end.
    /// </summary>
    void MountBossSetting(CharacterUnit unit)
    {
        // Both counts are captured now, so the deferred callback below shows the counts from the
        // time of mounting.
        var currentBossWaveCount = this.mapManager.GetActiveBossCount();
        var maxBossWaveCount = this.mapManager.GetBossCount();
        this.process.FadeOutWhiteBoard();

        if (this.waveMng.waveSkip)
        {
            if (unit.isBossParts)
            {
                this.screenMng.BossZoomSetting(unit.mapPosition.x);
            }
            this.PlayBossBGM();
            this.container.vsLifeGauge.cachedGameObject.SetActive(true);
            unit.SetBossHPGauge(this.container.vsLifeGauge, currentBossWaveCount, maxBossWaveCount, true);
            this.bossEvent = false;
        }
        else
        {
            if (!this.mapManager.IsFirstBoss())
            {
                this.process.NextBossSetting(unit);
                this.container.vsLifeGauge.cachedGameObject.SetActive(true);
                unit.SetBossHPGauge(this.container.vsLifeGauge, currentBossWaveCount, maxBossWaveCount, false);
                if (unit.isBossParts)
                {
                    this.screenMng.BossZoomSetting(unit.mapPosition.x);
                }
                else
                {
                    this.screenMng.NormalZoomSetting();
                }
            }
            else if (this.floorEffect == null && !unit.isMounted)
            {
                this.audioMng.SetPause(CriAudioManager.AudioCategory.BGM, true);

                if (unit.isBossParts)
                {
                    this.screenMng.BossZoomSetting(unit.mapPosition.x);
                }

                switch (this.ed.battleMode)
                {
                    case GameConfig.BattleMode.Multi:
                        {
                            this.floorEffect = this.CreateBossEffect();
                            this.bossEvent   = false;
                            break;
                        }
                    case GameConfig.BattleMode.Tower:
                        {
                            // In Tower mode the last boss hides the boost UI during its effect.
                            // The destroy callback turns it back on. bossEvent is set so the end
                            // of the wave can start the story.
                            if (this.mapManager.IsLastBoss())
                            {
                                this.boostMng.SetActive(false);
                                this.floorEffect = this.CreateLastBossEffect();
                                this.bossEvent   = true;
                            }
                            else
                            {
                                this.floorEffect = this.CreateBossEffect();
                                this.bossEvent   = false;
                            }
                            break;
                        }
                    default:
                        {
                            this.floorEffect = this.CreateBossEffect();
                            // Outside Multi and Tower, bossEvent follows IsLastBoss. Multi never
                            // sets it.
                            this.bossEvent   = this.mapManager.IsLastBoss();
                            break;
                        }
                }
                
                this.floorEffect.PlayEffect();
                this.floorEffect.SetPlayEndDestroy(true);
                // The boss BGM, gauge and boost UI are held back until the entrance effect
                // destroys itself after playing.
                this.floorEffect.SetDestroyEndCallback(
                    () => {
                        this.PlayBossBGM();
                        this.container.vsLifeGauge.cachedGameObject.SetActive(true);
                        unit.SetBossHPGauge(this.container.vsLifeGauge, currentBossWaveCount, maxBossWaveCount, false);
                        this.boostMng.SetActive(true);
                    }
                );
            }
        }
        //ボスゲージをフレンド戦モードにする際にここをいじる
        this.container.vsLifeGauge.SetPvPMode(false, null);

        unit.SetSimulateCall(this.EmSimulateHp);
    }

    /// <summary>
    /// Starts the mission story for the boss. On setup success it pauses updates, sets eventPause
    /// and switches time to story mode. The story's end callback undoes all three and plays the
    /// boss BGM. awi is replaced with an empty action when null, so a non-null callback is passed.
    /// </summary>
    private void BossEventStart()
    {
        var userEnv = ed;
        var missionId = ed.missionId;
        var storyMode = GameConfig.StoryMode.TYPE2;
        Action onSetupSuccess = () => {
            SetUpdatePause(true);
            eventPause = true;
            timeMng.SetTime_Story(true);
            this.cm.storyPlayer.StartStory(
                ed.missionStoryData.story_id,
                () => {
                    timeMng.SetTime_Story(false);
                    SetUpdatePause(false);
                    eventPause = false;
                    PlayBossBGM();
                }
            );
        };
        if (awi == null)
        {
            awi = () => {};
        }
        userEnv.SetMissionStoryMode(missionId, storyMode, onSetupSuccess, awi);

    }

    /// <summary>
    /// Resets per-frame state on alive units, gimmicks, lost objects, tasks and boosts before the
    /// frame's updates. Pending start tasks are set up and cleared here, so tasks queued since the
    /// end of the last LateUpdate start this frame.
    /// </summary>
    void UpdateReset()
    {
        foreach (var unit in GetAliveAllUnits())
        {
            unit.UpdateReset();
        }
        for (int i = this.gimmickCount - 1; 0 <= i; i--)
        {
            this.gimmicks[i].UpdateReset();
        }
        for (int i = this.lostObjects.size - 1; 0 <= i; i--)
        {
            lostObjects[i].UpdateReset();
        }
        for (int i = this.startTasks.size - 1; 0 <= i; i--)
        {
            this.startTasks[i].Setup();
        }
        for (int i = this.taskList.size - 1; 0 <= i; i--)
        {
            this.taskList[i].UpdateReset();
        }
        this.boostMng.UpdateReset();

        this.startTasks.Clear();
    }

    /// <summary>
    /// Runs one frame unless a dialog is open. The else-if chain is a priority order: only the
    /// first matching condition runs, and it switches off some of the four update flags. Unit
    /// actions, for example, block the load queue and wipes until they finish. The flags then gate
    /// the process, unit, item and lost-object steps, while global updates, card cleanup and tasks
    /// follow their own conditions.
    /// </summary>
    void LateUpdate()
    {
        if (this.isDialog)
        {
            return;
        }

        var fixedUpdate = true;
        var unitUpdate  = true;
        var itemUpdate  = true;
        var updateLost  = true;

        // 継続処理対応
        if (this.call_continue || this.call_gameover)
        {
            // Another player's answer leaves this player's own continue confirm open.
            this.bpMng.CloseContinueConfirm();
        }
        // The flags are set by ReceiveContinue and ReceiveGameOver and acted on here, so network
        // answers take effect on the main loop.
        if (this.call_continue)
        {
            GameContinue();
            this.call_continue = false;
        }

        if (this.call_gameover)
        {
            this.process.CallGameOver();
            this.call_gameover = false;
        }

        this.UpdateReset();

        if (this.IsUpdatePause())
        {
            fixedUpdate = updateLost = itemUpdate = unitUpdate = false;
        }
        else if (this.tutorialMng.isTutorialUpdate())
        {
            if (this.process.phase == Phase.Touch)
            {
                this.touchMng.Update_View();
                this.markerMng.Update(this.blind);
            }
            fixedUpdate = false;
        }
        else if (this.process.isSyncWait)
        {
            fixedUpdate = false;
        }
        else if (this.unitAction.size != 0)
        {
            // Unit actions are updated from the end and removed once Update returns true. While
            // healEffect is set they are held but still block the fixed update.
            if (!this.healEffect)
            {
                for (int i = this.unitAction.size - 1; 0 <= i; i--)
                {
                    if (unitAction[i].Update())
                    {
                        unitAction.RemoveAt(i);
                    }
                }
            }

            fixedUpdate = false;
            this.touchMng.Disable();
            this.markerMng.Update(this.blind);
        }
        else if (this.loadQueue.Count != 0)
        {
            // The load queue waits for a wipe. Once the wipe out has ended, a wipe in starts. The
            // next branch starts the wipe out again once the wipe in has ended and the queue is
            // empty.
            if (this.wipe.isWipeOutEnd)
            {
                this.wipe.WipeIn(this.container.wipeInTime);
            }
            fixedUpdate = false;
            this.touchMng.Disable();
        }
        else if (!this.wipe.isWipeOutEnd)
        {
            if (this.wipe.isWipeInEnd)
            {
                this.wipe.WipeOut(this.container.wipeOutTime);
            }
            fixedUpdate = false;
        }
        else if (this.finishEffect)
        {
            this.finishEffect.Pause(this.actionMng.IsEffectUpdate());
            // A finish effect stops every update flag. The markers are updated with true instead
            // of the blind value.
            itemUpdate = unitUpdate = fixedUpdate = updateLost = false;
            this.markerMng.Update(true);
        }
        else if (this.floorEffect)
        {
            this.floorEffect.Pause(false);
            if (!this.floorEffect.isActive)
            {
                this.floorEffect.SetActive(true);
                this.floorEffect.PlayEffect();
            }

            fixedUpdate = false;
            this.touchMng.Disable();
        }
        else if (this.moveUnits.Any())
        {
            if (this.changeMng.isChange())
            {
                this.changeMng.Update();
            }
            else
            {
                // Only the head of the move queue runs each frame. It is dequeued when its Update
                // returns true.
                var moveUnit = this.moveUnits.Peek();
                if (moveUnit.Update())
                {
                    this.moveUnits.Dequeue();
                }
                this.markerMng.Update(this.blind);
            }
            fixedUpdate = false;
        }
        else if (this.waveMng.IsWave())
        {
            this.waveMng.WaveUpdate();
            // The wave start effect plays on the frame the wave ends while waveCount equals 2.
            if (this.waveMng.waveCount == 2 && !this.waveMng.IsWave())
            {
                PlayWaveStartEffect();
            }

            fixedUpdate = false;
            touchMng.Disable();

            // エネミーウェーブが終了した
            if (!this.waveMng.IsWave())
            {
                // 最終ボスを出現させたら演出挿入
                if (this.bossEvent)
                {
                    // The story runs only when story play is on, but bossEvent is cleared either
                    // way, so the event is tried once per boss.
                    if (ed.userInfo.isStoryPlay)
                    {
                        BossEventStart();
                    }
                    this.bossEvent = false;
                    tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.EnemyWaveBossEnd);
                }
                else
                {
                    tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.EnemyWaveEnd);
                }
            }

        }
        else if (this.syncActions.Any())
        {
            fixedUpdate = false;
        }
        else if (this.changeMng.isChange())
        {
            this.changeMng.Update();
            this.touchMng.Update_View();
            this.markerMng.Update(this.blind);
            if (!changeMng.isChange())
            {
                tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.ChangeBuddy);
            }
            fixedUpdate = false;
        }
        else if (0f < this.timeStop)
        {
            fixedUpdate = updateLost = unitUpdate = false;
            // timeStop counts down in real seconds. At 60 frames per second, a value of 0.5 blocks
            // unit, fixed and lost updates for about 30 frames, while items still update.
            this.timeStop -= Time.deltaTime;
        }

        // On a disconnect the rest of the frame is skipped, though UpdateReset has already run.
        if (this.process.DisconnectCheck())
        {
            return;
        }

        this.process.PrevFixedUpdate(fixedUpdate);

        if (fixedUpdate)
        {
            // While the action manager plays an effect, the process does not update, and units and
            // lost objects stop too.
            if (actionMng.IsEffectUpdate())
            {
                unitUpdate = updateLost = false;
            }
            else
            {
                this.process.Update();
                this.markerMng.Update(this.blind);
            }
        }

        if (unitUpdate)
        {
            this.FixedCharacterUpdate();
            this.PushCharacterUpdate();
            for (int i = this.gimmickCount - 1; 0 <= i; i--)
            {
                this.gimmicks[i].Update();
            }
        }

        if (itemUpdate)
        {
            this.itemMng.Update();
            for (int i = this.cards.Count - 1; 0 <= i; i--)
            {
                this.cards[i].Update();
            }
        }

        // Global updates depend only on the pause state, not on the flags from the chain.
        if (!this.IsUpdatePause())
        {
            BattleRangeBlock.GlobalUpdate();
            CharacterUnit.GlobalUpdate();
            BuddyUnit.GlobalUpdate();
            GameBattle.GameUtility.GlobalUpdate();
            Gimmick.StatusSupport.GlobalUpdate();
            if (!this.timeMng.IsTime_Finish())
            {
                this.screenMng.Update();
            }
            this.boostMng.Update();
            this.labelMng.Update();
        }

        if (updateLost)
        {
            for (int i = this.lostObjects.size - 1; 0 <= i; i--)
            {
                var lost = lostObjects[i];
                // A lost object is trashed and removed once LostUpdate returns true.
                if (!lost.LostUpdate())
                {
                    continue;
                }
                lost.Trash();
                this.lostObjects.RemoveAt(i);
            }
            // Stoppers that return false are dropped. Any stopper still returning true holds the
            // sync actions. Example: with one stopper false and one true, the first is removed and
            // the actions wait. Once nothing blocks, the actions run from the last added to the
            // first and are cleared.
            if (this.syncActions.Any() || this.syncStopper.Any())
            {
                var isSync = true;
                for (int i = this.syncStopper.Count - 1; 0 <= i; i--)
                {
                    if (this.syncStopper[i]() == false)
                    {
                        this.syncStopper.RemoveAt(i);
                    }
                    else
                    {
                        isSync = false;
                    }
                }
                if (isSync && this.syncActions.Any())
                {
                    for (int i = this.syncActions.Count - 1; 0 <= i; i--)
                    {
                        this.syncActions[i]();
                    }
                    this.syncActions.Clear();
                }
            }

            var deckArray = this.process.deckList;
            for (int i = deckArray.Length - 1; 0 <= i; i--)
            {
                deckArray[i].Update();
            }
            this.connectMng.Update();
        }

        // Item and card cleanup runs even on frames where their updates were blocked.
        this.itemMng.CheckDestroy();
        for (int i = this.cards.Count - 1; 0 <= i; i--)
        {
            if (cards[i].SafeDestroy())
            {
                cards.RemoveAt(i);
            }
        }

        // Gets the same flag PrevFixedUpdate got at the start of the update steps.
        this.process.FixedUpdate(fixedUpdate);

        // Start tasks queued during this frame's updates are set up before the task list runs.
        for (int i = this.startTasks.size - 1; 0 <= i; i--)
        {
            this.startTasks[i].Setup();
        }
        this.startTasks.Clear();

        // A task is updated and, once isEnd is true, finished with Final and removed in the same
        // frame.
        for (int i = this.taskList.size - 1; 0 <= i; i--)
        {
            var task = this.taskList[i];
            task.Update();
            if (!task.isEnd)
            {
                continue;
            }
            task.Final();
            this.taskList.RemoveAt(i);
        }
    }

    void SendInfo(BattleInfoConnecter.ConnectInfo info)
    {
        this.connecter.SendInfo(info);
    }
    void SendNext()
    {
        this.connecter.SendNext();
    }
    void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
    {
        this.process.ReceiveInfo(info);
    }
    void ReceiveNext()
    {
        this.process.Next();
    }
    /// <summary>
    /// Only sets a flag. No work happens inside the receive call.
    /// </summary>
    void ReceiveGiveup()
    {
        this.call_giveup = true;
    }
    void ReceiveGiveUpCall()
    {
        this.process.GiveUpBattleExit();
    }

    /// <summary>
    /// Deferred to LateUpdate, which closes the continue confirm and then calls GameContinue.
    /// </summary>
    void ReceiveContinue()
    {
        this.call_continue = true;
    }

    /// <summary>
    /// Deferred to LateUpdate, which closes the continue confirm and then calls CallGameOver.
    /// </summary>
    void ReceiveGameOver()
    {
        this.call_gameover = true;
    }

    /// <summary>
    /// True only when the process selector evaluates true and the tutorial mask allows buddy
    /// change.
    /// </summary>
    bool IsUseBuddyCheck()
    {
        return this.process.selector && this.tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.BuddyChange);
    }
}
