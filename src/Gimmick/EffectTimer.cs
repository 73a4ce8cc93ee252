/*
 * Countdown from 1 to 0: setting clock to a duration in seconds (at least 0.1) restarts it, and
 * assigning elapsed seconds to time advances it.
 */
using UnityEngine;

namespace Gimmick
{
	public abstract class EffectTimer
	{
		private float _t = 0.0f;
		private float _inv = 1.0f;
		protected EffectTimer() { }

		public bool isTime { get { return 0.0f < this._t; } }
		protected float clock
		{
			set
			{
				this._t = 1.0f;
				this._inv = 1.0f / Mathf.Max(0.1f, value);
			}
		}

		protected float time
{
			get { return this._t; }
			set { this._t = Mathf.Max(0.0f, this._t - (value * this._inv)); }
		}
	}
}
