/*
 * Runs the turn steps shared by battle modes: choosing and raising the acting buddy, handing
 * player, received network and enemy AI actions to the action manager, settling clear, failure and
 * next-floor transitions, and applying item pickups. BattleProcessSupport works through the owning
 * GameManager (gm) and its own state such as currentBuddy, receiveInfo and phase. A boss defeat
 * queues the unit and its position, fades in a white board, and when the fade ends starts a
 * coroutine that loads the replacement map while isSyncEvent holds a sync stopper. Remain tracks a
 * capped life count and ranks two of them, CPUPlayer times a simulated opponent's think delay and
 * connection ticks, and BattleProcessLeague holds host and guest decks and exposes them through
 * the accessor interface.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// GameBattle全体を管理するクラス
/// </summary>
public partial class GameManager : MonoBehaviour
{
    private abstract partial class BattleProcessSupport
    {
        /// <summary>
        /// With no current buddy, picks the deck entry at getCurrentDeckIndex and stops there.
        /// Otherwise it lowers the current buddy's front, and its back if present, and puts the
        /// front back to idle, reversing the rise-up that UpdateSelectBuddy applies.
        /// </summary>
        protected void PreBuddyLastUpdate()
        {
            if (currentBuddy == null)
            {
                // If the index is out of range, currentBuddy stays null and the next call tries
                // again. For example, with a deck of 4 and index 5, Clamp returns 3, the
                // comparison fails and nothing is assigned.
                int index = getCurrentDeckIndex;
                // Clamp uses Length - 1 as its upper bound, so only an index inside the deck
                // passes this check.
                if (index == UnityEngine.Mathf.Clamp(index, 0, this._deck.Length - 1))
                {
                    currentBuddy = this._deck[index];
                }
                return;
            }
            currentBuddy.front.SetFrontRiseUp(false);
            currentBuddy.front.AnimIdle();
            if (currentBuddy.isBack)
            {
                currentBuddy.back.SetBackRiseUp(false);
            }
        }

        /// <summary>
        /// selectIdx indexes the deck directly, so the caller must pass an in-range slot. A buddy
        /// with no front or a dead front is rejected with false and currentBuddy is left as it was.
        /// On success the buddy is registered with the touch manager, raised, set to chain idle,
        /// and given a turn-start effect that destroys itself when it finishes playing.
        /// </summary>
        protected bool UpdateSelectBuddy(int selectIdx)
        {
            GameManager.BuddyUnit buddy = this._deck[selectIdx];
            if (!buddy.isFront || !buddy.front.isAlive)
            {
                return false;
            }
            this.currentBuddy = buddy;
            this.gm.touchMng.SetCurrentBuddy(this.currentBuddy);
            this.currentBuddy.front.SetFrontRiseUp(true);
            this.currentBuddy.front.AnimChainIdle();
            if (this.currentBuddy.isBack)
            {
                this.currentBuddy.back.SetBackRiseUp(true);
            }
            SpriteEffectController effect = this.gm.TurnStartEffect(this.currentBuddy.front.ControllerTrans);
            effect.SetPlayEndDestroy(true);
            effect.PlayEffect();
            return true;
        }

        /// <summary>
        /// Expects currentBuddy to be set. Stacks chakra on whichever of front and back exist,
        /// enables the side view, and plays the activation sound only when se is true.
        /// </summary>
        protected void UnitPreparation(bool se)
        {
            if (this.currentBuddy.isFront)
            {
                this.currentBuddy.front.PileUpChakra();
            }
            if (this.currentBuddy.isBack)
            {
                this.currentBuddy.back.PileUpChakra();
            }
            this.gm._viewer.sideEnable = true;
            if (se)
            {
                this.gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_CHAEA_ACTIVE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
            }
        }

        /// <summary>
        /// Runs after an action has been handed to the action manager (see SetInfo and
        /// SetReceiveInfo). Clearing receiveInfo means a later SetReceiveInfo needs freshly
        /// received data, and the side view and gimmick view are hidden while the action plays.
        /// </summary>
        protected void FixStartAction()
        {
            this.gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
            this.gm._viewer.sideEnable = false;
            this.gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_SELECT_ENTRY_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
            this.receiveInfo = null;
            if (this.gm._gimmickView)
            {
                this.gm._gimmickView.SetActive(false);
            }
        }

        /// <summary>
        /// Polled each frame. It waits while the finish effect plays, while any sync action is
        /// queued, and until ActionUpdate reports the current action done. GameClear, the clear
        /// timer and the multiplayer left-player check start only while the clear manager does not
        /// yet report clear, and every later call only advances the clear manager.
        /// </summary>
        protected void UpdateClear()
        {
            this.gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
            if (this.gm.finishEffect)
            {
                return;
            }
            if (this.gm.syncActions.Any<Action>())
            {
                return;
            }
            if (!this.gm.actionMng.ActionUpdate())
            {
                return;
            }
            if (!this.gm.clearMng.IsClear())
            {
                this.gm.timeMng.SetTime_Clear(true);
                this.gm.clearMng.GameClear();
                SingleObject<MultiplayManager>.instance.CheckLeftPlayerAtMissionClear();
            }
            this.gm.clearMng.Update();
        }

        /// <summary>
        /// Waits for queued sync actions and then, while the failed manager does not yet report
        /// failure, starts the failure timer once. A give-up first sets every living unit to idle
        /// and then calls GameGiveUp, while a normal loss calls GameFailed. Each call then advances
        /// the failed manager.
        /// </summary>
        protected void UpdateFailed(bool isGiveUp = false)
        {
            this.gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
            if (this.gm.syncActions.Any<Action>())
            {
                return;
            }
            if (!this.gm.failedMng.IsFailed())
            {
                this.gm.timeMng.SetTime_Failed(true);
                if (isGiveUp)
                {
                    foreach (CharacterUnit unit in this.gm.GetAliveAllUnits())
                    {
                        unit.AnimIdle();
                    }
                    this.gm.failedMng.GameGiveUp();
                }
                else
                {
                    this.gm.failedMng.GameFailed();
                }
            }
            this.gm.failedMng.Update();
        }

        /// <summary>
        /// Sends a timeout packet that holds the current front's map position and action 0, then
        /// clears touch input and ends the touch action so the local side stops taking input.
        /// </summary>
        protected void SendTimeOut()
        {
            this.gm.SendInfo(CreateTimeOutInfo());
            this.gm.touchMng.Reset();
            this.gm.EndTouchAction();
        }

        /// <summary>
        /// Starts from the touch manager's prepared packet, which holds the touched target, and
        /// stamps it with the front's attack type and the buddy's change flag. The attack type is
        /// narrowed to a byte, so only values from 0 to 255 arrive unchanged on the receiving side.
        /// </summary>
        protected BattleInfoConnecter.ConnectInfo CreateConnectInfo()
        {
            GameManager.BuddyUnit buddy = this.currentBuddy;
            BattleInfoConnecter.ConnectInfo sendInfo = this.gm.touchMng.GetSendInfo();
            sendInfo.action = (byte)buddy.front.attackType;
            sendInfo.change = buddy.change;
            return sendInfo;
        }

        private BattleInfoConnecter.ConnectInfo CreateTimeOutInfo()
        {
            GameManager.BuddyUnit buddy = this.currentBuddy;
            BattleInfoConnecter.ConnectInfo connectInfo = default(BattleInfoConnecter.ConnectInfo);
            UnityEngine.Vector2 vector = buddy.front.mapPosition;
            connectInfo.px = vector.x;
            connectInfo.py = vector.y;
            connectInfo.action = 0;
            connectInfo.change = buddy.change;
            return connectInfo;
        }

        /// <summary>
        /// Refuses while the character detail view is open, returning false and leaving the touch
        /// state alone. Otherwise it queues the action, clears touches and runs FixStartAction.
        /// </summary>
        protected bool SetInfo(CharacterUnit unit, ActionManager.ActionInfo info)
        {
            if (isCharaDetail)
            {
                return false;
            }
            this.gm.actionMng.SetInfo(unit, info);
            this.gm.touchMng.Reset();
            FixStartAction();
            return true;
        }

        /// <summary>
        /// receiveInfo is read through .Value, so it must hold received data or the read throws. If
        /// the received change flag differs from the buddy's, a swap is started and false is
        /// returned while receiveInfo is kept, so a later call can apply the attack once the flags
        /// match.
        /// </summary>
        protected bool SetReceiveInfo(GameManager.BuddyUnit buddy)
        {
            this.gm.touchMng.Reset();
            if (this.receiveInfo.Value.change != buddy.change)
            {
                this.gm.changeMng.SetChangeBuddy(buddy);
                return false;
            }
            this.gm.actionMng.SetInfo(buddy.front, CreateReceiveAttackInfo());
            FixStartAction();
            return true;
        }

        /// <summary>
        /// Rebuilds the remote player's attack from the packet. It sets the front's attack type
        /// from the received byte and copies the selected position. An attacker targets the enemy
        /// deck and chains with enemy units, and any other unit uses its own side's decks. The
        /// search point and rotation are derived from that target deck and position. It reads
        /// currentBuddy rather than the buddy passed to SetReceiveInfo, so the two must be the same
        /// unit.
        /// </summary>
        private GameBattle.AttackInfo CreateReceiveAttackInfo()
        {
            BattleInfoConnecter.ConnectInfo value = this.receiveInfo.Value;
            CharacterUnit front = this.currentBuddy.front;
            front.attackType = (CharacterBase.UseAttackType)value.action;
            CharacterUnit.AttackParamInfo paramInfo = front.paramInfo;
            GameBattle.AttackInfo attackInfo = front.GetAttackInfo();
            attackInfo.selectPos = new Vector2(value.px, value.py);
            attackInfo.targetDeck = (front.isAttacker ? this.gm.GetEnemyTargetDeck(front, paramInfo.targetType) : this.gm.GetMyTargetDeck(front, paramInfo.targetType));
            attackInfo.chainDeck = (front.isAttacker ? this.gm.GetEmUnits() : this.gm.GetMyUnits());
            attackInfo.paramInfo = paramInfo;
            paramInfo.GetSearchPointRot(attackInfo.targetDeck, attackInfo.selectPos, out attackInfo.searchPos, out attackInfo.searchRot);
            this.gm.markerMng.GetMarker().enable = true;
            return attackInfo;
        }

        /// <summary>
        /// When shared HP is already 0 and the AI picked a targeted attack, the action is replaced
        /// by null and the enemy's stand effect is destroyed. isActiveEnemy is set only when the
        /// action manager accepts the info.
        /// </summary>
        protected bool SetEnemyInfo(CharacterUnit enemy)
        {
            ActionManager.ActionInfo actionInfo = enemy.GetAIActionInfo();
            if (this.gm.currentHP.Value == 0 && actionInfo != null && actionInfo is GameBattle.AttackInfo && (actionInfo as GameBattle.AttackInfo).paramInfo.isTarget)
            {
                actionInfo = null;
                enemy.DestroyStandEffectWait();
            }
            if (!this.gm.actionMng.SetInfo(enemy, actionInfo))
            {
                return false;
            }
            this.isActiveEnemy = true;
            return true;
        }

        protected void ResetMessage()
        {
            this.gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
        }

        /// <summary>
        /// Meant to be polled. The first call shows the Bind message and returns false, and later
        /// calls return false until the player closes it. The close state is then reset so the next
        /// bind shows again, and true is returned once.
        /// </summary>
        protected bool UpdateBindMessage()
        {
            if (this.gm.helpMsg.messageType != BattleHelpMessage.MessageType.Bind)
            {
                this.gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.Bind);
                return false;
            }
            if (!this.gm.helpMsg.isClose)
            {
                return false;
            }
            this.gm.helpMsg.CloseTypeReset();
            return true;
        }

        protected void RefreshWait()
        {
            this.gm.OtherInputUpdate();
            this.gm.SendNext();
        }

        protected void ConnectRefreshWait()
        {
            this.gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.ConnectWait);
        }

        /// <summary>
        /// Resets the cached change-map id so the new floor does not reuse a boss map. It then
        /// returns the battle panel to main mode, queues the next map's load routine, and runs the
        /// unit exit, map heal and floor ability updates in that order.
        /// </summary>
        protected void NextFloor()
        {
            this.cachedChangeMapId.Value = 0;
            this.gm._bpMng.StartBattleMainMode();
            this.gm.AddLoadRoutine(this.gm.NextLoadMap());
            this.gm.ExitUnit();
            this.gm.DamageHeal_Map();
            this.gm.NextFloorAbilityUnit();
        }

        protected void InputUpdate()
        {
            this.gm.InputUpdate();
        }

        protected void OtherInputUpdate()
        {
            this.gm.OtherInputUpdate();
        }

        /// <summary>
        /// Returns true, after updating the detail view, only when the view component exists and
        /// external data says it is open. Callers can use that to skip normal battle input for the
        /// frame.
        /// </summary>
        protected bool UpdateCharaDetail()
        {
            if (!this.bcDetail || !this.ed.isBattleCharaDetail)
            {
                return false;
            }
            this.bcDetail.BattleUpdate();
            return true;
        }

        protected void UpdateInterruption()
        {
            this.gm.UpdateInterruption();
        }

        protected void CloseCharaDetail()
        {
            if (this.ed.isBattleCharaDetail)
            {
                this.gm.bpMng.CloseCharaDetail();
            }
        }

        protected void EnemyTurnSetup()
        {
        }

        /// <summary>
        /// CheckAllAttackerDestroy is called for its side effect: when the map reports every
        /// attacker gone, every enemy unit gets an escape action before the markers are cleared.
        /// Its result is not used here.
        /// </summary>
        protected void BeginEnemyAction()
        {
            this.CheckAllAttackerDestroy();
            this.gm.markerMng.Clear();
        }

        /// <summary>
        /// After enemies act, expired gimmicks are removed and the gimmick mesh is rebuilt, then
        /// the map view is refreshed and the boost check runs with the friend-boss boost value.
        /// </summary>
        protected void EndEnemyAction()
        {
            this.GimmickRefresh();
            this.gm.ViewMapSetCharacter();
            this.gm.boostMng.BoostCheck(this.gm.friendBossBoost);
        }

        [System.Diagnostics.Conditional("DEBUG_ROM"), System.Diagnostics.Conditional("CHECK_ROM"), System.Diagnostics.Conditional("STAGING_ROM")]
        protected void Debug_StatusLog()
        {
        }

        /// <summary>
        /// Skips spawning while the wave manager is skipping a wave. The turn-next variant below
        /// makes the same spawn call without this check.
        /// </summary>
        protected virtual void CreateEnemyAtTurnStart()
        {
            if (this.gm.waveMng.waveSkip)
            {
                return;
            }
            this.gm.mapManager.CreateEnemyAtTurnStart();
        }

        protected virtual void CreateEnemyAtTurnNextStart()
        {
            this.gm.mapManager.CreateEnemyAtTurnStart();
        }

        protected virtual void CreateEnemyAtTurnNextEnd()
        {
            this.gm.mapManager.CreateEnemyAtTurnEnd();
        }

        protected virtual bool CheckAllDefenderDestroy()
        {
            // Base rule: the defending side has lost once the shared HP reaches 0 or less.
            // Overrides can supply other rules.
            return this.gm.currentHP.Value <= 0;
        }

        /// <summary>
        /// The defeat check comes first, so a turn that empties HP and clears the attackers at the
        /// same time ends as RefreshGameOver. With HP 10 and attackers left, the phase becomes
        /// nextPhase. With HP 10 and no attackers, it becomes NextFloor if another map exists and
        /// RefreshGameClear if not.
        /// </summary>
        protected virtual void CheckDestroyToNextPhase(GameManager.Phase nextPhase)
        {
            if (this.CheckAllDefenderDestroy())
            {
                this.phase = GameManager.Phase.RefreshGameOver;
                return;
            }
            if (!this.CheckAllAttackerDestroy())
            {
                this.phase = nextPhase;
                return;
            }
            if (this.ExistNextMap())
            {
                this.phase = GameManager.Phase.NextFloor;
                return;
            }
            this.phase = GameManager.Phase.RefreshGameClear;
        }

        /// <summary>
        /// Each call that finds every attacker gone queues an escape action again for every enemy
        /// unit, so repeated calls repeat those actions.
        /// </summary>
        protected virtual bool CheckAllAttackerDestroy()
        {
            if (!this.gm.mapManager.CheckAllAttackerDestroy())
            {
                return false;
            }
            foreach (var unit in this.gm.GetEmUnits())
            {
                this.gm.actionMng.SetInfo(unit, new GameBattle.EscapeInfo());
            }
            return true;
        }

        protected virtual bool ExistNextMap()
        {
            return this.gm.mapManager.ExistNextMap();
        }

        public void IsWaveTurn()
        {
            this.isActiveEnemy = true;
        }

        /// <summary>
        /// allUnits is overridden per mode. In the league mode it holds both decks' fronts and
        /// backs, so gimmick results apply to both players.
        /// </summary>
        protected void GimmickResult()
        {
            foreach (CharacterUnit unit in allUnits)
            {
                unit.TurnUpdate_GimmickResult();
            }
        }

        protected void GimmickDamageResult()
        {
            foreach (CharacterUnit unit in allUnits)
            {
                unit.TurnUpdate_GimmickDamageResult();
            }
        }

        /// <summary>
        /// Walks from the last gimmick down to index 0 because entries are removed during the loop.
        /// Removing at i leaves the unvisited lower indices in place, and i is passed by ref so
        /// RemoveGimmick can adjust the loop position. For example, 3 gimmicks are checked at 2, 1
        /// and 0. The mesh is rebuilt only if at least one gimmick existed.
        /// </summary>
        protected void GimmickRefresh()
        {
            if (this.gm.gimmickCount == 0)
            {
                return;
            }
            for (int i = this.gm.gimmickCount - 1; 0 <= i; i--)
            {
                if (!this.gm.gimmicks[i].TurnRefresh())
                {
                    continue;
                }
                this.gm.RemoveGimmick(ref i);
            }
            this.gm.gimmickView.UpdateGimmickMesh(this.gm.gimmicks, true);
        }

        /// <summary>
        /// Creates the heal bar effect only when none is live, makes it destroy itself when done,
        /// and places it at the centre of the life gauge bar. During the NextFloor phase, the
        /// tutorial check point moves to NextFloorStart only when the effect is destroyed, so that
        /// step waits for the effect to finish.
        /// </summary>
        public virtual void HealHPBarEffect()
        {
            if (!this.gm.healEffect)
            {
                this.gm.healEffect = this.gm.CreateHealBarEffect();
                this.gm.healEffect.SetPlayEndDestroy(true);
                this.gm.healEffect.cachedTransform.position = this.gm._container.lifeGauge.GetGlobalBarCenterPoint();
            }
            if (this.phase == GameManager.Phase.NextFloor)
            {
                this.gm.healEffect.SetDestroyEndCallback(delegate
                {
                    this.checkPoint = BattleTutorialManager.CheckPoint.NextFloorStart;
                });
            }
            this.gm.healEffect.PlayEffect();
        }

        /// <summary>
        /// The module argument is not used here. Each of the player's own units gains one hidden
        /// chakra, and the method below emits the matching visible chakra from the given position.
        /// </summary>
        public virtual void AddComboChakra(GameBattle.GameUtility.IModuleAccessor module)
        {
            foreach (var buddy in this.gm.GetMyUnits())
            {
                buddy.AddHiddenChakra(1);
            }
        }

        public virtual void EmitComboChakra(GameBattle.GameUtility.IModuleAccessor module, Vector2 position)
        {
            foreach (var buddy in this.gm.GetMyUnits())
            {
                buddy.EmitComboChakra(1, position);
            }
        }

        /// <summary>
        /// Base handling for a player unit's death: it counts a CharaDead sub-mission step, runs
        /// the death action on all own units, and refreshes the alive state of back units. It
        /// returns false, and overrides may return otherwise.
        /// </summary>
        protected virtual bool DefeatUnit(CharacterUnit unit)
        {
            this.gm.AddSubAchivement(GameConfig.SubMissionConditionType.CharaDead, 1);
            foreach (var buddy in this.gm.GetAllMyUnits())
            {
                buddy.DeadAction();
            }
            foreach (var back in this.gm.GetBackUnits())
            {
                back.UpdateAlive();
            }
            return false;
        }

        /// <summary>
        /// Reports the death to the map manager before checking the boss count, so
        /// GetActiveBossCount is read after this unit is removed. Drop cards appear only for units
        /// that were not resurrected and are used at once. When a boss falls while other bosses
        /// remain active, the unit is queued, its position is stored if it is a pool position and
        /// its direction if it is not a boss part, and the white fade starts. False is returned in
        /// that case, and true otherwise.
        /// </summary>
        public virtual bool BeatOffEnemy(CharacterUnit unit)
        {
            this.gm.mapManager.ReceiveEnemyIsDead(unit);
            if (!unit.IsResurrected() && unit.isDropCard)
            {
                var itemCard = this.gm.CreateItemCard(unit);
                itemCard.UseItem();
            }
            foreach (var t in this.gm.GetAllMyUnitPlate())
            {
                t.KillUp();
            }
            if (unit.isBoss && 0 != this.gm.mapManager.GetActiveBossCount())
            {
                this.cachedBeatOffUnits.Enqueue(unit);
                if (unit.isBeatOffPoolPosition)
                {
                    this.cachedChangePoolPosition = unit.mapPosition;
                    if (!unit.isBossParts)
                    {
                        this.cachedChangePoolDir = unit.dir;
                    }
                }
                FadeInWhiteBoard();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The cached texture guard lets only one fade-in run at a time. The stopper lambda reads
        /// isSyncEvent on each call, so sync stays held until ChangeLoadMap or FadeOutWhiteBoard
        /// clears the field.
        /// </summary>
        public void FadeInWhiteBoard()
        {
            if (this.cacheWhiteTexture)
            {
                return;
            }
            this.isSyncEvent = true;
            this.gm.SetSyncStopper(() => this.isSyncEvent);
            this.cacheWhiteTexture = this.gm.CreateWhiteBoard();
            // When the fade-in completes, normal speed returns, destructible boss parts escape,
            // and queued units hide their dead action. The map to load is the last non-zero
            // changeMapId in queue order, so ids 0, 12, 0 select 12, while all zeros make
            // ChangeLoadMap release sync and load nothing.
            this.gm.AddTask(new GameManager.FadeInOut(this.cacheWhiteTexture, delegate
            {
                this.gm.timeMng.SetTime_Slow(false);
                foreach (CharacterUnit emy in this.gm.GetEmUnits())
                {
                    if (emy.bossParts != BossBase.Parts.Destructible)
                    {
                        continue;
                    }
                    emy.EscapeSet();
                }
                uint mapId = 0u;
                foreach (CharacterUnit beatOffUnit in this.cachedBeatOffUnits)
                {
                    beatOffUnit.HideDeadAction();
                    uint unitMapId = beatOffUnit.changeMapId;
                    if (unitMapId != 0u)
                    {
                        mapId = unitMapId;
                    }
                }
                this.cachedBeatOffUnits.Clear();
                this.gm.StartCoroutine(this.ChangeLoadMap(mapId));
            }, true));
        }

        /// <summary>
        /// Does nothing unless a fade-in texture exists. The field is cleared at once so a new
        /// fade-in can start while this one runs, and the fade-out callback releases sync and
        /// destroys the texture it was given.
        /// </summary>
        public void FadeOutWhiteBoard()
        {
            if (!this.cacheWhiteTexture)
            {
                return;
            }
            this.isSyncEvent = true;
            this.gm.AddTask(new GameManager.FadeInOut(this.cacheWhiteTexture, delegate (UITexture tex)
            {
                this.isSyncEvent = false;
                GameBattle.GameUtility.SafeDestroyGameObject<UITexture>(ref tex);
            }, false));
            this.cacheWhiteTexture = null;
        }

        /// <summary>
        /// Applies the position and direction stored by BeatOffEnemy to the next boss, converting
        /// the position with AreaCenterToMap. Each value is used once and then cleared, so a second
        /// call leaves the unit unchanged.
        /// </summary>
        public void NextBossSetting(CharacterUnit unit)
        {
            if (this.cachedChangePoolPosition.HasValue)
            {
                unit.mapPosition = GameManager.AreaCenterToMap(this.cachedChangePoolPosition.Value);
                this.cachedChangePoolPosition = null;
            }
            if (this.cachedChangePoolDir.HasValue)
            {
                unit.dir = this.cachedChangePoolDir.Value;
                this.cachedChangePoolDir = null;
            }
        }

        public virtual void CallGameOver()
        {
            this.gm.FailedBattleExit();
        }

        public void GiveUpBattleExit()
        {
            // The flag is ORed in, so result flags set earlier are kept.
            this._resultCode |= GameManager.ResultCode.Give_up;
            this.gm.GiveUpBattleExit();
        }

        /// <summary>
        /// Normal heals half the current front's base HP, rounded up: base 101 gives ceil(50.5) =
        /// 51. Rare heals the full base HP, and SRare heals 75% of max HP (max 200 gives 150) and
        /// plays the effect on every own unit. The total is capped at max HP, and the label shows
        /// only what was gained: with 180 of 200 and a Rare heal of 50, HP becomes 200 and the
        /// label reads 20.
        /// </summary>
        protected void GetPotion_Heal(GameBattle.GameUtility.ItemLevelType itemLevel, Vector2 position)
        {
            int before = this.gm.currentHP.Value;
            int hp = before;
            this.gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
            switch (itemLevel)
            {
                case GameBattle.GameUtility.ItemLevelType.Normal:
                    hp += Mathf.CeilToInt((float)this.currentBuddy.front.baseHp * 0.5f);
                    this.gm.PlayHealCharaEffect(this.currentBuddy.front, itemLevel, false);
                    break;
                case GameBattle.GameUtility.ItemLevelType.Rare:
                    hp += this.currentBuddy.front.baseHp;
                    this.gm.PlayHealCharaEffect(this.currentBuddy.front, itemLevel, false);
                    break;
                case GameBattle.GameUtility.ItemLevelType.SRare:
                    hp += Mathf.CeilToInt((float)this.gm.currentMaxHP.Value * 0.75f);
                    foreach (var t in this.gm.GetMyUnits())
                    {
                        this.gm.PlayHealCharaEffect(t, itemLevel, false);
                    }
                    break;
            }
            hp = Mathf.Min(hp, this.gm.currentMaxHP.Value);
            this.gm.EmitHealLabel(hp - before, position);
            this.gm.currentHP.Value = hp;
        }

        /// <summary>
        /// Normal gives the current front 1 chakra and Rare gives it 2, while SRare gives 1 to each
        /// own unit. Each gain is both stored as hidden chakra and emitted visibly from the pickup
        /// position. Any other level only plays the sound.
        /// </summary>
        protected void GetPotion_Chakra(GameBattle.GameUtility.ItemLevelType itemLevel, Vector2 position)
        {
            switch (itemLevel)
            {
                case GameBattle.GameUtility.ItemLevelType.Normal:
                    this.currentBuddy.front.AddHiddenChakra(1);
                    this.currentBuddy.front.EmitComboChakra(1, position);
                    this.gm.PlayHealCharaEffect(this.currentBuddy.front, itemLevel, true);
                    break;
                case GameBattle.GameUtility.ItemLevelType.Rare:
                    this.currentBuddy.front.AddHiddenChakra(2);
                    this.currentBuddy.front.EmitComboChakra(2, position);
                    this.gm.PlayHealCharaEffect(this.currentBuddy.front, itemLevel, true);
                    break;
                case GameBattle.GameUtility.ItemLevelType.SRare:
                    foreach (var unit in this.gm.GetMyUnits())
                    {
                        unit.AddHiddenChakra(1);
                        unit.EmitComboChakra(1, position);
                        this.gm.PlayHealCharaEffect(unit, itemLevel, true);
                    }
                    break;
            }
            this.gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        }

        /// <summary>
        /// Coroutine started at the end of the boss fade-in. Id 0 releases sync and ends. Otherwise
        /// it records the id, requests the new map, and waits a frame before removing gimmicks that
        /// belong to the old map. It then queues gimmick loads for each own and back unit, waits
        /// for the map to finish loading, repositions units, and waits for both load coroutines
        /// before releasing sync.
        /// </summary>
        private IEnumerator ChangeLoadMap(uint mapId)
        {
            if (mapId == 0u)
            {
                this.isSyncEvent = false;
                yield break;
            }
            this.cachedChangeMapId.Value = (int)mapId;
            this.gm.srm.MapListClear();
            this.gm.mapManager.ChangeLoadMap(mapId);
            yield return null;
            if (this.gm.gimmickCount != 0)
            {
                // Walks backwards for the same reason as GimmickRefresh: removing the entry at i
                // leaves the lower indices that are still to be checked unchanged.
                for (int i = this.gm.gimmickCount - 1; 0 <= i; i--)
                {
                    if (this.gm.gimmicks[i].isMapGimmick)
                    {
                        this.gm.RemoveGimmick(ref i);
                    }
                }
                yield return null;
            }
            foreach (var unit in this.gm.GetMyUnits())
            {
                this.gm.usc.AddLoadGimmickList(unit.order);
            }
            foreach (var back in this.gm.GetBackUnits())
            {
                this.gm.usc.AddLoadGimmickList(back.order);
            }
            this.gm.ReloadAIUnitGimmick();
            while (!this.gm.mapManager.isFinishedLoadMap)
            {
                yield return null;
            }
            if (this.gm._container.map.isChangeMapChip)
            {
                // floorIndex advances for dead buddies too, so each deck slot keeps its own deploy
                // floor. For example, if slot 2 is dead, slot 3 still goes to floors[3].
                // deployFloors therefore needs at least as many entries as the deck.
                int floorIndex = 0;
                IVector2[] floors = this.gm._container.map.deployFloors;
                CharacterUnit character;
                foreach (GameManager.BuddyUnit buddy in this.accessor.deck)
                {
                    character = (CharacterUnit)buddy;
                    if (character.isAlive)
                    {
                        character.mapPosition = GameManager.MapToAreaCenter(Map.ToPosition(floors[floorIndex]));
                        character.UpdatePushPoint();
                        character.MountController();
                    }
                    floorIndex++;
                }
            }
            this.gm.SetGimmickLoadList();
            this.gm.SetMapGimmick();
            yield return this.gm.StartCoroutine(this.gm.srm.LoadAll());
            yield return this.gm.StartCoroutine(this.gm.LoadEndGimmick());
            this.isSyncEvent = false;
            yield break;
        }
    }

    /// <summary>
    /// Holds a player's life count for a league match. The constructor caps both max and life at 3,
    /// so Remain(5) starts at 3 of 3 and Remain(2) at 2 of 2. Decrement never goes below 0.
    /// </summary>
    public class Remain
    {
        private const int MAX_LIFE = 3;
        private EntangledInt max;
        private EntangledInt life;
        private int total;
        public bool isLife { get { return 0 < this.life.Value; } }
        public int Max { get { return this.max.Value; } }
        public int Life { get { return this.life.Value; } }
        public int getTotal { get { return this.total; } }
        public Remain(int life)
        {
            this.max = new EntangledInt(Mathf.Min(life, 3));
            this.life = new EntangledInt(this.max.Value);
        }
        public void Decrement()
        {
            this.life.Value = Mathf.Max(this.life.Value - 1, 0);
        }
        /// <summary>
        /// Shows life minus 1 life icons and max minus 1 block icons, and always touches indices 0
        /// to 2, so both arrays need at least 3 entries. With life 2 and max 3, lives[0] and
        /// blocks[0..1] are shown.
        /// </summary>
        public void ReflectSprite(UISprite[] lives, UISprite[] blocks)
        {
            int lifeCount = this.life.Value - 1;
            int blockCount = this.max.Value - 1;
            for (int i = 0; i < 3; i++)
            {
                lives[i].enabled = (i < lifeCount);
                blocks[i].enabled = (i < blockCount);
            }
        }
        public void SetTotalLife(int total)
        {
            this.total = total;
        }
        public void Reflect(BattleRemain remain)
        {
            remain.RemoveLifeImmediate(this.life.Value);
        }
        /// <summary>
        /// Positive when a has lost fewer lives than b: a at 3 of 3 against b at 1 of 3 gives 2 - 0
        /// = 2. On equal losses, the stored totals decide, with a's total minus b's. CompareRemain
        /// below is the same comparison without the tie-break.
        /// </summary>
        public static int Result(GameManager.Remain a, GameManager.Remain b)
        {
            int lostB = b.max.Value - b.life.Value;
            int lostA = a.max.Value - a.life.Value;
            if (lostB != lostA)
            {
                return lostB - lostA;
            }
            return a.total - b.total;
        }
        public static int CompareRemain(GameManager.Remain a, GameManager.Remain b)
        {
            int lostB = b.max.Value - b.life.Value;
            int lostA = a.max.Value - a.life.Value;
            return lostB - lostA;
        }
    }

    private class CPUPlayer
    {
        private float think;
        private bool change;
        private GameManager.BuddyUnit buddy;
        private GameManager gm;
        private int tick;
        private bool lastConnect;
        public bool isThink { get { return 0f < this.think; } }
        public bool isDisconnect { get; private set; }
        /// <summary>
        /// Assigning true records the current tick and the connected state, while assigning false
        /// keeps the old tick, so isTimeOut keeps counting from the last contact.
        /// </summary>
        public bool connected { set { this.tick = (this.lastConnect = value) ? Environment.TickCount : this.tick; } }
        /// <summary>
        /// Times out more than 16000 ms after the last recorded contact. The subtraction is on int
        /// tick counts, so it still gives the elapsed time after TickCount wraps around.
        /// </summary>
        public bool isTimeOut { get { return 16000 < Environment.TickCount - this.tick; } }
        public bool isLastConnect { get { return this.lastConnect; } }
        public CPUPlayer()
        {
            this.gm = GameManager.instance;
            this.tick = Environment.TickCount;
            this.isDisconnect = false;
        }
        /// <summary>
        /// The think timer counts down only while the last connection state was true, so a
        /// disconnected CPU does not finish thinking.
        /// </summary>
        public void Update()
        {
            if (!this.lastConnect)
            {
                return;
            }
            this.think -= Time.deltaTime;
        }
        public void Refresh(GameManager.BuddyUnit buddy, float limit)
        {
            this.buddy = buddy;
            // The think delay is drawn uniformly between 25% and 75% of limit, so a limit of 20
            // gives 5 to 15 seconds.
            this.think = (UnityEngine.Random.value * 0.5f + 0.25f) * limit;
            if (buddy != null)
            {
                // The target change flag equals the current one unless the buddy has a living
                // back, the front is not change-bound, and a 10% roll succeeds, in which case it
                // is flipped.
                this.change = (buddy.change ^ (buddy.isBack && buddy.back.isAlive && UnityEngine.Random.value < 0.1f && !buddy.front.buff.isChangeBind()));
            }
        }
        public void SetDisconnect()
        {
            this.isDisconnect = true;
        }
        /// <summary>
        /// Returns true with nothing to do when no buddy is set. If the chosen swap state differs
        /// from the buddy's, it requests the swap and returns false so the caller retries. Once the
        /// flags match, the front's AI action is queued and true is returned.
        /// </summary>
        public bool SetAIActionInfo()
        {
            if (this.buddy == null)
            {
                return true;
            }
            if (this.buddy.change != this.change)
            {
                this.gm.changeMng.SetChangeBuddy(this.buddy);
                return false;
            }
            this.gm.actionMng.SetInfo(this.buddy.front, this.buddy.front.GetAIActionInfo());
            return true;
        }
    }

    private partial class BattleProcessLeague : GameManager.BattleProcessSupport, GameManager.IBattleProcessAccessor
    {
        private Net.CharaData[] host = new Net.CharaData[0];
        private Net.CharaData[] guest = new Net.CharaData[0];
        private GameManager.BattleProcessLeague.LifePack[] hps = new GameManager.BattleProcessLeague.LifePack[0];
        private const float DEFAULT_MULTI_THINK_TIME = 20f;
        private BattleItemLeagueData.Buff hostItemBuff = new BattleItemLeagueData.Buff();
        private BattleItemLeagueData.Buff guestItemBuff = new BattleItemLeagueData.Buff();
        private BattleSpeedManager.Info speedInfo;
        private BattleLeagueContainer lContainer;
        /// <summary>
        /// Starts at -1 and is exposed through alertHP.
        /// </summary>
        private int alertLife = -1;
        private float lastTime = -1f;
        private bool _isNetwork = true;
        private object syncNext = new object();
        private object syncInfo = new object();
        private int emActionIdx;
        private int emActionLen;
        private GameManager.BuddyUnit[] hostDeck = new GameManager.BuddyUnit[0];
        private GameManager.BuddyUnit[] guestDeck = new GameManager.BuddyUnit[0];
        private GameManager.Remain remainHost;
        private GameManager.Remain remainGuest;
        private BattleRemain remainUIHost;
        private BattleRemain remainUIGuest;
        private const int CIRCLE_TEXTURE_SIZE = 110;
        private LeagueParamData.Limit limit;
        private BattleVSResultManager vsResultMng = new BattleVSResultManager();
        private BattleItemLeagueData itemData;
        private BetterList<BattleItemLeagueData.Item> leagueItemList;
        private LeagueParamData.Sound lSound;
        private BattleItemManager.LeagueItemStatus getItemStatus;
        private float multiThinkTime;
        private bool isStartHost;
        private bool isInitialized;
        private GameManager.ResultCode disconnectResult;
        private bool isCPU;
        private GameManager.CPUPlayer cpu;
        private ExternalData.LeagueBattleReport lbr;
        private BattleNetworkTimer clockTimer;
        private BattleNetworkTimer countTimer;
        private bool isNextUnit;
        private bool receiveNext;
        private Texture2D circleTexture;
        private BattleSpeedManager speedMng;
        private BattleSpeedViewer bsViewer;
        private BattleUILeagueName bLeagueName;
        /// <summary>
        /// Yields the host deck before the guest deck, and within each buddy the front before the
        /// back, skipping any missing position.
        /// </summary>
        protected override IEnumerable<CharacterUnit> allUnits
        {
            get
            {
                foreach (GameManager.BuddyUnit buddy in this.hostDeck)
                {
                    if (buddy.isFront)
                    {
                        yield return buddy.front;
                    }
                    if (buddy.isBack)
                    {
                        yield return buddy.back;
                    }
                }
                foreach (GameManager.BuddyUnit buddy in this.guestDeck)
                {
                    if (buddy.isFront)
                    {
                        yield return buddy.front;
                    }
                    if (buddy.isBack)
                    {
                        yield return buddy.back;
                    }
                }
            }
        }
        protected override int getCurrentDeckIndex
        {
            get
            {
                return this.index;
            }
        }
        protected override GameManager.IBattleProcessAccessor accessor
        {
            get
            {
                return this;
            }
        }
        public bool isAutoMode
        {
            get { return false; }
        }
        /// <summary>
        /// Writes are ignored until limit is set, and are then clamped between 0 and
        /// GetThinkLimit().
        /// </summary>
        public float thinkTime
        {
            get
            {
                return this.multiThinkTime;
            }
            set
            {
                if (this.limit != null)
                    this.multiThinkTime = Mathf.Clamp(value, 0f, this.GetThinkLimit());
            }
        }
        public int selectDeck
        {
            get
            {
                return 0;
            }
        }
        public IEnumerable<GameManager.BuddyUnit> view
        {
            get
            {
                return this._deck;
            }
        }
        /// <summary>
        /// Only guest fronts are listed, so guest back units are not counted as enemies here.
        /// </summary>
        public IEnumerable<CharacterUnit> enemies
        {
            get
            {
                GameManager.BuddyUnit[] guests = this.guestDeck;
                for (int i = 0; i < guests.Length; i++)
                {
                    GameManager.BuddyUnit buddy = guests[i];
                    if (buddy.isFront)
                    {
                        yield return buddy.front;
                    }
                }
                yield break;
            }
        }
        public IEnumerable<GameManager.BuddyUnit> deck
        {
            get
            {
                return this.hostDeck;
            }
        }
        public IEnumerable<GameManager.BuddyUnit> deck2
        {
            get
            {
                return this.guestDeck;
            }
        }
        /// <summary>
        /// A CPU opponent also reports as networked, so CPU matches go through the same network
        /// paths. isSyncWait below waits only on a real connection.
        /// </summary>
        public bool isNetwork
        {
            get
            {
                return this._isNetwork || this.isCPU;
            }
        }
        public bool isMountOffset
        {
            get
            {
                return false;
            }
        }
        public bool isSyncWait
        {
            get
            {
                return this._isNetwork && !this.gm.connecter.isSync;
            }
        }
        public string BossBGM
        {
            get
            {
                return "bgm_6_battle_boss";
            }
        }
        public int deadBossId
        {
            get
            {
                return 0;
            }
        }
        public int alertHP
        {
            get
            {
                return this.alertLife;
            }
        }
        public bool blind
        {
            set
            {
                this.SetBlind(value);
            }
        }
        public bool isBattleStateChange
        {
            get
            {
                return !this.vsResultMng.IsUpdate();
            }
        }
        public BattleProcessLeague()
        {
            BattleSpeedIcon.Reset();
        }
        public SpriteEffectController CreateStartEffect()
        {
            return this.gm.CreateBattleStartEffect();
        }
        public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
        {
            // Uses the host or guest shadow depending on whether the unit is under player control,
            // and falls back to a generic shadow on the panel centre root when that call returns
            // null.
            SpriteEffectController spriteEffectController = unit.isPlayerControl ? this.gm.CreateShadowEffect_LHost() : this.gm.CreateShadowEffect_LGuest();
            return spriteEffectController ?? this.gm.CreateShadowEffect(this.gm.container.panelCenterRoot);
        }
        /// <summary>
        /// Restores the starting rosters from interrupted-battle data, storing the start units as
        /// host and the start enemies as guest.
        /// </summary>
        private void ImmediateInterruptedData(Net.BattleInterruptedData data)
        {
            this.host = data.startUnits;
            this.guest = data.startEnemies;
        }
        public void InterruptedSetUp()
        {
        }
    }
}
