/*
 * Gathers everything one battle action produced: a main hit, an optional array of extra hits,
 * per-unit chain, follow and counter damage keyed by the unit that dealt it, heal and chakra
 * amounts, and a set of effect flags. The get-only properties walk these same sources in the same
 * order (main, dmgBox, chain, follow, counter) to sum them, take a maximum, count entries not
 * marked isView, or test for a landed hit. DamageReset clears only the damage numbers so the
 * object can collect another round. Reset also clears the attacker, the unit lists and every flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleCompute {
	/// <summary>
	/// Collected result of one battle action.
	/// </summary>
	public class ComputeResult {
		public ICalculateObject attacker;
		public DamageResult damage;
		/// <summary>
		/// Extra hits besides damage; null when there are none, and the summing properties skip
		/// null entries.
		/// </summary>
		public DamageResult[] dmgBox;
		public int heal;
		public int chakra;
		public bool isPush;
		public int damagedChakraHeal;
		/// <summary>
		/// Null after construction; DamageReset and Reset assign a fresh ValueFlag rather than
		/// null.
		/// </summary>
		public ComputeResult.ValueFlag forcedChangeBuddy;
		public bool isBuff;
		public bool isDeBuff;
		public bool isDeBuffAtk;
		public bool isReset;
		public bool isAtkUp;
		public bool isProtect;
		public bool isBarrier;
		public bool isScapeGoat;
		public bool isCircle;
		public bool isAddRelief;
		public bool isSpeedUp;
		public bool isTurnHeal;
		public bool isInvalidateAtk;
		public bool isInvalidateSklScrt;
		public bool isResAtkDown;
		public bool isResSlip;
		public bool isSpeedDown;
		public bool isResHealBind;
		public bool isResBind;
		public bool isResSkillBind;
		public bool isResChangeBind;
		public bool isResChakraBind;
		public bool isAtkDown;
		public bool isSlip;
		public bool isHealBind;
		public bool isBind;
		public bool isSkillbind;
		public bool isChangeBind;
		public bool isChakraBind;
		public bool isImmune;
		public int transTurn;
		public bool isCompute;
		public List<ICalculateObject> viewUnit = new List<ICalculateObject>();
		/// <summary>
		/// Keyed by the dealing unit, so each unit holds at most one chain entry; DamageReport uses
		/// the key as the unit to report.
		/// </summary>
		public Dictionary<ICalculateObject, DamageResult> chainDamage = new Dictionary<ICalculateObject, DamageResult>();
		public Dictionary<ICalculateObject, DamageResult> followDamage = new Dictionary<ICalculateObject, DamageResult>();
		/// <summary>
		/// Plain amounts without isView or hit state, so lastView and isHit leave them out.
		/// </summary>
		public Dictionary<ICalculateObject, int> counterDmg = new Dictionary<ICalculateObject, int>();
		public Dictionary<ICalculateObject, int> absDmg = new Dictionary<ICalculateObject, int>();
		public List<ICalculateObject> buffProtect = new List<ICalculateObject>();
		public List<ICalculateObject> counterList = new List<ICalculateObject>();

		public ComputeResult() {
		}

		/// <summary>
		/// Leaves attacker, lists and effect flags untouched, so only per-hit numbers start over.
		/// </summary>
		public void DamageReset() {
			damage = null;
			dmgBox = null;
			heal = 0;
			chakra = 0;
			damagedChakraHeal = 0;
			forcedChangeBuddy = new ComputeResult.ValueFlag();
			chainDamage.Clear();
			followDamage.Clear();
			counterDmg.Clear();
			absDmg.Clear();
			isCompute = false;
		}

		/// <summary>
		/// Runs DamageReset first, then clears the rest, so every field is back to its empty value.
		/// </summary>
		public void Reset() {
			DamageReset();
			attacker = null;
			isPush = false;
			viewUnit.Clear();
			buffProtect.Clear();
			counterList.Clear();
			isBuff = false;
			isDeBuff = false;
			isDeBuffAtk = false;
			isReset = false;
			isAtkUp = false;
			isProtect = false;
			isBarrier = false;
			isScapeGoat = false;
			isCircle = false;
			isAddRelief = false;
			isSpeedUp = false;
			isTurnHeal = false;
			isInvalidateAtk = false;
			isInvalidateSklScrt = false;
			isResAtkDown = false;
			isResSlip = false;
			isSpeedDown = false;
			isResHealBind = false;
			isResBind = false;
			isResSkillBind = false;
			isResChangeBind = false;
			isResChakraBind = false;
			isAtkDown = false;
			isSlip = false;
			isHealBind = false;
			isBind = false;
			isSkillbind = false;
			isChangeBind = false;
			isChakraBind = false;
			isImmune = false;
			transTurn = 0;
		}

		/// <summary>
		/// Chain damage for this unit wins, then follow damage, then the earliest entry of the
		/// trailing run of dmgBox entries not marked isView, else the main damage.
		/// </summary>
		public DamageResult GetDamageResult(ICalculateObject attacker) {
			if (chainDamage.ContainsKey(attacker)) {
				return chainDamage[attacker];
			}
			if (followDamage.ContainsKey(attacker)) {
				return followDamage[attacker];
			}
			DamageResult found = null;
			if (dmgBox != null) {
				// Scans backwards and stops at the first isView entry; for dmgBox [A(view), B, C]
				// it takes C, then B, then breaks, returning B. If the last entry is a view entry,
				// found stays null and damage is returned.
				for (int index = dmgBox.Length - 1; 0 <= index; index--) {
					if (dmgBox[index].isView) {
						break;
					}
					found = dmgBox[index];
				}
			}
			return found != null ? found : damage;
		}

		/// <summary>
		/// dmg carries the running maximum in and out; each source with a strictly larger total
		/// raises it and lets its unit overwrite chara_id and defender, so on ties the earlier
		/// source keeps the report.
		/// </summary>
		public void DamageReport(ref int dmg, ref uint chara_id, ref bool defender) {
			if (damage != null && damage.isMaxDamage(ref dmg)) {
				attacker.CalculateReport(ref chara_id, ref defender);
			}
			if (dmgBox != null) {
				foreach (DamageResult box in dmgBox) {
					if (box.isMaxDamage(ref dmg)) {
						attacker.CalculateReport(ref chara_id, ref defender);
					}
				}
			}
			foreach (KeyValuePair<ICalculateObject, DamageResult> chain in chainDamage) {
				if (chain.Value.isMaxDamage(ref dmg)) {
					chain.Key.CalculateReport(ref chara_id, ref defender);
				}
			}
			foreach (KeyValuePair<ICalculateObject, DamageResult> follow in followDamage) {
				if (follow.Value.isMaxDamage(ref dmg)) {
					follow.Key.CalculateReport(ref chara_id, ref defender);
				}
			}
			// Counter amounts use the same strict comparison, so an equal counter value does not
			// replace the earlier report.
			foreach (KeyValuePair<ICalculateObject, int> counter in counterDmg) {
				if (dmg < counter.Value) {
					dmg = counter.Value;
					counter.Key.CalculateReport(ref chara_id, ref defender);
				}
			}
		}

		/// <summary>
		/// Sums main, dmgBox, chain, follow and counter damage; with main 100, dmgBox totals 30 and
		/// 20 and one counter of 5, the result is 155.
		/// </summary>
		public int totalDamage {
			get {
				int sum = damage != null ? damage.total : 0;
				if (dmgBox != null) {
					foreach (DamageResult box in dmgBox) {
						if (box != null) {
							sum += box.total;
						}
					}
				}
				foreach (DamageResult chain in chainDamage.Values) {
					if (chain != null) {
						sum += chain.total;
					}
				}
				foreach (DamageResult follow in followDamage.Values) {
					if (follow != null) {
						sum += follow.total;
					}
				}
				foreach (int counter in counterDmg.Values) {
					sum += counter;
				}
				return sum;
			}
		}

		/// <summary>
		/// Starts from the main total or 0, so with no main hit the result is at least 0.
		/// </summary>
		public int maxDamage {
			get {
				int max = damage != null ? damage.total : 0;
				if (dmgBox != null) {
					foreach (DamageResult box in dmgBox) {
						if (box != null) {
							max = Mathf.Max(max, box.total);
						}
					}
				}
				foreach (DamageResult chain in chainDamage.Values) {
					if (chain != null) {
						max = Mathf.Max(max, chain.total);
					}
				}
				foreach (DamageResult follow in followDamage.Values) {
					if (follow != null) {
						max = Mathf.Max(max, follow.total);
					}
				}
				foreach (int counter in counterDmg.Values) {
					max = Mathf.Max(max, counter);
				}
				return max;
			}
		}

		/// <summary>
		/// True when at most one damage entry (main, dmgBox, chain or follow) is not marked isView;
		/// counter damage is not counted.
		/// </summary>
		public bool lastView {
			get {
				int count = (damage == null || damage.isView) ? 0 : 1;
				if (dmgBox != null) {
					foreach (DamageResult box in dmgBox) {
						if (box != null && !box.isView) {
							count++;
						}
					}
				}
				foreach (DamageResult chain in chainDamage.Values) {
					if (chain != null && !chain.isView) {
						count++;
					}
				}
				foreach (DamageResult follow in followDamage.Values) {
					if (follow != null && !follow.isView) {
						count++;
					}
				}
				return count <= 1;
			}
		}

		/// <summary>
		/// The main hit counts whatever its isView flag, while the other sources count only when
		/// not marked isView.
		/// </summary>
		public bool isHit {
			get {
				bool hit = damage != null && damage.isHit;
				if (dmgBox != null) {
					foreach (DamageResult box in dmgBox) {
						if (box != null && !box.isView) {
							hit |= box.isHit;
						}
					}
				}
				foreach (DamageResult chain in chainDamage.Values) {
					if (chain != null && !chain.isView) {
						hit |= chain.isHit;
					}
				}
				foreach (DamageResult follow in followDamage.Values) {
					if (follow != null && !follow.isView) {
						hit |= follow.isHit;
					}
				}
				return hit;
			}
		}

		/// <summary>
		/// Same test as isHit but limited to the main hit and dmgBox, ignoring chain and follow
		/// damage.
		/// </summary>
		public bool isBaseHit {
			get {
				bool hit = damage != null && damage.isHit;
				if (dmgBox != null) {
					foreach (DamageResult box in dmgBox) {
						if (box != null && !box.isView) {
							hit |= box.isHit;
						}
					}
				}
				return hit;
			}
		}

		public int noViewDamage {
			get {
				int sum = 0;
				if (damage != null && !damage.isView) {
					sum += damage.total;
					// Counter damage is added only when a main hit exists and is not marked
					// isView.
					foreach (int counter in counterDmg.Values) {
						sum += counter;
					}
				}
				if (dmgBox != null) {
					foreach (DamageResult box in dmgBox) {
						if (box != null && !box.isView) {
							sum += box.total;
						}
					}
				}
				foreach (DamageResult chain in chainDamage.Values) {
					if (chain != null && !chain.isView) {
						sum += chain.total;
					}
				}
				foreach (DamageResult follow in followDamage.Values) {
					if (follow != null && !follow.isView) {
						sum += follow.total;
					}
				}
				return sum;
			}
		}

		/// <summary>
		/// Pairs a flag with a value, as used by forcedChangeBuddy.
		/// </summary>
		public class ValueFlag {
			public bool flag;
			public int value;

			public ValueFlag() {
			}
		}
	}
}
