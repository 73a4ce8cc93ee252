/*
 * Tracks one combatant's timed buffs and debuffs, each held in a `Turn` (duration only) or a
 * `TurnValue` (duration plus value) field. Rank tables and limits are static and shared by all
 * instances. `DefaultSetting` loads them from the player parameter info, and it must run before
 * any `Add` call or rate lookup. The `Add` methods pass each effect's rank limit and
 * `gMaxBuffTurn` on to the field. `TurnUpdate` counts turns down and then runs `CleanUp`. The
 * `Reset` and `is` methods clear or query effects singly or by group. `InterruptedBuff` saves the
 * fields with `Record` and writes them back with `Reflect`.
 */
using UnityEngine;
using System;
using Param = PlayerParamInfo;

namespace BattleCompute
{
	public class BuffStatus
	{
		// ---- classes -------------------------------------|

		[Serializable]
		public class InterruptedBuff
		{
			/// <summary>
			/// A serializable mirror of the `BuffStatus` fields, used to save and restore them.
			/// `isTransformExit` and `isTimer` are not part of it, so a `Record`/`Reflect` round
			/// trip leaves them unchanged.
			/// </summary>
			public bool isLastChakraDamage = false;         //  今のターン中にチャクラのダメージが発生したかどうか
			public bool isLastChakraHeal = false;           //  今のターン中にチャクラの回復が発生したかどうか
			public TurnValue atkUp = new TurnValue();       //  攻撃力アップ (positive)
			public TurnValue protect = new TurnValue();     //  プロテクト (positive, common)
			public TurnValue barrier = new TurnValue();     //  バリア (positive, common)
			public TurnValue scapeGoat = new TurnValue();   //  スケープゴート
			public TurnValue circle = new TurnValue();      //  サークルチェンジ
			public TurnValue spdUp = new TurnValue();       //  SPDアップ (positive)
			public TurnValue relief = new TurnValue();      //  リリーフ (positive)
			public TurnValue turnHeal = new TurnValue();    //  ターン回復 (positive, common)
			public Turn invalidateAtk = new Turn();         //  攻撃無効 (positive, common)
			public Turn invalidateSklScrt = new Turn();     //  スキル&奥義無効 (positive, common)
			public TurnValue resAtkDown = new TurnValue();  //  攻撃低下軽減
			public TurnValue resSlip = new TurnValue();     //  ダメージ影響軽減
			public TurnValue resHealBind = new TurnValue(); //  回復封印軽減
			public TurnValue resBind = new TurnValue();     //  封印軽減
			public TurnValue resSkillBind = new TurnValue();//  極の術封印軽減
			public TurnValue resChangeBind = new TurnValue();//  交代封印軽減
			public TurnValue resChakraBind = new TurnValue();//  チャクラ封印軽減
			//  --------
			public TurnValue spdDown = new TurnValue();     //  SPDダウン (negative)
			public TurnValue atkDown = new TurnValue();     //  攻撃力ダウン (negative)
			public TurnValue slip = new TurnValue();        //  スリップ (negative, common)
			public Turn healBind = new Turn();              //  回復封印 (negative, common)
			public Turn bind = new Turn();                  //  封印 (negative, common)
			public Turn skillBind = new Turn();	            //  極の術封印 (negative)
			public Turn changeBind = new Turn();	        //  交代封印 (negative, common)
			public Turn chakraBind = new Turn();	        //  チャクラ封印 (negative, common)
			//  -------- transform --------
			public Turn transform = new Turn();              //  天装/螺旋丸
			//  -------- 
			public int sharedId = -1;                       //  封印の共有
			public int isExCounter = -1;                    //  反撃
			
			/// <summary>
			/// Assigns every mirrored field from `status`, including the shared bind id, the
			/// counter id and the two chakra flags. It can read the private fields because this
			/// class is nested inside `BuffStatus`.
			/// </summary>
			public void Record(BuffStatus status)
			{
				    atkUp = status.atkUp;
				   protect = status.protect;
				    barrier = status.barrier;
				scapeGoat = status.scapeGoat;
				   circle = status.circle;
				   spdUp = status.spdUp;
				  relief = status.relief;
				turnHeal = status.turnHeal;
				invalidateAtk = status.invalidateAtk;
				invalidateSklScrt = status.invalidateSklScrt;
				resAtkDown = status.resAtkDown;
				resSlip = status.resSlip;
				resHealBind = status.resHealBind;
				resBind = status.resBind;
				resSkillBind = status.resSkillBind;
				resChangeBind = status.resChangeBind;
				resChakraBind = status.resChakraBind;
				   atkDown = status.atkDown;
				     slip = status.slip;
				 healBind = status.healBind;
				     bind = status.bind;
				skillBind = status.skillBind;
			   changeBind = status.changeBind;
			  chakraBind = status.chakraBind;
			   transform = status.transform;
				 spdDown = status.spdDown;
				sharedId = status.sharedId;
				isExCounter = status.isExCounter;
				isLastChakraDamage = status.isLastChakraDamage;
				isLastChakraHeal = status.isLastChakraHeal;
			}

