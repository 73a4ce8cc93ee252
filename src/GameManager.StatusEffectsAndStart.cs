/*
 * Sets up the battle scene and creates its sprite effects. The scene's Start hook picks a
 * battle-process object from the battle mode, wires audio, input, network and effect callbacks,
 * sets render-queue bases and queues StartLoad. RoutineUpdate runs queued loads one at a time,
 * after the wipe-in ends and while no dialog is open. StartLoad seeds the random streams, waits
 * for the multiplayer sync, sets up each sub-manager across frames and then runs StartBattle to
 * load the map, units and gimmicks. The Create*Effect helpers feed these managers and the per-unit
 * buff loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;
using GameBattle;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
  /// <summary>
  /// Handed to the versus life gauge in Start, together with CreateMemInEffect, so the gauge can
  /// spawn this effect itself; it draws 100 queue slots above the unit panel base.
  /// </summary>
  private SpriteEffectController CreateMemOutEffect()
  {
    return CreateEffect("sys_0136_gauge_out", container.panelHudRoot, renderQueue_unitPanel + 100, Vector3.zero, true);
  }

  /// <summary>
  /// Yields one effect per active buff flag on each pass, then a null, so whoever advances the
  /// enumerator gets them one step at a time. The buff object is read only once, after the first
  /// null, so later flag changes must show through that same object. The loop ends once the manager
  /// instance or the unit is destroyed, since Unity objects test false then.
  /// </summary>
  private System.Collections.Generic.IEnumerator<GameObject> UpdateBuffEffect(CharacterUnit unit, SpriteController ctrl)
  {
    yield return null;
    BattleCompute.BuffStatus buff = unit.buff;
    while (_instance && unit)
    {
      if (buff.isAtkUp())
      {
        yield return CreateBuffEffect(ctrl, "sys_0042_kougeki_up");
      }
      if (buff.isProtect())
      {
        yield return CreateBuffEffect(ctrl, "sys_0043_bunshin");
      }
      if (buff.isBarrier())
      {
        yield return CreateBuffEffect(ctrl, "sys_0044_baria");
      }
      if (buff.isScapeGoat())
      {
        yield return CreateBuffEffect(ctrl, "sys_0053_kawarimi");
      }
      if (buff.isCircleChange())
      {
        yield return CreateBuffEffect(ctrl, "sys_0061_rangebig");
      }
      if (buff.isTurnHeal())
      {
        yield return CreateBuffEffect(ctrl, "sys_0064_recovery");
      }
      if (buff.isInvalidateAtk())
      {
        yield return CreateBuffEffect(ctrl, "sys_0065_invalidate_attack");
      }
      if (buff.isInvalidateSklScrt())
      {
        yield return CreateBuffEffect(ctrl, "sys_0066_invalidate_skill");
      }
      if (buff.isResAtkDown())
      {
        yield return CreateBuffEffect(ctrl, "sys_0058_kougeki_taisei");
      }
      if (buff.isResSlip())
      {
        yield return CreateBuffEffect(ctrl, "sys_0060_slip_taisei");
      }
      if (buff.isResHealBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0057_tairyoku_taisei");
      }
      if (buff.isResBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0055_koudou_taisei");
      }
      if (buff.isResSkillBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0054_jyutu_taisei");
      }
      if (buff.isResChangeBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0056_koutai_taisei");
      }
      if (buff.isResChakraBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0059_keiro_taisei");
      }
      if (buff.isAtkDown())
      {
        yield return CreateBuffEffect(ctrl, "sys_0045_kougeki_down");
      }
      if (buff.isSlip())
      {
        yield return CreateBuffEffect(ctrl, "sys_0046_doku");
      }
      if (buff.isHealBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0047_noroi");
      }
      if (buff.isBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0048_genjyutu");
      }
      if (buff.isSkillBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0050_jyutu_fuin");
      }
      if (buff.isChangeBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0051_koutai_fuin");
      }
      if (buff.isChakraBind())
      {
        yield return CreateBuffEffect(ctrl, "sys_0052_keiro_mahi");
      }
      if (buff.isRelief())
      {
        yield return CreateBuffEffect(ctrl, "sys_0067_relief");
      }
      if (buff.isSpeedUp())
      {
        yield return CreateBuffEffect(ctrl, "sys_0062_acceralator");
      }
      if (buff.isSpeedDown())
      {
        yield return CreateBuffEffect(ctrl, "sys_0063_decelerator");
      }
      yield return null;
    }
  }


  /// <summary>
  /// Places the effect on the center panel and links it to the sprite controller so it follows that
  /// sprite. It destroys itself when play ends. Returns null if the effect could not be created, so
  /// callers of the buff loop may receive null items.
  /// </summary>
  private GameObject CreateBuffEffect(SpriteController ctrl, string effectName)
  {
    SpriteEffectController ce = CreateEffect(effectName, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    if (!ce)
    {
      return null;
    }
    ce.parentLink = ctrl;
    ce.SetPlayEndDestroy(true);
    ce.PlayEffect();
    return ce.cachedGameObject;
  }

  /// <summary>
  /// The hit type's integer value indexes both the name table and hitEfCount, so the two arrays
  /// must line up with the HitType enum.
  /// </summary>
  private SpriteEffectController CreateHitTypeEffect(SpriteUserSettingManager.HitType hitType, Transform parent)
  {
    var i = (int)hitType;
    var ef = CreateEffect(SpriteUserSettingManager.cHitEfNames[i], container.panelCenterRoot, renderQueue_centerPanel, Vector3.back,true);
    if (ef)
    {
      // Puts the effect at the parent's world position first, then shifts it one unit back in
      // local z so it draws in front of the target.
      ef.cachedTransform.position = parent.position;
      ef.cachedTransform.localPosition += Vector3.back;

      // The counter for this hit type is passed by reference, so repeated hits of the same type
      // move on through the effect's labels instead of replaying the first one; Start resets the
      // counters to zero.
      ef.PlayEffectLabelNext(ref hitEfCount[i]);
    }

    return ef;
  }

  /// <summary>
  /// Lays the effect over the given transform with GameUtility.SetTransFakeIdentity; the result is
  /// not null-checked here, unlike CreateBuffEffect.
  /// </summary>
  private SpriteEffectController CreateStatusUpEffect(Transform trans)
  {
    SpriteEffectController ef = CreateEffect("sys_0040_up", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);

    GameUtility.SetTransFakeIdentity(ef.cachedTransform, trans);

    return ef;
  }

  private SpriteEffectController CreateStatusDownEffect(Transform trans)
  {
    SpriteEffectController ef = CreateEffect("sys_0041_down", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    GameUtility.SetTransFakeIdentity(ef.cachedTransform, trans);
    return ef;
  }

  private SpriteEffectController CreatePointMarkerEffect()
  {
    return CreateEffect("sys_0095_commu_marker", container.panelCenterRoot, renderQueue_centerPanel + 4, Vector3.zero, true);
  }

  private SpriteEffectController CreatePointWaveEffect()
  {
    // Drawn in the background panel's queue, one above its base, while the marker sits in the
    // center panel, so the wave ripple stays behind the marker.
    return CreateEffect("sys_0096_commu_hamon", container.panelCenterRoot, renderQueue_bgPanel + 1, Vector3.back, true);
  }

  private SpriteEffectController CreateDeployFrontMarkerEffect()
  {
    return CreateEffect("sys_0076_sinobi_marker_front", container.panelCenterRoot, renderQueue_centerPanel + 4, Vector3.zero, true);
  }

  private SpriteEffectController CreateDeployBackMarkerEffect()
  {
    return CreateEffect("sys_0077_sinobi_marker_back", container.panelCenterRoot, renderQueue_bgPanel + 1, Vector3.back, true);
  }

  private SpriteEffectController CreateFollowEffect()
  {
    return CreateEffect("sys_0110_tuigeki", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
  }

  /// <summary>
  /// Parented to the speed icon itself rather than a panel root, so it moves with that icon.
  /// </summary>
  private SpriteEffectController CreateArrivalEffect_Player(BattleSpeedIcon icon)
  {
    return CreateEffect("sys_0132_ally_goal_ninkai", icon.cachedTransform, renderQueue_unitPanel + 100, Vector3.zero, true);
  }

  private SpriteEffectController CreateArrivalEffect_Enemy(BattleSpeedIcon icon)
  {
    return CreateEffect("sys_0133_enemy_goal_ninkai", icon.cachedTransform, renderQueue_unitPanel + 100, Vector3.zero, true);
  }


  /// <summary>
  /// Four cases follow from first map and bonus. First map, no bonus: start effect, then
  /// StartUpStatus. First map with bonus: start effect, then a bonus effect, then StartUpStatus.
  /// Later map with bonus: only the bonus effect. Later map, no bonus: only the start effect. In
  /// both later-map cases StartUpStatus is not called from here.
  /// </summary>
  public void PlayWaveStartEffect()
  {
    bool fisrtMap = (mapManager.mapIndex == 0);
    bool bonus = mapManager.IsBonusMap();

    floorEffect = (fisrtMap == false && bonus != false) ? CreateBonusEffect() : process.CreateStartEffect();

    if (fisrtMap == true)
    {
      if (bonus == false)
      {
        // The destroy callback is set before PlayEffect, so it is in place before the effect can
        // end and be destroyed.
        floorEffect.SetDestroyEndCallback(
          delegate
          {
            StartUpStatus();
          }
        );
      }
      else
      {
        floorEffect.SetDestroyEndCallback(
          delegate
          {
            // Reassigns floorEffect inside the callback, so the field then points to the chained
            // bonus effect and not the start effect that just ended.
            floorEffect = CreateBonusEffect();
            floorEffect.PlayEffect();
            floorEffect.SetPlayEndDestroy(true);

            floorEffect.SetDestroyEndCallback(
              delegate
              {
                StartUpStatus();
              }
            );
          }
        );
      }
    }

    floorEffect.PlayEffect();
    floorEffect.SetPlayEndDestroy(true);
  }

  public void PlayFinishEffect(CharacterUnit unit)
  {
    // With more than one boss still active, a boss kill only slows time and shows no finish
    // effect.
    if (mapManager.GetActiveBossCount() > 1)
    {
      timeMng.SetTime_Slow(true);
      return;
    }

    // Guards against a second finish effect while one is still alive; the field tests false again
    // once that effect is destroyed.
    if (finishEffect)
    {
      return;
    }

    finishEffect = CreateEffect
    (
      "sys_0074_last_hit_back",
      container.panelHudUnderRoot, renderQueue_bgPanel,
      (Vector3.forward * 100),
      true
    );

    finishEffect.SetPlayEndDestroy(true);
    finishEffect.PlayEffect();
    // Finish time and the blind are switched on below and switched off only when the effect is
    // destroyed, so the two calls must stay paired.
    finishEffect.SetDestroyEndCallback(()=>
    {
      timeMng.SetTime_Finish(false);
      FinishEndBlind();
    });

    timeMng.SetTime_Finish(true);
    FinishBeginBlind();
  }


  private SpriteEffectController CreateConnectUIEffect()
  {
    var e = CreateEffect
    (
      "sys_0113_kyoumei_moji",
      container.panelHudUnderRoot, renderQueue_hudUnderPanel,
      Vector3.zero,
      true
    );

    e.PlayEffect();
    e.SetPlayEndDestroy(true);

    return e;
  }

  /// <summary>
  /// Matches the effect to the plate unit's transform and stores it on that unit. Unlike
  /// CreateConnectUIEffect, it is not set to destroy itself when play ends.
  /// </summary>
  private SpriteEffectController CreateConnectAHeadEffect(CharacterUnit plateUnit)
  {
    var e = CreateEffect
    (
      "sys_0125_kyoumei_ahead",
      container.panelHudRoot, renderQueue_unitPanel,
      Vector3.zero,
      true
    );

    GameUtility.SetTransFakeIdentity(e.cachedTransform, plateUnit.cacheTrans);

    plateUnit.SetAHeadConnectEffect(e);

    e.PlayEffect();

    return e;
  }

  /// <summary>
  /// Runs for the life of the manager and only works on the head of loadQueue. A load starts only
  /// after the wipe-in has finished and while no dialog is shown.
  /// </summary>
  private IEnumerator RoutineUpdate()
  {
    while (_instance)
    {
      if (0 < loadQueue.Count &&
        wipe.isWipeInEnd)
      {
        // The connect display is opened for the whole time the queued enumerator runs, with
        // ProgressCallback attached.
        if (!isDialog)
        {//宣言: 接続表示を公開します
          cm.ConnectOpen(ProgressCallback);

          //参考:ロードキューのコルーチンが終わるまで待機
          while (loadQueue.Peek().MoveNext())
          {
            // The head enumerator is stepped by hand and each value it yields is passed on, so
            // nested waits it yields still take effect.
            yield return loadQueue.Peek().Current;
          }
        }
        // Checked again because a dialog may open during the load. Then the entry stays queued; on
        // a later pass MoveNext returns false at once, and the entry is dequeued and the display
        // closed.
        if (!isDialog)
        {
          loadQueue.Dequeue();
          cm.ConnectClose();
          cm.CloseLeagueMatching();
        }
      }

      yield return null;
    }
  }

  
  /// <summary>
  /// Loads are only queued here; RoutineUpdate runs them in order, one at a time.
  /// </summary>
  private void AddLoadRoutine(IEnumerator load)
  {
    loadQueue.Enqueue(load);
  }

  /// <summary>
  /// Waits out any dialog both before and after the load, so the connect display is never opened or
  /// closed while a dialog is up. A null load just opens and then closes the display.
  /// </summary>
  IEnumerator LoadCoroutine(IEnumerator load)
  {
    while (isDialog)
    {
      yield return null;
    }

    cm.ConnectOpen();

    if (load != null)
    {
      while (load.MoveNext())
      {
        yield return load.Current;
      }
    }

    while (isDialog)
    {
      yield return null;
    }

    cm.ConnectClose();
  }

  /// <summary>
  /// Sets the static instance in Awake, before any Start runs, so that other scene objects can
  /// reach the manager during their own Start.
  /// </summary>
  private void Awake()
  {
    //ミラー反転設定をオフに指定
    GameUtility.mirrorWorld = false;

    _instance = this;
    _container = GetComponent<GameReferenceContainer>();
    _viewer = GetComponent<BattleViewerSetting>();
  }

  private void Start()
  {
    isDialog = false;
    isFirstDisconnectCheck = true;
    ondemand = true;
    sendedGiveup = false;

    criAudioMng = SingleObject<CriAudioManager>.instance;

    // Damage totals are reset here, before any battle logic runs.
    ed.DamageReset();

    StartCoroutine(RoutineUpdate());

    // Clears the per-hit-type label counters that CreateHitTypeEffect advances by reference.
    for (int i = hitEfCount.Length - 1; 0 <= i; --i)
    {
      hitEfCount[i] = 0;
    }

    //負荷軽減のためにScene遷移後にカメラ画像を削除
    GameObject fobj = SingleObject<ProjectManager>.instance.frameCameraObject;
    if (fobj)
    {
      fobj.SetActive(false);
    }

    // process must be set here, before the connecter setup below: that setup binds
    // process.ReceiveMarker and process.ReceiveStamp, and it would throw if process were null.
    battleMode = ed.battleMode;

    //モードによる分岐
    switch (battleMode)
    {
      // Normal and any mode not listed fall back to the solo process.
      case GameConfig.BattleMode.Normal:
      default:
        process = new BattleProcessSolo();
        break;
      case GameConfig.BattleMode.PvP:
        process = new BattleProcessPvE();
        break;
      case GameConfig.BattleMode.Multi:
        process = new BattleProcessMulti();
        break;
      case GameConfig.BattleMode.Tower:
        process = new BattleProcessTower();
        break;
      case GameConfig.BattleMode.League:
        process = new BattleProcessLeague();
        break;
    }

    unitPvPLength = 3;

    //コンポーネントの取得
    _bpMng = GetComponent<BattlePageManager>();
    helpMsg = container.helpMessage;
    nextTap = container.nextTap;
    multiStampMenu = container.multiStampMenu;

    tutorialMng = SingleObject<BattleTutorialManager>.instance;

    //親子関係をセットしておく
    tutorialMng.cachedTransform.parent = cachedTransform;

    container.AutoPlayPlateObject.SetActive(updateAuto);

    container.vsLifeGauge.cachedGameObject.SetActive(false);
    container.vsLifeGauge.SetCreateMemoryEmitEffect(CreateMemInEffect, CreateMemOutEffect);

    // Aspect ratio of the real screen, for example 1920 by 1080 gives about 1.78.
    screenRate = (Screen.width / (float)Screen.height);

    // Clears indices 98 down to 0, so dropRares needs at least 99 entries. The same array is then
    // shared with the page manager, not copied.
    for (int i = 98; i >= 0; --i)
    {
      dropRares[i] = 0;
    }
    _bpMng.battleDropCounts = dropRares;

    //ScoreResult
    maxDamage = new EntangledInt(0);
    maxCombo = new EntangledInt(0);


    connecter = SingleObject<BattleInfoConnecter>.instance;
    connecter.SetReceiveCallBack(
      //Info受信で起動
      this.ReceiveInfo,
      //Next要求で起動
      this.ReceiveNext,
      //Continue許可で起動
      this.ReceiveContinue,
      //GameOver許可で起動
      this.ReceiveGameOver,
      //シンクロポイント受信で起動
      this.process.ReceiveMarker,
      //ゲーム内チャット受信で起動
      this.process.ReceiveStamp
    );
    connecter.Setup();
    connecter.SetGiveUpReceiveCallBack(ReceiveGiveup, ReceiveGiveUpCall); //敵からの降参を受信する
    // Gives the connecter a getter and a setter for process.thinkTime, so it reads and writes the
    // live value instead of a copy.
    connecter.ThinkCall(
      () => process.thinkTime,
      x => process.thinkTime = x
    );

    connecter.cachedTransform.parent = cachedTransform;

    mapManager.Setup(this, ed, SingleObject<ResourceManager>.instance, SingleObject<AssetBundleResource.ABRManager>.instance, SingleObject<MapObjSpriteCreate>.instance);
    // The map manager needs both decks before it can build the collab prefix.
    mapManager.SetDeck(GetMyUnits(), GetEmUnits());

    _collaboPrefix = mapManager.GetPrefixCollaboLabel();

    //復帰戦の場合
    if (ed.isInterrupted)
    {
      // For a resumed battle, interruptedData is cleared first; whatever process.InterruptedSetUp
      // sets decides whether the sub-mission restore below runs.
      interruptedData = null;
      process.InterruptedSetUp();
    }

    if (interruptedData != null)
    {
      MissionInfo mission = ed.GetMissionInfo(ed.userInfo.missionId);
      ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(mission.subMission);
      // Restores 18 sub-mission values, condition types 17 down to 0, from the saved data into a
      // fresh achievement object.
      for (int i = 17; 0 <= i; --i)
      {
        ed.subMissionAchievementInfo.SetAchievementValue((GameConfig.SubMissionConditionType)i, interruptedData.subMissions[i]);
      }
    }


    InputManager.Create();
    InputManager.getInstance.SetVR(container.vrRoot);

    unitCurrentUniqueId = 0;



    // 画面遷移
    wipe = new GameObject("wipe", new[] { typeof(BattleWipe) }).GetComponent<BattleWipe>();
    //必要ならば反転するために親子関係をセットしておく
    GameUtility.SetTransIdentity(wipe.cacheTrans, cachedTransform);
    wipe.vrRoot = container.vrRoot;
    wipe.cacheObject.layer = container.panel.cachedGameObject.layer;
    // The wipe-in starts here; RoutineUpdate holds every queued load until it reports wipe-in end.
    wipe.WipeIn(0.1f);

    srm = SingleObject<SpriteResourceManager>.instance;
    usc = SingleObject<UnitSpriteCreate>.instance;
    esc = SingleObject<EffectSpriteCreate>.instance;

    // Puts the wipe 2000 queue slots (100 times 20) above the unit panel's base, so it draws over
    // the battle panels.
    wipe.startRenderQueue = container.unitPanel.startingRenderQueue + (100 * 20);

    // Each effect layer gets a base queue from its panel's start plus an offset. The Create*Effect
    // helpers add small steps to these, such as +1, +4 or +100, to order effects inside a panel.
    renderQueue_bgPanel = container.panelBg.startingRenderQueue + 25;
    renderQueue_centerPanel = container.panelCenter.startingRenderQueue;
    renderQueue_topPanel = container.panel.startingRenderQueue + 50;
    renderQueue_hudUnderPanel = container.panelHudUnder.startingRenderQueue + 50;
    renderQueue_hudPanel = container.panelHud.startingRenderQueue + 50;
    renderQueue_unitPanel = container.unitPanel.startingRenderQueue + 50;

    // Stores reciprocals of the virtual screen size, so other code can multiply by them rather
    // than divide.
    invScreen = new Vector2(1f / SystemConfig.virtualScreenWidth, 1f / SystemConfig.virtualScreenHeight);
    viewLayer = container.panel.cachedGameObject.layer;

    esc.LoadLocalEffects();

    GameUtility.DefaultSetting();
    BattleCompute.CharacterUnitCompute.DefaultSetting();
    BattleCompute.BuffStatus.DefaultSetting();
    if (tutorialMng.isTutorial) { BattleTutorialContents.DefaultSetting(); }

    SpriteUserSettingManager.UserDataCallback callback = new SpriteUserSettingManager.UserDataCallback();

    callback.hit = delegate (string hit_se)
      {
        // Each hit sound plays at a random pitch between 0.8 and 1.2.
        audioMng.SEPlay(hit_se, ed.getSEVolume, UnityEngine.Random.Range(0.8f, 1.2f));
      };
    callback.voice = delegate (string voice)
    {
      if (!IsTimeSpeed)       //倍速時ボイスは再生しない。
      {
        audioMng.VoicePlay(voice, ed.getVoiceVolume);
      }
    };
    callback.se = delegate (string se)
      {
        audioMng.SEPlay(se, ed.getSEVolume);
      };
    callback.stop = delegate (float time)
      {
        GameStop(time);
      };
    callback.shake = delegate (float s, float c, float t)
    {
      // The general shake gets a random offset in [c, c+1) on each axis; the vertical and
      // horizontal variants use fixed axes with no randomness.
      screenMng.SetScreenShake(Vector2.one * s, new Vector2(c + UnityEngine.Random.value, c + UnityEngine.Random.value), t);
    };
    callback.shakeVertical = delegate (float s, float c, float t)
    {
      screenMng.SetScreenShake(Vector2.up * s, Vector2.up * c, t);
    };
    callback.shakeHorizon = delegate (float s, float c, float t)
    {
      screenMng.SetScreenShake(Vector2.right * s, Vector2.right * c, t);
    };

    SpriteUserSettingManager.SetUserDataCallback(callback);

    //ボスバトルマネージャーを生成
    if (bossBattleManager == null)
    {
      bossBattleManager = gameObject.AddComponent<BossBattleManager>();
    }

    //状態
    SetProgress(ProgressStartLoad.Start);

    //タスク登録
    AddLoadRoutine(StartLoad());
  }

  /// <summary>
  /// Runs as the first queued load. Everything it sets up depends on the fields assigned in Start,
  /// and ondemand stays true until it finishes.
  /// </summary>
  private IEnumerator StartLoad()
  {
    //状態
    SetProgress(ProgressStartLoad.Sync);

    switch (battleMode)
    {
      case GameConfig.BattleMode.Normal:
      case GameConfig.BattleMode.PvP:
      case GameConfig.BattleMode.Tower:
        {
          // Solo-type modes take an unseeded generator, while Multi and League take the shared
          // seed from MultiplayManager so that all clients draw the same numbers.
          rMT = new Utility.RandomMT();
        }
        break;
      case GameConfig.BattleMode.Multi:
      case GameConfig.BattleMode.League:
        {
          rMT = new Utility.RandomMT(SingleObject<MultiplayManager>.instance.randomSeed);

          //ゲームの開始を待つ
          while (!connecter.isSync)
          {
            if (SingleObject<MultiplayManager>.instance.IsBattleStartSyncReady)
            {
              connecter.isSync = true;
            }
            yield return null;
          }
        }
        break;
    }

    // The second stream is seeded from the first draw of rMT, so in synced modes it matches on
    // every client too.
    pushRMT = new Utility.RandomMT(rMT.GenrandInt32());

    //状態
    SetProgress(ProgressStartLoad.Setting);

    yield return StartCoroutine(esc.SystemLoad());

    if (turnRand < 0)
    {
      IsTurnRandCheck();
    }

    //マネージャのセットアップ
    currentHP = new EntangledInt(0);
    currentMaxHP = new EntangledInt(0);

    container.lifeGauge.SetLife(currentHP, currentMaxHP, 0, 0);
    // In a tutorial the gauge's floor is 1 rather than 0.
    container.lifeGauge.SetMinLife((!tutorialMng.isTutorial) ? 0 : 1);

    UpdateAutoIcon();
    UpdateSpeedIcon();

    process.Initialize();

    PlayBGM();

    // The yields between manager setups spread the work over several frames, and each SetProgress
    // marks which stage is running.
    yield return null;

    {
      SetProgress(ProgressStartLoad.MarkerMng);
      markerMng.Initialize();
      markerMng.SetCreateBackUIArrowCall(() => CreateUIArrow(container.panelBgRoot, "06_yajirushi_bk"));
      markerMng.SetCreateFrontUIArrowCall(() => CreateUIArrow(container.panelRoot, "06_yajirushi_yellow"));
      markerMng.SetCreateBackUISArrowCall(() => CreateUIArrow(container.panelBgRoot, "06_yajirushi_kunai"));
      // Range blocks are made on two panels, center and background, each with its own render-queue
      // base.
      markerMng.SetCreateFrontBlockCall(() => CreateUIRangeBlock(container.panelCenter, renderQueue_centerPanel));
      markerMng.SetCreateBackBlockCall(() => CreateUIRangeBlock(container.panelBg, renderQueue_bgPanel));
      markerMng.SetCreatePolyLineCall(CreatePolyLine);

      yield return null;
      SetProgress(ProgressStartLoad.ActionMng);
      actionMng.Initialize();
      actionMng.SetNoIconCutInEffectCreate(CreateNoIconCutInEffect);
      actionMng.SetCutInEffectCreate(CreateCutInEffect);
      actionMng.SetRareCutInEffectCreate(CreateRareCutInEffect);
      actionMng.SetSecretNormalCutInEffectCreate(CreateSecretNormalCutInEffect);
      actionMng.SetSecretCutInEffectCreate(CreateSecretCutInEffect);
      actionMng.SetCRIMovieCreate(CreateCRIMovieView);
      actionMng.SetChainEffectCreate(CreateChainEffect);
      actionMng.SetChainEnemyEffectCreate(CreateChainEnemyEffect);
      actionMng.SetFollowEffectCreate(CreateFollowEffect);
      actionMng.SetChainCutInEffectCreate(CreateChainCutInEffect);
      actionMng.SetCutInLabelCreate(CreateCutInLabel);
      actionMng.SetBlindControl(SkillBeginBlind, SkillEndBlind);
      actionMng.SetComboCallback(ComboBonus);
      // Action and touch managers are given the same marker object from markerMng, so markerMng
      // must be set up first.
      actionMng.SetMarker(markerMng.GetMarker());
      actionMng.SetGimmickList(gimmicks);
      actionMng.SetGimmickCreate(CreateSkillGimmick);

      yield return null;
      SetProgress(ProgressStartLoad.TouchMng);
      touchMng.Initialize();
      // The deck handed to touch input is the set of units alive at this point.
      touchMng.SetAllDeck(GetAliveAllUnits());
      touchMng.SetHalfScreen(container.vrRoot.virtualHalfScreen);
      touchMng.SetHalfMap(halfScreen);
      touchMng.SetArea(touchArea);
      touchMng.SetMarker(markerMng.GetMarker());
      touchMng.SetCursorEffectCall(CreateCursorEffect);
      touchMng.SetFieldEffectCall(CreateSupportFieldEffect);
      touchMng.SetNoFieldEffectCall(CreateNoSupportFieldEffect);
      touchMng.SetChainLinkEffectCall(CreateChainLinkEffect);
      touchMng.SetSelectDeckCallBack(SelectUnitDeck);
      touchMng.SetFieldSkillLabelCreateCall(() => CreateFieldSkillLabel(container.panelRoot));
      touchMng.SetGimmicks(gimmicks);
      touchMng.Reset();

      yield return null;
      SetProgress(ProgressStartLoad.LabelMng);
      labelMng.Initialize();
      // The HUD flag picks the panel: true uses the no-zoom panel, false the zooming one.
      labelMng.SetCreateDCLabelCall((isHud) => CreateDCLabel((!isHud) ? container.panel : container.noZoomPanel));
      labelMng.SetCreateDCSpriteCall(() => CreateDCSprite(container.noZoomPanel));
      labelMng.SetCreateTextureStringCall((isHud) => CreateTextureString((!isHud) ? container.panel : container.noZoomPanel));

      yield return null;
      SetProgress(ProgressStartLoad.WaveMng);
      waveMng.Initialize();
      waveMng.SetMountWaveUnitCall(MountEmUnit);
      waveMng.SetMountUnitCall((u) => MountMyUnit(u));
      waveMng.SetMountInCall(MoveInUnit);

      yield return null;
      SetProgress(ProgressStartLoad.ChangeMng);
      changeMng.Initialize();
      changeMng.SetInEffectCreateCall(CreateChangeEffect);
      changeMng.SetEndMountCall(ChangeEndMotion);

      yield return null;
      SetProgress(ProgressStartLoad.ClearMng);
      clearMng.Initialize();
      clearMng.SetTouchInputCallBack(TouchClearConnect);
      clearMng.SetExitCallBack(ClearBattleExit);
      clearMng.SetLoopStartCallBack(() => nextTap.ViewMessage(BattleHelpMessage.MessageType.NextTap));
      clearMng.SetClearEffectCallBack(CreateClearEffect);

      // The failed manager is set up in the same frame as the clear manager, with no yield between
      // them.
      SetProgress(ProgressStartLoad.FailedMng);
      failedMng.Initialize();
      failedMng.SetFailedCallBack(ContinueBattle);
      failedMng.SetGiveUpCallBack(GiveUpBattleExit);
      failedMng.SetFailedEffectCallBack(CreateFailedEffect);

      yield return null;
      SetProgress(ProgressStartLoad.ScreenMng);
      screenMng.Initialize();
      screenMng.SetRoot(container.zoomRoot);

      yield return null;
      SetProgress(ProgressStartLoad.TimeMng);
      timeMng.Initialize();

      yield return null;
      SetProgress(ProgressStartLoad.BoostMng);
      boostMng.Initialize();
      boostMng.SetCreateEffect(CreateTowerBoostEffect);
      boostMng.SetCreateLabel(() => CreateUILabel(container.topRoot));
      // Checks the boost once, at setup, using friendBossBoost.
      boostMng.BoostCheck(friendBossBoost);

      yield return null;
      SetProgress(ProgressStartLoad.ItemMng);
      itemMng.Initialize();
      itemMng.SetCreateImage(CreateItemSprite);
      itemMng.SetCreateShadow(() => CreateShadowEffect(container.panelCenterRoot));
      itemMng.SetCreateParticle(() => CreateParticle(container.panelCenter, renderQueue_centerPanel));
      itemMng.SetPointCallback(SetItemPoint);
      itemMng.SetCreateEmit(CreateItemEmitEffect);
      itemMng.SetCreateLevelUp(CreateItemLevelUpEffect);
      itemMng.SetResult(process.GetPotion);


      yield return null;
      SetProgress(ProgressStartLoad.ConnectMng);
      connectMng.Initialize();
      connectMng.SetCreateConnectEffect(CreateConnectMountEffect);
      connectMng.SetCreateConnectCutIn(CreateConnectCutInEffect);
      connectMng.SetCreateLabel(() => CreateConnectLabel(container.overPanel.cachedTransform));
      // Lines on the center panel get width 1, and plate lines on the main panel get width 0.5 in
      // the unit queue.
      connectMng.SetCreateConnectLine((v2) => CreateConnectLine(v2, container.panelCenterRoot, 1, renderQueue_centerPanel));
      connectMng.SetCreateConnectPlateLine((v2) => CreateConnectLine(v2, container.panel.cachedTransform, 0.5f, renderQueue_unitPanel));
      connectMng.SetCallConnectUIEffect(CreateConnectUIEffect);
      connectMng.SetCallConnectAHeadEffect(CreateConnectAHeadEffect);
    }

    yield return null;

    //process固有の後処理
    yield return StartCoroutine(StartBattle());

    ondemand = false;
  }

  /// <summary>
  /// Steps run in order: map, movies, units, then gimmicks. Sprite loads are gathered into srm and
  /// loaded together, and unused assets are unloaded last.
  /// </summary>
  private IEnumerator StartBattle()
  {
    srm.ListClear();

    // A resumed battle restarts at the saved wave count; a new one starts at 0.
    waveMng.SetCount((interruptedData == null) ? 0 : interruptedData.waveCount);

    {
      SetProgress(ProgressStartLoad.MapManager);
      yield return StartCoroutine(mapManager.StartMap(ed.userInfo.missionId, mapManager.StartLoadMap));

      // Keeps polling after StartMap returns, because the map may still be loading.
      while (!mapManager.isFinishedLoadMap)
      {
        yield return null;
      }
    }

    UpdateMapFloorLabel();
    SetMapItem();

    yield return StartCoroutine(OnDemandManager.LoadCriMovie(this));

    SetProgress(ProgressStartLoad.Unit);
    yield return StartCoroutine(process.StartUp());

    SetGimmickLoadList();
    SetMapGimmick();
    // The gimmick load list and map gimmicks are registered before srm.LoadAll, so their sprites
    // load in the same pass as the units.
    yield return StartCoroutine(srm.LoadAll());

    yield return StartCoroutine(LoadEndGimmick());

    process.LoadEnd();

    //アセットバンドルのアンロードは慎重に
    //Editor上ではExFoliateUpをするとチームが使用したモーションデータが消えるため。
    ed.rm.UnloadUnusedAssets();
  }

}
