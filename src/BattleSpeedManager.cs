/*
 * Runs an active-time gauge on which units, items, timers and marks each move from 0 toward
 * info.activePoint at their own speed, then animates the result. Next() readies every Process,
 * asks each through TimeTest how long it needs to reach its next checkpoint or the goal, takes the
 * earliest, and calls Reflect on all processes with that time, which queues Simulator segments. It
 * repeats until some process reaches the goal, then StartUp prepares the queued segments. Update
 * plays them frame by frame; once all have drained it fires that process's GoalProcess and removes
 * it unless IsContinue sends it round again. Checkpoints are kept sorted by length, and those that
 * were reached are dropped at the end of each Next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleSpeedManager : RoutineManagerBase
{
	/// <summary>
	/// スピードチェックポイントの種類
	/// </summary>
	private enum Type
	{
		/// <summary>
		/// Used only for the first icon placement from constructors and SetReady; no segment is
		/// queued with it.
		/// </summary>
		Init,
		Normal,
		/// <summary>
		/// For a checkpoint, a point that adds bind turns; for a segment, a stall where the unit
		/// waits out a bind without moving.
		/// </summary>
		Bind,
	}

	/// <summary>
	/// Lets other code read a unit's gauge position and icon and preview a line-back, without
	/// reaching the private Process types.
	/// </summary>
	public interface ProcessModule
	{
		float getPosition { get; }

		BattleSpeedIcon getIcon { get; }

		void SimulateLineBack(float value);
	}

	/// <summary>
	/// バインドやTBSのゲージ設定
	/// </summary>
	public class Info
	{
		/// <summary>
		/// Used to turn bind turns into gauge time: a bind of param1 turns adds param1 * waitTurn
		/// to the unit's wait.
		/// </summary>
		public float waitTurn;
		public float waitTurnInv;
		public int activePoint;
		/// <summary>
		/// Not read anywhere in this class.
		/// </summary>
		public int[] startActivePoint;

		/// <summary>
		/// Stays 1 until SetUp runs, so icons placed earlier are not scaled to the gauge.
		/// </summary>
		public float activePointInv = 1f;

		/// <summary>
		/// Must run after waitTurn and activePoint are set and before any UnitProcess is built,
		/// because that constructor copies waitTurnInv into its timers; a zero waitTurn or
		/// activePoint gives an infinite inverse.
		/// </summary>
		public void SetUp()
		{
			waitTurnInv = 1f / waitTurn;
			activePointInv = 1f / activePoint;
		}
	}

	/// <summary>
	/// バインドやスピードアップのアイコンに表示する時間調整に使う
	/// </summary>
	private class Simulator
	{
		/// <summary>
		/// One animation segment: current moves linearly from `from` to `to` over `time` seconds of
		/// playback; inv is 1 / time, filled in by StartUp.
		/// </summary>
		public Type type = Type.Normal;
		public float time;
		public float inv;
		public float from;
		public float to;
	}

	/// <summary>
	/// 時短調査用のチェックポイント
	/// </summary>
	private class CheckPoint
	{
		public Type type = Type.Normal;
		/// <summary>
		/// Gauge position of the point, clamped to 0..activePoint by AddPoint.
		/// </summary>
		public decimal length;
		/// <summary>
		/// Side bitmask checked against 1 for defenders and 2 for other units.
		/// </summary>
		public int target;
		public int param1;
		/// <summary>
		/// Set when the nearest process reaches the point; Next skips such points and removes them
		/// when it finishes.
		/// </summary>
		public bool through;

		public CheckPoint(Type type, decimal length)
		{
			this.type = type;
			this.length = length;
		}
	}

	/// <summary>
	/// 4種類の処理（キャラクター、アイテム、タイマー、マーク）
	/// </summary>
	private abstract class Process
	{
		/// <summary>
		/// 場所
		/// </summary>
		protected decimal position;

		/// <summary>
		/// Gauge units gained per unit of simulated time; TimeTest divides by it.
		/// </summary>
		public abstract float speed { get; }

		/// <summary>
		/// 時短調査
		/// </summary>
		public abstract decimal TimeTest(CheckPoint currentPoint);

		/// <summary>
		/// 時短調査の結果を反映
		/// </summary>
		public abstract bool Reflect(float time, CheckPoint goalPoint);

		/// <summary>
		/// 更新
		/// </summary>
		protected abstract void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate);
		
		/// <summary>
		/// 位置を0に戻して続行するか
		/// </summary>
		public abstract bool IsContinue();

		/// <summary>
		/// ゲージが満たされた
		/// </summary>
		public abstract void GoalProcess();

		/// <summary>
		/// 終了
		/// </summary>
		public abstract void Destroy();
		
		/// <summary>
		/// シミュレータのリスト
		/// </summary>
		private Queue<Simulator> queue = new Queue<Simulator>();

		/// <summary>
		/// 更新
		/// </summary>
		private float timer;
		/// <summary>
		/// Frame delta of the latest Update, handed to UpdateIcon through simulateDeltaTime.
		/// </summary>
		private float deltaTime;

		/// <summary>
		/// position is the decimal value the simulation compares exactly; current is the float
		/// value the icon shows.
		/// </summary>
		public Process(BattleSpeedManager manager, float position)
		{
			current = position;
			this.position = (decimal) position;
			this.manager = manager;
		}

		protected float current { get; private set; }
		protected BattleSpeedManager manager { get; private set; }
		protected BattleSpeedManager.Info info { get { return manager.info; } }
		protected float simulateDeltaTime { get { return deltaTime; } }

		/// <summary>
		/// 場所
		/// </summary>
		public float getPosition { get { return (float) position; } }

		/// <summary>
		/// Segments play in the order Reflect queues them; the caller fills in time, from and to.
		/// </summary>
		protected Simulator GetSimulator(Type type)
		{
			Simulator newSimulator = new Simulator();
			newSimulator.type = type;
			queue.Enqueue(newSimulator);
			return newSimulator;
		}

		/// <summary>
		/// 最初の更新
		/// </summary>
		public virtual bool SetReady()
		{
			// Drops leftover segments so a new Next starts from the settled position; returning
			// false makes Next destroy the process.
			queue.Clear();
			timer = 0f;
			current = (float) position;
			UpdateIcon(Type.Init, null, false);
			return true;
		}

		/// <summary>
		/// 調査の演算が終わってから呼ぶ
		/// </summary>
		public void StartUp()
		{
			// A zero or negative time becomes 0.01 so inv stays finite; Update still completes
			// such a segment on its first frame because time <= timer.
			foreach (var simulator in queue)
				simulator.inv = 1f / (0f < simulator.time ? simulator.time : 0.01f);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public bool Update(float deltaTime)
		{
			// Returning false tells the manager this process has no animation left.
			if (!queue.Any())
				return false;
			this.deltaTime = deltaTime;
			timer += deltaTime;
			var simulator = queue.Peek();
			if (simulator.time <= timer)
			{
				// The overshoot carries into the next segment: a 0.5 s segment reached with timer
				// 0.6 leaves 0.1 for the next one.
				timer -= simulator.time;
				current = simulator.to;
				queue.Dequeue();
				// lastUpdate is true only when the final segment ends, so UpdateIcon can snap
				// values to their results.
				UpdateIcon(simulator.type, simulator, !queue.Any());
			}
			else
			{
				// Linear interpolation: from 0 to 100 over 2 s (inv 0.5) at timer 0.5 gives 25.
				current = simulator.from + (simulator.to - simulator.from) * timer * simulator.inv;
				UpdateIcon(simulator.type, simulator, false);
			}
			return true;
		}
	}

	/// <summary>
	/// キャラクター用の処理
	/// </summary>
	private class UnitProcess : Process, ProcessModule
	{
		private GameManager.BuddyUnit buddy;
		private Action<GameManager.BuddyUnit> nextCall;

		private BattleSpeedIcon icon;
		private float agility;

		private float simulateTime;
		private float nowTime;
		private Timer bind = new Timer();
		private Timer skillBind = new Timer();
		private Timer relief = new Timer();
		private Timer speedUp = new Timer();
		private Timer speedDown = new Timer();

		/// <summary>
		/// Holds one buff counter: end is its value after the simulated step, time the displayed
		/// value that counts down toward end during playback. mul turns elapsed time into counter
		/// units; fix subtracts value * mul from end, not below 0, and a negative value raises it.
		/// For example, mul 0.1, end 3 and fix 15 give end 1.5.
		/// </summary>
		private class Timer
		{
			private float time;
			private float end;
			private float _mul;

			public float mul
			{
				set { _mul = value; }
			}
			public float fix
			{
				set { end = Mathf.Max(0f, end - value * _mul); }
			}
			public float set
			{
				set { time = end = value; }
			}
			public float current
			{
				get { return end; }
			}

			public float GetSimulate(bool lastUpdate, float deltaTime)
			{
				time = Mathf.Max(end, time - deltaTime * _mul);
				return !lastUpdate ? time : end;
			}
		}
		
		/// <summary>
		/// offset is the starting gauge position. The timer multipliers read info.waitTurnInv, so
		/// Info.SetUp must already have run.
		/// </summary>
		public UnitProcess(BattleSpeedManager manager, GameManager.BuddyUnit buddy, int offset, Action<GameManager.BuddyUnit> nextCall)
			: base(manager, offset)
		{
			this.buddy = buddy;
			this.nextCall = nextCall;

			//バッファローアイコンの作成
			icon = manager.createIcon();
			icon.SetIcon(buddy.front, buddy.front.playerNumber);

			//スピードプロセスを登録
			buddy.SetSpeedProcess(this);

			UpdateIcon(Type.Init, null, false);

			//BattleSpeedManagerの値を調整したらここも調整
			bind.mul = manager.info.waitTurnInv;
			skillBind.mul = manager.info.waitTurnInv;
			relief.mul = manager.info.waitTurnInv;
			speedUp.mul = manager.info.waitTurnInv;
			speedDown.mul = manager.info.waitTurnInv;
		}

		/// <summary>
		/// バフローアイコン
		/// </summary>
		public BattleSpeedIcon getIcon { get { return icon; } }

		/// <summary>
		/// 速さ
		/// </summary>
		public override float speed { get { return agility; } }

		public override bool SetReady()
		{
			//死んでいる場合は追加しない
			if (!buddy.front.isAlive)
				return false;

			//アイコン
			var unit = buddy.front;
			var status = unit.buff;
			simulateTime = 0f;
			nowTime = 0f;

			//先頭送りを確認
			var front = buddy.GetLineBack();
			if (front != 0)
				position = (position < front) ? 0 : position - front;
			
			//スピード計算
			agility = unit.spd * unit.passive.speedRate + unit.passive.speedFix;
			agility *= unit.getOtherSpeedRate;
			if (status.isSpeedUp())
			{
				agility *= BattleCompute.BuffStatus.gGetSpeedUpRate(status.GetSpeedUpIdx());
				// The buff's expiry races the gauge as a MarkProcess. Marks added here are readied
				// in the same Next loop, because that loop rereads processList.size.
				manager.AddMark(status.speedUpTimer, status.ResetSpeedUp);
			}
			if (status.isSpeedDown())
			{
				agility *= BattleCompute.BuffStatus.gGetSpeedDownRate(status.GetSpeedDownIdx());
				manager.AddMark(status.speedDownTimer, status.ResetSpeedDown);
			}
			// A floor of 1 keeps TimeTest from dividing by zero.
			agility = Math.Max(1f, agility);

			//リセットとアイコンの更新
			base.SetReady();
			icon.SetIcon(unit, unit.playerNumber);

			//バッファローのタイマー
			bind.set = status.bindTimer;
			skillBind.set = status.skillBindTimer;
			relief.set = status.reliefTimer;
			speedUp.set = status.speedUpTimer;
			speedDown.set = status.speedDownTimer;

			return true;
		}

		/// <summary>
		/// チェックポイントまで弾き出して、かかる時間を算出して返す
		/// MEMO:時短調査
		/// </summary>
		public override decimal TimeTest(CheckPoint currentPoint)
		{
			// -1 means already at or past this point, so Next tries the next checkpoint.
			if (currentPoint.length <= position)
			{
				return -1;
			}
			// The remaining bind is added as delay: goal 1000, position 400, speed 100 and
			// bind.current 2 give 6 + 2 = 8.
			return ((currentPoint.length - position) / (decimal)speed) + (decimal) bind.current;
		}

		/// <summary>
		/// チェックポイントまで弾き出した処理をゲームに反映
		/// </summary>
		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			// Kept so UpdateIcon's nowTime cannot run past the length of this step.
			simulateTime = time;

			//調査時間を一括更新
			var preWait = bind.current;
			// Every buff counter advances by the same step before the segments are built.
			bind.fix = time;
			skillBind.fix = time;
			relief.fix = time;
			speedUp.fix = time;
			speedDown.fix = time;

			//バインドによるディレイ
			if(0f < preWait)
			{
				var simulator = GetSimulator(Type.Bind);
				time = Mathf.Max(0f, time - preWait);
				simulator.time = preWait - bind.current;
				simulator.from = simulator.to = (float) position;
			}

			//時間が余っていたら一番近いゴールに設定して終了
			if (goalPoint == null)
			{
				if (0f < time)
				{
					var simulator = GetSimulator(Type.Normal);
					simulator.time = time;
					simulator.from = (float) position;
					simulator.to = (float) position + time * speed;
					position += (decimal) (time * speed);
				}
				return false;
			}

			//ゴールポイントでの移動をシミュレーター更
			var normal = GetSimulator(Type.Normal);
			normal.time = time;
			normal.from = (float) position;
			normal.to = (float) goalPoint.length;
			// The nearest process snaps exactly onto the point so the decimal comparisons in later
			// TimeTests hold.
			position = goalPoint.length;

			switch (goalPoint.type)
			{
				case Type.Bind:
				{
					// If the bind does not target this side, returning false leaves the point
					// unmarked so other processes can still reach it.
					int target = (!buddy.front.isDefender) ? 2 : 1;
					if ((goalPoint.target & target) == 0)
						return false;
					// A negative fix raises end by param1 * waitTurn * waitTurnInv, which is
					// param1.
					bind.fix = -(goalPoint.param1 * info.waitTurn);
				}
				break;
			}
			
			return true;
		}

		/// <summary>
		/// 先頭送りのシミュレート
		/// </summary>
		public void SimulateLineBack(float value)
		{
			// Maps 0..activePoint to -0.5..0.5: with activePoint 1000, a value of 250 gives -0.25.
			icon.SetSide(value * info.activePointInv - 0.5f, manager.bsViewer.getIconWidth, manager.bsViewer.getOffset);
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
			//時間を更新
			nowTime = Mathf.Min(simulateTime, nowTime + simulateDeltaTime);

			//エフェクトの切り替え
			var status = buddy.front.buff;
			switch (iconType)
			{
				case Type.Normal:
				{
					icon.SetEffect(BattleSpeedIcon.EffectType.None);
				}
				break;
				case Type.Bind:
				{
					icon.SetEffect(BattleSpeedIcon.EffectType.Bind);
				}
				break;
			}

			//バインド時間の更新
			if (simulator != null)
			{
				status.bindTimer = bind.GetSimulate(lastUpdate, simulateDeltaTime);
				status.skillBindTimer = skillBind.GetSimulate(lastUpdate, simulateDeltaTime);
				status.reliefTimer = relief.GetSimulate(lastUpdate, simulateDeltaTime);
				status.speedUpTimer = speedUp.GetSimulate(lastUpdate, simulateDeltaTime);
				status.speedDownTimer = speedDown.GetSimulate(lastUpdate, simulateDeltaTime);
			}

			//座標位置の更新
			icon.SetSide(current * info.activePointInv - 0.5f, manager.bsViewer.getIconWidth, manager.bsViewer.getOffset);
		}

		/// <summary>
		/// ターン制を続けるか
		/// </summary>
		public override bool IsContinue()
		{
			//移動力を0に戻す
			position = 0;
			return true;
		}

		/// <summary>
		/// アクティブゲージが満たされた
		/// </summary>
		public override void GoalProcess()
		{
			// Clears the bind, plays the finish effect and hands the buddy on.
			buddy.front.buff.bindTimer = 0f;
			//バッファローGoalアニメ再生
			icon.SetEffect(BattleSpeedIcon.EffectType.Finish);
			icon.PlayGoalSE();
			//ハンド前に送る
			if (nextCall != null)
				nextCall(buddy);
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void Destroy()
		{
			manager.bsViewer.RemoveSpeedIcon(icon);
			nextCall = null;
		}
	}

	/// <summary>
	/// アイテム用の処理
	/// </summary>
	private class ItemProcess : Process
	{
		private float _speed;

		private Action putCall;
		private BattleSpeedIcon icon;

		/// <summary>
		/// AddItemProcess picks speed so the item starts at 0 and reaches the goal after its timer.
		/// </summary>
		public ItemProcess(BattleSpeedManager manager, BattleSpeedIcon.IconAccessor item, float speed, Action putCall) : base(manager, 0f)
		{
			_speed = speed;
			this.putCall = putCall;

			icon = manager.createIcon();
			icon.SetIcon(item, 0);
			icon.WakeUp();
			UpdateIcon(Type.Init, null, false);
		}
		
		public override float speed { get { return _speed; } }

		public override decimal TimeTest(CheckPoint currentPoint)
		{
			if (currentPoint.length <= position)
			{
				return -1;
			}
			return ((currentPoint.length - position) / (decimal) speed);
		}

		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			// Queues movement even when it is the nearest, and returns false so any checkpoint it
			// reaches stays unmarked.
			var normal = GetSimulator(Type.Normal);
			normal.time = time;
			normal.from = (float)position;
			if(goalPoint == null)
			{
				position += (decimal) (time * speed);
			}
			else
			{
				position = goalPoint.length;
			}
			normal.to = (float) position;
			return false;
		}

		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
			icon.SetSide(current * info.activePointInv - 0.5f, manager.bsViewer.getIconWidth, manager.bsViewer.getOffset);
		}

		public override bool IsContinue()
		{
			return false;
		}

		public override void GoalProcess()
		{
			icon.PlayGoalSE();
			if (putCall != null)
				putCall();
		}

		public override void Destroy()
		{
			manager.bsViewer.RemoveSpeedIcon(icon);
			putCall = null;
		}
	}

	/// <summary>
	/// タイマー用の処理
	/// </summary>
	private class TimerProcess : Process
	{
		private float _speed;
		/// <summary>
		/// Remaining time after the simulated steps; simulateTime is the displayed value that
		/// counts down toward it.
		/// </summary>
		private float time;

		private float simulateTime;
		//バフなどと違って表示は全部合わせる。
		private Action<float> updateCall;
		private Action putCall;

		public TimerProcess(BattleSpeedManager manager, float speed, float time, Action<float> updateCall, Action putCall) : base(manager, 0f)
		{
			_speed = speed;
			this.updateCall = updateCall;
			this.putCall = putCall;
			this.time = simulateTime = time;
			UpdateIcon(Type.Init, null, false);
		}

		public override float speed { get { return _speed; } }

		public override bool SetReady()
		{
			simulateTime = time;
			return true;
		}

		public override decimal TimeTest(CheckPoint currentPoint)
		{
			if (currentPoint.length <= position)
			{
				return -1;
			}
			return ((currentPoint.length - position) / (decimal)speed);
		}

		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			// Example: time 10 and a step of 4 leave 6; playback then counts the display from 10
			// down to 6.
			this.time = Mathf.Max(0f, this.time - time);
			var normal = GetSimulator(Type.Normal);
			normal.time = time;
			normal.from = (float)position;
			if (goalPoint == null)
			{
				position += (decimal) (time * speed);
			}
			else
			{
				position = goalPoint.length;
			}
			normal.to = (float)position;
			return false;
		}

		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
			if (iconType == Type.Init)
				return;
			if (updateCall == null)
				return;
			// The display falls by frame delta but never below the simulated value; the final
			// update reports the exact value.
			simulateTime = Mathf.Max(time, simulateTime - simulateDeltaTime);
			updateCall(!lastUpdate ? simulateTime : time);
		}

		public override bool IsContinue()
		{
			return false;
		}

		public override void GoalProcess()
		{
			if (putCall != null)
				putCall();
		}

		public override void Destroy()
		{
			putCall = null;
		}
	}

	/// <summary>
	/// An invisible racer with no segments: Reflect neither moves it nor queues anything. After its
	/// first Reflect, standBy is false, so the next SetReady returns false and Next destroys it.
	/// </summary>
	private class MarkProcess : Process
	{
		private float _speed;
		private Action putCall;
		private bool standBy = true;

		public MarkProcess(BattleSpeedManager manager, float speed, Action putCall) : base(manager, 0f)
		{
			_speed = speed;
			this.putCall = putCall;
		}

		public override float speed { get { return _speed; } }

		public override bool SetReady()
		{
			return standBy;
		}

		public override decimal TimeTest(CheckPoint currentPoint)
		{
			if (currentPoint.length <= position)
			{
				return -1;
			}
			return ((currentPoint.length - position) / (decimal) speed);
		}

		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			standBy = false;
			//Normalは付けなくていい
			return false;
		}

		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
		}

		public override bool IsContinue()
		{
			return false;
		}

		public override void GoalProcess()
		{
			if (putCall != null)
				putCall();
		}

		public override void Destroy()
		{
			putCall = null;
		}
	}

	private BattleSpeedViewer bsViewer;
	private Func<BattleSpeedIcon> createIcon;
	private CheckPoint goal;
	/// <summary>
	/// Index of the process that reached the goal in the last Next; -1 once its GoalProcess has
	/// run.
	/// </summary>
	private int goalIdx;
	private Info info;
	private BetterList<Process> processList = new BetterList<Process>();
	/// <summary>
	/// Scratch arrays with one slot per process, reallocated only when the process count changes.
	/// </summary>
	private decimal[] recordTimes = new decimal[0];
	private int[] recordIndices = new int[0];
	/// <summary>
	/// Sorted by ascending length; AddPoint keeps that order.
	/// </summary>
	private List<CheckPoint> checkPointList = new List<CheckPoint>();

	public BattleSpeedManager(Info info)
	{
		this.info = info;
	}

	/// <summary>
	/// バトル始めに初期化
	/// </summary>
	public void Initialize()
	{
		// Must run before any Add*Process, because they divide goal.length to get speeds.
		goal = new CheckPoint(Type.Normal, (decimal) info.activePoint);
	}

	/// <summary>
	/// 次の表示
	/// </summary>
	public void Next()
	{
		//準備OK
		for (int i = 0; i < processList.size; )
		{
			if (!processList[i].SetReady())
			{
				processList[i].Destroy();
				processList.RemoveAt(i);
				// i is not advanced after a removal, because the next process has shifted into
				// slot i.
				continue;
			}
			i++;
		}

		//タイムテスト
		var process_count = processList.size;
		var check_point_count = checkPointList.Count;
		if (recordTimes.Length != process_count)
		{
			recordTimes = new decimal[process_count];
			recordIndices = new int[process_count];
		}
		for (int i = process_count - 1; 0 <= i; i--)
			recordIndices[i] = 0;
		CheckPoint current = null;
		CheckPoint currentPoint = null;
		goal.through = false;
		while (current != goal && 0 < process_count)
		{
			var nearIndex = 0;
			for (int i = 0; i < process_count; i++)
			{
				// Each process resumes from the last checkpoint it examined instead of rescanning
				// from the start.
				var index = recordIndices[i];
				while(true)
				{
					//チェックポイントがまだあるか？
					if (index < check_point_count)
					{
						currentPoint = checkPointList[index];
						recordTimes[i] = currentPoint.through ? -1 : processList[i].TimeTest(currentPoint);
					}
					//チェックポイントを調べ終わったらゴールまでの時間
					else
					{
						var time = processList[i].TimeTest(goal);
						// A process already at or past the goal gets 0, so it wins this step at
						// once.
						recordTimes[i] = (time < 0) ? 0 : time;
					}
					//タイムが正数の場合は満たされていない場合は次のチェックポイントで調査
					if (0 <= recordTimes[i])
						break;
					// index reaching check_point_count sends the next pass to the goal branch;
					// going beyond it ends the search.
					if (++index > check_point_count)
						break;
				}
				//境界値を調べるために調査したチェックポイントは記録しておく
				recordIndices[i] = index;
				// Keeps the earliest non-negative time across processes.
				SetNearTime(ref nearIndex, i);
			}

			//バフローの動きをシミュレートす
			var progressTime = (float) recordTimes[nearIndex];
			if (progressTime < 0f)
				continue;
			//反射を行って、ゴールに設定する。ゴールインした場合は1周する。
			var index2 = recordIndices[nearIndex];
			// An index past the checkpoints means the nearest process is heading for the goal,
			// which ends the loop.
			current = (check_point_count <= index2) ? goal : checkPointList[index2];
			for (int i = 0; i < process_count; i++)
			{
				if (i == nearIndex)
					current.through = processList[i].Reflect(progressTime, current);
				else
					processList[i].Reflect(progressTime, null);
			}
			// Each step overwrites this, so when the loop ends it holds the process that reached
			// the goal.
			goalIdx = nearIndex;
		}

		//ここでシミュールスタート
		for (int i = 0; i < process_count; i++)
			processList[i].StartUp();

		//一度通過したチェックポイントは情報を削除
		for (int i = check_point_count - 1; 0 <= i; i--)
		{
			if (checkPointList[i].through)
				checkPointList.RemoveAt(i);
		}
	}

	private void SetNearTime(ref int index, int newIdx)
	{
		// Negative times never win, and ties keep the earlier index. Times [-1, 5, 3] move the
		// index 0 → 1 → 2.
		if (index == newIdx)
			return;
		var nowTime = recordTimes[index];
		var newTime = recordTimes[newIdx];
		if (newTime < 0)
			return;
		if (nowTime < 0)
		{
			index = newIdx;
			return;
		}
		if (newTime < nowTime)
			index = newIdx;
	}

	/// <summary>
	/// ゲージのアニメーションを動かす
	/// </summary>
	public bool Update()
	{
		//シミュレーション中のプロセスがある場合
		var deltaTime = Time.deltaTime;
		// Despite its name, this is true while any process still has segments, so the goal stage
		// waits until every animation has finished.
		bool isError = false;
		for (int i = processList.size - 1; 0 <= i; i--)
			isError |= processList[i].Update(deltaTime);
		if (isError)
			return false;

		//ゴールアニメ再生
		if (goalIdx < 0)
			return false;
		var goalProcess = processList[goalIdx];
		goalProcess.GoalProcess();
		if(!goalProcess.IsContinue())
		{
			goalProcess.Destroy();
			processList.RemoveAt(goalIdx);
		}
		goalIdx = -1;
		return true;
	}

	public void SetViewer(BattleSpeedViewer bsViewer)
	{
		this.bsViewer = bsViewer;
	}

	public void SetCreateIcon(Func<BattleSpeedIcon> createIcon)
	{
		this.createIcon = createIcon;
	}

	public void AddUnitProcess(GameManager.BuddyUnit buddy, int offset, Action<GameManager.BuddyUnit> nextCall)
	{
		// Only buddies that are front or back get a gauge.
		if (!buddy.isFront && !buddy.isBack)
			return;

		processList.Add(new UnitProcess(this, buddy, offset, nextCall));
	}

	public void AddItemProcess(BattleSpeedIcon.IconAccessor item, float timer, Action putCall)
	{
		// The timer is floored at 0.1: goal 1000 and timer 4 give speed 250, and timer 0 gives
		// 10000.
		processList.Add(new ItemProcess(this, item, ((float) goal.length / (timer <= 0.1f ? 0.1f : timer)), putCall));
	}

	public void AddTimerProcess(float timer, Action<float> updateCall, Action endCall)
	{
		//タイマーのスピードを見える化
		processList.Add(new TimerProcess(this, ((float) goal.length / timer), timer, updateCall, endCall));
	}

	private void AddMark(float timer, Action endCall)
	{
		// Speed is set so the mark reaches the goal after `timer` of simulated time.
		processList.Add(new MarkProcess(this, ((float) goal.length / timer), endCall));
	}

	/// <summary>
	/// バインド用のマークを追加
	/// </summary>
	public void AddBindPoint(int position, int target, int bindTurn)
	{
		var nextCP = new CheckPoint(Type.Bind, position);
		nextCP.param1 = bindTurn;
		nextCP.target = target;
		AddPoint(nextCP);
	}

	/// <summary>
	/// チェックポイントを追加
	/// </summary>
	private void AddPoint(CheckPoint cp)
	{
		//範囲チェック
		//Priorityの挿入としては
		cp.length = (cp.length < 0) ? 0 : (info.activePoint < cp.length) ? info.activePoint : cp.length;
		for (int i = 0, count = checkPointList.Count; i < count; i++)
		{
			// Inserts before the first point with an equal or greater length, so a new point goes
			// ahead of existing ones at the same spot.
			if (checkPointList[i].length < cp.length)
				continue;
			checkPointList.Insert(i, cp);
			return;
		}
		checkPointList.Add(cp);
	}

	/// <summary>
	/// バトル終了
	/// </summary>
	public void Destroy()
	{
	}
}