			/// <summary>
			/// The reverse of `Record`: it writes each saved field back into `status`, field for
			/// field.
			/// </summary>
			public void Reflect(BuffStatus status)
			{
				status.atkUp = atkUp;
				status.protect = protect;
				status.barrier = barrier;
				status.scapeGoat = scapeGoat;
				status.circle = circle;
				status.spdUp = spdUp; 
				status.relief = relief;
				status.turnHeal = turnHeal;
				status.invalidateAtk = invalidateAtk;
				status.invalidateSklScrt = invalidateSklScrt;
				status.resAtkDown = resAtkDown;
				status.resSlip = resSlip;
				status.resHealBind = resHealBind;
				status.resBind = resBind;
				status.resSkillBind = resSkillBind;
				status.resChangeBind = resChangeBind;
				status.resChakraBind = resChakraBind;
				status.atkDown = atkDown;
				status.slip = slip;
				status.healBind = healBind;
				status.bind = bind;
				status.skillBind = skillBind;
				status.changeBind = changeBind;
				status.chakraBind = chakraBind;
				status.transform = transform;
				status.spdDown = spdDown;
				status.sharedId = sharedId;
				status.isExCounter = isExCounter;
				status.isLastChakraDamage = isLastChakraDamage;
				status.isLastChakraHeal = isLastChakraHeal;
			}
		}

		/// <summary>
		/// Sprite names picked by position, so reordering the entries changes which sprite an index
		/// gives.
		/// </summary>
		public static readonly string[] BuffIconName = 
		{ 
			"06_Icon_up",
			"06_Icon_counter",
			"06_Icon_damagecut",
			"06_Icon_down",
			"06_Icon_damage",
			"06_Icon_kaihukuhunou",
			"06_Icon_koudouhunou",
			"06_Icon_ninjutsuhunou",
			"06_Icon_koutaihunou",
			"06_Icon_tyakurahunou",
			"06_Icon_scapegoat",
			"06_Icon_taisei_down",
			"06_Icon_taisei_damage",
			"06_Icon_taisei_kaihukuhunou",
			"06_Icon_taisei_koudouhunou",
			"06_Icon_taisei_ninjutsuhunou",
			"06_Icon_taisei_koutaihunou",
			"06_Icon_taisei_tyakurahunou",
			"06_Icon_range_expansion",
			"06_Icon_agility_up",
			"06_Icon_agility_down",
			"06_Icon_recovery",
			"06_Icon_invalidate_attack",
			"06_Icon_invalidate_skill",
			"06_Icon_relief"
		};

		// ---- static variables ----------------------------|
		static int	gMaxBuffTurn = 99;

		/// <summary>
		/// Rank tables for each graded effect. Every resistance effect shares `gResistRanks`, and
		/// barrier stores whole amounts where the others store rates.
		/// </summary>
		static BetterList<float> gAtkUpRanks = new BetterList<float>();
		static BetterList<int> gBarrierRanks = new BetterList<int>();
		static BetterList<float> gScapeGoatRanks = new BetterList<float>();
		static BetterList<float> gAtkDownRanks = new BetterList<float>();
		static BetterList<float> gSlipRanks = new BetterList<float>();
		static BetterList<float> gResistRanks = new BetterList<float>();
		static BetterList<float> gReliefRanks = new BetterList<float>();
		static BetterList<float> gSpdUpRanks = new BetterList<float>();
		static BetterList<float> gSpdDownRanks = new BetterList<float>();
		
		/// <summary>
		/// Protect has no table. Its rank limit is this number, read from `ProtectMaxRank`.
		/// </summary>
		static int gProtectLength = 0;
		/// <summary>
		/// Value limit passed to `turnHeal.Add`.
		/// </summary>
		static int gTurnHealLimit = 0;

		public static void DefaultSetting()
		{
			// Reads the parameters from the shared `ExternalData` instance.
			DefaultSetting(SingleObject<ExternalData>.instance.playerParamInfo);
		}
	
		/// <summary>
		/// Each list's buffer is set to the config array itself, not a copy, and its size to that
		/// array's length. Changing those arrays afterwards therefore changes the lookups.
		/// </summary>
		static void DefaultSetting(Param ppInfo)
		{
			gMaxBuffTurn = ppInfo.maxBuffTurn;
			gAtkUpRanks.buffer			= ppInfo.AtkUpRanks;
			gBarrierRanks.buffer		= ppInfo.BarrierRanks;
			gScapeGoatRanks.buffer		= ppInfo.ScapeGoatRanks;
			gAtkDownRanks.buffer		= ppInfo.AtkDownRanks;
			gSlipRanks.buffer			= ppInfo.SlipRanks;
			gResistRanks.buffer			= ppInfo.ResistRanks;
			gReliefRanks.buffer			= ppInfo.ReliefRanks;
			gSpdUpRanks.buffer			= ppInfo.SpdUpRanks;
			gSpdDownRanks.buffer		= ppInfo.SpdDownRanks;

			gAtkUpRanks.size			= ppInfo.AtkUpRanks.Length;
			gProtectLength				= ppInfo.ProtectMaxRank;
			gBarrierRanks.size			= ppInfo.BarrierRanks.Length;
			gScapeGoatRanks.size		= ppInfo.ScapeGoatRanks.Length;
			gAtkDownRanks.size			= ppInfo.AtkDownRanks.Length;
			gSlipRanks.size				= ppInfo.SlipRanks.Length;
			gResistRanks.size			= ppInfo.ResistRanks.Length;
			gReliefRanks.size			= ppInfo.ReliefRanks.Length;
			gSpdUpRanks.size			= ppInfo.SpdUpRanks.Length;
			gSpdDownRanks.size			= ppInfo.SpdDownRanks.Length;
			gTurnHealLimit				= ppInfo.TurnHealLimit;
		}
		
