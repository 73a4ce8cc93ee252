/*
 * Runs a one-on-one league battle between a host deck and a guest deck. UnitDeckSetup builds units
 * from network data and registers each buddy with the speed manager, which calls ActiveBuddy when
 * that buddy may act; NextPhase then steps a phase machine. At turn change and turn end,
 * CheckDestroyToNextPhase tests wipe-outs and the turn limit, and ResultCodeReflect fixes win,
 * loss or draw, wires the result screen and sends the result. HP lives in LifePack entries in hps:
 * slots 0–5 belong to the defender side and 6–11 to the attacker side. Item pickups apply heals,
 * chakra, buffs and binds, some through timers on the speed manager.
 */
using UnityEngine;
using BattleScript;
using GameBattle;
using System.Linq;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;
using ItemLevelType = GameBattle.GameUtility.ItemLevelType;
using IModuleAccessor = GameBattle.GameUtility.IModuleAccessor;

/// <summary>
/// 1対1の処理を司る
/// </summary>
public partial class GameManager : MonoBehaviour
{
	#region interface
	/// <summary>
	/// バトルの処理を共通化.
	/// version1.4
	/// </summary>
	private partial class BattleProcessLeague : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Per-unit HP record. hp and max stay null until CreateHP and CreateMax run, and getLife
		/// reports 0 in the meantime.
		/// </summary>
		private class LifePack
		{
			private EntangledInt hp;

			private EntangledInt max;

			private CharacterUnit owner;

			public LifePack(CharacterUnit owner)
			{
				this.owner = owner;
			}
								
			public EntangledInt	currentHP	{ get { return hp; } }
			public EntangledInt currentMaxHP{ get { return max; } }
			public int getLife				{ get { return hp != null ? hp.Value : 0; } }

			public EntangledInt CreateHP(int hp)
			{
				this.hp = new EntangledInt(hp);
				return this.hp;
			}

			public EntangledInt CreateMax(int max)
			{
				this.max = new EntangledInt(max);
				return this.max;
			}

			/// <summary>
			/// Heals or damages by a fraction of max, rounded up: max 1000 and rate 0.3 give +300.
			/// A missing, unmounted or dead owner returns 0 and leaves HP unchanged.
			/// </summary>
			public int CalculateRate(float rate)
			{
				if (!owner || !owner.isFieldMount || !owner.isAlive)
					return 0;

				return Calculate(Mathf.CeilToInt(max.Value * rate));
			}

			public int CalculateValue(int value)
			{
				if (!owner || !owner.isFieldMount || !owner.isAlive) return 0;

				return Calculate(value);
			}

			/// <summary>
			/// Clamps the new HP into 0..max and returns the change actually applied: hp 900, max
			/// 1000, value +300 gives hp 1000 and returns 100. UpdateAlive runs after the write, so
			/// a drop to 0 is reflected right away.
			/// </summary>
			private int Calculate(int value)
			{
				int befor = hp.Value;
				int after;
				hp.Value = after = Mathf.Clamp(befor + value, 0, max.Value);

				owner.UpdateAlive();
				return after - befor;
			}
		}

		public override void HealHPBarEffect() { }
						
		/// <summary>
		/// ユニット達を構築し、マップへ配置
		/// </summary>
		/// <param name="datas">生成データ</param>
		/// <param name="buddys">配置先のバディ</param>
		/// <param name="itemBuff">アイテムバフ情報</param>
		/// <param name="life">残りユニット数</param>
		void UnitDeckSetup(Net.CharaData[] datas, BuddyUnit[] buddys, BattleItemLeagueData.Buff itemBuff, out Remain life)
		{
			int rI = 0;
			// Walks the data from the end. Entry i goes to buddy i/2, in the front slot if i is
			// even and the back slot if it is odd: i = 5 goes to buddys[2].back. Null entries are
			// skipped and not counted.
			for (int i = datas.Length - 1; 0 <= i; --i)
			{
				Net.CharaData data = datas[i];
				if (data == null) continue;

				int buddyIndex = i / 2;
				CharacterUnit unit = (i % 2 == 0 ? buddys[buddyIndex].front : buddys[buddyIndex].back);

				// ユニット生成
				unit = SetUnitData(unit, data, GameConfig.BattleMode.League);

				// The league smoke effect is tried first, and the generic one is used when it
				// returns null.
				unit.SetSmokeEffectCreateCall(() => gm.CreateSmokeEffect_League() ?? gm.CreateSmokeEffect());

				// リーグモード専用ゲージ設定
				unit.LeagueInitGauge(circleTexture);

				// アイテムバフ情報入力
				unit.SetItemBuff(itemBuff);

				unit.buff.TimerBuffStart();

				// Attacker-side units get the enemy field and units as their own deck and the
				// player's as the opposing deck, so their targeting sees the right side.
				if (unit.isAttacker)
				{
					unit.SetFieldBuff(gm.GetEmField);
					unit.SetFieldBuffEnemy(gm.GetMyField);
					unit.SetCurrentDeck(gm.GetEmUnits());
					unit.SetEnemyDeck(gm.GetMyUnits());
					unit.SetTargetSelectCall(gm.GetEnemyTargetDeck);
				}

				LoadUnit(unit);

				rI += 1;
			}

			// The remaining-unit counter equals the number of non-null entries, not the deck size.
			life = new Remain(rI);

			// バディ数分
			for (int i = 0, liI = buddys.Length; i < liI; ++i)
			{
				BuddyUnit buddy = buddys[i];

				buddy.turnRate = speedInfo.waitTurn;

				buddy.frame.AttrInit(buddy);

				// Layout is applied to every buddy before buddy buffs are linked below.
				buddy.ChangeLeagueLayout(itemBuff, alertLife);

				// バックバディがいた場合
				if (buddy.isBack)
				{
					// フロントバディもいれば
					if (buddy.isFront)
					{
						// When both slots are filled, each unit buffs the other. A back unit alone
						// is instead registered with the change manager so it can swap in.
						buddy.front.SetBuddyBuff(buddy.back, false);

						buddy.back.SetBuddyBuff(buddy.front, false);
					}
					else
					{
						// 交代登録
						gm.changeMng.SetChangeBuddy(buddy);
					}
				}

				// Start points are handed out by buddy order, and buddies past the end of the
				// array reuse the last entry: with 3 points, buddy 5 gets point[2].
				int[] point = speedInfo.startActivePoint;
				// スピード順にユニットの初動アクティブを設定している
				speedMng.AddUnitProcess(buddy, point[Mathf.Min(i, point.Length - 1)], ActiveBuddy);
			}
		}

