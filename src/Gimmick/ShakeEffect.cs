/*
 * Produces a decaying 2D shake offset. Set starts a countdown of frame sixtieths of a second, so
 * 30 frames last 0.5 s. Each Update sets each axis to sin(2π·t·speed)·scalar·EaseOutCubic(t),
 * which is 0 once t reaches 0.
 */
using UnityEngine;

namespace Gimmick
{
	public class ShakeEffect : EffectTimer
	{
		private Vector2 scalar = Vector2.zero;
		private Vector2 speed = Vector2.zero;
		private Vector2 _result = Vector2.zero;
		public ShakeEffect() { }
		public Vector2 result { get { return this._result; } }

		public void Set(Vector2 scalar, Vector2 speed, float frame)
		{
			this.clock = frame * (1.0f / 60.0f);
			this.scalar = scalar;
			this.speed = speed;
		}

		public void Update()
		{
			this.time = Time.deltaTime;
			var t = this.time * 2.0f * Mathf.PI;
			var v = GameBattle.GameUtility.EaseOutCubic(this.time);
			this._result.x = Mathf.Sin(t * this.speed.x) * this.scalar.x * v;
			this._result.y = Mathf.Sin(t * this.speed.y) * this.scalar.y * v;
		}
	}
}