		/// <summary>
		/// Releases the static rank lists. Call `DefaultSetting` again before any `Add` or rate
		/// lookup that needs them.
		/// </summary>
		public static void Free()
		{
			gAtkUpRanks.Release();
			gBarrierRanks.Release();
			gScapeGoatRanks.Release();
			gAtkDownRanks.Release();
			gSlipRanks.Release();
			gResistRanks.Release();
			gReliefRanks.Release();
			gSpdUpRanks.Release();
			gSpdDownRanks.Release();
		}
		// ---- members -------------------------------------|
		TurnValue atkUp = new TurnValue();		//  攻撃力アップ (positive)
		TurnValue protect = new TurnValue();	//  プロテクト (positive, common)
		TurnValue barrier = new TurnValue();	//  バリア (positive, common)
		TurnValue scapeGoat = new TurnValue();	//  スケープゴート
		TurnValue circle = new TurnValue();		//  サークルチェンジ
		TurnValue relief = new TurnValue();		//  リリーフ (positive)
		TurnValue spdUp = new TurnValue();		//  SPDアップ (positive)
		TurnValue turnHeal = new TurnValue();	//  ターン回復 (positive, common)
		Turn invalidateAtk = new Turn();		//  攻撃無効 (positive, common)
		Turn invalidateSklScrt = new Turn();	//  スキル&奥義無効 (positive, common)
		TurnValue resAtkDown = new TurnValue();	//  攻撃低下軽減
		TurnValue resSlip = new TurnValue();	//  ダメージ影響軽減
		TurnValue resHealBind = new TurnValue();//  回復封印軽減
		TurnValue resBind = new TurnValue();	//  封印軽減
		TurnValue resSkillBind = new TurnValue();//  極の術封印軽減
		TurnValue resChangeBind = new TurnValue();//  交代封印軽減
		TurnValue resChakraBind = new TurnValue();//  チャクラ封印軽減
		//  --------
		TurnValue atkDown = new TurnValue();		//  攻撃力ダウン (negative)
		TurnValue slip = new TurnValue();		//  スリップ (negative, common)
		TurnValue spdDown = new TurnValue();	//  SPDダウン (negative)
		Turn healBind = new Turn();				//  回復封印 (negative, common)
		Turn bind = new Turn();					//  封印 (negative, common)
		Turn skillBind = new Turn();				//  極の術封印 (negative)
		Turn changeBind = new Turn();			//  交代封印 (negative, common)
		Turn chakraBind = new Turn();			//  チャクラ封印 (negative, common)
		//  --------
		Turn transform = new Turn();				//  天装/螺旋丸
		//  --------

		public bool isCounterWait
		{
			// Any id of 0 or more means a counter is pending, and -1 means none. `SetCounter` sets
			// the id and `CurrentReset` clears it.
			get { return 0 <= isExCounter; }
		}
		
		public int ExCounterId
		{
			get { return isExCounter; }
		}

		/// <summary>
		/// Set by `TurnUpdate` when the transform passes its final turn.
		/// </summary>
		bool isTransformExit = false;
		/// <summary>
		/// Once `TimerBuffStart` sets this, `TurnUpdate` stops counting down bind, skill bind,
		/// speed down, relief and speed up. Nothing in this class sets it back to false.
		/// </summary>
		bool isTimer = false;

		public bool isLastChakraDamage = false;         //  今のターン中にチャクラのダメージが発生したかどうか
		public bool isLastChakraHeal = false;           //  今のターン中にチャクラの回復が発生したかどうか
		int	sharedId = -1;                              //  封印の共有
		int isExCounter = -1;                           //  反撃

		// ==============================================|
		
