/*
 * Holds one hit's numbers and state flags, from which ComputeResult reads total and isHit.
 */
namespace BattleCompute {
	/// <summary>
	/// Result of a single damage calculation.
	/// </summary>
	public class DamageResult {
		public int mainS;
		public int mainE;
		public System.Nullable<int> subS;
		public System.Nullable<int> subE;
		public bool critical;
		public bool isView;
		public bool isProtect;
		public bool isBarrier;
		public bool isLink;
		public int attr;
		public bool calculate = true;

		public DamageResult() {
		}

		/// <summary>
		/// Adds mainE and subE when present, ignoring mainS and subS; mainE 80 with subE 20 gives
		/// 100, or 0 if calculate is false.
		/// </summary>
		public int total {
			get {
				if (!calculate) {
					return 0;
				}
				int sum = mainE;
				if (subE.HasValue) {
					sum += subE.Value;
				}
				return sum;
			}
		}

		public bool isHit {
			get {
				return calculate && !isProtect && !isBarrier;
			}
		}

		/// <summary>
		/// Raises result only on a strictly larger total.
		/// </summary>
		public bool isMaxDamage(ref int result) {
			int sum = total;
			if (sum <= result) {
				return false;
			}
			result = sum;
			return true;
		}
	}
}
