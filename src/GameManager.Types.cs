/*
 * Declares the tower battle's phase step and the enums, interfaces and delegate shared by
 * GameManager's battle code. NextPhase reads and writes the single `phase` value, moving it one
 * step per call. Its branches depend on isInterruptedSetUp, whether the current buddy's front unit
 * is present and unbound, and each team's deck HP. Some steps hand their target phase to
 * CheckDestroyToNextPhase instead of assigning it directly. DeployMarker lazily builds a front and
 * a back marker effect through GameManager, moves them together and keeps one visibility flag for
 * both.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Net;
using GameBattle;
using static GameBattle.GameUtility;
using GuideType = UnitThumbnailBase.GuideType;
using DamageType = DamageCountLabel.DamageType;


public partial class GameManager : MonoBehaviour
{
	partial class BattleProcessTower : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Advances `phase` by exactly one transition. StepSetup, StepReady, StepUpdate,
		/// RefreshVSResult and VSResult have no case, so calling this in those phases leaves
		/// `phase` unchanged.
		/// </summary>
		void NextPhase()
		{
			switch(phase) {
			case Phase.Start:
				// When isInterruptedSetUp is set, the ChangeDeck, ChangeWait and ChangeStart
				// sequence is skipped and play resumes at TurnChange.
				if(isInterruptedSetUp) {
					phase = Phase.TurnChange;
				}
				else {
					phase = Phase.ChangeDeck;
				}
				break;
			case Phase.ChangeDeck:
				phase = Phase.ChangeWait;
				break;
			case Phase.ChangeWait:
				phase = Phase.ChangeStart;
				break;
			case Phase.ChangeStart:
				// The deck-change sequence ends at RefreshWait, which leads to WaveSetup, so a
				// deck change always rejoins the wave loop.
				phase = Phase.RefreshWait;
				break;
			case Phase.WaveSetup:
				phase = Phase.WaveAttack;
				break;
			case Phase.WaveAttack:
				phase = Phase.WaveAtkEnd;
				break;
			case Phase.WaveAtkEnd:
				// WaveAtkEnd, TurnChange, TurnUpdate and EnemyEnd pass their intended successor to
				// CheckDestroyToNextPhase rather than setting `phase` here.
				CheckDestroyToNextPhase(Phase.TurnChange);
				break;
			case Phase.TurnChange:
				CheckDestroyToNextPhase(Phase.Prepared);
				break;
			case Phase.Prepared:
				// The player gets Touch and then Action only if the front unit exists and is not
				// bound. Otherwise Bind skips the action, and both routes meet at TurnUpdate.
				if(currentBuddy.isFront && !currentBuddy.front.buff.isBind()) {
					phase = Phase.Touch;
				}
				else {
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
				CheckDestroyToNextPhase(Phase.RefreshWait);
				break;

			case Phase.RefreshWait:
				phase = Phase.WaveSetup;
				break;
			case Phase.RefreshGameClear:
				phase = Phase.GameClear;
				break;
			case Phase.RefreshGameOver:
				// Checks teams 2, 1 and 0 in that order. The first team with HP above zero gives
				// TeamDefeat, which returns to ChangeDeck, and the return skips the assignment
				// below. For deckHP {0, 50, 0}, team 2 fails, team 1 passes, and the result is
				// TeamDefeat. Only when all three are at zero or below does play go to
				// GameOverTowerSetup.
				for(var team = 2; team >= 0; team--) {
					if(deckHP[team].Value > 0) {
						phase = Phase.TeamDefeat;
						return;
					}
				}
				phase = Phase.GameOverTowerSetup;
				break;
			case Phase.NextFloor:
				phase = Phase.Start;
				break;
			// GameClear has no successor, so repeated calls keep the battle in GameClear.
			case Phase.GameClear:
				break;
			case Phase.GiveUp:
				// GiveUp and GameOver both lead to Recovery, which goes back to RefreshWait.
				phase = Phase.Recovery;
				break;
			case Phase.GameOverTowerSetup:
				phase = Phase.GameOverTower;
				break;
			case Phase.GameOverTower:
				phase = Phase.GameOver;
				break;
			case Phase.GameOver:
				phase = Phase.Recovery;
				break;
			case Phase.TeamDefeat:
				phase = Phase.ChangeDeck;
				break;
			case Phase.Recovery:
				phase = Phase.RefreshWait;
				break;
			}
		}

		public void Report(BattleCompute.ComputeResult result)
		{
		}

		public void Destroy()
		{
		}

		/// <summary>
		/// Holds a pair of deploy marker effects that share one position and one visibility flag.
		/// </summary>
		class DeployMarker
		{
			SpriteEffectController	front;
			SpriteEffectController	back;
			bool					enabled;

			public DeployMarker()
			{
			}

			public SpriteEffectController DeployCreate(GameManager gm, SpriteEffectController syncEffect, int index)
			{
				// The markers are created on the first call and reused afterwards, so repeated
				// calls only re-initialise them.
				front = front ?? gm.CreateDeployFrontMarkerEffect();
				back = back ?? gm.CreateDeployBackMarkerEffect();

				InitEffect(front, index);
				InitEffect(back, index);

				// Returns the effect that playback follows: syncEffect when one is given,
				// otherwise the front marker.
				if(syncEffect) {
					front.SetSyncPlayer(syncEffect);
				}

				return syncEffect ?? front;
			}

			public void SetDeployPosition(IVector2 deployFloor)
			{
				// Converts the floor cell to a map position, centres it in its area and flips Y
				// for local space. DeployCreate must run first, because front and back are still
				// null before then.
				Vector2 position = MapToAreaCenter(Map.ToPosition(deployFloor)).FlipY();
				front.cachedTransform.localPosition = position;
				back.cachedTransform.localPosition = position;
			}

			public void SetActive(bool enabled)
			{
				// The null checks make SetActive valid before DeployCreate. The flag is stored
				// anyway, so markers created later start with this visibility.
				if(front) {
					front.SetActive(enabled);
				}
				if(back) {
					back.SetActive(enabled);
				}

				this.enabled = enabled;
			}

			void InitEffect(SpriteEffectController ef, int index)
			{
				ef.OffsetFrame(2);
				ef.PlayEffectLabelNext(ref index, true);
				// Applies the last flag passed to SetActive, so re-initialised markers keep the
				// current visibility.
				ef.SetActive(enabled);
			}
		}
	}

	public interface ILostData
	{
		void UpdateReset();
		bool LostUpdate();
		void Trash();
	}

	public interface ITask
	{
		bool isEnd { get; }
		void Setup();
		void UpdateReset();
		void Update();
		void Final();
	}

	private interface IBattleProcessAccessor
	{
		//
		// Access list.
		//
		IEnumerable<BuddyUnit>	deck { get; }
		IEnumerable<BuddyUnit>	deck2 { get; }
		IEnumerable<CharacterUnit>	enemies { get; }
		IEnumerable<BuddyUnit>	view { get; }
		BuddyUnit[]				deckList { get; }
		List<CharacterUnit>		enemyList { get; }
		BuddyUnit				selectBuddy { get; }
		bool					isAutoMode { get; }
		float					thinkTime { get; set; }
		int						selectIndex { get; }
		int						selectDeck { get; }
		Phase					phase { get; set; }
		bool					isBattleStateChange { get; }
		int						turn { get; }
		bool					selector { get; }
		bool					isNetwork { get; }
		bool					isMountOffset { get; }
		bool					isSyncWait { get; }
		string					BossBGM { get; }
		int						deadBossId { get; }
		int						changeMapId { get; }
		ResultCode				resultCode { get; }
		int						alertHP { get; }
		bool					blind { set; }

		//
		// Access callbacks.
		//
		SpriteEffectController CreateStartEffect();
		SpriteEffectController CreateShadowEffect(CharacterUnit unit);
		void InterruptedSetUp();
		void Initialize();
		IEnumerator StartUp();
		void LoadEnd();
		void NextLoadMap();
		void NextLoadEnd();
		HpBar CreateHpBar();
		bool DisconnectCheck();
		void ReceiveMarker(int index, Vector2 point);
		void ReceiveStamp(int index, int stampId);
		void PrevFixedUpdate(bool battleUpdate);
		void Update();
		void FixedUpdate(bool battleUpdate);
		void ReceiveInfo(BattleInfoConnecter.ConnectInfo info);
		void Next();
		void GetPotion(BattleItemManager.PotionType type, ItemLevelType itemLevel, Vector2 position);
		void InterruptedInternal(Net.BattleInterruptedData interruptedData);
		void IsWaveTurn();
		void HealHPBarEffect();
		void AddComboChakra(IModuleAccessor module);
		void EmitComboChakra(IModuleAccessor module, Vector2 position);
		bool BeatOffEnemy(CharacterUnit unit);
		void FadeInWhiteBoard();
		void FadeOutWhiteBoard();
		void NextBossSetting(CharacterUnit unit);
		void CallGameOver();
		void GiveUpBattleExit();
		void Report(BattleCompute.ComputeResult result);
		void Destroy();
	}

	/// <summary>
	/// Initialize and INITIALIZE are aliases for Start (value 0), so a case on Start also matches
	/// them. The other members number upward from 1 in declaration order.
	/// </summary>
	public enum Phase
	{
		Start,
		Initialize = Start,
		INITIALIZE = Start,
		ChangeDeck,
		ChangeWait,
		ChangeStart,
		WaveSetup,
		WaveAttack,
		WaveAtkEnd,
		StepSetup,
		StepReady,
		StepUpdate,
		TurnChange,
		Prepared,
		Touch,
		Action,
		Bind,
		TurnUpdate,
		EnemyPrepared,
		EnemySetUp,
		EnemyAction,
		EnemyEnd,
		RefreshWait,
		RefreshGameOver,
		RefreshGameClear,
		RefreshVSResult,
		NextFloor,
		GameClear,
		GameOverTowerSetup,
		GameOverTower,
		GameOver,
		VSResult,
		TeamDefeat,
		GiveUp,
		Recovery,	// 撤退後処理
	}

	/// <summary>
	/// Values are bit flags stored in a ushort and can be combined, for example Victory | TurnLimit
	/// = 1 + 16 = 17. Null, Disconnection and Give_up are aliases for other members, and
	/// EnemyGiveUp (1 &lt;&lt; 15 = 32768) is the highest bit a ushort holds.
	/// </summary>
	public enum ResultCode : ushort
	{
		Init		=      0,
		Null		= Init,
		Victory		= 1 << 0,
		Defeat		= 1 << 1,
		Draw		= 1 << 2,
		End			= 1 << 3,
		TurnLimit	= 1 << 4,
		LeagueCPU	= 1 << 5,
		MultiCPU	= 1 << 6,
		Disconnect	= 1 << 12,
		Disconnection	= Disconnect,
		EnemyDisconnect	= 1 << 13,
		EnemyDisconnection	= EnemyDisconnect,
		GiveUp			= 1 << 14,
		Give_up			= GiveUp,
		EnemyGiveUp		= 1 << 15,
	}

	private enum ProgressStartLoad
	{
		Start,
		Sync,
		Setting,
		MarkerMng,
		ActionMng,
		TouchMng,
		LabelMng,
		WaveMng,
		ChangeMng,
		ClearMng,
		FailedMng,
		ScreenMng,
		TimeMng,
		BoostMng,
		ItemMng,
		ConnectMng,
		InterruptedData,
		MapManager,
		Unit,
		BackUnit,

		/// <summary>
		/// Max equals BackUnit (19), the last step, so it is an inclusive bound and the step count
		/// is Max + 1 = 20.
		/// </summary>
		Max = BackUnit,
	}

	private enum ProgressNextLoadMap
	{
		Start,
		LoadMap,
		InterruptedData,
		MarkerMng,
		BGM,
		Unit,
		BackUnit,
		MapManager,
		LoadAll,
		Setting,

		/// <summary>
		/// Max equals Setting (9), the final step, giving ten steps from Start to Setting.
		/// </summary>
		Max = Setting,
	}

	/// <summary>
	/// A coroutine that creates effects for a map gimmick from its status and hands them to
	/// `success` as an array.
	/// </summary>
	public delegate IEnumerator delegate_CreateMapGimmickEffect(Gimmick.Status status, Action<SpriteEffectController[]> success);
}