		public void TurnUpdate()
		{
			// Every timed field except transform counts down here. The five timer-capable ones
			// only do so while `isTimer` is false.
			atkUp.TurnDecrement();
			protect.TurnDecrement();
			barrier.TurnDecrement();
			scapeGoat.TurnDecrement();
			circle.TurnDecrement();
			turnHeal.TurnDecrement();
			invalidateAtk.TurnDecrement();
			invalidateSklScrt.TurnDecrement();
			resAtkDown.TurnDecrement();
			resSlip.TurnDecrement();
			resHealBind.TurnDecrement();
			resBind.TurnDecrement();
			resSkillBind.TurnDecrement();
			resChangeBind.TurnDecrement();
			resChakraBind.TurnDecrement();
			atkDown.TurnDecrement();
			slip.TurnDecrement();
			healBind.TurnDecrement();
			changeBind.TurnDecrement();
			chakraBind.TurnDecrement();
			
			if (!isTimer) {
				bind.TurnDecrement();
				skillBind.TurnDecrement();
				spdDown.TurnDecrement();
				relief.TurnDecrement();
				spdUp.TurnDecrement();
			}

			// When bind runs out, the shared bind id goes back to -1. This reads the raw `turn`
			// field, not `getTurn`.
			if (bind.turn == 0)								{ sharedId = -1; }

			// A transform flagged `update` is skipped this turn, and the exit flag is cleared.
			// Otherwise a transform at turn 1 sets `isTransformExit` to true before it counts
			// down.
			if (!transform.update) {
				isTransformExit = transform.turn == 1;
				transform.TurnDecrement();
			} else {
				isTransformExit = false;
			}
			// Runs after the countdown so that effects which reached zero are cleaned up in the
			// same update.
			CleanUp();
		}

		/// <summary>
		/// Calls `CleanUp` on all 26 effect fields, including transform.
		/// </summary>
		public void CleanUp()
		{
			atkUp				.CleanUp();
			protect				.CleanUp();
			barrier				.CleanUp();
			scapeGoat			.CleanUp();
			circle				.CleanUp();
			relief				.CleanUp();
			spdUp				.CleanUp();
			turnHeal			.CleanUp();
			invalidateAtk		.CleanUp();
			invalidateSklScrt	.CleanUp();
			resAtkDown			.CleanUp();
			resSlip				.CleanUp();
			resHealBind			.CleanUp();
			resBind				.CleanUp();
			resSkillBind		.CleanUp();
			resChangeBind		.CleanUp();
			resChakraBind		.CleanUp();
			atkDown				.CleanUp();
			slip				.CleanUp();
			spdDown				.CleanUp();
			healBind			.CleanUp();
			bind				.CleanUp();
			skillBind			.CleanUp();
			changeBind			.CleanUp();
			chakraBind			.CleanUp();
			transform			.CleanUp();
		}

		public void TimerBuffStart()
		{
			isTimer = true;
		}

		public void CurrentReset()
		{
			// Clears a pending counter by setting the id back to -1.
			isExCounter = -1;
		}

		public bool AddAtkUp(int value, int turn)
		{
			// Pattern used by most `Add` methods: the rank limit is the size of the matching
			// table, every duration is limited by `gMaxBuffTurn`, and the result of `Add` is
			// returned.
			return atkUp.Add(value, turn, gAtkUpRanks.size, gMaxBuffTurn);
		}

		public bool AddProtect(int value, int turn)
		{
			return protect.Add(value, turn, gProtectLength, gMaxBuffTurn);
		}

		public bool AddBarrier(int value, int turn)
		{
			// This `Add` call passes a zero value and a zero limit, so only the duration is
			// handled here. The amount is added below.
			barrier.Add(0, turn, 0, gMaxBuffTurn);
			
			if (0 < value) {
				// The rank is clamped to 1 through the table size and then mapped to an amount.
				// The total is capped at the last table entry. For example, with the table {100,
				// 200, 300}, a current value of 250 and rank 2, the result is min(450, 300) = 300.
				// The left operand is read before the assignment, so `update` is set only if the
				// value actually changed.
				barrier.update |= barrier.value != (barrier.value = Mathf.Min(barrier.value + gBarrierRanks[Mathf.Clamp(value, 1, gBarrierRanks.size) - 1], gBarrierRanks[gBarrierRanks.size - 1]));
			}

			return barrier.update;
		}
		
		public bool AddBoostBarrier(int value, int turn)
		{
			// A value or turn of 0 or less returns false and leaves barrier unchanged.
			if (value <= 0 || turn <= 0)
				return false;
			bool isPrev = barrier.update;
			// The cap here is the largest barrier amount, not a rank count, so `value` is a raw
			// amount.
			barrier.Add(value, turn, gBarrierRanks[gBarrierRanks.size - 1], gMaxBuffTurn);
			bool ret = barrier.update;
			barrier.update = isPrev;	//  barrier.updateを元に戻さないと、あとでバリア増加演出が発生する
			return ret;
		}

		public bool AddTurnHeal(int value, int turn)
		{
			// The value is limited by `gTurnHealLimit`.
			return turnHeal.Add(value, turn, gTurnHealLimit, gMaxBuffTurn);
		}

		public bool AddInvalidateAtk(int turn)
		{
			// `Turn` effects take only a duration, still limited by `gMaxBuffTurn`.
			return invalidateAtk.Add(turn, gMaxBuffTurn);
		}

		public bool AddInvalidateSklScrt(int turn)
		{
			return invalidateSklScrt.Add(turn, gMaxBuffTurn);
		}

		public bool AddScapeGoat(int value, int turn)
		{
			return scapeGoat.Add(value, turn, gScapeGoatRanks.size, gMaxBuffTurn);
		}

		public bool SetCircleChange(int value, int turn)
		{
			// The value is stored as given, with no rank limit. It is read back later as an id by
			// `GetCircleChangeId`.
			circle.value = value;
			// A zero value and a zero limit here only extend the duration, leaving the id set
			// above untouched.
			return circle.Add(0, turn, 0, gMaxBuffTurn);
		}

