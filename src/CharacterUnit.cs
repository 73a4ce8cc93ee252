using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameBattle;
using BattleScript;
using Gimmick;
using BattleCompute;
using AIPattern;
using TS;

public class CharacterUnit : CharacterBase, MarkerManager.IMarkerPoint, ICalculateObject, GameUtility.IModuleAccessor, BattleSpeedIcon.IconAccessor {
	/// <summary>
	/// Shows queued labels one at a time above the owner. Add only enqueues. Update shows nothing
	/// until Begin is called, and SetOwner must run before the first label is dequeued, because
	/// Data.Call reads the owner's label factory and position.
	/// </summary>
	public class StatusLabelController {
		/// <summary>
		/// Seconds of spacing between two shown labels.
		/// </summary>
		private const float DISP_STATUSLABEL_WEIGHT = 1.0f;

		private float wait;
		private bool update;

		private CharacterUnit owner;
		private Queue<Data> data = new Queue<Data>();

		public StatusLabelController() {
			Init();
		}

		public void Init() {
			wait = 0.0f;
			data.Clear();
			update = false;
		}

		public void Add(string text, Action action=null) {
			data.Enqueue(new Data(text, action));
		}

		public void Begin() {
			update = true;
		}

		public void Stop() {
			update = false;
		}

		/// <summary>
		/// Traced with three labels queued and wait at 0: the first frame shows label one and sets
		/// wait to 1.0. Later frames only count wait down, and the frame after it reaches 0 shows
		/// label two. The queue empties after about two seconds of frames, and an empty queue
		/// leaves the wait at 0 so the next Add shows at once.
		/// </summary>
		public void Update() {
			if(!update) { return; }

			if(0.0f < wait) {
				wait = Mathf.Max(0.0f, wait - Time.deltaTime);
				return;
			}
			if(!data.Any()) {
				return;
			}

			// The wait is set before the dequeued label runs, so a callback that adds more labels
			// still waits a full spacing interval.
			wait = DISP_STATUSLABEL_WEIGHT;
			data.Dequeue().Call(owner);
		}

		public void SetOwner(CharacterUnit unit) {
			owner = unit;
		}

		private class Data {
			private string text = string.Empty;
			private Action callback;

			public Data() { }

			public Data(string text, Action callback = null) {
				this.text = text;
				this.callback = callback;
			}

			/// <summary>
			/// Draws through the owner's buddyLabelCreate at the owner's last computed ctrlPos. The
			/// callback is cleared after it runs, so calling this again shows the text but does not
			/// repeat the callback.
			/// </summary>
			public void Call(CharacterUnit owner) {
				owner.buddyLabelCreate(text, owner.ctrlPos);
				if(callback != null) { callback(); }
				callback = null;
			}
		}
	}

	/// <summary>
	/// Groups the per-unit buff sources so the outer class can expose them through read-only
	/// properties. atkRate and defRate start at 1 and are only multiplied, for example by the PvP
	/// attribute rate in SetUnitData.
	/// </summary>
	protected class Status {
		public GameManager.BuddyUnit currentBuddy;

		public BuddyBuff buddy;
		public AbilityBuff ability;
		public FieldBuff field;
		public BuffStatus buff = new BuffStatus();
		public BattleItemLeagueData.Buff item = new BattleItemLeagueData.Buff();
		public ConnectBuff[] connect = new ConnectBuff[0];
		public HideStatus hide = new HideStatus();
		public DefeatedReceiver defeat = new DefeatedReceiver();

		public bool isConnect;
		public bool isConnectEffect;

		public float atkRate = 1.0f;
		public float defRate = 1.0f;
		
		public Status() { }

		/// <summary>
		/// Steps every connect buff's turn counter, from the last entry to the first.
		/// </summary>
		public void TurnUpdateConnectBuff() {
			for(int i = connect.Length - 1; 0 <= i; --i) {
				connect[i].TurnUpdate();
			}
		}

		/// <summary>
		/// With a deck, each connect buff re-binds to the deck's units and isConnect becomes true
		/// if any of them reports active. With null, every binding is reset and isConnect stays
		/// false.
		/// </summary>
		public void UpdateConnectStatus(IEnumerable<CharacterUnit> deck) {
			isConnect = false;
			for(int i = connect.Length - 1; 0 <= i; --i) {
				if(deck != null) {
					connect[i].SetUnit(deck);
					isConnect |= connect[i].IsActive;
				}
				else {
					connect[i].ResetUnit();
				}
			}

			// The displayed connect effect can only survive while a link is still active. It is
			// never switched on here; OpenConnectEffectPlate does that.
			isConnectEffect &= isConnect;
		}
	}

	/// <summary>
	/// Hidden modifiers that affect stats without their own display. It is serializable so that
	/// InterruptedUnit can store it with a saved unit.
	/// </summary>
	[Serializable]
	public class HideStatus {
		public float instantAtkUp; // 表示はされないが実際に効果のあるバフ
		public float instantSpdUp; // 表示はされないが実際に効果のあるバフ

		public int kill;
		public int defeated;

		public HideStatus() { }

		/// <summary>
		/// Starts at 1 plus instantAtkUp and adds each build-up group as v1 per kill, capped at v2,
		/// then the defeated groups in the same way per defeated ally. Example: instantAtkUp 0.1
		/// and one group (0.05, 0.2) with kill 3 gives 1.1 + min(0.15, 0.2) = 1.25.
		/// </summary>
		public float GetAtkRate(AbilityBuff ability) {
			float rate = 1.0f + instantAtkUp;
			foreach(GameUtility.Group<float, float> g in ability.buildUp) {
				rate += Mathf.Min(g.v1 * kill, g.v2);
			}
			foreach(GameUtility.Group<float, float> g in ability.defeatedBuildUp) {
				rate += Mathf.Min(g.v1 * defeated, g.v2);
			}

			return rate;
		}

		/// <summary>
		/// True when any term of GetAtkRate would add to the base of 1, which callers use to decide
		/// whether a hidden attack-up is shown.
		/// </summary>
		public bool isAtkUp(AbilityBuff ability) {
			bool eff = 0.0f < instantAtkUp;
			eff |= ability.buildUp.Any() && 0 < kill;
			eff |= ability.defeatedBuildUp.Any() && 0 < defeated;

			return eff;
		}

		public bool isSpdUp() {
			return 0.0f < instantSpdUp;
		}

		public float GetSpdRate() {
			return 1.0f + instantSpdUp;
		}
	}

	/// <summary>
	/// Collects ally-defeated events during a step. The totals are applied and cleared by
	/// DefeatFriendResultRefrect.
	/// </summary>
	protected class DefeatedReceiver {
		private bool receive;
		private int heal;
		private int count;

		public DefeatedReceiver() { }

		public bool IsReceive { get { return receive; } }
		public int Heal { get { return heal; } }
		public int DefeatCount { get { return count; } }

		/// <summary>
		/// Heals from several defeats in the same step add together, and count grows by one per
		/// call. Example: two defeats with heals 30 and 0 give Heal 30 and DefeatCount 2.
		/// </summary>
		public void SetReceive(int heal) {
			receive = true;

			this.heal += heal;
			++count;
		}

		public void Reset() {
			receive = false;
			heal = 0;
			count = 0;
		}
	}

	/// <summary>
	/// Adapts a bool predicate to the GameManager task interface. isEnd evaluates the predicate on
	/// every query, so side effects inside it repeat until it returns true.
	/// DefeatFriendResultRefrect relies on this by emitting its label only on the query that
	/// returns true.
	/// </summary>
	public class LiteTask : GameManager.ITask {
		private Func<bool> task;

		public LiteTask(Func<bool> task) {
			this.task = task;
		}

		public bool isEnd { get { return task(); } }
		public void Setup() { }
		public void UpdateReset() { }
		public void Update() { }
		public void Final() {
			task = null;
		}
	}

	/// <summary>
	/// Per-frame walk of a unit from one view position to another. Start_Dash plays a start motion
	/// and waits for it before moving. Start_Run moves at once. Move advances a normalised time and
	/// eases the position until it passes end.
	/// </summary>
	public class MoveUnitData : IUnitData {
		public enum Type { Start_Dash, Start_Run, Wait, Move }

		private Type type = Type.Wait;

		private CharacterUnit unit;
		private Vector2 from = Vector2.zero;
		private Vector2 to = Vector2.zero;
		private Action<CharacterUnit> endCall;

		private float time;
		private float end;
		private float inv = 1.0f;

		/// <summary>
		/// The view position is set to from right away, so the unit is drawn at the start point
		/// before the first Update.
		/// </summary>
		public MoveUnitData(CharacterUnit unit, Vector2 from, Vector2 to, bool startDash, Action<CharacterUnit> endCall) {
			this.unit = unit;
			this.from = unit._viewPosition = from;
			this.to = to;
			this.endCall = endCall;
			type = startDash ? Type.Start_Dash : Type.Start_Run;
			end = 1.0f;
		}

		/// <summary>
		/// Lets the caller stop the move early. t is in the same 0..1 units as time, and the last
		/// frame snaps to the eased position at t.
		/// </summary>
		public void SetEndT(float t) {
			end = t;
		}

