/*
 * Defines the small types the battle shares: a reproducible integer range, a value pair, a
 * frame-time interpolator, and the accessor interface that lets units and gimmicks be handled
 * alike. It also holds the attribute and critical multipliers. These start at built-in defaults
 * and are overwritten from player parameters by DefaultSetting, which must run before
 * AttributeConflict or CriticalUp return the configured values.
 */
using System;
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトルで共通に使う型・定数・計算
	/// </summary>
	public static partial class GameUtility
	{
		#region 型

		/// <summary>
		/// アイテムのランク
		/// </summary>
		public enum ItemLevelType
		{
			Normal = 0,
			Rare,
			SRare,
		}

		/// <summary>
		/// 範囲指定の整数乱数。min以上max以下の値を Value で引く。
		/// </summary>
		[Serializable]
		public class RandomInt
		{
			public int min;
			public int max;

			public RandomInt() { }

			/// <summary>固定値（min = max = value）</summary>
			public RandomInt(int value)
			{
				min = max = value;
			}

			/// <summary>最小値が設定されている（1以上）か</summary>
			public bool minValid { get { return 0 < min; } }

			/// <summary>
			/// min以上max以下の値。maxがmin以下なら min。バトルの乱数から引くので再現できる。
			/// </summary>
			public int Value
			{
				get
				{
					// min 3 with max 3 returns 3 without drawing, so no battle random is used up.
					// min 5 with max 2 also returns 5.
					if (max <= min) return min;
					// Passes max + 1 as the upper argument so that max itself can be drawn.
					return GameManager.instance.RandomRange(min, max + 1);
				}
			}

			public RandomInt Clone
			{
				// A shallow copy, which is independent here because both fields are ints.
				get { return base.MemberwiseClone() as RandomInt; }
			}
		}

		/// <summary>
		/// 2つの値の組
		/// </summary>
		[Serializable]
		public class Group<T1, T2>
		{
			public T1 v1;
			public T2 v2;

			public Group() { }
			public Group(T1 v1, T2 v2)
			{
				this.v1 = v1;
				this.v2 = v2;
			}
		}

		/// <summary>
		/// 時間で進む補間。float（秒）から作り、time か repeat に倍率を入れるとその分だけ進む。
		/// float にキャストすると start から next までをイージングした値になる。
		/// </summary>
		public class CLerp
		{
			public float start = 0f;
			public float next = 1f;
			public Func<float, float> easing;

			float t = 0f;
			float inv = 1f;

			public CLerp(float duration)
			{
				// 0秒でも割り算にならないように
				inv = 0f < duration ? 1f / duration : float.MaxValue;
			}

			/// <summary>0～1の進行度</summary>
			public float rate { get { return t; } }

			public bool isEnd { get { return 1f <= t; } }

			/// <summary>経過時間×倍率だけ進める。1で止まる。</summary>
			public float time
			{
				// Uses Time.deltaTime, so it should be set once per frame. For example, duration 2
				// with a multiplier of 1 at 0.5 s per frame adds 0.25 per frame. A negative
				// multiplier runs backward and stops at 0.
				set { t = Mathf.Clamp01(t + Time.deltaTime * value * inv); }
			}

			/// <summary>経過時間×倍率だけ進める。1を越えると0から繰り返す。</summary>
			public float repeat
			{
				set
				{
					t += Time.deltaTime * value * inv;
					// Keeps only the fraction: 0.9 + 0.3 = 1.2 becomes 0.2, and -0.2 becomes 0.8.
					t -= Mathf.Floor(t);
				}
			}

			public void Reset()
			{
				t = 0f;
			}

			public static implicit operator CLerp(float duration)
			{
				// Lets a duration be assigned directly, as in CLerp x = 2f.
				return new CLerp(duration);
			}

			public static implicit operator float(CLerp lerp)
			{
				float e = lerp.easing != null ? lerp.easing(lerp.t) : lerp.t;
				// LerpUnclamped lets an easing that overshoots, such as EaseInBack, go outside
				// start..next.
				return Mathf.LerpUnclamped(lerp.start, lerp.next, e);
			}
		}

		/// <summary>
		/// 表示・判定のためにユニットやギミックを同じように扱うアクセサー
		/// </summary>
		public interface IModuleAccessor
		{
			int uniqueId { get; }
			Vector2 mapPosition { get; }
			Vector2 viewPosition { get; }
			Vector2 WaistTopPosition { get; }
			Vector2 platePosition { get; }
			bool isFieldMount { get; }
			bool isDefender { get; }
			bool isPlayer { get; }
			SpriteUserSettingManager.ICallObject callObject { get; }
		}

		#endregion

		#region 設定値

		/// <summary>左右反転した世界（リーグのゲスト側）か</summary>
		public static bool mirrorWorld = false;

		/// <summary>
		/// Defaults used until DefaultSetting reads the player parameters.
		/// </summary>
		static float gAttrTwice = 1.5f;
		static float gAttrAlleviate = 0.5f;
		static float gCriticalUp = 1.5f;

		/// <summary>会心倍率</summary>
		public static float CriticalUp { get { return gCriticalUp; } }

		/// <summary>
		/// プレイヤーパラメータから属性・会心の倍率を読む
		/// </summary>
		public static void DefaultSetting()
		{
			var ppInfo = SingleObject<ExternalData>.instance.playerParamInfo;
			gAttrTwice = ppInfo.attrTwice;
			gAttrAlleviate = ppInfo.attrAlleviate;
			gCriticalUp = ppInfo.criticalRate;
		}

		#endregion

		#region 属性

		/// <summary>属性の数（1～5）</summary>
		public const int AttributeCount = 5;

		/// <summary>
		/// 属性相性の倍率。攻撃属性 a は次の属性 (a % 5 + 1) に強く、前の属性に弱い。
		/// 攻撃側が無属性（1～5以外）なら null（その属性の関係なし）。
		/// 有利なときは attrBoost を掛ける。相克無効なら 1。
		/// </summary>
		public static float? AttributeConflict(int atkAttr, int defAttr, float attrBoost, bool noAttribute)
		{
			// An attacker with no attribute gets null, so the caller can tell "no attribute
			// relation" apart from a neutral 1.
			if (atkAttr < 1 || AttributeCount < atkAttr)
				return null;
			// noAttribute or a defender with no attribute gives neutral 1, even when the pair
			// would otherwise be favorable.
			if (noAttribute || defAttr < 1 || AttributeCount < defAttr)
				return 1.0f;
			// Strong case: attack 2 against defense 3, since 2 % 5 + 1 = 3. It also wraps: attack
			// 5 against defense 1.
			if (defAttr == atkAttr % AttributeCount + 1)
				return gAttrTwice * attrBoost;
			// Weak case: attack 3 against defense 2. attrBoost is not applied here, and equal
			// attributes fall through to 1.
			if (atkAttr == defAttr % AttributeCount + 1)
				return gAttrAlleviate;
			return 1.0f;
		}

		#endregion

		#region イージング

		public static float EaseOutCubic(float t)
		{
			t -= 1f;
			// For example, t = 0.5 gives 0.875.
			return t * t * t + 1f;
		}

		public static float EaseInBack(float t)
		{
			const float s = 1.70158f;
			// Dips below 0 before rising, with t = 0.5 giving about -0.088, and reaches exactly 1
			// at t = 1.
			return t * t * ((s + 1f) * t - s);
		}

		#endregion

		#region ギミックのラベル

		/// <summary>
		/// {0} in these labels is the placeholder filled by string.Format.
		/// </summary>
		public const string GimmickLabel_Poison = "毒：{0}ダメージ";
		public const string GimmickLabel_ChakraDmg = "チャクラ減少：{0}";
		public const string GimmickLabel_ChangeBind = "交代不能";
		public const string GimmickLabel_Bind = "行動不能";
		public const string GimmickLabel_Damage = "ダメージ：{0}";
		public const string GimmickLabel_Heal = "回復：{0}";
		public const string GimmickLabel_AttrBoost = "属性強化：{0}";
		public const string GimmickLabel_Invalid = "ギミック無効";
		public const string GimmickLabel_Barrier = "バリア：{0}";
		public const string GimmickLabel_ScapeGoat = "確率回避：{0}";
		public const string GimmickLabel_ChakraHeal = "チャクラ回復：{0}";

		#endregion
	}
}