		public bool AddRelief(int value, int turn)
		{
			return relief.Add(value, turn, gReliefRanks.size, gMaxBuffTurn);
		}

		public bool AddSpeedUp(int value, int turn)
		{
			return spdUp.Add(value, turn, gSpdUpRanks.size, gMaxBuffTurn);
		}

		public bool AddResAtkDown(int value, int turn)
		{
			// All seven resistance effects take their rank limit from `gResistRanks`.
			return resAtkDown.Add(value, turn, gResistRanks.size, gMaxBuffTurn);
		}

		public bool AddResSlip(int value, int turn)
		{
			return resSlip.Add(value, turn, gResistRanks.size, gMaxBuffTurn);
		}

		public bool AddResHealBind(int value, int turn)
		{
			return resHealBind.Add(value, turn, gResistRanks.size, gMaxBuffTurn);
		}

		public bool AddResBind(int value, int turn)
		{
			return resBind.Add(value, turn, gResistRanks.size, gMaxBuffTurn);
		}

		public bool AddResSkillBind(int value, int turn)
		{
			return resSkillBind.Add(value, turn, gResistRanks.size, gMaxBuffTurn);
		}

		public bool AddResChangeBind(int value, int turn)
		{
			return resChangeBind.Add(value, turn, gResistRanks.size, gMaxBuffTurn);
		}

		public bool AddResChakraBind(int value, int turn)
		{
			return resChakraBind.Add(value, turn, gResistRanks.size, gMaxBuffTurn);
		}

		public bool AddAtkDown(int value, int turn)
		{
			return atkDown.Add(value, turn, gAtkDownRanks.size, gMaxBuffTurn);
		}

		public bool AddSlip(int value, int turn)
		{
			return slip.Add(value, turn, gSlipRanks.size, gMaxBuffTurn);
		}

		public bool AddSpeedDown(int value, int turn)
		{
			return spdDown.Add(value, turn, gSpdDownRanks.size, gMaxBuffTurn);
		}

		public bool AddHealBind(int turn)
		{
			return healBind.Add(turn, gMaxBuffTurn);
		}

		public bool AddBind(int turn)
		{
			return bind.Add(turn, gMaxBuffTurn);
		}

		public bool AddSkillBind(int turn)
		{
			return skillBind.Add(turn, gMaxBuffTurn);
		}

		public bool AddChangeBind(int turn)
		{
			return changeBind.Add(turn, gMaxBuffTurn);
		}

		public bool AddChakraBind(int turn)
		{
			return chakraBind.Add(turn, gMaxBuffTurn);
		}

		public void SetSharedId(int id)
		{
			sharedId = id;
			// A negative id also clears bind itself, not only the sharing.
			if (id < 0) {
				bind.Reset();
			}
		}

		public bool AddTransform(int turn)
		{
			return transform.Add(turn, gMaxBuffTurn);
		}

		public void SetCounter(int exId)
		{
			isExCounter = exId;
		}

		/// <summary>
		/// The `Instant` setters forward to `SetInstant`. The `Turn` fields take a bool and the
		/// `TurnValue` fields take a number.
		/// </summary>
		public void InstantAtkUp(int value)
		{
			atkUp.SetInstant(value);
		}

		public void InstantProtect(int value)
		{
			protect.SetInstant(value);
		}

		public void InstantBarrier(int value)
		{
			barrier.SetInstant(value);
		}

		public void InstantScapeGoat(int value)
		{
			scapeGoat.SetInstant(value);
		}

		public void InstantRelief(int value)
		{
			relief.SetInstant(value);
		}

		public void InstantSpeedUp(int value)
		{
			spdUp.SetInstant(value);
		}

		public void InstantTurnHeal(int value)
		{
			turnHeal.SetInstant(value);
		}

		public void InstantInvalidateAtk()
		{
			invalidateAtk.SetInstant(true);
		}

		public void InstantInvalidateSklScrt()
		{
			invalidateSklScrt.SetInstant(true);
		}
		
		public void InstantResAtkDown(int value)
		{
			resAtkDown.SetInstant(value);
		}

		public void InstantResSlip(int value)
		{
			resSlip.SetInstant(value);
		}
		
		public void InstantResHealBind(int value)
		{
			resHealBind.SetInstant(value);
		}
		
		public void InstantResBind(int value)
		{
			resBind.SetInstant(value);
		}
		
		public void InstantResSkillBind(int value)
		{
			resSkillBind.SetInstant(value);
		}
		
		public void InstantResChangeBind(int value)
		{
			resChangeBind.SetInstant(value);
		}
		
		public void InstantResChakraBind(int value)
		{
			resChakraBind.SetInstant(value);
		}

		public void InstantAtkDown(int value)
		{
			atkDown.SetInstant(value);
		}

		public void InstantSlip(int value)
		{
			slip.SetInstant(value);
		}
		
		public void InstantSpeedDown(int value)
		{
			spdDown.SetInstant(value);
		}
		