		public bool Update() {
			switch(type) {
				case Type.Start_Dash: {
					float s, e;
					// The pair gives the motion's start and end times, and their difference
					// becomes the travel duration.
					unit.controller.GetUniqueMoveTime(out s, out e);

					e -= s;
					// inv turns elapsed seconds into 0..1 progress. Example: a duration of 0.5
					// gives inv 2, so time reaches 1 after half a second. A zero or negative
					// duration falls back to inv 1, which means one second.
					inv = 0.0f < e ? 1.0f / e : 1.0f;
					type = Type.Wait;
					unit.dir = to - from;
					unit.controller.PlayMoveStart();
					break;
				}
				case Type.Start_Run: {
					float s, e;
					unit.controller.GetMoveTime(out s, out e);

					e -= s;
					inv = 0.0f < e ? 1.0f / e : 1.0f;
					type = Type.Move;
					unit.dir = to - from;
					unit.controller.PlayMove();
					break;
				}
				case Type.Wait: {
					// The unique move starts only after the start-dash motion has finished
					// playing.
					if(!unit.controller.isPlay()) {
						type = Type.Move;
						unit.controller.PlayMoveUnique();
					}
					break;
				}
				case Type.Move: {
					// Progress is measured against end with a strict greater-than, so the arrival
					// branch runs on the first frame past end. It snaps to the eased end point,
					// calls endCall once and returns true, and the caller must stop updating after
					// that.
					time += Time.deltaTime * inv;
					if(end < time) {
						unit._viewPosition = Vector2.Lerp(from, to, GameUtility.EaseOutCubic(end));
						if(endCall != null) { endCall(unit); }
						return true;
					}

					// The player lerp uses EaseOutQuad of the raw time, while the position uses
					// EaseOutCubic, so the animation blend and the travel follow different curves.
					unit.controller.SetLerpPlayer(GameUtility.EaseOutQuad(time));
					unit._viewPosition = Vector2.Lerp(from, to, GameUtility.EaseOutCubic(time));
					break;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Moves without a start dash and, on arrival, hides the unit's controller through a single
	/// static delegate that all instances share.
	/// </summary>
	public class ExitUnitData : MoveUnitData {
		private static Action<CharacterUnit> avo = (u) => {
			u.controller.SetActive(false);
		};

		public ExitUnitData(CharacterUnit unit, Vector2 from, Vector2 to) : base(unit, from, to, false, avo) { }
	}

	/// <summary>
	/// Hides a unit behind a teleport effect and shows it again at a destination. The wait-based
	/// constructor builds a chained teleport that stays hidden until exitPoint is assigned. The
	/// destination constructors reappear as soon as the out effect ends, and syncCall, when given,
	/// can hold the reappearance.
	/// </summary>
	public class TeleportUnitData : IUnitData {
		public enum Type { Start, Out, In }

		private Type type;
		private CharacterUnit unit;
		private SpriteEffectController effect;
		private Transform teleportTs;
		private Vector2 to = Vector2.zero;
		private bool stop;
		private float wait;
		private Func<bool> callback;
		private Func<bool> syncCall;
		private bool chain;

		/// <summary>
		/// Chain mode: stop is true until exitPoint supplies a destination, and wait then counts
		/// down before the unit reappears.
		/// </summary>
		public TeleportUnitData(CharacterUnit unit, float wait, Func<bool> callback) {
			this.unit = unit;
			this.callback = callback;
			this.wait = wait;
			stop = true;
			chain = true;
		}

		public TeleportUnitData(CharacterUnit unit, Vector3 to, Func<bool> callback) {
			this.unit = unit;
			this.to = to;
			this.callback = callback;
		}

		public TeleportUnitData(CharacterUnit unit, Vector3 to, Func<bool> callback, Func<bool> syncCall) {
			this.unit = unit;
			this.to = to;
			this.callback = callback;
			this.syncCall = syncCall;
		}


		/// <summary>
		/// Only the first assignment made while stopped is accepted, and later values are ignored,
		/// so a chained teleport keeps its first exit point.
		/// </summary>
		public Vector2 exitPoint {
			set {
				if(!stop) { return; }
				to = value;
				stop = false;
			}
		}
		
		/// <summary>
		/// True once the out effect has finished and the unit is still waiting for an exit point.
		/// Reading it before the first Update would dereference a null effect.
		/// </summary>
		public bool isWaiting { get { return type == Type.Out && stop && !effect.isPlay(); } }

		public void SetEndT(float t) { }

		public bool Update() {
			switch(type) {
				case Type.Start: {
					teleportTs = unit.controller.waistTransform;
					effect = chain ? unit.chainTeleportCreate() : unit.teleportEffectCreate();
					// A negative x scale mirrors the effect so that it faces the same way as the
					// reversed sprite.
					effect.cachedTransform.localScale = new Vector3(unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
					effect.cachedTransform.position = teleportTs.position;
					effect.PlayEffect(string.Empty, "Start");
					effect.parentLink = unit.controller;

					// A chained teleport plays a second copy of the start effect, which destroys
					// itself when it ends, on top of the tracked one.
					if(chain) {
						SpriteEffectController ef2 = unit.chainTeleportCreate();
						ef2.cachedTransform.localScale = new Vector3(unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
						ef2.cachedTransform.position = teleportTs.position;
						ef2.PlayEffect(string.Empty, "Start");
						ef2.SetPlayEndDestroy(true);
						ef2.parentLink = unit.controller;
					}

					// The sprite and its attached rare, shadow and chakra effects are hidden
					// together, so nothing of the unit stays visible while it is out.
					unit.controller.SetActive(false);
					if(unit.rareEf) { unit.rareEf.SetActive(false); }
					if(unit.shadow) { unit.shadow.SetActive(false); }
					if(unit.chakraEf) { unit.chakraEf.SetActive(false); }
					type = Type.Out;
					break;
				}
				case Type.Out: {
					// While the out effect plays, it keeps following the waist transform, which
					// still moves with the hidden controller.
					if(effect.isPlay()) {
						effect.cachedTransform.position = teleportTs.position;
						break;
					}
					else if(stop || 0.0f < wait) {
						// The wait only counts down after stop has been cleared. Example: a chain
						// teleport with wait 0.5 stays hidden until exitPoint is set, then for
						// about half a second more.
						if(!stop) { wait = Mathf.Max(0.0f, wait - Time.deltaTime); }
						effect.SetActive(false);
						break;
					}
					else if(syncCall != null && !syncCall()) {
						effect.SetActive(false);
						break;
					}
					else {
						// The effect is detached from the controller before the unit moves, so it
						// plays its in-part at the destination instead of being dragged along.
						effect.parentLink = null;
						effect.Pause(false);
						effect.SetActive(true);
						effect.PlayEffect("Start", string.Empty);
						unit._viewPosition = to;
						unit.controller.SetActive(true);
						// The callback runs once, at the moment of reappearance, and its result
						// decides _mount. _mount false makes BattleUpdate draw the sprite at
						// cNoMountOffset.
						unit._mount = callback != null && callback();
						if(unit.rareEf) { unit.rareEf.SetActive(true); }
						if(unit.shadow) { unit.shadow.SetActive(true); }
						if(unit.chakraEf) { unit.chakraEf.SetActive(true); }
						effect.SetPlayEndDestroy(true);
						effect.cachedTransform.localScale = new Vector3(unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
						type = Type.In;
						break;
					}
				}
				case Type.In: {
					unit._mount = true;

					// The effect was set to destroy itself at the end of play, so Unity's null
					// check on it reports the end of the in-part and completes the step.
					if(effect) {
						effect.cachedTransform.position = teleportTs.position;
					}
					else {
						teleportTs = null;
						return true;
					}
					break;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Plays the chain motion on the first Update, then reports done once more than one second of
	/// frame time has built up, calling endCall on that frame. The other four step classes below
	/// keep the same timing.
	/// </summary>
	public class ChangeUnitData : IUnitData {
		public enum UniqueType { Wait, Change }

		private UniqueType unique = UniqueType.Change;

		private CharacterUnit unit;
		private Action endCall;
		
		private float currentT;

		public ChangeUnitData(CharacterUnit unit, Action endCall) {
			this.unit = unit;
			this.endCall = endCall;
			// The constructor overrides the field's initial value, so every instance starts in
			// Wait and plays the motion first.
			unique = UniqueType.Wait;
		}

		public void SetEndT(float t) { }

		public bool Update() {
			switch(unique) {
				case UniqueType.Wait: {
					unique = UniqueType.Change;
					unit.controller.PlayChain();
					break;
				}
				case UniqueType.Change: {
					currentT += Time.deltaTime;
					if(1.0f < currentT) {
						if(endCall != null) { endCall(); }
						return true;
					}
					break;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Same timing as ChangeUnitData: the chain motion is started on the first Update, and endCall
	/// runs after more than one accumulated second.
	/// </summary>
	public class ResurrectUnitData : IUnitData {
		public enum UniqueType { Wait, Resurrect }

		private UniqueType unique = UniqueType.Resurrect;

		private CharacterUnit unit;
		private Action endCall;
		
		private float currentT;

		public ResurrectUnitData(CharacterUnit unit, Action endCall) {
			this.unit = unit;
			this.endCall = endCall;
			unique = UniqueType.Wait;
		}

		public void SetEndT(float t) { }

		public bool Update() {
			switch(unique) {
			case UniqueType.Wait: {
					unique = UniqueType.Resurrect;
					unit.controller.PlayChain();
					break;
				}
			case UniqueType.Resurrect: {
					currentT += Time.deltaTime;
					if(1.0f < currentT) {
						if(endCall != null) { endCall(); }
						return true;
					}
					break;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Same two-state timing as ChangeUnitData: the chain motion starts on the first call and
	/// endCall fires past one second.
	/// </summary>
	public class CreateUnitData : IUnitData {
		public enum UniqueType { Wait, Create }

		private UniqueType unique = UniqueType.Create;

		private CharacterUnit unit;
		private Action endCall;
		
		private float currentT;

		public CreateUnitData(CharacterUnit unit, Action endCall) {
			this.unit = unit;
			this.endCall = endCall;
			unique = UniqueType.Wait;
		}

		public void SetEndT(float t) { }

		public bool Update() {
			switch(unique) {
				case UniqueType.Wait: {
					unique = UniqueType.Create;
					unit.controller.PlayChain();
					break;
				}
				case UniqueType.Create: {
					currentT += Time.deltaTime;
					if(1.0f < currentT) {
						if(endCall != null) { endCall(); }
						return true;
					}
					break;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Same two-state timing as ChangeUnitData, used for splits.
	/// </summary>
	public class SplitUnitData : IUnitData {
		public enum UniqueType { Wait, Split }

		private UniqueType unique = UniqueType.Split;

		private CharacterUnit unit;
		private Action endCall;
		
		private float currentT;

		public SplitUnitData(CharacterUnit unit, Action endCall) {
			this.unit = unit;
			this.endCall = endCall;
			unique = UniqueType.Wait;
		}

		public void SetEndT(float t) { }

		public bool Update() {
			switch(unique) {
			case UniqueType.Wait: {
					unique = UniqueType.Split;
					unit.controller.PlayChain();
					break;
				}
			case UniqueType.Split: {
					currentT += Time.deltaTime;
					if(1.0f < currentT) {
						if(endCall != null) { endCall(); }
						return true;
					}
					break;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Same two-state timing as ChangeUnitData, used for buff presentations.
	/// </summary>
	public class BuffUnitData : IUnitData {
		public enum UniqueType { Wait, Buff }

		private UniqueType unique = UniqueType.Buff;

		private CharacterUnit unit;
		private Action endCall;
		
		private float currentT;

		public BuffUnitData(CharacterUnit unit, Action endCall) {
			this.unit = unit;
			this.endCall = endCall;
			unique = UniqueType.Wait;
		}

		public void SetEndT(float t) { }

		public bool Update() {
			switch(unique) {
				case UniqueType.Wait: {
					unique = UniqueType.Buff;
					unit.controller.PlayChain();
					break;
				}
				case UniqueType.Buff: {
					currentT += Time.deltaTime;
					if(1.0f < currentT) {
						if(endCall != null) { endCall(); }
						return true;
					}
					break;
				}
			}

			return false;
		}
	}
	
	/// <summary>
	/// Holds how one of the unit's attack kinds aims: its owner, target type, hit circle and the
	/// compute object that evaluates its script. The outer class keeps one for the normal attack
	/// and, in _skillsInfo, index 0 for the skill and index 1 for the secret.
	/// </summary>
	public class AttackParamInfo {
		public CharacterUnit owner;
		public Skill.TargetType targetType = Skill.TargetType.EnemyAll;
		public bool rotTarget = false;
		public CircleData baseCircle;
		public CircleData changeCircle;

		public CharacterBase.UseAttackType atkType = UseAttackType.Attack;
		public CharacterUnitCompute compute = new CharacterUnitCompute();

		private int circleId;
		private bool mirror = false;

		public AttackParamInfo() { }

		/// <summary>
		/// An ex-counter skill gets a full 360 circle aimed at the unit itself. Any other skill
		/// clones its circle from the external data, so that mirroring does not touch the shared
		/// entry. Its target type can be replaced by the ability for skills and secrets, where a
		/// negative value means no replacement. Example: changeTargetSkill -1 keeps
		/// skill.targetType.
		/// </summary>
		public AttackParamInfo(CharacterUnit unit, Skill skill, CharacterBase.UseAttackType attackType) {
			owner = unit;
			atkType = attackType;

			compute.SetOwner(unit);
			compute.SetSkill(skill, attackType);
			if(compute.isExCounter()) {
				baseCircle = new CircleData();
				baseCircle.param = 360;
				targetType = Skill.TargetType.Self;
			}
			else {
				baseCircle = SingleObject<ExternalData>.instance.GetCircleData(skill.circleId).Clone();
				int targetTypeFix = -1;
				switch(attackType) {
					case CharacterBase.UseAttackType.Skill: targetTypeFix = owner.ability.changeTargetSkill; break;
					case CharacterBase.UseAttackType.Secret: targetTypeFix = owner.ability.changeTargetSecret; break;
				}
				targetType = targetTypeFix < 0 ? skill.targetType : (Skill.TargetType)targetTypeFix;
			}
			rotTarget = false;
		}

		public bool isSingle { get { return targetType == Skill.TargetType.Mine || targetType == Skill.TargetType.Enemy; } }					// 補助ユニットと単体攻撃
		public bool isNoSelf { get { return targetType == Skill.TargetType.MineNoSelf || targetType == Skill.TargetType.AllNoSelf; } }		// 補助ユニットのみ
		public bool isTarget { get { return targetType == Skill.TargetType.Enemy || targetType == Skill.TargetType.EnemyAll; } }					// 攻撃ユニットのみ
		
		public bool isSecretSkill { get { return atkType == CharacterBase.UseAttackType.Secret; } }
		
		/// <summary>
		/// Reads prefer the buff-driven changeCircle over the base circle. Writes only replace
		/// baseCircle, so assigning here does not cancel an active circle change.
		/// </summary>
		public CircleData circle {
			get { return changeCircle != null ? changeCircle : baseCircle; }
			set { baseCircle = value; }
		}

		public string exCounterLabel { get { return compute.getExLabel(); } }

		/// <summary>
		/// Mirrors both circles and remembers the choice, so that change circles loaded later by
		/// UpdateChangeCircle are mirrored as well.
		/// </summary>
		public void CurrentMirror() {
			mirror = true;

			if(baseCircle != null) { baseCircle.Mirror(); }
			if(changeCircle != null) { changeCircle.Mirror(); }
		}

		/// <summary>
		/// With rotTarget on and a nearest unit other than the owner, the circle turns toward that
		/// unit. The angle is Atan2(-dx, dy) in degrees from the unit to the point, it is added to
		/// the circle's own angle, and the offset vector is rotated by it. Otherwise the plain
		/// offset applies, with y subtracted because map y points the opposite way to the offset.
		/// </summary>
		public void GetSearchPointRot(IEnumerable<CharacterUnit> targets, Vector2 point, out Vector2 search, out float rot) {
			if(rotTarget) {
				CharacterUnit near = GameUtility.GetNearTarget<CharacterUnit>(point, targets, owner);
				if(near && near != owner) {
					float angle = 0.0f;

					Vector2 dp = point - near.mapPosition;
					angle = Mathf.Atan2(-dp.x, dp.y) * Mathf.Rad2Deg;

					rot = circle.circleAngle + angle;
					search = point + GameUtility.VectorRotate(circle.OffsetToVector2(), angle).FlipY();
					return;
				}
			}

			rot = circle.circleAngle;
			search = point;
			search.x += circle.circleOffsetX;
			search.y -= circle.circleOffsetY;
		}

		/// <summary>
		/// An id of 0 means no change circle. The data is only reloaded when the id differs from
		/// the cached one, so this can run every turn cheaply. A change circle that has to be
		/// mirrored is cloned first, so that the data returned by GetCircleData is left unmirrored.
		/// </summary>
		public void UpdateChangeCircle(BuffStatus buff) {
			int id = buff.isCircleChange() ? buff.GetCircleChangeId() : 0;
			if(circleId == id) { return; }
			
			circleId = id;
			changeCircle = 0 < circleId ? SingleObject<ExternalData>.instance.GetCircleData((uint)circleId) : null;
			if(mirror && changeCircle != null) {
				changeCircle = changeCircle.Clone();
				changeCircle.Mirror();
			}
		}

		/// <summary>
		/// A gimmick can be targeted only while it is currently targetable and this attack's script
		/// deals damage. Target.All accepts any non-support gimmick without looking at the target
		/// type. For Attacker and Defender the XOR drops one side: for example, for an
		/// Attacker-target gimmick, a defending owner is rejected when the gimmick is not a support
		/// one and accepted when it is. What is left must be an enemy, enemy-all or all target
		/// type.
		/// </summary>
		public bool isTargetGimmick(IGimmick gimmick) {
			if(!gimmick.CurrentTarget()) { return false; }

			if(!compute.isDamageScript()) { return false; }

			switch(gimmick.status.data.target) {
				case Target.All: { return !gimmick.isSupport; }
				case Target.Attacker: { if(owner.isDefender ^ gimmick.isSupport) { return false; } break; }
				case Target.Defender: { if(owner.isAttacker ^ gimmick.isSupport) { return false; } break; }
			}
			
			switch(targetType) {
				case Skill.TargetType.EnemyAll:
				case Skill.TargetType.All:
				case Skill.TargetType.Enemy: return true;
			}

			return false;
		}
	}
	
	/// <summary>
	/// Serializable snapshot of one unit used to resume an interrupted battle. Record fills it from
	/// a live unit and Reflect writes it back. hide stores a reference to the unit's HideStatus
	/// object, so until serialisation it follows later changes to that object.
	/// </summary>
	[Serializable]
	public class InterruptedUnit {
		public bool isRecord;
		public int uniqueId = -1;
		public float mapPosition_x;
		public float mapPosition_y;
		public float dir_x;
		public float dir_y;
		public bool reverse;
		public int chakra;
		public int hp;
		public int turn;
		public int atkTurn;
		public int reactiveType;

		public BuffStatus.InterruptedBuff buff = new BuffStatus.InterruptedBuff();
		public AIPatternController.MileStone AI = new AIPatternController.MileStone();
		public HideStatus hide = new HideStatus();
		public Wave waveData = new Wave();

		private CharacterUnit _unit;

		public InterruptedUnit() { }

		public void Record(CharacterUnit unit) {
			Record(unit, unit.info.mapPosition);
		}

		/// <summary>
		/// The map position is passed in so that callers can record a position other than the
		/// unit's current one. The overload above uses info.mapPosition.
		/// </summary>
		public void Record(CharacterUnit unit, Vector2 mapPosition) {
			isRecord = true;

			mapPosition_x = mapPosition.x;
			mapPosition_y = mapPosition.y;

			Vector2 d = unit._dir;
			dir_x = d.x;
			dir_y = d.y;

			reverse = unit.isReverse;

			uniqueId = unit.uniqueId;
			chakra = unit._chakra;
			waveData = unit.wave;
			reactiveType = unit.reactiveType;
			hp = unit.hp;

			turn = unit._Turn;
			atkTurn = unit._AtkTurn;

			buff.Record(unit.buff);
			AI.Record(unit.getAIController);
			hide = unit.status.hide;
		}

		/// <summary>
		/// Restores only the wave data, for callers that need no other state.
		/// </summary>
		public void ReflectLite(CharacterUnit unit) {
			if(!isRecord) { return; }

			unit.wave = waveData;
		}

		/// <summary>
		/// The view position is set equal to the map position, so no push animation plays after
		/// restoring. The shared uniqueId counter is moved past the restored id. Example: counter 5
		/// and restored id 7 give 8, and counter 9 stays 9. When setupImmediate is false,
		/// InterruptionSetUp is held back until Setup is called.
		/// </summary>
		public void Reflect(CharacterUnit unit, bool setupImmediate, ref int uniqueId) {
			if(!isRecord) { return; }

			unit.info.mapPosition.x = unit._viewPosition.x = mapPosition_x;
			unit.info.mapPosition.y = unit._viewPosition.y = mapPosition_y;
			
			unit._dir.x = dir_x;
			unit._dir.y = dir_y;

			unit.isReverse = reverse;
			
			unit._chakra = chakra;
			unit.hp = hp;
			unit.wave = waveData;
			unit.AddReactiveType((AIReactiveType.Flag)reactiveType);

			unit.SetAITurn(turn);
			unit._AtkTurn = atkTurn;

			buff.Reflect(unit.buff);
			AI.Reflect(unit.getAIController);
			unit.status.hide = hide;
			if(unit.info.uniqueId != null) {
				unit.info.uniqueId.Value = this.uniqueId;
			}
			else {
				unit.info.uniqueId = new EntangledInt(this.uniqueId);
			}
			uniqueId = Mathf.Max(uniqueId, this.uniqueId + 1);

			if(setupImmediate) { unit.InterruptionSetUp(); }
			else { _unit = unit; }
		}

		/// <summary>
		/// Runs the held-back InterruptionSetUp once and drops the reference, so a second call does
		/// nothing.
		/// </summary>
		public void Setup() {
			if(_unit) { _unit.InterruptionSetUp(); }
			_unit = null;
		}
	}
	
	/// <summary>
	/// Per-frame step object: Update returns true on the frame it completes, and SetEndT lets a
	/// caller shorten it where supported.
	/// </summary>
	public interface IUnitData {
		void SetEndT(float t);
		bool Update();
	}
	
	private static readonly Vector2 cCenterTutorialPositionOffset = new Vector2(0.0f, -100.0f);

	private static readonly Vector3 cHudSpriteOffset = new Vector3(0.0f, 55.0f, 0.0f);
	private static readonly Vector3 cStandEfOffset = Vector3.back * 10f;
	private static readonly Vector3 cRareEfOffset = Vector3.forward * 1f;
	/// <summary>
	/// Unmounted units are drawn at this fixed offset by BattleUpdate, and InvertMapPosition
	/// subtracts it again.
	/// </summary>
	private static readonly Vector3 cNoMountOffset = Vector3.up * 5000f;
	private static readonly string[] cPlayerNumberList = new string[] { "06_1P_s", "06_2P_s", "06_3P_s" };
	protected static readonly string[] cPlayerRankingList = new string[] { "06_1st_s", "06_2nd_s", "06_3rd_s" };

	/// <summary>
	/// Static and shared by every unit. GlobalUpdate advances both values, and BattleUpdate reads
	/// oneAddLoop to pulse the rise-up gauge of all units in step.
	/// </summary>
	protected static float oneLoop = 0;
	protected static float oneAddLoop = 0;

	protected SpriteUnitController controller;
	protected SpriteUnitController clone_unit;
	protected SpriteEffectController shadow;
	protected SpriteEffectController clone_shadow;
	protected SpriteEffectController standEf;
	protected SpriteEffectController rareEf;
	protected SpriteEffectController chakraEf;
	protected SpriteEffectController statusUpEf;
	protected SpriteEffectController statusDownEf;
	protected SpriteEffectController healEf;
	protected TextureString hudSprite;
	protected UnitBattleGuage battleGauge;
	protected UnitBattleGuageFrame battleGaugeFrame;
	protected GameManager.BuddyUnit buddy;

	private BattleComboSphere comboSphere;

	protected bool changeAtkType = false;
	protected bool changeChakra;
	
	private bool lastRiseUp = false;

	private bool chainHit = false;
	private bool isKillUpEffect = false;

	/// <summary>
	/// Returns the units an attack with a given target type may hit. GetAIActionInfo and
	/// NearTargetDir call it without a null check.
	/// </summary>
	protected Func<CharacterUnit, Skill.TargetType, IEnumerable<CharacterUnit>> select;
	protected Func<CharacterUnit, Vector2, Vector2> moveAreaCall;

	//---------------------------------------//
	//               生成メソッド            //
	//---------------------------------------//
	private Func<SpriteEffectController> teleportEffectCreate;
	/// <summary>
	/// The factories and emitters below are injected through the Set*Call methods. Many call sites,
	/// such as healEmit, slipEmit and statusLabelCreate, invoke them without null checks, so they
	/// must be set before battle flow starts.
	/// </summary>
	private Func<SpriteEffectController> chainTeleportCreate;
	private Func<SpriteEffectController> smokeEffectCreate;
	private Func<SpriteEffectController> transEndEffectCreate;
	private Func<Transform, SpriteEffectController> removeShadowEfCreate;
	private Func<Transform, SpriteEffectController> scapeGoatEffectCreate;
	private Func<Transform, bool, SumiLine> sumiLineCreate;

	private Action<BattleLabelManager.DamageParams, GameUtility.IModuleAccessor> damageEmit;
	private Action<GameUtility.IModuleAccessor, GameUtility.IModuleAccessor> hitEmit;
	private Action<int, int, GameUtility.IModuleAccessor> slipEmit;
	private Action<int, CharacterUnit> healEmit;
	private Action<Vector2> missEmit;

	private Func<SpriteEffectController> standSkillEffect;
	private Func<SpriteEffectController> standSecretEffect;
	private Func<SpriteEffectController> standRareEffect;
	private Func<SpriteEffectController> standExtremeEffect;
	private Func<SpriteEffectController> chakraEffect;

	private Func<SpriteEffectController> startSkillEffect;
	private Func<SpriteEffectController> startSecretEffect;

	private Predicate<CharacterUnit> deadReceiveCall;
	private Action<CharacterUnit> escapeReceiveCall;
	private Action<int> sharedRemoveCall;

	private Action<int> simulate;

	private Func<Transform, SpriteEffectController> statusUpEffectCreate;
	private Func<Transform, SpriteEffectController> statusDownEffectCreate;

	private Action<string, Vector2> statusLabelCreate;
	private Action<string, Vector2> buddyLabelCreate;

	private StatusLabelController statusLabelController;

	private Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> hitTypeCall;

	// =============================================
	// __GMはfindを用いているので、使用時は注意すること
	protected GameManager gm;

	private BattleTutorialManager _btm;
	private BattleTutorialManager btm { get { if(!_btm) { _btm = SingleObject<BattleTutorialManager>.instance; } return _btm; } }

	protected UnitSpriteCreate.OrderInfo _order;
	public UnitSpriteCreate.OrderInfo order { get { return _order; } }

	private BossBoostData _bossBoost;

	protected Status status = new Status();

	public GameManager.BuddyUnit currentBuddy { get { return status.currentBuddy; } }
	public BuffStatus buff { get { return status.buff; } }
	public BattleItemLeagueData.Buff itemBuff { get { return status.item; } }
	public AbilityBuff ability { get { return status.ability; } }
	public FieldBuff fieldBuff { get { return status.field; } }
	public BuddyBuff buddyBuff { get { return status.buddy; } }
	/// <summary>
	/// A connect buff counts only while a link is active and its effect plate has been opened.
	/// </summary>
	public bool isConnectBuff { get { return status.isConnect & status.isConnectEffect; } }
	public ConnectBuff[] connectBuff { get { return status.connect; } }
	/// <summary>
	/// Example: item speed 0.1 and a hidden speed-up of 0.2 give 1.1 × 1.2 = 1.32.
	/// </summary>
	public float getOtherSpeedRate { get { return (1.0f + itemBuff.spdRate.getValue) * status.hide.GetSpdRate(); } }

	protected GimmickResult _gRes = new GimmickResult();
	public GimmickResult gRes { get { return _gRes; } }
	/// <summary>
	/// The buddy attack rate, or 1 without a buddy, times the hidden attack rate. Example: 1.2 ×
	/// 1.25 = 1.5.
	/// </summary>
	public float riseRate { get { return (buddyBuff == null ? 1.0f : buddyBuff.atkRate) * status.hide.GetAtkRate(ability); } }
	//---------------------------------------//

	private ComputeResult _computeResult = new ComputeResult();
	public ComputeResult computeResult { get { return _computeResult; } }

	PassiveStatus _passive = new PassiveStatus();
	public PassiveStatus passive { get { return _passive; } }
	public BossBoostData bossBoost { get { return _bossBoost; } }
	/// <summary>
	/// SetBossBoost must run before this is read, because _bossBoost is used without a null check.
	/// </summary>
	public float atkRate { get { return status.atkRate * _bossBoost.GetMultiplyDamage(); } }
	public float defRate { get { return status.defRate; } }

	public bool isChainHitEffect { get { return chainHit; } }

	public SpriteUserSettingManager.ICallObject callObject { get { return controller; } }
	public UIWidget getIcon { get { return battleGauge ? battleGauge.charaIcon : null; } }

	protected float standEndEfTime = 0.0f;
	private bool isSkillMotion = false;
	private bool isCurrentTarget = false;

	private IEnumerable<FieldBuff> _fieldEnumerator;
	private IEnumerable<FieldBuff> _fieldEnumeratorEnemy;
	public IEnumerable<FieldBuff> fieldEnumerator { get { return _fieldEnumerator; } }
	public IEnumerable<FieldBuff> fieldEnumeratorEnemy { get { return _fieldEnumeratorEnemy; } }

	private IEnumerable<CharacterUnit> _currentDeck;
	private IEnumerable<CharacterUnit> _enemyDeck;
	private IEnumerable<IGimmick> _gimmicks;
	public IEnumerable<CharacterUnit> currentDeck { get { return _currentDeck; } }
	public IEnumerable<CharacterUnit> enemyDeck { get { return _enemyDeck; } }

	/// <summary>
	/// Example: power 100, viewAtkRise 20 and a hidden rate of 1.25 give ceil(150) = 150. viewSpd
	/// applies the ability's rate and fixed bonus before the hidden speed rate, for instance (80 ×
	/// 1.1 + 5) × 1.0 = 93.
	/// </summary>
	public int viewAtk { get { return Mathf.CeilToInt((power + ability.viewAtkRise) * status.hide.GetAtkRate(ability)); } }
	public int viewSpd { get { return Mathf.CeilToInt((spd * ability.viewSpdRate + ability.viewSpdFix) * status.hide.GetSpdRate()); } }
	public bool isHideAtkUp { get { return status.hide.isAtkUp(ability); } }
	public bool isHideSpdUp { get { return status.hide.isSpdUp(); } }

	private IEnumerator<GameObject> _buffEnumerator;
	private GameObject _buffEffect;
	private Transform _buffTrans;

	public bool buffVisible = true;
	private bool blindEnabled = false;
	private Transform _cacheTrans;
	public Transform cacheTrans { get { if(_cacheTrans == null) { _cacheTrans = transform; } return _cacheTrans; } }

	private GameObject _cacheObj;
	public GameObject cacheObj { get { if(_cacheObj == null) { _cacheObj = gameObject; } return _cacheObj; } }
	
	private bool _isMounted = false;
	public bool isMounted { get { return _isMounted; } set { _isMounted = value; } }

	/// <summary>マップ上に存在しているかを判定</summary>
	private bool _isFieldMount = false;
	public bool isFieldMount { get { return _isFieldMount; } }

	protected int _playerNumber;
	public int playerNumber { get { return _playerNumber; } }

	protected AttackParamInfo _attackInfo = new AttackParamInfo();
	protected List<AttackParamInfo> _skillsInfo = new List<AttackParamInfo>();
	public AttackParamInfo attackInfo { get { return _attackInfo; } }
	/// <summary>
	/// Indexes _skillsInfo by the order SetUnitData adds entries: the skill at 0 and the secret at
	/// 1. Using Skill or Secret before both entries exist would go out of range.
	/// </summary>
	public virtual AttackParamInfo paramInfo {
		get {
			switch(atkType) {
				case UseAttackType.Attack: return _attackInfo;
				case UseAttackType.Skill: return _skillsInfo[0];
				case UseAttackType.Secret: return _skillsInfo[1];
			}
			return _attackInfo;
		}
	}
	/// <summary>
	/// While waiting for a counter, ExCounterId picks the matching entry in _skillsInfo; otherwise
	/// the normal attack applies.
	/// </summary>
	public AttackParamInfo getExCounterParamInfo { get { return status.buff.isCounterWait ? _skillsInfo[status.buff.ExCounterId] : _attackInfo; } }
	public int getCurrentExId { get { return controller.exId; } }

	/// <summary>
	/// Requests that the unit cannot afford fall back to Attack. changeAtkType is latched with |=,
	/// so several changes within one frame still lead to one stand-effect rebuild in BattleUpdate.
	/// </summary>
	public UseAttackType attackType {
		get { return atkType; }
		set {
			UseAttackType preAtkType = atkType;
			atkType = isUseChakra(value) ? value : UseAttackType.Attack;
			switch(atkType) {
				case UseAttackType.Skill: {
					controller.SetExIndex(0, _skillsInfo[0].compute.isExCounter());
					break;
				}
				case UseAttackType.Secret: {
					controller.SetExIndex(1, _skillsInfo[1].compute.isExCounter());
					break;
				}
			}

			changeAtkType |= atkType != preAtkType;
		}
	}

	/// <summary>
	/// Scales the world position by half the screen height to get a pixel-space plate position.
	/// </summary>
	public Vector2 platePosition { get { return (Vector2)(cacheTrans.position * (gm.ScreenHeight * 0.5f)); } }

	public Transform ControllerTrans { get { return controller != null ? controller.cachedTransform : cacheTrans; } }
	public Vector3 HeadPosition { get { return controller != null ? controller.headPosition : Vector3.zero; } }
	public Vector3 WaistPosition { get { return controller != null ? controller.waistPosition : Vector3.zero; } }

	public Vector2 WaistTopPosition {
		get {
			Vector2 r = controller.waistPosition * (gm.ScreenHeight * 0.5f);
			return r + GameUtility.cTopPositionOffset;
		}
	}

	private Vector2 _dir = new Vector2(1.0f, 0.0f);

	/// <summary>
	/// The sign of x sets the sprite's facing, and x = 0 faces by the side of the map the unit
	/// stands on. Boss parts never flip. The stored direction changes in every case.
	/// </summary>
	public Vector2 dir {
		get { return _dir; }
		set {
			if(controller && !isBossParts) {
				if(value.x == 0) { controller.SetReverse(mapPosition.x < 0.0f); }
				else { controller.SetReverse(0.0f < value.x); }
			}
			_dir = value;
		}
	}

	/// <summary>
	/// Stores the negated direction and faces the opposite way from the dir setter. With x = 0 it
	/// faces by the side of the current view position.
	/// </summary>
	public Vector2 dirInverse {
		set {
			if(controller && !isBossParts) {
				if(value.x == 0) { controller.SetReverse(0.0f < viewPosition.x); }
				else { controller.SetReverse(0.0f > value.x); }
			}
			_dir = -value;
		}
	}

	public bool isReverse {
		get { return controller && controller.GetReverse(); }
		private set {
			if(controller) { controller.SetReverse(value); }
		}
	}

	public virtual bool isAttacker { get { return false; } }
	public virtual bool isDefender { get { return true; } }
	public virtual bool isEnemy { get { return false; } }
	public virtual bool isPlayer { get { return true; } }
	public virtual bool isPlayerControl { get { return true; } }

	/// <summary>
	/// Only enemies carry an AI pattern. For other units InterruptedUnit records and restores a
	/// null controller.
	/// </summary>
	private AIPatternController getAIController { get { return isEnemy ? info.pattern : null; } }

	/// <summary>
	/// Local sprite position computed in the last BattleUpdate. Status labels and combo chakra
	/// emissions are anchored to it.
	/// </summary>
	private Vector3 ctrlPos = Vector3.zero;
	/// <summary>
	/// False makes BattleUpdate draw the sprite at cNoMountOffset, and it also stops ink blur
	/// trails. TeleportUnitData sets it.
	/// </summary>
	private bool _mount = true;

	/// <summary>移動中の場合Mapの位置、停止中の場合ShadowUnitと同じ位置</summary>
	private Vector2 _viewPosition = Vector2.zero;
	/// <summary>移動中の場合Mapの位置、停止中の場合ShadowUnitと同じ位置</summary>
	public Vector2 viewPosition { get { return _viewPosition; } }

	private Vector2 _shadowPosition = new Vector2();
	/// <summary>
	/// While the shadow clone is visible, collisions use the clone's position instead of the map
	/// position.
	/// </summary>
	public Vector2 collisionPosition { get { return isShadowUnit ? shadowPosition : mapPosition; } }

	public IEnumerable<CharacterUnit> CurrentEnumerable() { yield return this; }
	public bool isShadowUnit { get { return clone_unit && clone_unit.isActive; } }
	public Vector2 shadowPosition { get { return _shadowPosition; } }

	/// <summary>マップ物理位置ではなく、描画位置の中央座標を取得 = viewPosition + cCenterOffset</summary>
	public Vector2 viewCenterPosition {
		// Follows the shadow clone while it is active, so camera and effect targets match what is
		// drawn.
		get { return ((clone_unit && clone_unit.isActive) ? _shadowPosition : _viewPosition) + GameUtility.cCenterOffset; }
	}

	/// <summary>マップ物理位置ではなく、描画位置 + cCenterOffsetの中央座標から、さらに物理位置に準拠する位置に変更 = mapPosition + cCenterTutorialPositionOffset</summary>
	public Vector2 mapTutorialCenterPosition {
		get { return mapPosition + cCenterTutorialPositionOffset; }
	}

	private int _chakra = 0;
	public int current_chakra { get { return _chakra; } }

	private int _reactiveType = 0;
	public int reactiveType { get { return _reactiveType; } protected set { _reactiveType = value; } }

	public override void AddReactiveType(AIReactiveType.Flag flag) {
		
	}

	public virtual void ResetReactiveType() {
		_reactiveType = 0;
	}

	private float _targetAreaWidth;
	public float targetAreaWidth { set { _targetAreaWidth = value; } }

	public int range { get { return _attackInfo.circle.width; } }
	public GameUtility.IModuleAccessor getModule { get { return this; } }

	private bool _enableSumiBlur = false;
	public bool enableSumiBlur {
		get { return _enableSumiBlur; }
		set { _enableSumiBlur = value; }
	}

	/// <summary>
	/// True for a boss or a boss body part when the pending damage would bring HP to zero or below.
	/// </summary>
	private bool IsFinishDamage() {
		return (isBoss || bossParts == BossBase.Parts.Body) && computeResult.totalDamage >= hp;
	}

	/// <summary>
	/// Returns at the first opposing unit among the blown units whose ability allows follow-up. The
	/// answer is then no more than whether this unit is free of bind.
	/// </summary>
	public bool IsPursuit(IEnumerable<CharacterUnit> blowUnits) {
		if((isEnemy) ? GameUtility.isFollowEnemy : GameUtility.isFollowPlayer) {
			foreach(CharacterUnit cu in blowUnits) {
				if(cu.isDefender == isDefender) { continue; }
				if(!cu.status.ability.follow) { continue; }
				return !status.buff.isBind();
			}
		}

		return false;
	}

	Vector2 MarkerManager.IMarkerPoint.getMarkerTransPosition {
		get { return controller ? controller.headPosition : Vector3.zero; }
	}

	/// <summary>
	/// Reverses BattleUpdate's placement: it undoes the no-mount offset, flips y back to map space
	/// and adds the part of the push offset that is still being eased.
	/// </summary>
	public Vector2 InvertMapPosition(Vector3 localP) {
		Vector3 p = controller != null ? localP : Vector3.zero;
		if(!_mount) { p -= cNoMountOffset; }
		return (Vector2)p.FlipY() + pushDispVector * GameUtility.EaseInQuint(pushDispT * cPushDispTInv);
	}
	//---------------------------------------//
	//					実装				 //
	//---------------------------------------//

	protected void Start() {
	}

	/// <summary>
	/// Only the first id is kept, so later calls cannot renumber a unit.
	/// </summary>
	public void SetUniqueId(int id) {
		if(info.uniqueId != null) { return; }

		info.uniqueId = new EntangledInt(id);
	}

	public void SetCurrentBuddy(GameManager.BuddyUnit buddy) {
		status.currentBuddy = buddy;
	}

	public void SetTargetSelectCall(Func<CharacterUnit, Skill.TargetType, IEnumerable<CharacterUnit>> callback) {
		select = callback;
	}

	public void SetMoveAreaCall(Func<CharacterUnit, Vector2, Vector2> callback) {
		moveAreaCall = callback;
	}
	

	public void SetBattleGauge(GameManager.BuddyUnit buddy, UnitBattleGuage battleGauge, UnitBattleGuageFrame battleGaugeFrame) {
		this.buddy = buddy;
		this.battleGauge = battleGauge;
		this.battleGaugeFrame = battleGaugeFrame;
	}

	public void LeagueInitGauge(Texture2D tex) {
		if(!battleGauge) { return; }

		battleGauge.LeagueInit(tex);
	}

	public void LeagueUpdateGauge(float turnRate) {
		if(!battleGauge) { return; }

		battleGauge.LeagueUpdate(this, turnRate);
	}

	public void SetComboSphere(Func<BattleParticle> bpCreateCall) {
		comboSphere = new BattleComboSphere(bpCreateCall, this, ChakraCountStart);
	}

	public void SetBossBoost(BossBoostData bossBoost) {
		_bossBoost = bossBoost;
	}

	public void SetItemBuff(BattleItemLeagueData.Buff itemBuff) {
		status.item = itemBuff;
	}
	
	/// <summary>
	/// Only multiplayer battles get a plate sprite. _playerNumber indexes a three-entry list, so it
	/// must be 0, 1 or 2.
	/// </summary>
	public virtual void SetPlateSprite(Func<TextureString> spriteCreate) {
		switch(battleMode) {
			case GameConfig.BattleMode.Multi: {
				if(!hudSprite) { hudSprite = spriteCreate(); }
				hudSprite.fileName = cPlayerNumberList[_playerNumber];
				hudSprite.SetTexture(ResourceManager.ShaderFormat.RGBA);
				hudSprite.pivot = UIWidget.Pivot.Bottom;
				hudSprite.cachedGameObject.SetActive(controller.isActive);
				break;
			}
		}
	}

	/// <summary>
	/// The cut-in icon goes into texture slot 0 and the rare cut-in icon into slot 1 of the effect.
	/// </summary>
	public bool SetCutInEffect(SpriteEffectController effect) {
		if(controller.cutInIcon == null) { return false; }
		if(!effect) { return false; }

		effect.TextureChange(0, controller.cutInIcon);
		return true;
	}

	public bool SetRareCutInEffect(SpriteEffectController effect) {
		if(controller.rareCutInIcon == null) { return false; }
		if(!effect) { return false; }

		effect.TextureChange(1, controller.rareCutInIcon);
		return true;
	}

	public void SetChainEffect(SpriteEffectController effect, int index) {
		if(controller.chainIcon == null) { return; }
		if(!effect) { return; }

		effect.TextureChange(index, controller.chainIcon);
	}
	
	public bool IsCutInIcon() { return controller.cutInIcon != null; }
	public bool IsRareCutInIcon() { return controller.rareCutInIcon != null; }
	/// <summary>
	/// Stays true while the stand effect exists and for the tail time set by AtkStandEffectDestroy.
	/// </summary>
	public bool IsAtkStandEffectWait() { return standEf != null || 0.0f < standEndEfTime; }
	public void DestroyStandEffectWait() {
		if(standEf) { Destroy(standEf.cachedGameObject); }
		changeAtkType = false;
	}

	public void SetFieldBuff(Func<CharacterUnit, bool, IEnumerable<FieldBuff>> fieldCall) {
		_fieldEnumerator = fieldCall(this, true);
	}

	public void SetFieldBuffEnemy(Func<CharacterUnit, bool, IEnumerable<FieldBuff>> fieldCall) {
		_fieldEnumeratorEnemy = fieldCall(this, false);
	}

	public void SetCurrentDeck(IEnumerable<CharacterUnit> deck) {
		_currentDeck = deck;
	}

	public void SetEnemyDeck(IEnumerable<CharacterUnit> deck) {
		_enemyDeck = deck;
	}

	public void SetGimmickList(IEnumerable<IGimmick> gimmicks) {
		_gimmicks = gimmicks;
	}
	
	/// <summary>
	/// Applies at most once while a buddy buff is present. A buddy skill id of 0 means no skill,
	/// and a skill that does not match this unit is discarded. An HP rate of exactly 1 leaves HP
	/// alone. When resuming, only max HP rises, because current HP was restored from the snapshot.
	/// </summary>
	public void SetBuddyBuff(CharacterUnit buddy, bool isInterruption) {
		if(status.buddy != null) { return; }

		ExternalData data = SingleObject<ExternalData>.instance;

		PassiveSkill passiveSkill = data.GetBuddySkill(buddy.info.unit.buddySkillId);

		if(passiveSkill.id != 0) {
			status.buddy = new BuddyBuff(passiveSkill);
			status.buddy.Setup(passiveSkill);
			if(!status.buddy.IsMatch(this)) {
				status.buddy = null;
			}
		}

		if(status.buddy == null) { return; }

		const int HP_RATE_EXCEPTION = 1;

		float rate = status.buddy.hpRate;
		int base_hp = 0;
		if(rate != HP_RATE_EXCEPTION) {
			int old = info.baseHp.Value;
			// val is base × rate and the stored rise is val − base. Example: base 1000 at
			// rate 1.2 gives val 1200 and a rise of 200.
			int val = Mathf.RoundToInt(info.baseHp.Value * rate);
			status.buddy.riseHP = new EntangledInt(val - old);
			base_hp = val - old;
			info.maxHp.Value += base_hp;
		}

		if(!isInterruption) {
			info.hp.Value += base_hp;
		}
	}

	/// <summary>
	/// Removes the HP rise from max HP and clamps current HP into the new range. Example: max 1200
	/// dropping to 1000 with HP 1100 leaves HP at 1000.
	/// </summary>
	public void RemoveBuddyBuff() {
		if(status.buddy == null) { return; }

		if(status.buddy.riseHP != null) {
			info.maxHp.Value -= status.buddy.riseHP.Value;
			info.hp.Value = Mathf.Clamp(info.hp.Value, 0, info.maxHp.Value);
		}

		status.buddy = null;
	}

	/// <summary>
	/// Each first-turn entry becomes a separate attack-up with its own turn count.
	/// </summary>
	public void StartUpBuff() {
		List<TurnValue> l = ability.firstAtkUp;
		if(l.Any()) {
			for(int i = l.Count - 1; 0 <= i; --i) {
				buff.AddAtkUp(l[i].value, l[i].turn);
			}
		}
	}

	/// <summary>
	/// Only queues the visible label; StartUpBuff applies the buff itself.
	/// </summary>
	public void StartUpBuffEffect() {
		if(ability.firstAtkUp.Any() && _isFieldMount) {
			statusLabelController.Add(GameUtility.AtkUpLabel, SetStatusUpEffect);
		}
	}

	/// <summary>
	/// Re-checks the HP-threshold buffs and queues an up label only when a total rose while the
	/// unit is on the field.
	/// </summary>
	public void CheckConditionedBuff() {
		if(AddConditionedBuff(ability.atkUpHpLessThan, ref status.hide.instantAtkUp)) {
			statusLabelController.Add(GameUtility.AtkUpLabel, SetStatusUpEffect);
		}

		if(AddConditionedBuff(ability.spdUpHpLessThan, ref status.hide.instantSpdUp)) {
			statusLabelController.Add(GameUtility.SpeedUpLabel, SetStatusUpEffect);
		}
	}

	/// <summary>
	/// Sums the rates of all entries whose threshold is at or above the current HP ratio; the two
	/// are compared directly. Example: thresholds 0.5 at 0.1 and 0.3 at 0.2 with an HP ratio of 0.4
	/// give 0.1. prev is always overwritten, so a drop is stored silently, and true is returned
	/// only for a rise while mounted.
	/// </summary>
	private bool AddConditionedBuff(List<RatePer> rp, ref float prev) {
		if(!rp.Any()) { return false; }

		float acc = 0.0f;
		float current = _HpRatio;

		for(int i = rp.Count - 1; 0 <= i; --i) {
			if(rp[i].percent < current) {
				continue;
			}
			acc += rp[i].rate;
		}

		bool rateUp = _isFieldMount && prev < acc;
		prev = acc;
		return rateUp;
	}

	private void SetStatusUpEffect() {
		SpriteEffectController el = statusUpEffectCreate(controller.cachedTransform.parent);
		GameUtility.SetTransFakeIdentity(el.cachedTransform, controller.cachedTransform);
		el.SetPlayEndDestroy(true);
		el.PlayEffect();
	}

	/// <summary>
	/// Counts the non-zero skill ids, then fills the array from its end so that the original order
	/// is kept with the zeros removed. Example: [5, 0, 9] gives a count of 2, then connect[1] = 9
	/// and connect[0] = 5.
	/// </summary>
	public void SetConnectBuff() {
		ExternalData data = SingleObject<ExternalData>.instance;

		uint[] connectSkills = info.unit.connectSkills;
		int count = 0;

		for(int i = connectSkills.Length - 1; 0 <= i; --i) {
			if(connectSkills[i] != 0) { ++count; }
		}

		status.connect = new ConnectBuff[count];

		for(int i = connectSkills.Length - 1; 0 <= i; --i) {
			if(connectSkills[i] == 0) { continue; }

			status.connect[--count] = new ConnectBuff(this, data.GetConnectSkillData(connectSkills[i]));
		}
	}

	public void SetConnectLabel(BattleConnectManager.IConnectLabelAccessor label) {
		statusLabelController.Add(label.getLabel);
	}

	public void SetAHeadConnectEffect(SpriteEffectController effect) {
		effect.SetPlayEndDestroy(true);
		if(status.currentBuddy != null) { status.currentBuddy.aheadConnectEffect = effect; }
	}

	public void UpdateConnectBuff() {
		status.UpdateConnectStatus(currentDeck);
	}

	public void ResetConnectBuff() {
		status.UpdateConnectStatus(null);
	}

	/// <summary>
	/// The effect plate opens only when the unit is on the field and a link is active, and it stays
	/// open until CloseConnectEffectPlate or an inactive link clears it.
	/// </summary>
	public void OpenConnectEffectPlate() {
		status.isConnectEffect |= _isFieldMount & status.isConnect;
		if(currentBuddy != null) { currentBuddy.RemoveConnectEffect(); }
	}
	public void CloseConnectEffectPlate() {
		status.isConnectEffect = false;
	}

	public void SetHPInt(Func<int, EntangledInt> callback) {
		getHPInt = callback;
	}

	public void SetMaxHPInt(Func<int, EntangledInt> callback) {
		getMaxHPInt = callback;
	}

	public void SetNumber(int number) {
		_playerNumber = number;
	}
	/// <summary>
	/// A front unit that rises up drops its current-turn buffs. A unit that does not is forced back
	/// to the normal attack with its stand effect removed. changeAtkType is set so that the next
	/// BattleUpdate builds no new stand effect for Attack.
	/// </summary>
	public void SetFrontRiseUp(bool riseUp) {
		lastRiseUp = riseUp;
		if(battleGaugeFrame) { battleGaugeFrame.CloudRotate(riseUp); }
		if(battleGauge) { battleGauge.SetActiveAddition(riseUp); }
		if(riseUp) {
			status.buff.CurrentReset();
		}
		else {
			attackType = UseAttackType.Attack;
			if (standEf != null) { Destroy(standEf.cachedGameObject); }
			changeAtkType = true;
		}
	}
	/// <summary>
	/// Unlike the front variant, the gauge addition is always hidden here, whether or not the unit
	/// rises up.
	/// </summary>
	public void SetBackRiseUp(bool riseUp) {
		lastRiseUp = riseUp;
		if(battleGauge) { battleGauge.SetActiveAddition(false); }
		if(riseUp) {
			status.buff.CurrentReset();
		}
	}
	public void SetBuffEffectEnumerator(IEnumerator<GameObject> enumerator) {
		_buffEnumerator = enumerator;
	}

	/// <summary>
	/// The ability count is the smaller of the two stored counts, and each ability's script is
	/// collected into one AbilityBuff. The ability's HP rise is added to max, base and current HP
	/// together. SetConnectBuff is called here, so connect data needs the unit info to be loaded
	/// first. Attacking player units have their normal-attack circle mirrored.
	/// </summary>
	protected void DefaultAttackPreset() {
		var ed = SingleObject<ExternalData>.instance;
		gm = GameManager.instance;

		int abc = Mathf.Min((int)info.unit.abilityCount, (int)(info.unitData.ability_count));

		if(abc != 0) {
			string[] scripts = new string[abc];
			for(int i = 0; i < abc; ++i) {
				scripts[i] = ed.GetAbilitySkill(info.unit.abilityID[i]).script;
			}
			status.ability = new AbilityBuff(scripts);
		}
		else {
			status.ability = new AbilityBuff(string.Empty);
		}

		maxHp += status.ability.hpRise;
		info.baseHp.Value += status.ability.hpRise;
		hp += status.ability.hpRise;


		SetConnectBuff();

		status.field = new FieldBuff(this);

		_attackInfo.owner = this;
		_attackInfo.compute.SetOwner(this);
		_attackInfo.compute.SetScriptDetail("attack:x1");
		_attackInfo.circle = ed.GetCircleData(info.unit.circleNormalId).Clone();
		_attackInfo.targetType = Skill.TargetType.EnemyAll;
		_attackInfo.rotTarget = false;
		if(isAttacker && isPlayer) {
			_attackInfo.CurrentMirror();
		}
	}

	/// <summary>
	/// Returns the index of the new entry. paramInfo expects the skill at 0 and the secret at 1.
	/// </summary>
	public int AddSkillParamInfo(Skill skill, UseAttackType type) {
		AttackParamInfo spi = new AttackParamInfo(this, skill, type);
		if(isAttacker && isPlayer) {
			spi.CurrentMirror();
		}
		_skillsInfo.Add(spi);
		return _skillsInfo.Count - 1;
	}

	/// <summary>
	/// The order matters: the ability must exist before the gauge reads chakraRise and before start
	/// chakra is computed, and the skill entries must be added before paramInfo is used.
	/// </summary>
	public virtual void SetUnitData(Net.CharaData unitData) {
		ExternalData ed = SingleObject<ExternalData>.instance;
		if(battleMode == GameConfig.BattleMode.PvP) {
			PvPAttrHPRates = isPlayer ? ed.PvPParamData.attributeHPs : ed.PvPParamData.attributeEnemyHPs;
		}
		this.unitData = unitData;
		_chakra = 0;
		_reactiveType = 0;

		DefaultAttackPreset();
		if(battleGauge) {
			info.max_chakra.Value = battleGauge.Initialize(unitData, status.ability.chakraRise);
			if(battleGauge.charaIcon) {
				dragStartPos = battleGauge.charaIcon.cachedTransform.localPosition;
			}
		}

		int start_chakura = info.unit.start_chakura + status.ability.chakraRise;

		switch(battleMode) {
			case GameConfig.BattleMode.PvP: {
				int chk = isPlayer ? ed.PvPParamData.arenaSP : ed.PvPParamData.arenaEnemySP;
				// In PvP a non-negative arena value is the start chakra itself, and a negative one
				// is counted back from the unit's own start. Example: a start of 6 with -1 gives
				// 6, and with -2 gives 5.
				AddChakra(((chk >= 0) ? chk : (start_chakura + chk + 1)) + status.ability.startUpChakra + status.ability.startUpChakra_pvp);
				int attr = attribute;
				int[] atks = isPlayer ? ed.PvPParamData.attributeAtks : ed.PvPParamData.attributeEnemyAtks;
				// Attributes 1 to 5 index a percentage table. Example: 120 multiplies atkRate by
				// 1.2. Any other attribute leaves the rate unchanged.
				if(atks != null && attr == Mathf.Clamp(attr, 1, 5)) {
					float rate = atks[attr - 1] * 0.01f;
					status.atkRate *= rate;
				}
				break;
			}
			case GameConfig.BattleMode.League: {
				// League start chakra leaves out the ability's chakraRise, unlike the other modes.
				AddChakra(info.unit.start_chakura + status.ability.startUpChakra);
				break;
			}
			default: {
				AddChakra(start_chakura + status.ability.startUpChakra + status.ability.startUpChakra_solo); break;
			}
		}

		AddSkillParamInfo(skill, UseAttackType.Skill);
		AddSkillParamInfo(secret, UseAttackType.Secret);
		_order = GameUtility.OrderCreate(info.unit, new Skill[] { info.skill, info.secret });
		_order.rare = GameUtility.isRareChara(info.unit, info.unitData);
		_order.plus = GameUtility.isPlusLimit(info.unit, info.unitData);
	}

	public void OpenDetail(BattlePageManager bpMng) {
		bpMng.OpenCharaDetail(info.unitData, this, skill, secret);
	}

	/// <summary>
	/// Rebuilds the passive totals from scratch each call, in the order buff, ability, connect
	/// links and gimmicks, then fixes the gimmick part before adding the buddy and the ally and
	/// enemy fields. _gimmicks and both field enumerators must be set before this runs.
	/// </summary>
	public void UpdatePassiveStatus() {
		passive.ResetBuffResult();
		passive.SetBuffResult(buff);

		//自分自身
		status.ability.AddBuff(passive);

		//リンク
		for(int i = status.connect.Length - 1; 0 <= i; --i) {
			// Every connect buff adds its part to the passive totals.
			status.connect[i].AddBuff(passive);
		}

		//ギミック
		foreach(IGimmick g in _gimmicks) {
			// Every gimmick contributes before the gimmick part is fixed below.
			g.PassiveSet(this, passive);
		}
		
		passive.FixGimmickResult();

		//サポートキャラクター
		if(status.buddy != null) {
			// The buddy buff is added after the gimmick part has been fixed.
			status.buddy.AddBuff(passive);
		}

		foreach(FieldBuff fb in _fieldEnumerator) {
			fb.AddBuff(this, passive, true);
		}
		foreach(FieldBuff fb in _fieldEnumeratorEnemy) {
			fb.AddBuff(this, passive, false);
		}
	}

	/// <summary>
	/// When the map position has moved away from the view position, the view jumps to the map and
	/// the difference is stored as a push offset that BattleUpdate eases away over cPushDispT
	/// seconds. isBlowTag is cleared here, so only one blow hit uses the callback path.
	/// </summary>
	public void UpdatePushPoint() {
		if(_viewPosition != mapPosition) {
			pushDispVector = mapPosition - _viewPosition;
			pushDispT = cPushDispT;
			_viewPosition = mapPosition;
		}
		isBlowTag = false;
	}

	/// <summary>
	/// Seconds left of the push display. BattleUpdate and InvertMapPosition turn it into a 0..1
	/// easing input by multiplying it by cPushDispTInv.
	/// </summary>
	private float pushDispT = 0;
	private Vector2 pushDispVector = new Vector2();
	private bool isBlowTag = false;
	private const float cPushDispT = 0.6f;
	private const float cPushDispTInv = 1.0f / cPushDispT;

	public void SetSmokeEffectCreateCall(Func<SpriteEffectController> callback) { smokeEffectCreate = callback; }
	public void SetTransEndEffectCreateCall(Func<SpriteEffectController> callback) { transEndEffectCreate = callback; }
	public void SetRemoveShadowEfCreateCall(Func<Transform, SpriteEffectController> callback) { removeShadowEfCreate = callback; }

	public void SetTeleportEffectCreateCall(Func<SpriteEffectController> callback) { teleportEffectCreate = callback; }
	public void SetChainTeleportEffectCreateCall(Func<SpriteEffectController> callback) { chainTeleportCreate = callback; }

	public void SetScapeGoatEffectCreateCall(Func<Transform, SpriteEffectController> callback) { scapeGoatEffectCreate = callback; }

	public void SetSumiLineCreateCall(Func<Transform, bool, SumiLine> callback) { sumiLineCreate = callback; }

	public void SetDamageEmitCall(Action<BattleLabelManager.DamageParams, GameUtility.IModuleAccessor> callback) { damageEmit = callback; }
	public void SetHitEmitCall(Action<GameUtility.IModuleAccessor, GameUtility.IModuleAccessor> callback) { hitEmit = callback; }
	public void SetSlipEmitCall(Action<int, int, GameUtility.IModuleAccessor> callback) { slipEmit = callback; }
	public void SetHealEmitCall(Action<int, CharacterUnit> callback) { healEmit = callback; }
	public void SetMissEmitCall(Action<Vector2> callback) { missEmit = callback; }

	public void SetStandBySkillEffect(Func<SpriteEffectController> callback) { standSkillEffect = callback; }
	public void SetStandBySecretEffect(Func<SpriteEffectController> callback) { standSecretEffect = callback; }
	public void SetStandByRareEffect(Func<SpriteEffectController> callback) { standRareEffect = callback; }
	public void SetExtremeUnitEffect(Func<SpriteEffectController> callback) { standExtremeEffect = callback; }

	public void SetChakraEffect(Func<SpriteEffectController> callback) { chakraEffect = callback; }

	public void SetStartSkillEffect(Func<SpriteEffectController> callback) { startSkillEffect = callback; }
	public void SetStartSecretEffect(Func<SpriteEffectController> callback) { startSecretEffect = callback; }

	public void SetDeadReceiveCall(Predicate<CharacterUnit> callback) { deadReceiveCall = callback; }
	public void SetEscapeReceiveCall(Action<CharacterUnit> callback) { escapeReceiveCall = callback; }
	public void SetSharedRemoveCall(Action<int> callback) { sharedRemoveCall = callback; }

	public void SetSimulateCall(Action<int> callback) {
		simulate = callback;
	}

	public void SetStatusUpEffectCreateCall(Func<Transform, SpriteEffectController> callback) { statusUpEffectCreate = callback; }
	public void SetStatusDownEffectCreateCall(Func<Transform, SpriteEffectController> callback) { statusDownEffectCreate = callback; }
	public void SetStatusLabelCreateCall(Action<string, Vector2> callback) { statusLabelCreate = callback; }
	public void SetBuddyLabelCreateCall(Action<string, Vector2> callback) { buddyLabelCreate = callback; }
	public void SetHitTypeCall(Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> callback) { hitTypeCall = callback; }

	/// <summary>
	/// Must run before anything calls Add on the label controller, such as StartUpBuffEffect,
	/// CheckConditionedBuff or CreateBuddyStatus.
	/// </summary>
	public void InitStatusLabelController() {
		statusLabelController = new StatusLabelController();
		statusLabelController.SetOwner(this);
		statusLabelController.Begin();
	}

	/// <summary>
	/// Builds one newline-joined label from the computed buff flags. When the result is a buff but
	/// no flag matched, it shows the ineffective label and plays no up effect.
	/// </summary>
	public void CreateStatusUp() {
		if(statusUpEffectCreate == null) { return; }

		List<string> l = new List<string>();
		if(computeResult.isBuff) {
			if(computeResult.isAtkUp) { l.Add(GameUtility.AtkUpLabel); }
			if(computeResult.isProtect) { l.Add(GameUtility.ProtectLabel); }
			if(computeResult.isBarrier) { l.Add(GameUtility.BarrierLabel); }
			if(computeResult.isScapeGoat) { l.Add(GameUtility.ScapeGoatLabel); }
			if(computeResult.isCircle) { l.Add(GameUtility.CircleChangeLabel); }
			if(computeResult.isTurnHeal) { l.Add(GameUtility.TurnHealLabel); }
			if(computeResult.isAddRelief) { l.Add(GameUtility.ReliefLabel); }
			if(computeResult.isInvalidateAtk) { l.Add(GameUtility.InvalidateAtkLabel); }
			if(computeResult.isInvalidateSklScrt) { l.Add(GameUtility.InvalidateSklScrtLabel); }
			if(computeResult.isResAtkDown) { l.Add(GameUtility.ResAtkDownLabel); }
			if(computeResult.isResSlip) { l.Add(GameUtility.ResSlipLabel); }
			if(computeResult.isResHealBind) { l.Add(GameUtility.ResHealBindLabel); }
			if(computeResult.isResBind) { l.Add(GameUtility.ResBindLabel); }
			if(computeResult.isResSkillBind) { l.Add(GameUtility.ResSkillBindLabel); }
			if(computeResult.isResChangeBind) { l.Add(GameUtility.ResChangeBindLabel); }
			if(computeResult.isResChakraBind) { l.Add(GameUtility.ResChakraBindLabel); }
			if(computeResult.isSpeedUp) { l.Add(GameUtility.SpeedUpLabel); }

			if(l.Count == 0) { l.Add(GameUtility.IneffLabel); }
			else {
				statusUpEf = statusUpEffectCreate(controller.cachedTransform);
				statusUpEf.SetPlayEndDestroy(true);
				statusUpEf.PlayEffect();
			}

			string logText = string.Empty;
			for(int i = 0; i < l.Count; ++i) {
				if(0 < i) { logText += "\n"; }
				logText += l[i];
			}
			statusLabelCreate(logText, ctrlPos);
		}
	}

	public void CreateBuddyStatus() {
		if(status.buddy == null) { return; }
		if(controller == null) { return; }
		if(!_isFieldMount) { return; }
		
		statusLabelController.Add(status.buddy.text, () => {
			SpriteEffectController el = statusUpEffectCreate(controller.cachedTransform.parent);
			GameUtility.SetTransFakeIdentity(el.cachedTransform, controller.cachedTransform);
			el.SetPlayEndDestroy(true);
			el.PlayEffect();
		});
	}

	public void BeginControlStatusLabel() {
		statusLabelController.Begin();
	}

	public void StopControlStatusLabel() {
		statusLabelController.Stop();
	}

	public bool IsFinishedStatusUp() { return statusUpEf == null; }
	
	/// <summary>
	/// Shows the line-back label and down effect only when the line-back value is non-zero.
	/// </summary>
	public void LineBackTest() {
		if(statusDownEffectCreate != null && lineBack != 0) {
			statusLabelCreate(GameUtility.LineBackLabel, ctrlPos);
			statusDownEf = statusDownEffectCreate(controller.cachedTransform);
			statusDownEf.SetPlayEndDestroy(true);
			statusDownEf.PlayEffect();

			ReplaceSpeedIcon(statusDownEf);
		}
	}

	/// <summary>
	/// Mirrors CreateStatusUp for debuffs and also counts a sub-mission step for players. A debuff
	/// attack that produced no debuff shows a miss at the waist, scaled from view units to
	/// virtual-screen pixels.
	/// </summary>
	public void CreateStatusDown() {
		if(statusDownEffectCreate == null) { return; }

		List<string> l = new List<string>();
		if(computeResult.isDeBuff) {
			if(computeResult.isAtkDown) { l.Add(GameUtility.AtkDownLabel); }
			if(computeResult.isSlip) { l.Add(GameUtility.SlipLabel); }
			if(computeResult.isHealBind) { l.Add(GameUtility.HealBindLabel); }
			if(computeResult.isBind) { l.Add(GameUtility.BindLabel); }
			if(computeResult.isSkillbind) { l.Add(GameUtility.SkillBindLabel); }
			if(computeResult.isChangeBind) { l.Add(GameUtility.ChangeBindLabel); }
			if(computeResult.isChakraBind) { l.Add(GameUtility.ChakraBindLabel); }
			
			if(lineBack != 0) { l.Add(GameUtility.LineBackLabel); }
			if(computeResult.isSpeedDown) { l.Add(GameUtility.SpeedDownLabel); }

			if(l.Count == 0) { l.Add(GameUtility.IneffLabel); }
			else {
				statusDownEf = statusDownEffectCreate(controller.cachedTransform);
				statusDownEf.SetPlayEndDestroy(true);
				statusDownEf.PlayEffect();
				
				ReplaceSpeedIcon(statusDownEf);

				if(isPlayer) {
					gm.AddSubAchivement(GameConfig.SubMissionConditionType.Disease, 1);
				}
			}


			string logText = string.Empty;
			for(int i = 0; i < l.Count; ++i) {
				if(0 < i) { logText += "\n"; }
				logText += l[i];
			}
			statusLabelCreate(logText, ctrlPos);
		}
		else if(computeResult.isDeBuffAtk) {
			missEmit(WaistPosition * (SystemConfig.virtualScreenHeight * 0.5f));
		}
	}

	public bool IsFinishedStatusDown() { return statusDownEf == null; }
	
	/// <summary>
	/// Swaps the stand effect for the start effect of the current skill or secret. It extends
	/// standEndEfTime by the effect's label time plus 0.3 seconds, so IsAtkStandEffectWait stays
	/// true until the start effect has mostly played.
	/// </summary>
	public void AtkStandEffectDestroy() {
		if(standEf) {
			SpriteEffectController ef = null;

			switch(atkType) {
				case UseAttackType.Skill: ef = startSkillEffect(); break;
				case UseAttackType.Secret: ef = startSecretEffect(); break;
			}

			if(ef) {
				ef.cachedTransform.localPosition = standEf.cachedTransform.localPosition + cStandEfOffset;
				ef.parentLink = controller;
				ef.PlayEffect();
				ef.SetPlayEndDestroy(true);
				standEndEfTime = ef.GetCurrentLabelTime() + 0.3f;
			}

			Destroy(standEf.cachedGameObject);
		}
	}

	/// <summary>
	/// Cycles Attack, then Skill, then Secret, then back to Attack, with the setter falling back to
	/// Attack for kinds the unit cannot afford. Example: with chakra for the skill only, Skill
	/// moves on to Attack. The returned flag is latched until BattleUpdate clears it, so it can
	/// also reflect earlier changes.
	/// </summary>
	public bool UseAtkChange() {
		switch(atkType) {
			case UseAttackType.Attack: attackType = UseAttackType.Skill; break;
			case UseAttackType.Skill: attackType = UseAttackType.Secret; break;
			case UseAttackType.Secret: attackType = UseAttackType.Attack; break;
		}
		if(changeAtkType && battleGaugeFrame) { battleGaugeFrame.PushFrame(); }
		return changeAtkType;
	}

	public void DragBuddy(bool isFront, bool isDrag, Vector2 position) {
		if(battleGauge) {
			if(isDrag) {
				// A back unit's icon is drawn larger while dragged than a front unit's. Releasing
				// restores the scale, position and depth saved at setup.
				battleGauge.charaIcon.cachedTransform.localScale = Vector3.one * (isFront == false ? 2.0f : 1.28f);
				battleGauge.charaIcon.cachedTransform.localPosition = position;
				battleGauge.charaIcon.depth = 10;
			}
			else {
				battleGauge.charaIcon.cachedTransform.localScale = Vector3.one;
				battleGauge.charaIcon.cachedTransform.localPosition = dragStartPos;
				battleGauge.charaIcon.depth = -20;
			}
		}
	}

	private Vector3 dragStartPos = Vector3.zero;

	/// <summary>
	/// A boss boost can double the chakra gained each time.
	/// </summary>
	public virtual void PileUpChakra() {
		AddChakra(!_bossBoost.IsDoubleHealChakra() ? 1 : 2);
	}

	/// <summary>
	/// Chakra values that have been added but not yet animated, consumed in order by
	/// EmitComboChakra.
	/// </summary>
	Queue<int> collects = new Queue<int>();

	/// <summary>
	/// Gains are blocked by chakra bind, but spending is not. Dead units ignore every change. The
	/// value is clamped between 0 and twice max_chakra. Example: max 3 and chakra 5 plus 2 give 6.
	/// The pending animation queue is cleared, so hidden chakra that has not yet been emitted is
	/// shown at once through the gauge.
	/// </summary>
	private void AddChakra(int value) {
		if(0 < value && status.buff.isChakraBind()) { return; }
		if(!isAlive) { return; }

		int max_chakra = this.max_chakra;
		int addMax = max_chakra * 2;
		_chakra = Mathf.Clamp(_chakra + value, 0, addMax);

		collects.Clear();

		if(battleGauge && 0 < max_chakra) {
			battleGauge.UpdateGauge(_chakra);
		}

		if(comboSphere != null) { comboSphere.UpdateValue(_chakra); }

		if(value != 0) { changeChakra = true; }
	}

	public void UpdateChakraGauge() {
		if(battleGauge) {
			battleGauge.UpdateGauge(_chakra);
		}
		if(comboSphere != null) { comboSphere.UpdateValue(_chakra); }
		changeChakra = true;
	}

	/// <summary>
	/// Adds chakra one point at a time and queues each new total without touching the gauge, so
	/// EmitComboChakra can animate the points. Example: chakra 4, max 3 and a value of 3 queue 5, 6
	/// and 6. It returns false when the value is not positive, when the unit is bound or when it is
	/// dead.
	/// </summary>
	public bool AddHiddenChakra(int value) {
		if(value <= 0 || status.buff.isChakraBind()) { return false; }
		if(!isAlive) { return false; }

		int max_chakra = this.max_chakra;
		int addMax = max_chakra * 2;
		for(int i = 0; i < value; ++i) {
			_chakra = Mathf.Clamp(_chakra + 1, 0, addMax);
			collects.Enqueue(_chakra);
		}
		return true;
	}

	/// <summary>
	/// Sends at most value queued totals to the combo sphere, stopping early when the queue is
	/// empty.
	/// </summary>
	public void EmitComboChakra(int value, Vector2 emitPoint) {
		if(comboSphere == null) { return; }

		for(int i = 0; i < value; ++i) {
			if(collects.Count == 0) { break; }
			comboSphere.Collect(collects.Dequeue(), emitPoint);
		}
	}

	/// <summary>
	/// Given to the combo sphere as its callback, so the gauge moves to the count the sphere
	/// reports and the frame pulses.
	/// </summary>
	private void ChakraCountStart(int count) {
		if(battleGaugeFrame) { battleGaugeFrame.MultiScaleFrame(1.05f); }
		if(battleGauge) { battleGauge.UpdateGauge(count); }

		changeChakra = true;
	}

	/// <summary>
	/// The chakra aura is only created or removed on frames without a chakra change, so a change
	/// made this frame is judged on the next one. Only players get the aura. While active, it sits
	/// at the waist's x, the sprite's foot height and slightly nearer on z.
	/// </summary>
	private void UpdateChakraEffect() {
		if(!changeChakra) {
			if(isPlayer) {
				bool useChakra = !buff.isChakraBind() && isUseChakra(UseAttackType.Skill);
				if(useChakra) {
					if(!chakraEf) {
						chakraEf = chakraEffect();
						chakraEf.parentLink = controller;
						chakraEf.PlayEffect(true, false);
						chakraEf.SetActive(controller.isActive && !blindEnabled);
					}
				}
				else if(chakraEf) {
					Destroy(chakraEf.cachedGameObject);
				}
			}
		}

		if(chakraEf && chakraEf.isActive) {
			var v = controller.waistPosition;
			v.y = controller.cachedTransform.position.y;
			chakraEf.cachedTransform.position = v;
			chakraEf.cachedTransform.localPosition += Vector3.back * 0.1f;
		}

		changeChakra = false;
	}

	/// <summary>
	/// A skill needs max_chakra and a secret twice that, unless the unit is waiting to counter. An
	/// id of 0 means the unit has no such skill.
	/// </summary>
	public virtual bool isUseChakra(UseAttackType uat) {
		switch(uat) {
			case UseAttackType.Skill: {
				return skill.id != 0 && (max_chakra <= _chakra || status.buff.isCounterWait);
			}
			case UseAttackType.Secret: {
				return secret.id != 0 && (max_chakra * 2 <= _chakra || status.buff.isCounterWait);
			}
		}

		return false;
	}

	/// <summary>
	/// The strongest kind the unit can afford, ignoring counter waiting.
	/// </summary>
	public UseAttackType currentMaxType {
		get {
			if(secret.id != 0 && max_chakra * 2 <= _chakra) { return UseAttackType.Secret; }
			if(skill.id != 0 && max_chakra <= _chakra) { return UseAttackType.Skill; }
			return UseAttackType.Attack;
		}
	}

	/// <summary>
	/// Computes and spends the cost of the chosen kind, and returns whether a cut-in should play.
	/// An ex-counter splits the cost by recover = min(cost, counter chakra): counter mode pays the
	/// rest and otherwise only recover is paid. Example: a skill cost of 3 with counter chakra 1
	/// gives 2 in counter mode and 1 otherwise. A random roll against the ability's rate caps the
	/// cost at its count, and a boss boost can make it free.
	/// </summary>
	public virtual bool ChakraConsumption(AttackParamInfo paramInfo, bool isCounterMode) {
		int consume = 0;
		float overrate = 0.0f;
		int overcount = 0;

		switch(paramInfo.atkType) {
			case UseAttackType.Attack: {
				consume = 0;
				overrate = 0.0f;
				break;
			}
			case UseAttackType.Skill: {
				consume = max_chakra;
				overrate = status.ability.consumeSkill;
				overcount = status.ability.consumeSCount;
				break;
			}
			case UseAttackType.Secret: {
				consume = max_chakra * 2;
				overrate = status.ability.consumeSecret;
				overcount = status.ability.consumeSSCount;
				break;
			}
		}

		bool cut_in = false;
		if(paramInfo.compute.isExCounter()) {
			int recover = Mathf.Min(consume, paramInfo.compute.isExCounterChakra());
			consume = isCounterMode ? consume - recover : recover;
		}
		if(gm.IsTurnRandCheck(overrate)) {
			consume = Mathf.Min(consume, overcount);
			cut_in = true;
		}

		if(_bossBoost.IsNoUseChakra()) {
			consume = 0;
			cut_in = true;
		}

		// A negative value, so chakra bind does not stop the spending.
		AddChakra(-consume);
		return cut_in;
	}

	public void TutorialChakraMax() {
		if(btm.isTutorial) {
			AddChakra(max_chakra * 2);
		}
	}

	/// <summary>
	/// On the field the gain is animated through the combo sphere from the sprite position; off the
	/// field it is applied directly.
	/// </summary>
	public void ChakraMax() {
		if(_isFieldMount) {
			int max_chakra = this.max_chakra;
			AddHiddenChakra(max_chakra * 2);
			EmitComboChakra(max_chakra * 2, ctrlPos);
		}
		else {
			AddChakra(max_chakra * 2);
		}
	}

	/// <summary>
	/// Always returns false. A unit waiting to counter idles in its chain pose instead of standing.
	/// </summary>
	public bool AnimIdle() {
		SetMotionSpeed(1.0f);
		if(status.buff.isCounterWait) { controller.PlayChain(); }
		else { controller.PlayStand(); }
		isSkillMotion = false;
		return false;
	}

	public void AnimChainIdle() {
		if(controller) { controller.PlayChain(); }
	}

	public bool isMultiAttackMotion() {
		return controller.isMultiLabel();
	}

	public void AnimAttack() {
		controller.SetVoice(info.unit.attackVoice1, info.unit.attackVoice2);
		controller.PlayAttack();
	}

	public void AnimAttackChain() {
		controller.SetVoice(info.unit.attackVoice1, info.unit.attackVoice2);
		controller.PlayAttackChain();
	}

	public void SetMotionSpeed(float speed) {
		controller.SetPlaySpeed(speed);
	}

	public void AnimEx_Idle() {
		if(controller) { controller.PlayEx_Wait(); }
	}

	public SpriteController.AnimRef GetExAnimation() { return controller.GetExAnimation(); }

	/// <summary>
	/// Binds the ex animation to this controller so that it can be driven from outside.
	/// </summary>
	public void PresetAnimEx_Action(bool faceReset) {
		if(faceReset) { controller.SetExIndex(status.buff.ExCounterId, false); }
		GetExAnimation().owner = controller;
	}

	/// <summary>
	/// A skill voice plays for Skill and the secret voice otherwise. For a motion that moves toward
	/// targets, the camera follows a point shifted by half the target area and zooms to fit that
	/// width plus the motion's back-step and a 150 margin. Other motions follow the sprite's camera
	/// transform. Boss parts never move the camera.
	/// </summary>
	public void AnimEx_Action(bool fakeReset) {
		if(fakeReset) { controller.SetExIndex(status.buff.ExCounterId, false); }
		isSkillMotion = true;
		controller.SetVoice(attackType == UseAttackType.Skill ? info.unit.skillVoice : info.unit.sSkillVoice);
		if(gm && !isBossParts) {
			if(controller.isExMakeMotion()) {
				controller.makeOffset.x += _targetAreaWidth * 0.5f;

				float rate = isCurrentTarget ? 0.0f : _targetAreaWidth * 0.5f - (_targetAreaWidth + GameUtility.SkillMotionBack.x) * 0.5f;
				gm.SafeFollowTo(viewCenterPosition.FlipY() + (!controller.GetReverse() ? Vector2.left : Vector2.right) * rate);
				gm.SafeZoom((_targetAreaWidth + GameUtility.SkillMotionBack.x + 150.0f) * gm.invWidth);
			}
			else {
				gm.SafeTargetFollowRoot(controller.cameraTransform, controller.cameraTransform);
			}
		}
		controller.PlayEx_Action();
	}

	/// <summary>
	/// Runs on the attacker. Counter damage recorded against this defender is simulated and shown
	/// as slip damage, and it triggers the finish effect when it would defeat a boss.
	/// </summary>
	public bool SimulateCounter(ICalculateObject defender) {
		if(computeResult.counterDmg.ContainsKey(defender)) {
			int cd = computeResult.counterDmg[defender];

			if(simulate != null) { simulate(-cd); }

			if(IsFinishDamage()) {
				gm.PlayFinishEffect(this);
			}

			slipEmit(cd, cd, this);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows the attacker's absorb heal once per result, and only against a unit on the other side.
	/// Heal bind suppresses it.
	/// </summary>
	public void SimulateAbsoption(ICalculateObject defender) {
		if((computeResult.viewUnit.Count == 0) && (isDefender ^ defender.isDefender)) {
			computeResult.viewUnit.Add(defender);
			int heal = computeResult.heal;
			if(heal != 0 && !buff.isHealBind()) {
				if(simulate != null) { simulate(heal); }
				healEmit(heal, this);
			}
		}
	}
	
	/// <summary>
	/// Hit callback from the sprite controller, called per hit of an attacker's motion. The damage
	/// label, counter, absorb and heal displays are all guarded by isView or viewUnit, so each
	/// appears once per attacker even across multi-hit motions. It returns whether a hit effect
	/// played, which protect or barrier always cancels.
	/// </summary>
	public bool AnimDamage(CharacterUnit attacker, SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit) {
		bool hit = false;

		Vector2 targetPos = WaistTopPosition;
		bool protect = computeResult.buffProtect.Contains(attacker);
		bool barrier = false;
		bool healBind = false;
		bool chakraBind = false;

		bool multiHit = computeResult.lastView;

		bool isFinishMove = false;

		var dmgRes = computeResult.GetDamageResult(attacker);
		// The finish effect and the push only play on the last hit of a multi-hit view. A
		// blow-tagged attacker leaves the push to its blow callback.
		if(lastHit) {
			if(multiHit) {
				if(IsFinishDamage()) {
					gm.PlayFinishEffect(this);
					isFinishMove = true;
				}

				if(computeResult.isPush && !attacker.isBlowTag) {
					UpdatePushPoint();
				}
			}
		}

		int dmg = 0;
		if(dmgRes != null) {
			// A motion with an attached controller that is not yet on its last hit is treated as
			// an ongoing hit, even when the result was not calculated.
			bool fbMove = controller.isAttachCtrl && !lastHit;

			// An uncalculated result outside such a motion means a scapegoat took the hit: the
			// unit is hidden with a miss sound and label, and isView is set on the last hit or a
			// linked hit so that the miss is not repeated.
			if(!dmgRes.calculate && !fbMove) {
				if(controller.isActive && attacker != this) {
					var ef = scapeGoatEffectCreate(controller.cachedTransform);
					ef.SetPlayEndDestroy(true);
					ef.PlayEffect();

					controller.SetActive(false);
					if(shadow) { shadow.SetActive(false); }
					SingleObject<AudioManager>.instance.SEPlay("SE_21_hit_miss", SingleObject<ExternalData>.instance.getSEVolume);
					missEmit(targetPos);
					if(!dmgRes.isView) {
						if(lastHit || dmgRes.isLink) { dmgRes.isView = true; }
					}
				}
			}
			else {
				controller.SetActive(true);
				if(shadow && !shadow.isActive && !isBossParts) { shadow.SetActive(true); }

				if(dmgRes.calculate) {
					dmg = dmgRes.total;

					if((!dmgRes.isProtect && !dmgRes.isBarrier || fbMove) && attacker != this) { controller.PlayHit(endLabel, !lastHit || !multiHit || !isFinishMove); }// 残り攻撃や仮想対象であれば途中で止める
					hitEmit(attacker, this);
					if(!dmgRes.isView) {
						if(dmgRes.isLink || lastHit) {
							damageEmit(new BattleLabelManager.DamageParams(dmgRes), this);
							if(simulate != null) { simulate(-dmg); }

							dmgRes.isView = true;
						}
					}
				}
				else if(attacker != this) {
					controller.PlayHit(endLabel, !lastHit || !multiHit || !isFinishMove);
				}

				hit = true;
			}
			protect |= dmgRes.isProtect;
			barrier |= dmgRes.isBarrier;

			controller.BossDamageCallback();
		}

		if(lastHit) {
			// viewUnit records attackers already handled, so the counter, absorb, heal and
			// chakra-bind checks run once per attacker.
			if(!computeResult.viewUnit.Contains(attacker)) {
				hit |= attacker.SimulateCounter(this);

				if(computeResult.absDmg.ContainsKey(attacker)) {
					if(buff.isHealBind()) {
						healBind = true;
					}
					else {
						int absorb = computeResult.absDmg[attacker];
						if(simulate != null) { simulate(absorb); }
						healEmit(absorb, this);
					}
					hit = true;
				}
				if(computeResult.heal != 0) {
					if(buff.isHealBind()) {
						healBind = true;
					}
					else {
						if(simulate != null) { simulate(computeResult.heal); }
						healEmit(computeResult.heal, this);
					}
				}
				if(0 < computeResult.chakra) {
					chakraBind = buff.isChakraBind();
				}
				
				computeResult.viewUnit.Add(attacker);
				attacker.SimulateAbsoption(this);
			}
		}

		string label = string.Empty;
		if(protect) { label += GameUtility.ProtectLabel + "\n"; }
		if(barrier) { label += GameUtility.BarrierLabel + "\n"; }
		if(healBind) { label += GameUtility.HealBindLabel + "\n"; }
		if(chakraBind) { label += GameUtility.ChakraBindLabel + "\n"; }

		if (protect || barrier) hit = false; 

		if(!string.IsNullOrEmpty(label)) {
			statusLabelCreate(label, ctrlPos);
		}

		if(hit) {
			SpriteEffectController effect = hitTypeCall(hitType, controller.waistTransform);
			if(effect) {
				effect.parentLink = controller;
				effect.SetPlayEndDestroy(true);
				if(dmgRes != null) {
					// The attribute value picks the effect's scale and mix colour, and any other
					// value keeps the effect's defaults.
					switch(dmgRes.attr) {
						case -1: {
							effect.cachedTransform.localScale = GameUtility.cReliefHitScale;
							effect.mixColor = GameUtility.cReliefColor;
							break;
						}
						case 0: {
							effect.cachedTransform.localScale = Vector3.one;
							break;
						}
						case 1: {
							effect.cachedTransform.localScale = GameUtility.cTwiceHitScale;
							effect.mixColor = GameUtility.cTwiceColor;
							break;
						}
					}
				}
			}

			// A chain-hit attacker routes the effect's ink callbacks to its own controller, so the
			// trails are drawn from the attacker.
			if(attacker.chainHit && effect != null) {
				effect.SetSumiBlurOnCallback(attacker.controller.SumiBlurOnCallback);
				effect.SetSumiBlurOffCallback(attacker.controller.SumiBlurOffCallback);
				effect.SetSumiDamageSplashCallerCallback(attacker.controller.SumiDamageSplashCallerCallback);
				effect.SetSumiDamageSplashTargetCallback(attacker.controller.SumiDamageSplashTargetCallback);
			}
		}

		return hit;
	}

	/// <summary>
	/// Hit callback for gimmick damage. It does nothing when the gimmick result is invalid or the
	/// unit is off the field, and plays the finish effect when the last hit leaves a boss dead.
	/// </summary>
	private bool HitMotion(SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit) {
		if (!_gRes.valid || !_isFieldMount) {
			return false;
		}
		controller.PlayHit(endLabel, true);

		SpriteEffectController effect = hitTypeCall(hitType, controller.waistTransform);
		if(effect) {
			effect.parentLink = controller;
			effect.SetPlayEndDestroy(true);
		}

		if(isBoss || bossParts == BossBase.Parts.Body) {
			if(lastHit && !isAlive) {
				gm.PlayFinishEffect(this);
			}
		}
		return true;
	}

	private void HitPlay(string endLabel, float startTime, float stopTime) {
		controller.PlayHit(endLabel, startTime, stopTime);
	}

	public SpriteUserSettingManager.UserDataDetail GetAnimDetail() {
		return controller.GetCurrentAnimDetail();
	}

	public int GetAttackHitCount() {
		return controller.GetAttackHitCount();
	}

	public int GetChainAttackHitCount() {
		return controller.GetChainAttackHitCount();
	}

	public int GetExAttackHitCount() {
		return controller.GetExAttackHitCount();
	}

	public bool isPlay() { return controller.isPlay(); }
	public bool isPlayLoop() { return controller.isPlayLoop(); }
	public void Stop() { controller.Stop(); }

	public void SetTargetState(bool isTarget) { SetMask(isTarget, StateColor.Target); }
	public void SetSelectState(bool isTarget) { SetMask(isTarget, StateColor.Select); }
	public void SetTranslucentState(bool isTarget) { SetMask(isTarget, StateColor.Translucent); }
	public void SetPauseLockState(bool isTarget) { SetMask(isTarget, StateColor.PauseLock); }

	public bool isTargetState() { return IsMask(StateColor.Target); }
	public bool isTranslucentState() { return IsMask(StateColor.Translucent); }
	public bool isPauseLockState() { return IsMask(StateColor.PauseLock); }

	/// <summary>
	/// Marks are only applied through the controller, so a unit without one ignores state changes
	/// and reports no state.
	/// </summary>
	private void SetMask(bool isTarget, StateColor state) {
		if(!controller) { return; }
		if(isTarget) { controller.SetStateMask(state); }
		else { controller.RemoveStateMask(state); }
	}

	private bool IsMask(StateColor state) {
		return controller && controller.IsStateMask(state);
	}

	public void SetChainHitEffect(bool value) {
		chainHit = value;
	}

	public bool IsPlateCover() { return battleGauge && battleGauge.cover; }	// カバーが存在しない場合trueを返す

	public void PrevTurnUpdate() {
		status.TurnUpdateConnectBuff();
	}

	//---------------------------------------//
	//					公開				 //
	//---------------------------------------//
	public virtual void TurnUpdate() {
		// The turn order matters: buffs are stepped and gimmick results cleared before the circle
		// change, transform end and passive totals are recomputed, and the heal and damage below
		// read those fresh totals.
		if(controller) { AnimIdle(); }

		atkType = UseAttackType.Attack;

		status.buff.TurnUpdate();

		_gRes.Reset();
		status.TurnUpdateConnectBuff();

		_attackInfo.UpdateChangeCircle(status.buff);

		if(status.buff.isTransExit()) {
			if(transEndEffectCreate != null) {
				var ef = transEndEffectCreate();
				GameUtility.SetTransFakeIdentity(ef.cachedTransform, controller.cachedTransform);
				ef.SetPlayEndDestroy(true);
				ef.PlayEffect();
			}

			controller.ChangeNode(false);
			controller.SetNode();
		}

		computeResult.Reset();
		UpdatePassiveStatus();

		int heal = 0;
		// Buddy heal only applies while the unit is on the field. Enemy field damage and slip are
		// added together and shown as one slip number.
		if(status.buddy != null && _isFieldMount) {
			heal += status.buddy.heal;
		}

		int addChakra = 0;
		// Ally fields add both heal and chakra for this map position.
		foreach(FieldBuff fb in _fieldEnumerator) {
			fb.AddBuffPoint(mapPosition, ref heal, ref addChakra);
		}
		for(int i = status.connect.Length - 1; 0 <= i; --i) {
			heal += status.connect[i].heal;
		}
		heal += ability.heal;
		heal += buff.GetTurnHealValue();

		if(0 < heal) {
			if(status.buff.isHealBind()) { heal = 0; }
			CalculateHP(heal);
			healEmit(heal, this);
		}

		if(0 < addChakra) {
			AddChakra(addChakra);
		}

		int fdmg = 0;
		foreach(FieldBuff fb in _fieldEnumeratorEnemy) {
			fdmg += fb.GetFixDamage(mapPosition);
		}

		if(status.buff.isSlip()) {
			SingleObject<AudioManager>.instance.SEPlay("SE_95_slipdamage", SingleObject<ExternalData>.instance.getSEVolume);
			int i = buff.GetSlipIdx();
			// Slip is a rate of current HP, rounded up. Example: rate 0.1 at 455 HP gives 46.
			fdmg += Mathf.CeilToInt(BuffStatus.gGetSlipRate(i) * hp);
		}

		if(0 < fdmg) {
			slipEmit(fdmg, fdmg, this);
			CalculateHP(-fdmg);
		}
	}

	/// <summary>
	/// Applies a gimmick result and the connect links' instant effects for the turn. Barrier is the
	/// larger of the gimmick and connect values. Each instant status is set every turn, with 0 or
	/// false clearing it, and a label is added only when the status was not already present. Up
	/// labels are shown first and down labels after them through SetStatusEffect.
	/// </summary>
	public void TurnUpdate_GimmickResult() {
		_gRes.Refresh();

		int barrier = 0;
		int connectBarrier = 0;
		int connectProtect = 0;
		bool changeBind = false;
		bool bind = false;

		System.Text.StringBuilder buf = TS.Utility.getBuilderInstance();
		System.Text.StringBuilder de = TS.Utility.getBuilderInstance();

		if(_gRes.valid) {
			if(status.buff.isHealBind()) { _gRes.heal = 0; }
			if(0 < _gRes.poison) {
				slipEmit(_gRes.poison, _gRes.poison, this);
			}
			if(0 < _gRes.damage) {
				damageEmit(new BattleLabelManager.DamageParams(_gRes.damage), this);
			}
			if(0 < _gRes.heal) {
				healEmit(_gRes.heal, this);
			}
			if(0 < _gRes.barrier) {
				barrier = _gRes.barrier;
			}
			changeBind |= _gRes.changeBind;
			bind |= _gRes.bind;

			// Gimmick chakra gains are animated through the combo sphere; losses play the sphere's
			// lost effect and are applied directly.
			if(0 < _gRes.chakra) {
				AddHiddenChakra(_gRes.chakra);
				EmitComboChakra(_gRes.chakra, ctrlPos);
			}
			else if(_gRes.chakra < 0) {
				if(comboSphere != null) { comboSphere.LostEmit(ctrlPos); }
				AddChakra(_gRes.chakra);
			}
		}
		else {
			buf.AppendLine(GameUtility.GimmickLabel_Invalid);
		}

		for(int i = status.connect.Length - 1; 0 <= i; --i) {
			ConnectBuff cb = status.connect[i];

			connectBarrier = Mathf.Max(connectBarrier, cb.barrier);
			connectProtect = Mathf.Max(connectProtect, cb.protect);
		}

		barrier = Mathf.Max(barrier, connectBarrier);

		CheckConditionedBuff();

		if(0 < barrier) {
			if(!status.buff.isBarrier()) { buf.AppendLine(GameUtility.BarrierLabel); }
			status.buff.InstantBarrier(barrier);
		}
		else {
			status.buff.InstantBarrier(0);
		}

		if(0 < connectProtect) {
			if(!status.buff.isProtect()) { buf.AppendLine(GameUtility.ProtectLabel); }
			status.buff.InstantProtect(connectProtect);
		}
		else {
			status.buff.InstantProtect(0);
		}

		if(changeBind) {
			if(!status.buff.isChangeBind()) { de.AppendLine(GameUtility.ChangeBindLabel); }
			status.buff.InstantChangeBind(true);
		}
		else { status.buff.InstantChangeBind(false); }

		if(bind) {
			if(!status.buff.isBind()) { de.AppendLine(GameUtility.BindLabel); }
			status.buff.InstantBind(true);
		}
		else { status.buff.InstantBind(false); }

		if(!_gRes.isChakraHeal) { status.buff.isLastChakraHeal = false; }
		if(!_gRes.isChakraDamage) { status.buff.isLastChakraDamage = false; }

		SetStatusEffect(buf.ToString(), de.ToString());
		_gRes.Reset();
	}
	
	/// <summary>
	/// Boss damage from traps counts toward the skill-last-attack sub-mission before the gimmick's
	/// total damage is applied.
	/// </summary>
	public void TurnUpdate_GimmickDamageResult() {
		if(isBoss || bossParts == BossBase.Parts.Body) {
			if(_gRes.isTrapDamage) {
				gm.SetSubAchivement(GameConfig.SubMissionConditionType.SkillLastAttack, 1);
			}
		}
		CalculateHP(-_gRes.totalDamage);
		_gRes.DamageRefresh();
	}

	/// <summary>
	/// Trailing newlines are removed from both texts. The debuff effect and label wait until the
	/// buff effect destroys itself, or show at once when there is no buff text.
	/// </summary>
	public void SetStatusEffect(string buff, string debuff = null) {
		SpriteEffectController el = null;

		if(!string.IsNullOrEmpty(buff)) {
			el = statusUpEffectCreate(controller.cachedTransform);
			statusLabelCreate(buff.TrimEnd(new char[] { '\n', '\r' }), ctrlPos);
			el.SetPlayEndDestroy(true);
			el.PlayEffect();
		}

		Action action = () => {
			if(string.IsNullOrEmpty(debuff)) { return; }

			var effect = statusDownEffectCreate(controller.cachedTransform);
			statusLabelCreate(debuff.TrimEnd(new char[] { '\n', '\r' }), ctrlPos);
			effect.SetPlayEndDestroy(true);
			effect.PlayEffect();
		};

		if(el) { el.SetDestroyEndCallback(action); }
		else { action(); }

	}
	
	/// <summary>
	/// Refreshes the alive state, removes applied debuffs and grants one animated chakra point
	/// emitted from the flipped map position, mirrored on x in a mirrored world.
	/// </summary>
	public void ContinueRefresh() {
		UpdateAlive();

		//影響を受けたデバフをリセット
		buff.DebuffReset();

		AddHiddenChakra(1);
		Vector2 flipPosition = mapPosition.FlipY();
		if(GameUtility.mirrorWorld) { flipPosition.x = -flipPosition.x; }
		EmitComboChakra(1, flipPosition);
		changeChakra = true;
	}

	/// <summary>
	/// Blinding hides the plate and, except on boss parts, the stand, chakra, shadow and rare
	/// effects, and it hides the buff effect through buffVisible.
	/// </summary>
	public virtual void BlindBegin() {
		blindEnabled = true;

		controller.SetStateMask(StateColor.Blind);
		if(hudSprite) { hudSprite.cachedGameObject.SetActive(false); }
		if(!isBossParts) {
			if(standEf) { standEf.cachedGameObject.SetActive(false); }
			if(chakraEf) { chakraEf.cachedGameObject.SetActive(false); }
			if(shadow) { shadow.cachedGameObject.SetActive(false); }
			if(rareEf) { rareEf.cachedGameObject.SetActive(false); }
		}
		buffVisible = false;
	}

	public void BlindClear() {
		if(!blindEnabled) { return; }

		controller.RemoveStateMask(StateColor.Blind);

		buffVisible = false;
	}
	public void BlindRestart() {
		if(!blindEnabled) { return; }
		controller.SetStateMask(StateColor.Blind);
		buffVisible = false;
	}

	/// <summary>
	/// Undoes BlindBegin and makes the buff effect visible again.
	/// </summary>
	public virtual void BlindEnd() {
		blindEnabled = false;

		controller.RemoveStateMask(StateColor.Blind);
		if(hudSprite) { hudSprite.cachedGameObject.SetActive(true); }
		if(!isBossParts) {
			if(standEf) { standEf.cachedGameObject.SetActive(true); }
			if(chakraEf) { chakraEf.cachedGameObject.SetActive(true); }
			if(shadow) { shadow.cachedGameObject.SetActive(true); }
			if(rareEf) { rareEf.cachedGameObject.SetActive(true); }
		}
		buffVisible = true;
	}

	/// <summary>
	/// Pauses the sprite, which BattleUpdate resumes, and clears the per-turn target, select and
	/// translucent marks.
	/// </summary>
	public virtual void UpdateReset() {
		if(!controller) { return; }

		controller.Pause(true);

		controller.RemoveStateMask(StateColor.Target);
		controller.RemoveStateMask(StateColor.Select);
		controller.RemoveStateMask(StateColor.Translucent);

		if(clone_unit)
		{
			clone_unit.RemoveStateMask(StateColor.Target);
		}
	}

	public void UpdateShadowPosition() {
		UpdateShadowPosition(mapPosition, false);
	}

	public void UpdateBlowPosition(Vector2 point) {
		UpdateShadowPosition(point, true);
	}

	/// <summary>
	/// Creates the shadow clone lazily from the controller and restarts it from the view position
	/// when it was inactive. Each call moves it a fifth of the way toward the point. Example: 100
	/// units away gives a step of 20 and a play speed of 1.0; 10 away gives a step of 2 and a speed
	/// of 0.36. A walk step with a squared step of 0.5 or less only plays stand and does not move.
	/// </summary>
	private void UpdateShadowPosition(Vector2 point, bool isBlow) {
		if(!clone_unit && controller) {
			clone_unit = Instantiate<SpriteUnitController>(controller);
			clone_unit.parentLink = controller;
			clone_unit.StateMaskClear();
			clone_unit.SetStateMask(StateColor.Shadow);
			clone_unit.CopyShadow(controller);
			clone_unit.CopyInit(controller);
			_shadowPosition = _viewPosition;
		}

		if(!clone_unit.isActive) {
			_shadowPosition = _viewPosition;
			clone_unit.CopyInit(controller);
		}

		if(!clone_shadow && shadow) {
			clone_shadow = Instantiate<SpriteEffectController>(shadow);
			clone_shadow.CloneSet();
			clone_shadow.cachedTransform.parent = shadow.cachedTransform.parent;
			clone_shadow.cachedTransform.localScale = shadow.cachedTransform.localScale;
			clone_shadow.SetRenderQueue(shadow.GetRenderQueue());
		}

		//範囲・方向
		Vector2 d = (point - _shadowPosition) * 0.2f;

		if(clone_unit) {
			clone_unit.SetActive(true);
			clone_unit.SetReverse(!isBlow ? 0.0f < d.x : controller.GetReverse());
			float m = d.sqrMagnitude;
			bool manual = isBlow;

			if(m <= 0.5f) {
				clone_unit.SetPlaySpeed(1.0f);
				clone_unit.PlayStand();
			}
			else {
				manual = true;
				clone_unit.SetPlaySpeed(Mathf.Clamp01(Mathf.Sqrt(m) * 0.1f) * 0.8f + 0.2f);
				if(isBlow) {
					clone_unit.PlayStand();
				}
				else {
					clone_unit.PlayMove();
				}
			}

			if(manual) {
				_shadowPosition += d;
				Vector3 pp = _shadowPosition.FlipY();
				// Depth grows with screen height, so lower units sort in front of higher ones. The
				// same rule appears in BattleUpdate and SetFakeWaistUnder.
				pp.z = pp.y * gm.invHeight * 100.0f;
				if(GameUtility.mirrorWorld) { pp.x = -pp.x; }
				clone_unit.cachedTransform.localPosition = pp;
			}
		}

		if(clone_shadow) {
			clone_shadow.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides an active shadow clone with a removal effect at its position, with an optional cancel
	/// sound. The clone's ground shadow is hidden too.
	/// </summary>
	public void ShadowUnitReset(bool cancelSE) {
		if(clone_unit && clone_unit.isActive) {
			clone_unit.PlayStand();
			clone_unit.SetActive(false);

			SpriteEffectController ef = removeShadowEfCreate(controller.cachedTransform.parent);
			ef.cachedTransform.localScale = Vector3.one;
			ef.cachedTransform.localPosition = clone_unit.cachedTransform.localPosition;
			ef.SetPlayEndDestroy(true);
			ef.PlayEffect();

			if(cancelSE) { SingleObject<AudioManager>.instance.SEPlay("SE_86_buddy_change", SingleObject<ExternalData>.instance.getSEVolume); }
		}

		if(clone_shadow && clone_shadow.isActive) { clone_shadow.SetActive(false); }
	}

	public void ShadowUnitReset_NoEffect() {
		if(clone_unit) { clone_unit.SetActive(false); }
		if(clone_shadow) { clone_shadow.SetActive(false); }
	}

	/// <summary>
	/// Places an attachment at the waist's x but at the sprite's foot height, and sets its depth
	/// from that height plus zOffset so it sorts relative to the unit.
	/// </summary>
	private void SetFakeWaistUnder(SpriteUnitController ctrl, Transform trans, float zOffset) {
		trans.position = ctrl.waistPosition;
		Vector3 lp = trans.localPosition;
		lp.y = ctrl.cachedTransform.localPosition.y;
		lp.z = lp.y * gm.invHeight * 100.0f + zOffset;
		trans.localPosition = lp;
	}

	/// <summary>
	/// Unpauses the sprite, then places it from ctrlPos and updates the effects that follow it. The
	/// order matters, because the shadow, buff, heal, stand and rare effects read the controller's
	/// positions after its update.
	/// </summary>
	public override void BattleUpdate() {
		if(!controller) { return; }

		controller.Pause(false);

		if(controller) {
			// While a push is being eased, the sprite is drawn back along the push vector by an
			// amount that eases to zero as pushDispT runs out.
			if(!_mount) { ctrlPos = cNoMountOffset; }
			else if(0.0f < pushDispT) {
				ctrlPos = (_viewPosition - pushDispVector * GameUtility.EaseInQuint(pushDispT * cPushDispTInv)).FlipY();
			}
			else { ctrlPos = _viewPosition.FlipY(); }

			// Skill motions are pulled one unit forward in depth so the acting unit draws over its
			// neighbours.
			ctrlPos.z = ctrlPos.y * gm.invHeight * 100.0f + (isSkillMotion ? -1 : 0);
			if(GameUtility.mirrorWorld) { ctrlPos.x = -ctrlPos.x; }

			controller.cachedTransform.localPosition = ctrlPos;
			controller.BattleUpdate();
			controller.BattleLateUpdate();
		}

		{
			if(0.0f < standEndEfTime) { standEndEfTime = Mathf.Max(0.0f, standEndEfTime - Time.deltaTime); }
		}

		if(clone_unit && clone_unit.isActive) {
			clone_unit.BattleUpdate();
		}

		if(comboSphere != null) { comboSphere.Update(); }

		// Buff effects are taken one at a time from the enumerator, and the next one only after
		// the current one is gone. SetBuffEffectEnumerator must have run before the first
		// BattleUpdate.
		if(!_buffEffect && _buffEnumerator.MoveNext()) {
			_buffEffect = _buffEnumerator.Current;
			_buffTrans = _buffEffect == null ? null : _buffEffect.transform;
		}

		// The XOR switches the buff effect only when its state differs from buffVisible.
		if(_buffEffect && _buffEffect.activeInHierarchy ^ buffVisible) {
			_buffEffect.SetActive(buffVisible);
		}

		if(0.0f < pushDispT) { pushDispT = Mathf.Clamp01(pushDispT - Time.deltaTime); }

		if(lastRiseUp && battleGaugeFrame && battleGauge) { battleGauge.SetAddition(oneAddLoop); }

		if(shadow) { SetFakeWaistUnder(controller, shadow.cachedTransform, 100f); }
		if(_buffTrans) { SetFakeWaistUnder(controller, _buffTrans, -0.1f); }
		if(healEf) { SetFakeWaistUnder(controller, healEf.cachedTransform, -0.1f); }
		if(clone_shadow && clone_unit && clone_shadow.isActive) { SetFakeWaistUnder(clone_unit, clone_shadow.cachedTransform, 100f); }
		
		if(hudSprite) {
			hudSprite.cachedTransform.position = controller.headPosition;
			hudSprite.cachedTransform.localPosition += cHudSpriteOffset;
		}
		// Kill and defeat build-ups only set a flag, and the label is queued here so that it
		// appears during frame updates.
		if(isKillUpEffect) {
			statusLabelController.Add(GameUtility.AtkUpLabel, SetStatusUpEffect);
			isKillUpEffect = false;
		}

		if(enableSumiBlur) {
			AddSumiBlur();
		}

		// Rebuilds the stand effect once per change of attack kind. Attack gets none, and boss
		// parts never get one.
		if(changeAtkType) {
			if(!isBossParts) {
				if(standEf) { Destroy(standEf.cachedGameObject); }
				switch(atkType) {
					case UseAttackType.Skill: standEf = standSkillEffect(); break;
					case UseAttackType.Secret: standEf = standSecretEffect(); break;
				}

				if(standEf) {
					standEf.parentLink = controller;
					standEf.PlayEffect(true, false);
				}
			}
			changeAtkType = false;
		}
		if(standEf || rareEf) {
			// The waist position is converted through the camera follow to get the x, while y and
			// z come from the sprite position so the effects stay at its feet and depth.
			Vector3 def = controller.waistPosition * SystemConfig.virtualScreenHeight * 0.5f;

			gm.SafeFollowConvertToPoint(ref def, false);

			def.y = ctrlPos.y;
			def.z = ctrlPos.z;
			if(standEf) { standEf.cachedTransform.localPosition = def + cStandEfOffset; }
			if(rareEf) { rareEf.cachedTransform.localPosition = def + cRareEfOffset; }
		}
		UpdateChakraEffect();

		//Lateだけど取り敢えず
		StatusLabelControlUpdate();
	}

	private void StatusLabelControlUpdate() {
		statusLabelController.Update();
	}

	/// <summary>
	/// Call once per frame for all units: oneLoop cycles 0 to 1 every second, and each extra call
	/// would speed up the shared pulse.
	/// </summary>
	public static void GlobalUpdate() {
		oneLoop = Mathf.Repeat(oneLoop + Time.deltaTime, 1.0f);
		oneAddLoop = GameUtility.EaseCircle(oneLoop) * cPushDispT;
	}

	public void BackUpdate() {
		if(comboSphere != null) { comboSphere.Update(); }
	}

	public virtual void DeadUpdate() {

	}

	public void BackDeadUpdate() {
		
	}

	public void SetIconColor(Color c) {
		if(battleGauge) { battleGauge.SetIconColor(c); }
	}

	/// <summary>
	/// Puts the unit on the field at its map position with its visuals shown, clears any push
	/// offset and re-enables the rise-up gauge addition.
	/// </summary>
	public virtual void MountController() {
		_viewPosition = mapPosition;

		_isFieldMount = true;

		if(controller) { controller.SetActive(true); }
		if(shadow) { shadow.SetActive(!isBossParts); }
		if(hudSprite) { hudSprite.cachedGameObject.SetActive(true); }
		
		if(standEf) { standEf.SetActive(true); }
		if(rareEf) { rareEf.SetActive(true); }
		if(chakraEf) { chakraEf.SetActive(true); }

		pushDispT = 0;
		pushDispVector = Vector2.zero;

		UpdateAlive();

		if(lastRiseUp && battleGauge) { battleGauge.SetActiveAddition(true); }
	}

	/// <summary>
	/// Takes the unit off the field, hides its visuals and closes the connect effect plate.
	/// </summary>
	public virtual void UnMountController() {
		_viewPosition = mapPosition;

		_isFieldMount = false;

		status.isConnectEffect = false;

		if(controller) { controller.SetActive(false); }
		if(shadow) { shadow.SetActive(false); }
		if(hudSprite) { hudSprite.cachedGameObject.SetActive(false); }

		if(standEf) { standEf.SetActive(false); }
		if(rareEf) { rareEf.SetActive(false); }
		if(chakraEf) { chakraEf.SetActive(false); }

		if(lastRiseUp && battleGauge) { battleGauge.SetActiveAddition(false); }
	}
	
	private void OnDestroy() {
		if(hudSprite) { Destroy(hudSprite.cachedGameObject); }
	}

	public virtual AttackInfo GetAttackInfo() {
		switch(attackType) {
			case UseAttackType.Attack: return new AttackInfo();
			case UseAttackType.Secret: return new SecretInfo();
			case UseAttackType.Skill: return new SkillInfo();
		}

		return new AttackInfo();
	}

	#region INumState メソッド
	/// <summary>
	/// ユニットがAIの手番か判定
	/// </summary>
	/// <returns></returns>
	public virtual bool IsAITurn() {
		return false;
	}

	public virtual bool IsResurrected() {
		return false;
	}
	
	public virtual bool IsActionWait() {
		return false;
	}

	public virtual void StartAddAction() {

	}

	public virtual void WaveTurn() {

	}

	public virtual void AIPreRefresh() {

	}

	public virtual void AIRefresh() {

	}

	/// <summary>
	/// AIを即時実行に移行させる場合はtrue
	/// 
	/// ゲーム終了処理中断などが想定されるため
	/// trueが返る場合は必ずAIRefresh()にフォールスルーすること
	/// </summary>
	/// <returns></returns>
	public virtual bool AIRefreshImmediate() {
		return true;
	}

	public virtual int lineBack { get { return 0; } set { } }
	public virtual void SetSpeedProcess(BattleSpeedManager.ProcessModule process) { }
	public virtual void ReplaceSpeedIcon(SpriteEffectController downEffect) { }
	public virtual void SetControlPlayer(bool isControl) { }
	public virtual void SetHpBar(Func<HpBar> hpBarCall, int alert) { }
	protected void SetHpBarReceiveCall(HpBar hpBar) { }
	#endregion

	/// <summary>
	/// A unit restored as dead is taken off the field, and the change circle is reloaded from the
	/// restored buffs.
	/// </summary>
	protected virtual void InterruptionSetUp() {
		if(!isAlive) { UnMountController(); }
		_attackInfo.UpdateChangeCircle(status.buff);
	}

	/// <summary>
	/// aliveBoss is passed as a count, so the gauge receives it as a zero-based index.
	/// </summary>
	public void SetBossHPGauge(BattleVSGaugeModule bvgm, int aliveBoss, int bossCount, bool isSkip) {
		bvgm.SetLife(info.hp, info.maxHp, aliveBoss - 1, bossCount);
		bvgm.SetAttribute(attribute);
		if(isSkip) {
			bvgm.SetSkip();
		}
	}
	//---------------------------------------//
	//                 AI                    //
	//---------------------------------------//
	public virtual ActionManager.ActionInfo GetAIActionInfo() {
		// Defenders always use the normal attack. Otherwise a random roll asks for the skill 50%,
		// the secret 25% and the attack 25% of the time. The setter still falls back to Attack
		// when chakra is short, and skill bind forces Attack.
		if(isDefender) { attackType = UseAttackType.Attack; }
		else {
			float r = UnityEngine.Random.value;
			if(r < 0.5f) { attackType = UseAttackType.Skill; }
			else if(0.75f < r) { attackType = UseAttackType.Secret; }
			else { attackType = UseAttackType.Attack; }

			if(buff.isSkillBind()) { attackType = UseAttackType.Attack; }
		}

		if(attackType != UseAttackType.Attack) { AnimEx_Idle(); }

		AttackParamInfo info = paramInfo;
		AttackInfo ai = GetAttackInfo();
		ai.searchRot = info.circle.circleAngle;
		ai.targetDeck = select(this, info.targetType);
		ai.paramInfo = info;

		// A single-target attack picks a random point in range of the nearest target. Area attacks
		// use a graded search point and fall back to the same random point. With no target the
		// unit aims at its own position.
		CharacterUnit near = GameUtility.GetNearTarget<CharacterUnit>(mapPosition, ai.targetDeck, this);
		Vector2 target = Vector2.zero;
		if(near) {
			if(info.isSingle) {
				target = GameUtility.GetAutoRangeRandomPoint(info.circle, near.mapPosition);
			}
			else {
				Vector2? grade = GameUtility.GradeSearchPoint(info.circle, near, ai.targetDeck);
				target = grade != null ? grade.Value : GameUtility.GetAutoRangeRandomPoint(info.circle, near.mapPosition);
			}
		}
		else { target = mapPosition; }

		// Players below 40% HP aim at the front potion point instead, when one exists.
		if(isPlayer && _HpRatio < 0.4f) {
			Vector2? front = gm.GetFrontPotionPoint();
			if(front != null) {
				target = front.Value;
			}
		}

		ai.selectPos = moveAreaCall(this, target);
		// Players search from the raw target, and other units search from the position clamped by
		// moveAreaCall.
		ai.searchPos = (isPlayer ? target : ai.selectPos) + info.circle.OffsetToVector2();

		return ai;
	}
	//---------------------------------------//
	//               SpriteUnit              //
	//---------------------------------------//
	public void SetSpriteController(SpriteUnitController controller) {
		// Only the first controller is accepted. Its hit, ink and boss callbacks are routed back
		// into this unit, and attributes 1 to 5 colour the rare effect, with white for any other.
		if(this.controller) { return; }

		this.controller = controller;
		this.controller.SetOwner(this);
		this.controller.SetHitCallBack(AnimDamage);
		this.controller.SetHitMotionCallBack(HitMotion);
		this.controller.SetHitPlayCallBack(HitPlay);
		this.controller.SetSumiBlurOnCallback(EmitSumiBlur);
		this.controller.SetSumiBlurOffCallback(ResetSumiLine);
		this.controller.SetSumiDamageSplashCallerCallback(SumiDamageSplashCaller);
		this.controller.SetSumiDamageSplashTargetCallback(SumiDamageSplashTarget);
		this.controller.SetBossAnimationCallback(BossAnimation);

		if(isBossParts) {
			this.controller.SetBossDamageCallback(BossDamage);
		}

		if(_order.rare) {
			int id = attribute;
			rareEf = _order.plus ? standExtremeEffect() : standRareEffect();
			if(rareEf) {
				rareEf.parentLink = controller;
				rareEf.mixColor = id != Mathf.Clamp(id, 1, 5) ? Color.white : GameUtility.cAttrColors[id - 1];
				rareEf.PlayEffect(true, false);
				rareEf.SetActive(_isFieldMount);
			}
		}

		if(status.buff.isTransform()) {
			controller.ChangeNode(true);
			controller.SetNode();
		}

		_viewPosition = mapPosition;
	}

	public void SetCutInCallBack(Action callback) {
		if(!controller) { return; }
		controller.SetCutInCallBack(callback);
	}

	/// <summary>
	/// Starts a transformation for the computed number of turns and consumes that value so it
	/// applies once.
	/// </summary>
	public void CallTransform() {
		if(computeResult.transTurn == 0) { return; }

		status.buff.AddTransform(computeResult.transTurn);
		computeResult.transTurn = 0;
	}

	/// <summary>
	/// Marks this unit as a blow source and leaves its push to the controller's blow callback.
	/// AnimDamage skips its own push for such attackers.
	/// </summary>
	public void SetupBlowCallBack() {
		isBlowTag = true;
		controller.SetBlowCallBack(() => { UpdatePushPoint(); });
	}
	
	/// <summary>
	/// Destroys every visual object the unit owns and nulls the references, so the sprite setup can
	/// run again.
	/// </summary>
	public virtual void RemoveSpriteController() {
		if(controller) { Destroy(controller.cachedGameObject); }
		controller = null;
		if(clone_unit) { Destroy(clone_unit.cachedGameObject); }
		clone_unit = null;
		if(clone_shadow) { Destroy(clone_shadow.cachedGameObject); }
		clone_shadow = null;
		if(shadow) { Destroy(shadow.cachedGameObject); }
		shadow = null;

		if(rareEf) { Destroy(rareEf.cachedGameObject); }
		rareEf = null;
		if(chakraEf) { Destroy(chakraEf.cachedGameObject); }
		chakraEf = null;

		if(hudSprite) { Destroy(hudSprite.cachedGameObject); }
		hudSprite = null;
	}

	/// <summary>
	/// The controller must be set first, because the shadow is linked to it and registered for
	/// blind handling.
	/// </summary>
	public void SetShadowSprite(Func<SpriteEffectController> createShadowCall) {
		shadow = createShadowCall();
		shadow.parentLink = controller;
		shadow.SetActive(false);
		controller.SetBlindLinkEffect(shadow);
		//ボスユニットのシャドウを出さないように調整
		if(isBossParts) shadow.SetActive(false);
	}

	public void ParentLinkController(SpriteController sprite) {
		if(sprite == null) { return; }
		sprite.parentLink = controller;
	}

	//---------------------------------------//
	//             User Notation             //
	//---------------------------------------//
	public void SetUserTargets(params GameUtility.IModuleAccessor[] modules) {
		// makeOffset and isCurrentTarget start as "self only". ConvertCallObject changes both as
		// soon as any target is another unit.
		controller.makeOffset = Vector3.zero;

		isCurrentTarget = true;
		controller.SetTarget(ConvertCallObject(modules));
	}

	public void SetUserOtherTargets(params GameUtility.IModuleAccessor[] modules) {
		controller.SetOtherTarget(ConvertCallObject(modules));
	}

	/// <summary>
	/// Returns null for a null array and skips null entries. SetUserOtherTargets uses it too, so
	/// other targets can also clear isCurrentTarget.
	/// </summary>
	private SpriteUserSettingManager.ICallObject[] ConvertCallObject(GameUtility.IModuleAccessor[] modules) {
		if(modules == null) { return null; }

		List<SpriteUserSettingManager.ICallObject> l = new List<SpriteUserSettingManager.ICallObject>();
		foreach(GameUtility.IModuleAccessor t in modules) {
			if(t == null) { continue; }

			if(!t.Equals(this)) {
				//ターゲットが自分ではない場合
				controller.makeOffset = GameUtility.SkillMotionBack;
				isCurrentTarget = false;
			}

			l.Add(t.callObject);
		}

		return l.ToArray();
	}
	//---------------------------------------//
	//           ComputeResult               //
	//---------------------------------------//
	public bool ComputeCommit() {
		// isCompute makes the HP and chakra changes apply only once per result, while the later
		// checks run on every call. A forced buddy change returns false after adding change-bind
		// turns to the new front unit. Otherwise true means the unit is alive and has counters to
		// perform.
		bool lastAlive = isAlive;

		if(!computeResult.isCompute) {
			computeResult.isCompute = true;

			int dmg = computeResult.totalDamage;
			if(dmg != 0) {
				CalculateHP(-dmg);
				AnimIdle();
			}

			dmg = computeResult.noViewDamage;
			if(dmg != 0) { slipEmit(dmg, dmg, this); }

			foreach(int value in computeResult.absDmg.Values) {
				CalculateHP(value);
			}
			if(computeResult.heal != 0) {
				CalculateHP(computeResult.heal);
			}
			if(computeResult.chakra != 0) {
				AddChakra(computeResult.chakra);
			}

			if(computeResult.damagedChakraHeal != 0) {
				AddHiddenChakra(computeResult.damagedChakraHeal);
				EmitComboChakra(computeResult.damagedChakraHeal, ctrlPos);
			}

			lastAlive = isAlive;
			controller.SetActive(lastAlive);
			if(shadow && !isBossParts) { shadow.SetActive(lastAlive); }
			if(computeResult.isBuff && collects.Count == 0) {
				changeChakra = true;
			}

			// Any chakra still queued by AddHiddenChakra is animated now, from the sprite
			// position.
			EmitComboChakra(collects.Count, ctrlPos);
			passive.gp.Refresh();

			gm.ReportUnit(this);

			CheckConditionedBuff();
		}

		controller.show = true;

		_attackInfo.UpdateChangeCircle(status.buff);

		ComputeResult.ValueFlag buddyState = computeResult.forcedChangeBuddy;
		if(lastAlive && buddyState.flag) {
			if(gm.ForcedChangeBuddy(currentBuddy)) {
				currentBuddy.front.buff.AddChangeBind(buddyState.value);
				return false;
			}
		}

		if(computeResult.counterList.Count != 0) {
			if(lastAlive) { return true; }
		}

		return false;
	}

	/// <summary>
	/// Fills the report with this unit's character id and side.
	/// </summary>
	public void CalculateReport(ref uint id, ref bool defender) {
		id = chara_id;
		defender = isDefender;
	}

	/// <summary>
	/// Enemy front units take the ability's defeat damage, and back units receive 0, which only
	/// counts a kill. Allies other than this unit are healed, front units with the front heal plus
	/// the general heal and back units with the general heal only.
	/// </summary>
	public void DefeatAction(GameManager.BuddyUnit[] currentDeck, GameManager.BuddyUnit[] targetDeck) {
		int dmg = ability.defeatedDamage;
		bool hit = false;

		foreach(GameManager.BuddyUnit bu in targetDeck) {
			if(bu.isFront) { hit |= bu.front.DefeatedEnemyReceive(dmg); }
			if(bu.isBack) { hit |= bu.back.DefeatedEnemyReceive(0); }
		}

		if(hit) {
			SingleObject<AudioManager>.instance.SEPlay("SE_27_hit_dageki_1",SingleObject<ExternalData>.instance.getSEVolume);
		}

		int frHeal = ability.defeatedFrontHeal + ability.defeatedHeal;
		int brHeal = ability.defeatedHeal;
		foreach(GameManager.BuddyUnit gc in currentDeck) {
			if(gc.isFront && gc.front != this) { gc.front.DefeatFriendReceive(frHeal); }
			if(gc.isBack && gc.back != this) { gc.back.DefeatFriendReceive(brHeal); }
		}
	}
	/// <summary>
	/// Counts a kill and flags the attack-up label when any build-up was below its cap before or
	/// after the kill. Example: v1 0.05 and v2 0.2 flag the fourth kill, where 0.15 is below 0.2,
	/// but not the fifth, where both 0.2 and 0.25 reach the cap.
	/// </summary>
	public void KillUp() {
		int curr = ++status.hide.kill;

		if(!ability.buildUp.Any()) { return; }

		foreach(GameUtility.Group<float, float> g in ability.buildUp) {
			isKillUpEffect |= g.v1 * curr < g.v2 || g.v1 * (curr - 1) < g.v2;
		}
	}

	/// <summary>
	/// A dead unit neither counts the kill nor takes damage. Otherwise the kill is always counted,
	/// and true is returned only when positive damage was dealt.
	/// </summary>
	private bool DefeatedEnemyReceive(int damage) {
		if(!isAlive) { return false; }

		KillUp();

		if(damage <= 0) { return false; }
		
		CalculateHP(-damage);
		damageEmit(new BattleLabelManager.DamageParams(damage), this);
		controller.PlayHit(true);

		SpriteEffectController effect = hitTypeCall(SpriteUserSettingManager.HitType.Hit, controller.waistTransform);
		if(effect) {
			effect.parentLink = controller;
			effect.SetPlayEndDestroy(true);
		}

		return true;
	}

	private void DefeatFriendReceive(int heal) {
		status.defeat.SetReceive(heal);
	}

	/// <summary>
	/// The heal is applied at once. Its label is deferred through a task that finishes on the first
	/// check where the unit's field state equals mount.
	/// </summary>
	public void DefeatFriendResultRefrect(bool mount) {
		if(!status.defeat.IsReceive) { return; }

		if(isAlive) {
			status.hide.defeated += status.defeat.DefeatCount;
			isKillUpEffect |= ability.defeatedBuildUp.Any();

			int heal = status.defeat.Heal;
			if(0 < heal) {
				CalculateHP(heal);
				gm.AddTask(new LiteTask(() => {
					if(mount == _isFieldMount) {
						healEmit(heal, this);
						return true;
					}
					return false;
				}));
			}
		}

		status.defeat.Reset();
	}

	/// <summary>
	/// Dead units and zero values are ignored, and heal bind blocks healing. Damage totals go to
	/// ExternalData, split by whether the unit is the attacker. HP is capped at max HP, and player
	/// units in the tutorial keep at least 1 HP. When this change kills the unit, deadReceiveCall
	/// can stop the death action by returning false.
	/// </summary>
	private void CalculateHP(int value) {
		if(!isAlive) { return; }
		if(value == 0) { return; }
		if(0 < value && buff.isHealBind()) { return; }
		if(value < 0) {
			if(isAttacker) {
				SingleObject<ExternalData>.instance.damageTo = -value;
			} else {
				SingleObject<ExternalData>.instance.damageFrom = -value;
			}
		}
		hp = Mathf.Min(hp + value, maxHp);
		if(isPlayer) {
			//hpがバグるとチュートリアルができない。応急処置。
			if(btm.isTutorial) hp = Mathf.Max(hp, 1);
			if(value < 0) {
				gm.AddSubAchivement(GameConfig.SubMissionConditionType.Damage, -value);
			}
			else {
				gm.AddSubAchivement(GameConfig.SubMissionConditionType.HealUsed, value);
			}
		}
		if(!isAlive) {
			if(deadReceiveCall == null || deadReceiveCall(this)) {
				DeadAction();
			}
		}
	}

	/// <summary>
	/// Applies the next-floor ability: dispel, heal and chakra, each according to its own value.
	/// </summary>
	public void NextFloorAbility() {
		if(status.ability.nextMapDispel) {
			status.buff.DebuffReset();
		}
		if(status.ability.nextMapHeal != 0) {

			healEmit(status.ability.nextMapHeal, this);
		}
		CalculateHP(status.ability.nextMapHeal);
		AddChakra(status.ability.nextMapChakra);
	}

	/// <summary>
	/// Only non-boss-part units leave a smoke effect.
	/// </summary>
	public void DeadAction() {
		Dead(bossParts == BossBase.Parts.Invalid);
	}

	public void HideDeadAction() {
		Dead(false);
	}

	/// <summary>
	/// A shared id is cleared on the other units before dying. The death motion is deferred as a
	/// sync action and checks isAlive again when it runs.
	/// </summary>
	private void Dead(bool smokeEffect) {
		// 死亡したユニットが共有者だった場合は共有先のキャラからもid取り消し命令を送る
		if(0 < buff.GetSharedId() && sharedRemoveCall != null) {
			sharedRemoveCall(buff.GetSharedId());
			buff.SetSharedId(-1);
		}

		UpdateAlive();
		gm.SetSyncAction(() => {
			DeadMotion(smokeEffect);
		});
	}

	/// <summary>
	/// Sprite, shadow and rare effect are hidden, while the plate, stand, chakra, buff and heal
	/// effects are destroyed.
	/// </summary>
	private void DeadMotion(bool smokeEffect) {
		if(isAlive) { return; }
		if(isEnemy) {
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_BOSS_AVOID_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		}
		if(smokeEffectCreate != null) { //上の条件だと終盤ウルトラムーブボスのパーツで落ちる
			if(smokeEffect) {
				SpriteEffectController effect = smokeEffectCreate();
				GameUtility.SetTransFakeIdentity(effect.cachedTransform, controller.cachedTransform);
				effect.parentLink = controller;
				effect.SetPlayEndDestroy(true);
				effect.PlayEffect();
			}
		}

		if(controller) { controller.SetActive(false); }
		if(shadow) { shadow.SetActive(false); }
		if(hudSprite) { Destroy(hudSprite.cachedGameObject); }

		if(standEf) { Destroy(standEf.cachedGameObject); }
		if(rareEf) { rareEf.SetActive(false); }
		if(chakraEf) { Destroy(chakraEf.cachedGameObject); }

		if(_buffEffect) { Destroy(_buffEffect); }
		if(healEf) { Destroy(healEf.cachedGameObject); }
	}

	/// <summary>
	/// Sets HP to 0 directly, so death is triggered through DeadAction instead of CalculateHP.
	/// </summary>
	public void EscapeSet() {
		hp = 0;
		if(escapeReceiveCall != null) { escapeReceiveCall(this); }
		DeadAction();
	}

	/// <summary>
	/// A heal effect attached while the unit is blinded starts hidden.
	/// </summary>
	public void AttachHealEffectFakeTrans(SpriteEffectController effect) {
		healEf = effect;
		if(healEf) {
			healEf.parentLink = controller;
			healEf.SetActive(!controller.IsStateMask(StateColor.Blind));
		}
	}

	//---------------------------------------//
	//				 AI　詰め替え処理			 //
	//---------------------------------------//
	public void NearTargetDir(CharacterUnit focusUnit = null) {
		// Any boss beats every non-boss whatever the distance, and among units of the same kind
		// the smaller squared distance wins. Example: a boss 500 away is chosen over a non-boss 50
		// away.
		float distance = float.PositiveInfinity;
		int isBoss = -1;
		CharacterUnit near = null;

		Vector2 center = mapPosition;
		IEnumerable<CharacterUnit> targets = select(this, Skill.TargetType.Enemy);
		foreach(CharacterUnit target in targets) {
			float d2 = (target.mapPosition - center).sqrMagnitude;
			int b = (target.isBoss) ? 1 : 0;
			bool n = false;
			if(isBoss < b) { n = true; }
			else if(isBoss == b && d2 < distance) { n = true; }

			if(n) {
				near = target;
				distance = d2;
				isBoss = b;
			}
		}

		if(near) {
			dir = near.mapPosition - mapPosition;
		}
	}

	//---------------------------------------//
	//				  描線暈し機能			 //
	//---------------------------------------//
	public void ResetSumiLine() {
		// Stops every active trail and disables the per-frame AddSumiBlur.
		enableSumiBlur = false;
		foreach(SumiLine sumiLine in sumiLines) {
			sumiLine.StopSumiBlur();
		}
		sumiLines.Clear();
	}

	private List<SumiLine> sumiLines = new List<SumiLine>();

	/// <summary>
	/// Starts one ink trail, taken from the pool or newly created. Its start sits two fifths of the
	/// unit's height below the transform, with the height at least 100. Example: a height of 100
	/// gives a space of 20 and a start y of -40.
	/// </summary>
	public void EmitSumiBlur(SpriteUserSettingManager.SumiData sumiData) {
		ResetSumiLine();

		float userHeight = Mathf.Max(100.0f, (HeadPosition.y - WaistPosition.y) * gm.ScreenHeight * 0.5f);

		Vector3 uniformScale = new Vector3(1.0f, 1.0f, 1.0f);

		float space = userHeight / 5.0f;
		for(int i = 0; i < 1; i++) {
			SumiLine sumiLine = SumiLine.Get();
			if(sumiLine == null) {
				sumiLine = gm.CreateSumiLine(ControllerTrans, false);
			}
			Vector3 localPos = new Vector3(0.0f, -2 * space + i * space * Mathf.Pow(UnityEngine.Random.value, 3.0f), 0.0f);   //開始地点をわずかにずらす
			Vector2 sumiMapPos = gm.GetSumiMapPosition(this);

			sumiLine.cacheTransform.localPosition = localPos;
			sumiLine.cacheTransform.localScale = uniformScale;
			sumiLine.SetSumiBlur((SumiLine.SumiType)sumiData.textureNo, sumiData.color,
				50, sumiMapPos,
				sumiData.startWidth, sumiData.endWidth,
				sumiData.splashMin, sumiData.splashMax);
			sumiLines.Add(sumiLine);
		}
		enableSumiBlur = true;
	}

	/// <summary>
	/// Called every frame from BattleUpdate while enabled, and it extends each trail to the unit's
	/// current map position unless the unit is unmounted.
	/// </summary>
	public void AddSumiBlur() {
		if(!enableSumiBlur) { return; }
		if(!_mount) { return; }
		foreach(SumiLine sumiLine in sumiLines) {
			Vector2 sumiMapPos = gm.GetSumiMapPosition(this);
			sumiLine.AddSumiBlur(sumiMapPos);
		}
	}
	
	public void SumiDamageSplashCaller(SpriteUserSettingManager.SumiData sumiData) {
		if(!controller) { return; }
		var targets = controller.getTargets;
		if(targets == null) { return; }

		foreach(SpriteUserSettingManager.ICallObject target in targets) {
			if(target == null) { continue; }
			if(target.Equals(controller)) { continue; }
			if(target is SpriteUnitController) { continue; }	// 現在、UnitControllerは非対応。
			SpriteUnitController ctrl = target as SpriteUnitController;
			if(ctrl == null) { continue; }
			bool a = (WaistPosition.x - ctrl.owner.WaistPosition.x) < 0.0f;
			ctrl.SumiDamageSplashTargetCallback(sumiData, a);
		}
	}

	/// <summary>
	/// Draws an ink splash on this unit with a random length between the data's minimum and
	/// maximum.
	/// </summary>
	public void SumiDamageSplashTarget(SpriteUserSettingManager.SumiData sumiData, bool isFlipX) {
		SumiLine sumiLine = sumiLineCreate(controller.cachedTransform, isFlipX);
		sumiLine.SumiWordDamage((SumiLine.SumiType)sumiData.textureNo, sumiData.color,
			sumiData.startWidth, sumiData.endWidth,
			UnityEngine.Random.Range(sumiData.lengthMin, sumiData.lengthMax));
	}

	/// <summary>
	/// Forwards the motion's labels to the enemy boss so that it plays in sync with this
	/// controller.
	/// </summary>
	public void BossAnimation(SpriteUserSettingManager.BossData bossData) {
		var boss = gm.GetBossUnit(BossBase.Camp.Foe);
		if(boss != null) { boss.PlaySyncAnim(bossData.startLabel, bossData.endLabel, controller); }
	}

	/// <summary>
	/// Flashes and shakes the enemy boss when one of its parts is hit.
	/// </summary>
	public void BossDamage() {
		var boss = gm.GetBossUnit(BossBase.Camp.Foe);
		if(boss != null) {
			boss.Flash(new Color(0.5f, 0f, 0f, 0.8f), 15);
			boss.SafeShakeRight(10.0f, 3, 20);
		}
	}
}
