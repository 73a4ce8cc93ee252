/*
 * Tracks timed battle effects as whole turns backed by a float timer. Turn counts turns only;
 * TurnValue also holds an amount that is consumed separately. Both support a one-off instant part
 * that adds one to the reported turns. The update flag marks a change this cycle: it blocks
 * TurnDecrement until CleanUp clears it.
 */
namespace BattleCompute
{
	using UnityEngine;
	using System;

	/// <summary>
	/// ターン管理用
	/// </summary>
	[System.Serializable]
	public class Turn : ITurn
	{
		bool instantTurn;
		float timer;

		public int  turn;
		public bool update;

		public int getTurn  { get { return turn + (instantTurn ? 1 : 0); } }  
		public bool isInstant { get { return this.instantTurn; } } 
		public float Timer {
			get { return this.timer; }
			set {
				this.timer = value;
				// Rounds up, so a timer of 2.3 gives 3 turns; zero or negative gives 0.
				this.turn = (0 < value) ? Mathf.CeilToInt(value) : 0;
			}
		}
		public void SetInstant(bool value) { this.instantTurn = value; }

		public void TurnDecrement() {
			if(!this.update) { this.turn = Mathf.Max(0, this.turn - 1); }
		}
		public bool Reset() {
			this.timer = 0f;
			// The old turn is read before the assignment, so the result is true only if a nonzero
			// count was cleared.
			return this.turn != (this.turn = 0);
		}
		public void CleanUp() { this.update = false; }
		public bool Add(int addTurn, int limitTurn) {
			if(0 < addTurn) {
				int beforeTurn = this.turn;
				// update accumulates: it stays true once set until CleanUp, and the return reports
				// that, not just this call. Adding 3 to 2 with limit 4 gives 4, so the timer grows
				// by 2, the amount really added.
				this.update |= this.turn != (this.turn = Mathf.Clamp(this.turn + addTurn, 0, limitTurn));
				this.timer += this.turn - beforeTurn;
			}
			return this.update;
		}
	}

	/// <summary>
	/// ターン・値管理用
	/// </summary>
	[System.Serializable]
	public class TurnValue : ITurn
	{
		int instantValue;
		float timer;
		
		public int  value   ;
		public int  turn    ;
		public bool update  ;

		public TurnValue() {}
		public TurnValue(int _value, int _turn) {
			this.value = _value;
			this.turn = _turn;
		}

		public int  getValue  { get { return this.value + this.instantValue; } }  
		public int  getTurn   { get { return this.turn + ((0 < this.instantValue) ? 1 : 0) ; } }  
		public bool isInstant { get { return this.instantValue != 0; } } 
		public int  getInstant { get { return this.instantValue; } } 
		public float Timer {
			get { return this.timer; }
			set {
				this.timer = value;
				// A non-positive timer clears the value as well as the turns, through Reset.
				if(value <= 0f) { this.Reset(); }
				else { this.turn = Mathf.CeilToInt(value); }
			}
		}

		public void SetInstant(int value) { this.instantValue = value; }

		public void TurnDecrement() {
			if(!this.update) { this.turn = Mathf.Max(0, this.turn - 1); }
			// Runs even when the decrement was skipped, so a zero turn count always clears the
			// value.
			if(this.turn == 0) { this.value = 0; }
		}

		/// <summary>
		/// 値の減算（一時的な値から優先して減算する）
		/// </summary>
		public void SubValue(int v) {
			if(0 < this.instantValue) {
				// The instant part absorbs damage first. With instant 5 and v 8, slurp is 3,
				// instant drops to 0 and the stored value loses 3.
				int slurp = Mathf.Max(0, v - this.instantValue);
				this.instantValue = Mathf.Max(0, this.instantValue - v);
				v = slurp;
			}
			this.value = Mathf.Max(0, this.value - v);
			// A spent value also ends the effect's duration.
			if(this.value == 0) { this.turn = 0; }
		}

		public bool Reset() {
			this.timer = 0f;
			this.value = 0;
			return this.turn != (this.turn = 0);
		}
		public void CleanUp() { this.update = false; }
		public bool Add(int addValue, int addTurn, int limitValue, int limitTurn) {

			if( 0 < addValue ) {
				this.update |= this.value != (this.value = Mathf.Clamp(this.value + addValue, 0, limitValue) );
			}
			if( 0 < addTurn ) {
				int beforeTurn = this.turn;
				this.update |= this.turn != (this.turn = Mathf.Clamp(this.turn + addTurn, 0, limitTurn) );
				this.timer += this.turn - beforeTurn;
			}
			return this.update;
		}
	}
}