		void ActiveBuddy(BuddyUnit buddy)
		{
			// ユニットが持つデッキインデックス取得
			int bIdx = ArrayExtention.IndexOf(_deck, buddy);

			// UNITが死んでいたらreturn
			if (bIdx < 0) return;

			// 選出待ち状態に変更
			if (!UpdateSelectBuddy(bIdx)) return;

			// ユニット行動 or 回復アイテムの使用 へ移行する
			index = bIdx;
			// isNextUnit is what NextPhase checks at StepUpdate to move on to TurnChange instead
			// of looping back to StepReady.
			isNextUnit = true;

			// Potions are queued each time a buddy becomes active, so items appear on the same
			// speed timeline as units.
			CheckEmitPotion();
		}

		/// <summary>
		/// 現状の状態を次へ
		/// </summary>
		void NextPhase(bool isWin)
		{
			// A win goes straight to VSResult; otherwise the refresh step runs first.
			phase = isWin ? Phase.VSResult : Phase.RefreshVSResult;
		}

		/// <summary>
		/// Normal cycle: Start to RefreshWait to StepSetup to StepReady to StepUpdate, then either
		/// TurnChange or back to StepReady. TurnChange leads to Prepared, Touch, Action, TurnUpdate
		/// and back to RefreshWait. Bind rejoins at TurnUpdate, and terminal phases stay put.
		/// </summary>
		void NextPhase()
		{
			switch (phase)
			{
				case Phase.Start:
					phase = Phase.RefreshWait;
					break;
				case Phase.StepSetup:
					phase = Phase.StepReady;
					break;
				case Phase.StepReady:
					phase = Phase.StepUpdate;
					break;
				case Phase.StepUpdate:
					phase = isNextUnit ? Phase.TurnChange : Phase.StepReady;
					break;
				case Phase.TurnChange:
					// At TurnChange the limit check uses the current turn. At TurnUpdate, isEnd
					// adds one, so it looks at the turn about to start.
					CheckDestroyToNextPhase(Phase.Prepared, false);
					break;
				case Phase.Prepared:
					phase = Phase.Touch;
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
					CheckDestroyToNextPhase(Phase.RefreshWait, true);
					break;
				case Phase.RefreshWait:
					phase = Phase.StepSetup;
					break;
				case Phase.RefreshGameOver:
					phase = Phase.GameOver;
					break;
				case Phase.RefreshGameClear:
					phase = Phase.GameClear;
					break;
				case Phase.RefreshVSResult:
					phase = Phase.VSResult;
					break;
				case Phase.GameClear:
					break;
				case Phase.GiveUp:
					break;
				case Phase.GameOver:
					break;
				default:
					//エラーは吐かない
					break;
			}
		}
		#endregion

		#region リーザルト
		public void Report(BattleCompute.ComputeResult result)
		{
			// lbr fields are passed by ref so the result can replace the recorded max damage,
			// character id and player flag.
			result.DamageReport(ref lbr.maxDamage, ref lbr.charaId, ref lbr.isDamagePlayer);
		}
		#endregion

		#region 破棄処理
		public void Destroy()
		{
			// Fields are nulled after release, so a second Destroy call skips the managers that
			// are already gone.
			if (leagueItemList != null)
				leagueItemList.Release();

			leagueItemList = null;

			getItemStatus = null;

			if (speedMng != null)
				speedMng.Destroy();

			speedMng = null;

			vsResultMng.Destroy();

			HpBar.gDestroy();

			GameUtility.SafeDestroy(ref circleTexture);

			// リザルトに移行し、ルームから抜ける処理をコールバックでやってたりするので、
			// 全ての処理が終わってからルームを抜ける処理を行います
			if (_isNetwork && SingleObject<MultiplayManager>.isInstance)
			{
				MultiplayManager mng = SingleObject<MultiplayManager>.instance;

				// The connection is stopped only while still in a room, after the other teardown
				// steps.
				if (mng.CurrentRoom != null)
					mng.ConnectStop();
			}
		}
		#endregion