		public void InstantHealBind(bool value)
		{
			healBind.SetInstant(value);
		}
		
		public void InstantBind(bool value)
		{
			bind.SetInstant(value);
		}
		
		public void InstantSkillBind(bool value)
		{
			skillBind.SetInstant(value);
		}
		
		public void InstantChangeBind(bool value)
		{
			changeBind.SetInstant(value);
		}
		
		public void InstantChakraBind(bool value)
		{
			chakraBind.SetInstant(value);
		}

		public bool isInstantAtkUp()
		{
			return atkUp.isInstant;
		}

		public int GetInstantAtkUp()
		{
			return atkUp.getInstant;
		}

		public void ExecProtect()
		{
			// Consumes one point of protect.
			protect.SubValue(1);
		}
		
		public void ExecBarrier(int v)
		{
			// Removes `v` from the barrier amount.
			barrier.SubValue(v);
		}

		public bool AtkUpReset()
		{
			// Each single reset returns whatever the field's own `Reset` reports.
			return atkUp.Reset();
		}

		public bool ProtectReset()
		{
			return protect.Reset();
		}

		public bool BarrierReset()
		{
			return barrier.Reset();
		}

		public bool ScapeGoatReset()
		{
			return scapeGoat.Reset();
		}

		public bool CircleChangeReset()
		{
			return circle.Reset();
		}

		public bool ReliefReset()
		{
			return relief.Reset();
		}

		public bool SpeedUpReset()
		{
			return spdUp.Reset();
		}

		public bool TurnHealReset()
		{
			return turnHeal.Reset();
		}

		public bool InvalidateAtkReset()
		{
			return invalidateAtk.Reset();
		}

		public bool InvalidateSklScrtReset()
		{
			return invalidateSklScrt.Reset();
		}

		public bool ResAtkDownReset()
		{
			return resAtkDown.Reset();
		}

		public bool ResSlipReset()
		{
			return resSlip.Reset();
		}
		
		public bool ResHealBindReset()
		{
			return resHealBind.Reset();
		}
		
		public bool ResBindReset()
		{
			return resBind.Reset();
		}
		
		public bool ResSkillBindReset()
		{
			return resSkillBind.Reset();
		}
		
		public bool ResChangeBindReset()
		{
			return resChangeBind.Reset();
		}
		
		public bool ResChakraBindReset()
		{
			return resChakraBind.Reset();
		}

		public bool AtkDownReset()
		{
			return atkDown.Reset();
		}

		public bool SlipReset()
		{
			return slip.Reset();
		}

		public bool SpeedDownReset()
		{
			return spdDown.Reset();
		}

		public bool HealBindReset()
		{
			return healBind.Reset();
		}

		public bool BindReset()
		{
			return bind.Reset();
		}

		public bool SkillBindReset()
		{
			return skillBind.Reset();
		}
		
		public bool ChangeBindReset()
		{
			return changeBind.Reset();
		}
		
		public bool ChakraBindReset()
		{
			return chakraBind.Reset();
		}
		
		public bool BuffReset()
		{
			// Resets all 17 buff fields. With `|=`, every `Reset` still runs and the result is
			// true if any one returns true. Transform, the counter id and the shared bind id are
			// left alone.
			bool ret = false;

			ret |= atkUp.Reset();
			ret |= protect.Reset();
			ret |= barrier.Reset();
			ret |= scapeGoat.Reset();
			ret |= circle.Reset();
			ret |= relief.Reset();
			ret |= spdUp.Reset();
			ret |= turnHeal.Reset();
			ret |= invalidateAtk.Reset();
			ret |= invalidateSklScrt.Reset();
			ret |= resAtkDown.Reset();
			ret |= resSlip.Reset();
			ret |= resHealBind.Reset();
			ret |= resBind.Reset();
			ret |= resSkillBind.Reset();
			ret |= resChangeBind.Reset();
			ret |= resChakraBind.Reset();
			
			return ret;
		}
		
		public bool DebuffReset()
		{
			bool ret = false;
			
			ret |= atkDown.Reset();
			ret |= slip.Reset();
			ret |= spdDown.Reset();
			ret |= healBind.Reset();
			ret |= bind.Reset();
			ret |= skillBind.Reset();
			ret |= changeBind.Reset();
			ret |= chakraBind.Reset();

			// Clears bind sharing as well, since bind is among the debuffs reset above.
			sharedId = -1;
			
			return ret;
		}
		
		public bool isAtkUp()
		{
			// An effect counts as present while its turn count is non-zero.
			return atkUp.getTurn != 0;
		}

		public bool isProtect()
		{
			return protect.getTurn != 0;
		}

		public bool isBarrier()
		{
			return barrier.getTurn != 0;
		}

		public bool isScapeGoat()
		{
			return scapeGoat.getTurn != 0;
		}

		public bool isCircleChange()
		{
			return circle.getTurn != 0;
		}

		public bool isRelief()
		{
			return relief.getTurn != 0;
		}

		public bool isSpeedUp()
		{
			return spdUp.getTurn != 0;
		}

		public bool isTurnHeal()
		{
			return turnHeal.getTurn != 0;
		}

