/*
 * Fades a flash color: Set starts a countdown of frame sixtieths of a second, and each Update
 * scales the color's alpha by sin(t·π/2) and EaseOutCubic(t), reaching 0 when t does.
 */
using UnityEngine;

namespace Gimmick
{
	public class FlashEffect : EffectTimer
	{
		private Color color = Color.black;
		private Color _result = Color.black;
		public FlashEffect() { }
		public Color result { get { return this._result; } }

		public void Set(Color color, int frame)
		{
			this.clock = frame * (1.0f / 60.0f);
			this.color = this._result = color;
		}

		public void Update()
		{
			this.time = Time.deltaTime;
			this._result.a = Mathf.Sin(this.time * (Mathf.PI / 2.0f)) * this.color.a * GameBattle.GameUtility.EaseOutCubic(this.time);
		}
	}
}