		#region 進行アサーション

		private void CheckDestroyToNextPhase(Phase nextPhase, bool isEnd)
		{
			// どちらかが先に全滅していたら
			bool isHostLose = remainHost.isLife == false;
			bool isGuestLose = remainGuest.isLife == false;
			bool isLastTurn = limit.isTurnLimit(_turn.Value + (isEnd ? 1 : 0));

			// The battle ends on the turn limit or when both sides are wiped out. The remaining HP
			// totals are then what decide the result.
			if (isLastTurn || (isHostLose && isGuestLose))
			{
				// どちらかの勝ち負けを三項演算子で分岐
				if (isLastTurn) countTimer.SetCount(0);

				// バトル終了状態
				this._resultCode |= ResultCode.End;

				int hostLife = 0;
				int guestLife = 0;
				// Adds getLife over all twelve slots; unset slots count as 0.
				for (int i = 5; 0 <= i; --i)
				{
					hostLife += hps[i].getLife;
					guestLife += hps[i + 6].getLife;
				}

				// 残りHP総和を各キャラに入力
				remainHost.SetTotalLife(hostLife);
				remainGuest.SetTotalLife(guestLife);


				// Results are ordered from the local side's view: a positive value becomes
				// Victory, negative Defeat and zero Draw.
				int result = (isStartHost ? Remain.Result(remainHost, remainGuest) : Remain.Result(remainGuest, remainHost));

				// 勝利リーグ情報
				this._resultCode |= result != 0 ? result > 0 ? ResultCode.Victory : ResultCode.Defeat : ResultCode.Draw;

				ResultCodeReflect();
			}
			else if (isHostLose || isGuestLose)
			{
				// なんか処理が怪しいけどここだけは直感的に
				if (isStartHost == isHostLose)
				{
					// The local side is the host when isStartHost is set. With isStartHost true
					// and the host wiped out, the result is Defeat; with isStartHost false, the
					// same wipe-out is Victory.
					_resultCode |= ResultCode.Defeat;
				}
				else
				{
					_resultCode |= ResultCode.Victory;
				}

				ResultCodeReflect();
			}
			// どっちも生き残っていたら遷移先に推移する
			else
				phase = nextPhase;
		}

		void ResultCodeReflect()
		{
			// If a menu, give-up confirm, character detail or settings screen is open, the view
			// returns to Battle_Main before the result plays.
			TransitMode mode = (TransitMode)ed.transitParam.to;
			switch(mode)
			{
				case TransitMode.Battle_Menu:
				case TransitMode.Battle_GiveUpConfirm:
				case TransitMode.Battle_GiveUp:
				case TransitMode.Battle_CharaDetail:
				case TransitMode.Battle_OtherMenu_Setting:
					gm.bpMng.sm.TransitTo(TransitMode.Battle_Main);
					break;
			}

			// A non-zero remain comparison picks the remain-even draw effect instead of the plain
			// even effect; the value is captured for the callback.
			int resultRemain = Remain.CompareRemain(remainHost, remainGuest);

			vsResultMng.SetCreateVictoryEffectCallBack(gm.CreateVictoryEffect_League);
			vsResultMng.SetCreateDefeatEffectCallBack(gm.CreateDefeatEffect_League);
			vsResultMng.SetCreateDrawEffectCallBack(() => resultRemain != 0 ? gm.CreateRemainEvenEffect() : gm.CreateEvenEffect());
			vsResultMng.SetCreateResultUnitNameLabel(CreateResultUnitNameLabel);
			vsResultMng.SetCreateResultScoreLabel(CreateResultScoreLabel);

			phase = Phase.RefreshVSResult;

			uint turn = (uint)gm.getTurn;
			uint combo = (uint)gm.getMaxCombo;
			// The give-up flag is sent as 1 or 0.
			uint giveup = (uint)(IsResultMatch(_resultCode, ResultCode.GiveUp) ? 1 : 0);

			// 勝敗が確定したら周回終了リクエストを送ります
			// 必要なのは毎ターン終了処理ではなく勝敗判定した時です
			// 勝たなければ周回は終了できないので
			if (IsResultMatch(_resultCode, ResultCode.Victory))
			{
				// The first argument 1, 2 or 3 matches the Win, Lose and Draw values of
				// LeagueResultType. Each branch also picks the exit callback for the result
				// screen.
				ed.SetLeagueResultData(1, giveup, turn, combo);
				ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Win);

				vsResultMng.SetEndCallBack(gm.ClearBattleExit);
			}
			else if (IsResultMatch(_resultCode, ResultCode.Defeat))
			{
				ed.SetLeagueResultData(2, giveup, turn, combo);
				ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Lose);