		public bool isInvalidateAtk()
		{
			return invalidateAtk.getTurn != 0;
		}

		public bool isInvalidateSklScrt()
		{
			return invalidateSklScrt.getTurn != 0;
		}

		public bool isResAtkDown()
		{
			return resAtkDown.getTurn != 0;
		}

		public bool isResSlip()
		{
			return resSlip.getTurn != 0;
		}

		public bool isResHealBind()
		{
			return resHealBind.getTurn != 0;
		}
		
		public bool isResBind()
		{
			return resBind.getTurn != 0;
		}

		public bool isResSkillBind()
		{
			return resSkillBind.getTurn != 0;
		}
		
		public bool isResChangeBind()
		{
			return resChangeBind.getTurn != 0;
		}
		
		public bool isResChakraBind()
		{
			return resChakraBind.getTurn != 0;
		}

		public bool isAtkDown()
		{
			return atkDown.getTurn != 0;
		}

		public bool isSlip()
		{
			return slip.getTurn != 0;
		}

		public bool isSpeedDown()
		{
			return spdDown.getTurn != 0;
		}

		public bool isHealBind()
		{
			return healBind.getTurn != 0;
		}

		public bool isBind()
		{
			return bind.getTurn != 0;
		}

		public bool isSkillBind()
		{
			return skillBind.getTurn != 0;
		}
		
		public bool isChangeBind()
		{
			return changeBind.getTurn != 0;
		}
		
		public bool isChakraBind()
		{
			return chakraBind.getTurn != 0;
		}

		public bool isTransform()
		{
			return transform.getTurn != 0;
		}

		/// <summary>
		/// True only right after the `TurnUpdate` in which the transform was on its final turn.
		/// </summary>
		public bool isTransExit()
		{
			return isTransformExit;
		}

		public bool isBuff()
		{
			// Checks the same 17 fields that `BuffReset` clears.
			return
				atkUp.getTurn != 0 ||
				protect.getTurn != 0 ||
				barrier.getTurn != 0 ||
				scapeGoat.getTurn != 0 ||
				circle.getTurn != 0 ||
				relief.getTurn != 0 ||
				spdUp.getTurn != 0 ||
				turnHeal.getTurn != 0 ||
				invalidateAtk.getTurn != 0 ||
				invalidateSklScrt.getTurn != 0 ||
				resAtkDown.getTurn != 0 ||
				resSlip.getTurn != 0 ||
				resHealBind.getTurn != 0 ||
				resBind.getTurn != 0 ||
				resSkillBind.getTurn != 0 ||
				resChangeBind.getTurn != 0 ||
				resChakraBind.getTurn != 0;
		}

		public bool isDebuff()
		{
			// Checks the same 8 fields that `DebuffReset` clears.
			return
				atkDown.getTurn != 0 ||
				slip.getTurn != 0 ||
				spdDown.getTurn != 0 ||
				healBind.getTurn != 0 ||
				bind.getTurn != 0 ||
				skillBind.getTurn != 0 ||
				changeBind.getTurn != 0 ||
				chakraBind.getTurn != 0;
		}

		public int GetAtkUpIdx()
		{
			// Returns the stored value. For the graded effects this is a rank to pass to the
			// static rate lookups below.
			return atkUp.getValue;
		}

		public int GetProtect()
		{
			// Protect and barrier return remaining amounts, not ranks. Barrier's amount is lowered
			// by `ExecBarrier`.
			return protect.getValue;
		}

		public int GetBarrier()
		{
			return barrier.getValue;
		}

		public int GetScapeGoatIdx()
		{
			return scapeGoat.getValue;
		}

		public int GetCircleChangeId()
		{
			return circle.getValue;
		}

		public int GetReliefIdx()
		{
			return relief.getValue;
		}

		public int GetSpeedUpIdx()
		{
			return spdUp.getValue;
		}

		public int GetTurnHealValue()
		{
			return turnHeal.getValue;
		}

		public int GetResAtkDownIdx()
		{
			return resAtkDown.getValue;
		}

		public int GetResSlipIdx()
		{
			return resSlip.getValue;
		}

		public int GetResHealBindIdx()
		{
			return resHealBind.getValue;
		}
		
		public int GetResBindIdx()
		{
			return resBind.getValue;
		}

		public int GetResSkillBindIdx()
		{
			return resSkillBind.getValue;
		}
		
		public int GetResChangeBindIdx()
		{
			return resChangeBind.getValue;
		}
		
		public int GetResChakraBindIdx()
		{
			return resChakraBind.getValue;
		}

		public int GetAtkDownIdx()
		{
			return atkDown.getValue;
		}

		public int GetSlipIdx()
		{
			return slip.getValue;
		}

		public int GetSpeedDownIdx()
		{
			return spdDown.getValue;
		}

		public int GetHealBind()
		{
			// `Turn` fields hold no value, so these bind getters return the remaining turns.
			return healBind.getTurn;
		}

		public int GetBind()
		{
			return bind.getTurn;
		}

		public int GetSkillBind()
		{
			return skillBind.getTurn;
		}
		
		public int GetChangeBind()
		{
			return changeBind.getTurn;
		}
		
		public int GetChakraBind()
		{
			return chakraBind.getTurn;
		}

		public int GetSharedId()
		{
			return sharedId;
		}

		public static float gGetAtkUpRate(int index) {
			// Attack and speed modifiers default to 1.0, a neutral multiplier, when the index is 0
			// or less.
			return gGetRate(index, 1.0f, gAtkUpRanks);
		}
		
		public static float gGetScapeGoatRate(int index) {
			// Additive-style rates default to 0.0 when the index is 0 or less.
			return gGetRate(index, 0.0f, gScapeGoatRanks);
		}

		public static float gGetAtkDownRate(int index) {
			return gGetRate(index, 1.0f, gAtkDownRanks);
		}

		public static float gGetSlipRate(int index) {
			return gGetRate(index, 0.0f, gSlipRanks);
		}
		
		public static float gGetResistRate(int index) {
			return gGetRate(index, 0.0f, gResistRanks);
		}
		
		public static float gGetReliefRate(int index) {
			return gGetRate(index, 0.0f, gReliefRanks);
		}
		
		public static float gGetSpeedUpRate(int index) {
			return gGetRate(index, 1.0f, gSpdUpRanks);
		}

		public static float gGetSpeedDownRate(int index) {
			return gGetRate(index, 1.0f, gSpdDownRanks);
		}
		
		public static int gGetBarrierRank(int index) {
			// Clamped at both ends, so index 0 or less gives the first entry rather than a
			// default. With 3 entries, index 0 gives entry 0 and index 9 gives entry 2.
			return gBarrierRanks[Mathf.Clamp(index, 1, gBarrierRanks.size) - 1];
		}
		
		static float gGetRate(int index, float __default__, BetterList<float> ranks) {
			// The index is 1-based and any index above the table size uses the last entry. With 3
			// entries, index 2 gives `ranks[1]`, index 7 gives `ranks[2]`, and index 0 gives the
			// default.
			return (0 < index) ? ranks[Mathf.Min(index, ranks.size) - 1] : __default__;
		}

		public int GetAtkUpTurn()
		{
			return atkUp.getTurn;
		}

		public int GetProtectTurn()
		{
			return protect.getTurn;
		}

		public int GetBarrierTurn()
		{
			return barrier.getTurn;
		}

		public int GetScapeGoatTurn()
		{
			return scapeGoat.getTurn;
		}

		public int GetCircleChangeTurn()
		{
			return circle.getTurn;
		}

		public int GetReliefTurn()
		{
			return relief.getTurn;
		}

		public int GetSpeedUpTurn()
		{
			return spdUp.getTurn;
		}

		public int GetTurnHealTurn()
		{
			return turnHeal.getTurn;
		}

		public int GetInvalidateAtkTurn()
		{
			return invalidateAtk.getTurn;
		}

		public int GetInvalidateSklScrtTurn()
		{
			return invalidateSklScrt.getTurn;
		}

		public int GetResAtkDownTurn()
		{
			return resAtkDown.getTurn;
		}

		public int GetResSlipTurn()
		{
			return resSlip.getTurn;
		}

		public int GetResHealBindTurn()
		{
			return resHealBind.getTurn;
		}
		
		public int GetResBindTurn()
		{
			return resBind.getTurn;
		}

		public int GetResSkillBindTurn()
		{
			return resSkillBind.getTurn;
		}
		
		public int GetResChangeBindTurn()
		{
			return resChangeBind.getTurn;
		}
		
		public int GetResChakraBindTurn()
		{
			return resChakraBind.getTurn;
		}

		public int GetAtkDownTurn()
		{
			return atkDown.getTurn;
		}

		public int GetSlipTurn()
		{
			return slip.getTurn;
		}

		public int GetSpeedDownTurn()
		{
			return spdDown.getTurn;
		}
		
		public float bindTimer
		{
			get { return bind.Timer; }
			// If bind is still active after the timer is set, the shared bind id is dropped back
			// to -1.
			set {
				bind.Timer = value;
				if (bind.getTurn != 0) {
					if (0 <= sharedId) {
						sharedId = -1;
					}
				}
			}
		}

		/// <summary>
		/// Skill bind, relief and the two speed effects expose their timers with no side effects.
		/// Once `isTimer` is set, turns no longer count them down.
		/// </summary>
		public float skillBindTimer
		{
			get { return skillBind.Timer; }
			set { skillBind.Timer = value; }
		}

		public float reliefTimer
		{
			get { return relief.Timer; }
			set { relief.Timer = value; }
		}
		
		public float speedUpTimer
		{
			get { return spdUp.Timer; }
			set { spdUp.Timer = value; }
		}

		public float speedDownTimer
		{
			get { return spdDown.Timer; }
			set { spdDown.Timer = value; }
		}

		public void ResetSpeedUp()
		{
			spdUp.Reset();
		}

		public void ResetSpeedDown()
		{
			spdDown.Reset();
		}

		public bool isViewBindTimer
		{
			// Visible only while the bind timer is positive and bind was not flagged as updated.
			get { return 0f < bind.Timer && !bind.update; }
		}
	}
}