				vsResultMng.SetEndCallBack(gm.FailedBattleExit);
			}
			else if (IsResultMatch(_resultCode, ResultCode.Draw))
			{
				ed.SetLeagueResultData(3, giveup, turn, combo);
				ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Draw);

				vsResultMng.SetEndCallBack(gm.DrawBattleExit);
			}
			// The result is sent after the branches, whatever the outcome.
			SendLeagueResult();
		}
		#endregion

		#region ユニット操作

		/// <summary>
		/// キャラの撃破メソッド
		/// </summary>
		/// <param name="unit">死んだキャラ</param>
		/// <returns>撃破できたかどうか</returns>
		protected override bool DefeatUnit(CharacterUnit unit)
		{
			// 死んだユニットのバディを取得
			BuddyUnit buddy = unit.currentBuddy;

			// 見た目死んだよ感の為にグレー表示
			unit.SetIconColor(Color.gray);

			// 死んだら無条件でバフを取り除く
			unit.RemoveBuddyBuff();

			// 攻撃側が破棄しているのなら、
			// ここではbit演算子を使用して対象の表記を行います
			if (unit.isDefender)
			{
				// Defender units belong to the host side. The bit position is deck index times 2,
				// plus 1 when the unit was not the starting front: buddy 2's back unit sets 1 << 5
				// = 32. startFront is used, so swapping positions does not change a unit's bit.
				remainHost.Decrement();

				// HP表示を更新
				remainUIHost.RemoveLife(unit);

				// 1ビット
				int bitUnit = 1;

				// ユニットインデックスを取得し2を掛ける
				int bitIdx = ArrayExtention.IndexOf(hostDeck, buddy) * 2;

				// フロント座標ならその数値を、バック座標なら数値＋１する
				int bitCalc = (buddy.startFront == unit ? 0 : 1);

				// 誰が死んだかわかるように
				// ビット演算
				int rslt = bitUnit << (bitIdx + bitCalc);

				// 結果が先行か後攻で書き込む
				if (isStartHost)
					lbr.deadUnit_Player |= rslt;
				else
					lbr.deadUnit_Opponent |= rslt;

				// The host deck is passed first for a host unit; the guest branch reverses the
				// order.
				unit.DefeatAction(hostDeck, guestDeck);
			}
			else
			{
				// Same bit layout as the host branch, but the mask chosen is swapped, so each mask
				// always describes one fixed side from the local view.
				remainGuest.Decrement();

				// HP表示を更新
				remainUIGuest.RemoveLife(unit);

				// 1ビット
				int bitUnit = 1;

				// ユニットインデックスを取得し2を掛ける
				int bitIdx = ArrayExtention.IndexOf(guestDeck, buddy) * 2;

				// フロント座標ならその数値を、バック座標なら数値＋１する
				int bitCalc = (buddy.startFront == unit ? 0 : 1);

				// 誰が死んだかわかるように
				// ビット演算
				int rslt = bitUnit << (bitIdx + bitCalc);

				// 結果で先行か後攻で書き込む
				if (isStartHost)
					lbr.deadUnit_Opponent |= rslt;
				else
					lbr.deadUnit_Player |= rslt;

				unit.DefeatAction(guestDeck, hostDeck);
			}

			// Always reports the unit as defeated.
			return true;
		}

		/// <summary>
		/// ユーザーが敗者になったときの処理遷移
		/// </summary>
		void DefeatedResultRefrect()
		{
			// Both decks are processed, host first.
			DefeatedResultRefrect(hostDeck);
			DefeatedResultRefrect(guestDeck);
		}

		/// <summary>
		/// 死んでない人を攻撃してくる敵を死なせる処理
		/// </summary>
		/// <param name="deck">現在の敵デッキ</param>
		void DefeatedResultRefrect(BuddyUnit[] deck)
		{
			// 降順式でユニット取得
			for (int i = deck.Length - 1; 0 <= i; --i)
			{
				BuddyUnit buddy = deck[i];

				// 死んでない判定
				bool isFrontLive = false;
				// isFrontLive stays false when there is no front unit, so a living back unit is
				// swapped in.
				if (buddy.isFront)
				{
					// 生きている判定
					isFrontLive = buddy.front.isAlive;

					// トドメ演出遷移
					buddy.front.DefeatFriendResultRefrect(true);
				}

				// バックユニットがいるとき
				if (buddy.isBack)
				{
					// フロントが死んでいて、バックユニットが生きている場合
					if (!isFrontLive && buddy.back.isAlive)
					{
						// 一応消しておく
						buddy.back.RemoveBuddyBuff();

						// バックの交代処理に遷移
						gm.changeMng.SetChangeBuddy(buddy, true);

						// フロントをトドメ演出に遷移
						buddy.front.DefeatFriendResultRefrect(true);
					}
					else
					{
						// バックは文句なしでトドメ演出に遷移
						buddy.back.DefeatFriendResultRefrect(false);
					}
				}
			}
		}

		/// <summary>
		/// Waits until finish effects, queued sync actions and ActionUpdate are all done. It then
		/// builds the result manager once, while IsUpdate is false, and updates it every frame
		/// after that.
		/// </summary>
		void UpdateVSResult()
		{
			// ユニットの死亡テーブル更新終了時 且つ バトル終了確定時
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);

			// ユニットの倒れる処理が終わっていないとき
			if (gm.finishEffect) return;

			// アクション予約がされているとき
			if (gm.syncActions.Any()) return;

			// アクションの更新メソッドが終わっていないとき
			if (!gm.actionMng.ActionUpdate()) return;

			// もし未生成だったら
			if (!vsResultMng.IsUpdate())
			{
				// killリーグ減算カウンターを止める
				gm.timeMng.SetTime_Draw(true);

				// リザルト画面用のキャラクターリミット
				InitVSResultManager();
			}

			// リザルト画面更新
			vsResultMng.Update();
		}

		void InitVSResultManager()
		{
			// リーザルト用HPの生成
			BattleRemain remainResultHost = CreateRemain(lContainer.enemyRemainPrefab, isStartHost ? remainGuest : remainHost, false);

			BattleRemain remainResultGuest = CreateRemain(lContainer.playerRemainPrefab, isStartHost ? remainHost : remainGuest, false);

			// ほんとはよくわからないけど
			// ここでユニット数を決めてないから本当はやるべきじゃないけど・・・
			remainHost.Reflect(isStartHost ? remainResultGuest : remainResultHost);
			remainGuest.Reflect(isStartHost ? remainResultHost : remainResultGuest);

			// チームAがリーダー
			vsResultMng.SetTeamA(remainResultHost);

			// チームBは戦友
			vsResultMng.SetTeamB(remainResultGuest);

			// 遷移開始
			vsResultMng.Start(_resultCode);
		}

		UILabel CreateResultUnitNameLabel(bool isHost)
		{
			UILabel label = Instantiate(lContainer.unitNameLabel) as UILabel;

			// The host flag picks the local team's or the other team's player name.
			label.text = (isHost ? ed.myLeagueTeam : ed.otherLeagueTeam).playerName;
			label.targetLanguage = gm.cachedGameObject;

			GameUtility.SetTransIdentity(label.cachedTransform, gm.container.unitPanel.cachedTransform);

			return label;
		}

		UILabel CreateResultScoreLabel(bool isHost)
		{
			UILabel label = Instantiate(lContainer.scoreLabel) as UILabel;

			// isHost != isStartHost picks remainGuest: host label with isStartHost true shows
			// remainHost's total.
			label.text = (isHost != isStartHost ? remainGuest : remainHost).getTotal.ToString();
			label.targetLanguage = gm.cachedGameObject;

			GameUtility.SetTransIdentity(label.cachedTransform, gm.container.unitPanel.cachedTransform);

			return label;
		}

		/// <summary>
		/// ブラインドモードかどうか
		/// </summary>
		void SetBlind(bool blind)
		{
			// The league name is hidden while blind is on.
			bLeagueName.visible = !blind;
		}
		#endregion

		#region 必要最低限の処理

		/// <summary>
		/// 集中チャクラをユニット全員に上昇させる
		/// </summary>
		/// <param name="module">使用者</param>
		public override void AddComboChakra(IModuleAccessor module)
		{
			// コンボ成立者のデッキ取得
			IEnumerable<CharacterUnit> units = module.isDefender ? gm.GetMyUnits() as IEnumerable<CharacterUnit> : gm.GetEmUnits();
			// Defender-side combos feed GetMyUnits and attacker-side combos feed GetEmUnits, one
			// hidden chakra per unit.
			foreach (CharacterUnit unit in units)
				unit.AddHiddenChakra(1); // 全員に1ずつ与える
		}

		/// <summary>
		/// 集中チャクラをユニット全員に上昇させる(演出付き)
		/// </summary>
		/// <param name="module">使用者</param>
		public override void EmitComboChakra(IModuleAccessor module, Vector2 position)
		{
			// コンボ成立者のデッキ取得
			IEnumerable<CharacterUnit> units = module.isDefender ? gm.GetMyUnits() as IEnumerable<CharacterUnit> : gm.GetEmUnits();
			foreach (CharacterUnit unit in units)
				unit.EmitComboChakra(1, position);
		}

		/// <summary>
		/// Left empty in league play.
		/// </summary>
		public override void CallGameOver() { }
		#endregion


		#region エフェクト関連


		SpriteEffectController CreateArrival(BattleSpeedIcon icon, bool player)
		{
			return player ? gm.CreateArrivalEffect_Player(icon) : gm.CreateArrivalEffect_Enemy(icon);
		}

		/// <summary>
		/// count 3 shows "4" then "3". When the effect is destroyed, the timer is set to that
		/// count, as long as the timer still exists.
		/// </summary>
		void PlayCountDown(int count)
		{
			// 負数は処理しない
			if (count < 0) return;

			// エフェクトレコード取得
			SpriteEffectController controller = gm.CreateCountDownEffect();
			if (!controller) return;

			// 表示メッセージとして入力
			controller.PlayEffect((count + 1).ToString(), count.ToString());

			// 再生終了で勝手に削除
			controller.SetPlayEndDestroy(true);

			controller.SetDestroyEndCallback(()=> { if (countTimer) countTimer.SetCount(count); });

			// 関連付けているエフェクトに登録
			gm.floorEffect = controller;
		}

		void PlayShrinkAlert()
		{
			// エフェクトレコード取得
			SpriteEffectController controller = gm.CreateShrinkAlertEffect();
			if (!controller) return;

			// レコードのエフェクト進行を進める
			controller.PlayEffect();

			// 再生終了で勝手に削除
			controller.SetPlayEndDestroy(true);
		}

		/// <summary>
		/// Only front units refresh passive status; back units are skipped.
		/// </summary>
		void UpdatePassiveStatus(BuddyUnit[] buddys)
		{
			for (int i = buddys.Length - 1; 0 <= i; --i)
			{
				// フロントユニットが存在していない場合は飛ばす
				if (!buddys[i].isFront) continue;

				buddys[i].front.UpdatePassiveStatus();
			}
		}

		#region アイテム
		void CheckEmitPotion()
		{
			// Only items that report a status are used. A null potion means the limit was reached,
			// and that item is simply skipped this time.
			for (int i = leagueItemList.size - 1; 0 <= i; --i)
			{
				// 稼働しているかどうか
				BattleItemManager.LeagueItemStatus status = leagueItemList[i].GetLeagueItemStatus();
				if (status == null) continue;

				// ポーション生成
				BattleItemPotion potion = gm.itemMng.AddLeaguePotion(status);
				// ポーションの生成数制限で生成できなかった時
				if (potion == null)	continue;

				// アイテム設置
				speedMng.AddItemProcess(potion, status.speed, () => MountItem(status,potion));
			}
		}

		/// <summary>
		/// wait is cleared before the hit area is created, so the status shows the item as placed.
		/// </summary>
		void MountItem(BattleItemManager.LeagueItemStatus status, BattleItemPotion item)
		{
			// 待ち状態を解除
			status.wait = false;

			// ターン更新で当たり判定生成！
			item.TurnUpdate();

			// 成長アイテムは時限式成長を判定
			if (status.item.info.isGrowth && status.item.info.growth.isTime)
				UpdateLeveUpItem(status, item);
		}

		// リーグモード、スピードマネージャーを使用した
		// アイテム成長仕様が固有過ぎるのでここだけ制御
		void UpdateLeveUpItem(BattleItemManager.LeagueItemStatus status, BattleItemPotion item)
		{
			// Re-registers itself each time LevelUpItem returns true, so a timed item keeps
			// growing one step per interval until a level-up fails.
			speedMng.AddTimerProcess(status.item.info.growth.getTime, null, () =>
			{
				if (gm.itemMng.LevelUpItem(item))
					UpdateLeveUpItem(status, item);
			});
		}

		#region アイテムの内容
		#region 効果範囲１体，攻撃回数１
		// 回復アイテム
		void GetPotion_HealPvP(ItemLevelType itemLevel, Vector2 position)
		{
			// Slot index is buddy index times 2, plus 1 when changed: buddy 1 after a change uses
			// hps[3]. Rates are percentages: healRate.normal 30 heals 30% of max HP.
			LifePack lifes = hps[index * 2 + (currentBuddy.change ? 1 : 0)];

			gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
			switch (itemLevel)
			{
				case ItemLevelType.Normal:
					gm.EmitHealLabel(lifes.CalculateRate(itemData.healRate.normal * 0.01f), currentBuddy.front);
					gm.PlayHealCharaEffect(currentBuddy.front, itemLevel,false);
					break;
				case ItemLevelType.Rare:
					gm.EmitHealLabel(lifes.CalculateRate(itemData.healRate.rare * 0.01f), currentBuddy.front);
					gm.PlayHealCharaEffect(currentBuddy.front, itemLevel,false);
					break;
				case ItemLevelType.SRare:
					// SRare heals all six slots of the user's side, with offset 6 for the attacker
					// side and 0 for the defender side.
					int iL = currentBuddy.front.isAttacker ? 6 : 0;
					float rate = itemData.healRate.sRare * 0.01f;
					for (int i = 5; 0 <= i; --i)
						hps[iL + i].CalculateRate(rate);
					IEnumerable<CharacterUnit> units = currentBuddy.front.isAttacker ? gm.GetEmUnits() as IEnumerable<CharacterUnit> : gm.GetMyUnits() ;
					foreach (CharacterUnit unit in units)
						gm.PlayHealCharaEffect(unit, itemLevel,false);
					break;
			}

		}

		// 集中チャクラアイテム
		void GetPotion_ChakraPvP(ItemLevelType itemLevel, Vector2 position)
		{
			switch (itemLevel)
			{
				case ItemLevelType.Normal:
					// Normal gives 1 chakra and Rare gives 2 to the front unit. SRare gives 1 to
					// every unit on the user's side.
					currentBuddy.front.AddHiddenChakra(1);
					currentBuddy.front.EmitComboChakra(1, position);
					gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, true);
					break;
				case ItemLevelType.Rare:
					currentBuddy.front.AddHiddenChakra(2);
					currentBuddy.front.EmitComboChakra(2, position);
					gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, true);
					break;
				case ItemLevelType.SRare:
					IEnumerable<CharacterUnit> units = currentBuddy.front.isAttacker ? gm.GetEmUnits() as IEnumerable<CharacterUnit> : gm.GetMyUnits();
					foreach (CharacterUnit unit in units)
					{
						unit.AddHiddenChakra(1);
						unit.EmitComboChakra(1, position);
						gm.PlayHealCharaEffect(unit, itemLevel, true);
					}
					break;
			}
			gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		}

		// チャクラ最大化アイテム
		void GetPotion_ExChakraPvP(ItemLevelType itemLevel, Vector2 position)
		{
			// The front unit's chakra is maximised regardless of item level.
			currentBuddy.front.ChakraMax();
		}

		void ReplaceItemBuff(BuddyUnit[] buddys, System.Func<Transform, SpriteEffectController> statusEffect)
		{
			for (int i = buddys.Length - 1; 0 <= i; --i)
			{
				BuddyUnit buddy = buddys[i];

				//前座標がいないか、死んでいる時は何もしない
				if (!buddy.isFront || !buddy.front.isAlive) continue;

				// Absent or dead front units are skipped before an effect is spawned on them.
				SpriteEffectController controller = statusEffect(buddy.front.ControllerTrans);
				controller.SetPlayEndDestroy(true);
				controller.PlayEffect();
			}
		}

		// 攻撃バフ
		void GetPotion_AtkUp(ItemLevelType itemLevel, Vector2 position)
		{
			// Buffs go to the user's own side, and the debuffs below pick the opposite side's buff
			// and deck.
			BattleItemLeagueData.Buff buff = currentBuddy.front.isDefender ? hostItemBuff : guestItemBuff;
			BuddyUnit[] buddys = currentBuddy.front.isDefender ? hostDeck : guestDeck;
			// GetPotion_AtkUp
			SetItemBuff(itemLevel, itemData.atkUp, false, buff.atkRate, buddys);
		}

		// スピードバフ
		void GetPotion_SpeedUp(ItemLevelType itemLevel, Vector2 position)
		{
			BattleItemLeagueData.Buff buff = currentBuddy.front.isDefender ? hostItemBuff : guestItemBuff;
			BuddyUnit[] buddys = currentBuddy.front.isDefender ? hostDeck : guestDeck;
			SetItemBuff(itemLevel, itemData.speedUp, false, buff.spdRate, buddys);
			// GetPotion_SpeedUp
		}

		// 攻撃デバフ
		void GetPotion_AtkDown(ItemLevelType itemLevel, Vector2 position)
		{
			BattleItemLeagueData.Buff buff = currentBuddy.front.isDefender ? guestItemBuff : hostItemBuff;
			BuddyUnit[] buddys = currentBuddy.front.isDefender ? guestDeck : hostDeck;
			SetItemBuff(itemLevel, itemData.atkDown, true, buff.atkRate, buddys);
			// GetPotion_AtkDown
		}

		// スピードデバフ
		void GetPotion_SpeedDown(ItemLevelType itemLevel, Vector2 position)
		{
			BattleItemLeagueData.Buff buff = currentBuddy.front.isDefender ? guestItemBuff : hostItemBuff;
			BuddyUnit[] buddys = currentBuddy.front.isDefender ? guestDeck : hostDeck;
			SetItemBuff(itemLevel, itemData.speedDown, true, buff.spdRate, buddys);
			// GetPotion_SpeedDown
		}

		/// <summary>
		/// Item level picks the value and a rank from 1 to 3, and isSub negates both: a Rare debuff
		/// with source.rare 20 sets -20 at rank -2.
		/// </summary>
		void SetItemBuff(ItemLevelType itemLevel, BattleItemLeagueData.ItemValueStatus source, bool isSub, BattleItemLeagueData.ItemValue target, BuddyUnit[] buddys)
		{
			int buff = 0;
			int rankProb = 0;

			// どの効果で調整するのか
			switch (itemLevel)
			{
				case ItemLevelType.Normal:
					buff = source.normal;
					rankProb = 1;
					break;
				case ItemLevelType.Rare:
					buff = source.rare;
					rankProb = 2;
					break;
				case ItemLevelType.SRare:
					buff = source.sRare;
					rankProb = 3;
					break;
			}

			// Reads getItemStatus, a field, so it must already hold the picked item's status
			// before any GetPotion buff runs.
			BattleItemLeagueData.TurnOrTime timeData = getItemStatus.item.info.time;

			// 効果値とレア度を入力
			target.SetValue(getItemStatus, isSub ? -buff : buff, timeData, isSub ? -rankProb : rankProb);

			//  時間指定系なら回復するバフに変更する
			if (timeData.isTime)
			{
				// A local copy is captured, so the timer callbacks keep this status even if the
				// field changes later.
				BattleItemManager.LeagueItemStatus liStatus = getItemStatus;
				speedMng.AddTimerProcess(timeData.getTime, t => target.UpdateStatus(liStatus, t), ()=> target.RemoveStatus(liStatus));
			}

			if (isSub)
				ReplaceItemBuff(buddys, gm.CreateStatusDownEffect);
			else
				ReplaceItemBuff(buddys, gm.CreateStatusUpEffect);
		}

		// ロック
		void GetPotion_BindPvP(ItemLevelType itemLevel, Vector2 position)
		{
			// current is activePoint scaled by a random value and truncated. The gauge is 2 for
			// defenders and 1 otherwise, but Normal forces 3. Bind values are 1, 2 and 4 by level.
			int current = (int)(speedInfo.activePoint * gm.RandomValue);
			int bindGauge = currentBuddy.front.isDefender ? 2 : 1;
			int bindValue = 0;

			// どの効果で調整するのか
			switch (itemLevel)
			{
				case ItemLevelType.Normal:
					bindValue = 1;
					bindGauge = 3;
					break;
				case ItemLevelType.Rare:
					bindValue = 2;
					break;
				case ItemLevelType.SRare:
					bindValue = 4;
					break;
			}
			speedMng.AddBindPoint(current, bindGauge, bindValue);
			// GetPotion_BindPvP
		}
		#endregion
		#endregion
		#endregion

		#region シーン遷移時
		/// <summary>
		/// The offset is positive for non-defenders and negative for defenders. With ref 1000 and x
		/// -200, x becomes max(800, 600) = 800; with x -500 it becomes 600. The unit is queued with
		/// the offset point and its current map position, and ends in idle.
		/// </summary>
		void MoveInUnit(CharacterUnit unit)
		{
			// コントローラ生成
			unit.MountController();

			// 現在位置
			Vector2 map = unit.mapPosition;
			// 基準となる移動量
			float refMoveX = SystemConfig.virtualScreenHeight * gm.screenRate * (!unit.isDefender ? 1 : -1);
			// X軸を算出 値がref.0.6倍未満だったら0.6を採用し、0.6倍以上だったら参考数値を採用
			map.x = Mathf.Max(map.x + refMoveX, refMoveX * 0.6f);

			// 移動量適用
			gm.moveUnits.Enqueue(new CharacterUnit.MoveUnitData(unit, map, unit.mapPosition, false, u => u.AnimIdle()));
		}
		#endregion
	}


	/// <summary>
	/// バトルの処理を共通化.
	/// version1.4
	/// </summary>
	private partial class BattleProcessMulti : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Upper bound for thinkTime.
		/// </summary>
		const float MULTI_THINK_TIME = 20f;
		
		Net.CharaData[] myDeck = new Net.CharaData[0];

		int emActionIdx = 0;
		int emActionLen = 0;

		Vector2 halfScreen = Vector2.zero;

		InputManager inputMng;

		float multiThinkTime;

		BattleNetworkTimer netTimer;

		bool receiveNext = false;

		bool _isNetwork = true;

		object syncNext = new object();
		object syncInfo = new object();

		protected override int getCurrentDeckIndex
		{
			get { return index; }
		}
		
		protected override IBattleProcessAccessor accessor { get { return this; } }

		public bool isAutoMode { get { return false; } }

		public float thinkTime
		{
			get { return multiThinkTime; }
			// Values are clamped to 0..20, so negative or large inputs cannot leave the range.
			set { multiThinkTime = Mathf.Clamp(value, 0, MULTI_THINK_TIME); }
		}

		public int selectDeck		{ get { return 0; } }

		public IEnumerable<BuddyUnit>	deck		{ get { return _deck; } }
		public IEnumerable<BuddyUnit>	view		{ get { return _deck; } }
		public IEnumerable<CharacterUnit>	enemies		{ get { return enemyList; } }
		/// <summary>
		/// Yields nothing; there is no second deck here.
		/// </summary>
		public IEnumerable<BuddyUnit>	deck2		{ get { yield break; } }

		/// <summary>
		/// 相手本人の意思によるキャラ移動が発生するタイプ
		/// version1.4準備のAPI
		/// </summary>
		public bool isBattleStateChange { get { return true; } }

		/// <summary>ネットワークが使用されているかどうか</summary>
		public bool isNetwork { get { return _isNetwork; } }

		public bool isMountOffset { get { return true; } }

		/// <summary>
		/// Waits only on a network battle whose connecter is not in sync.
		/// </summary>
		public bool isSyncWait { get { return _isNetwork && !gm.connecter.isSync; } }

		public string BossBGM { get { return ("bgm_6_battle_boss"); } }

		public int deadBossId
		{
			get { return 0; }
		}

		/// <summary>
		/// Returns -1 as the alert HP.
		/// </summary>
		public int alertHP { get { return -1; } }

		/// <summary>
		/// Assignments are ignored.
		/// </summary>
		public bool blind { set { } }

		#region エフェクト関連
		public SpriteEffectController CreateStartEffect()
		{
			return gm.CreateStartEffect();
		}

		public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
		{
			return gm.CreateShadowEffect(gm.container.panelCenterRoot);
		}
		#endregion

		#region データの受信処理等
		
		/// <summary>
		/// 遷移時のデータインポート用
		/// </summary>
		/// <param name="data"></param>
		void ImmediateInterruptedData(Net.BattleInterruptedData data)
		{
			// Keeps the array reference from the interrupted data.
			myDeck = data.startUnits;
		}
		
		public void InterruptedSetUp()
		{

		}
		#endregion
	}
	#endregion
}
