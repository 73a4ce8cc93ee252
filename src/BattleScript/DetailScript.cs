/*
 * Base of one parsed effect. Subclasses declare the kind properties and battle hooks, while this
 * class keeps the raw value strings passed in by Param and reads them as ints or floats. A value
 * written as "from~to" is interpolated between its two ends at the level (0 to 1) set by SetLevel.
 * It also builds the description by filling DumpFormat with those values. The level is stored
 * state, so GetLevelText also changes what later Fix and Rate calls return.
 */
using System.Globalization;
using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// 効果スクリプト1つ分。Param が名前から Script_* を作り、値を渡す。
	/// 値は Fix（整数）・Rate（実数）で読み、"from~to" の値は SetLevel のレベルで補間する。
	/// </summary>
	public abstract class DetailScript
	{
		/// <summary>交代時の扱いの表示（buddyTextIdx 0:削除、1:引き継ぎ、2:解除）</summary>
		static readonly string[] gBuddyTexts = { "（交代時に解除）", "（交代時に引き継ぎ）", "（交代時に効果解除）" };

		/// <summary>
		/// Raw value strings as split by Param; never null after Setup, and an empty string counts
		/// as missing.
		/// </summary>
		string[] values = new string[0];
		bool _current;
		/// <summary>
		/// Starts at 1, so a "from~to" value reads its upper end until SetLevel is called.
		/// </summary>
		float level = 1f;

		protected DetailScript() { }

		/// <summary>Param から値を受け取る</summary>
		public void Setup(string[] values, bool current)
		{
			// A null array is stored as an empty one, so valueCount and the loops below stay
			// valid.
			this.values = values ?? new string[0];
			this._current = current;
		}

		#region 種類ごとの性質

		// 効果パターン
		public abstract ScriptType type { get; }
		// 要求Passive
		public abstract PassiveType passiveMask { get; }
		// 攻撃コマンド
		public abstract ComHitType hitType { get; }
		// 支援か？
		public abstract bool support { get; }
		// ダメージか？
		public abstract bool isDamage { get; }
		// 早発可能か？
		public abstract bool isChain { get; }
		// 対象共通化か？
		public abstract bool isShare { get; }
		// 刺客回避か？
		public abstract bool isProtectSensor { get; }
		// 付与する特殊行動値の量
		public abstract int getExCounter { get; }
		// 付与する特殊行動値の種類
		public abstract int getExCounterID { get; }
		// ギミック設置か？
		public abstract bool isGimmick { get; }
		// 設置するギミックID
		public abstract int gimmickId { get; }
		// 設置するギミック情報
		public abstract Gimmick.Data gimmick { get; }
		// 交代時 0:削除、1:引き継ぎ、2: 解除
		public abstract int buddyTextIdx { get; }
		// ターン数を引き継ぐか？（説明文でターン数が入る位置）
		public abstract int isTurnIndex { get; }
		// 必要な設定値
		public abstract int requiredValueCnt { get; }
		// PvPのタイマー設定か？
		public abstract bool isPvPTimer { get; }

		// 正規表現（説明文との照合用）
		public abstract string RegexFormat( PassiveType type );
		// 説明文の書式
		public abstract string DumpFormat();

		// Passive更新
		public abstract void PassiveUpdate( PassiveType type, PassiveStatus passive );
		// 戦場反映
		public abstract void FieldSetup( CharacterUnit owner, FieldBuff.Info field );
		// 交代反映
		public abstract void BuddySetup( BuddyBuff.Info buddy );
		// 特性反映
		public abstract void AbilitySetup( AbilityBuff.Info ability );
		// コネクト効果適用
		public abstract void ConnectSetup( ConnectBuff.Info connect );
		// コネクト効果更新
		public abstract void ConnectUpdate( CharacterUnit owner );
		// ダメージ情報を計算
		public abstract bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info );
		// ダメージ情報を計算
		public abstract void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status );
		// ダメージ情報を計算（通常 -> 早発）
		public abstract void CalculateChainStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status );

		#endregion

		/// <summary>使用者自身への効果か（スクリプトで '@' 付き）</summary>
		public bool current { get { return _current; } }

		/// <summary>値の数</summary>
		public int valueCount { get { return values.Length; } }

		public bool isPassiveType( PassiveType type )
		{
			// True when the mask and type share any bit.
			return ( passiveMask & type ) != 0;
		}

		#region 値

		/// <summary>idx 番目の値があるか</summary>
		public bool Check( int idx )
		{
			// Out-of-range indexes and empty strings both count as missing, which makes Fix return
			// 0 and FixOrDefault return its default.
			return 0 <= idx && idx < values.Length && values[idx].Length != 0;
		}

		/// <summary>整数値（無ければ0）</summary>
		public int Fix( int idx )
		{
			return Check( idx ) ? NoCheckFix( idx ) : 0;
		}

		/// <summary>整数値（無ければ def）</summary>
		public int FixOrDefault( int idx, int def )
		{
			return Check( idx ) ? NoCheckFix( idx ) : def;
		}

		/// <summary>実数値（無ければ0）</summary>
		public float Rate( int idx )
		{
			return Check( idx ) ? NoCheckRate( idx ) : 0f;
		}

		/// <summary>実数値を100倍した整数（1.5 → 150）</summary>
		public int Par100( int idx )
		{
			// Example: a value of 0.3 gives 30.
			return Mathf.RoundToInt( Rate( idx ) * 100f );
		}

		/// <summary>整数値。レベル値はレベルで補間する。</summary>
		public int NoCheckFix( int idx )
		{
			// Example: "100~300" at level 0.5 gives 200, and "2.6" gives 3.
			return Mathf.RoundToInt( NoCheckRate( idx ) );
		}

		/// <summary>実数値。レベル値はレベルで補間する。</summary>
		public float NoCheckRate( int idx )
		{
			float from, to;
			GetRange( values[idx], out from, out to );
			return Mathf.Lerp( from, to, level );
		}

		/// <summary>レベル値の最小・最大（レベル値でなければ同じ値）</summary>
		public void GetLevelT( int idx, out int from, out int to )
		{
			float f = 0f, t = 0f;
			// A missing value gives from = to = 0.
			if ( Check( idx ) ) GetRange( values[idx], out f, out t );
			from = Mathf.RoundToInt( f );
			to = Mathf.RoundToInt( t );
		}

		/// <summary>レベルで変わる値を持つか</summary>
		public bool isLevel
		{
			get
			{
				foreach ( var v in values )
				{
					// Any value containing '~' makes the effect level-dependent.
					if ( 0 <= v.IndexOf( '~' ) ) return true;
				}
				return false;
			}
		}

		/// <summary>レベル値を読むレベル（0～1）</summary>
		public void SetLevel( float level )
		{
			this.level = Mathf.Clamp01( level );
		}

		private static void GetRange( string value, out float from, out float to )
		{
			// Only the first '~' splits the value, so "1~2~3" puts "2~3" on the to side, which
			// fails to parse and reads as 0.
			int sep = value.IndexOf( '~' );
			if ( sep < 0 )
			{
				from = to = ParseFloat( value );
				return;
			}
			from = ParseFloat( value.Substring( 0, sep ) );
			to = ParseFloat( value.Substring( sep + 1 ) );
		}

		private static float ParseFloat( string value )
		{
			float f;
			// The invariant culture makes "1.5" parse the same whatever the device locale. Text
			// that cannot be parsed reads as 0.
			return float.TryParse( value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f ) ? f : 0f;
		}

		#endregion

		#region 表示

		/// <summary>交代時の扱いの表示（idx が範囲外なら空）</summary>
		public string GetText( int idx )
		{
			// Subclasses that return -1 from buddyTextIdx get an empty string here.
			return ( 0 <= idx && idx < gBuddyTexts.Length ) ? gBuddyTexts[idx] : string.Empty;
		}

		/// <summary>DumpFormat に今のレベルの値を入れた説明文</summary>
		public string GetDumpText()
		{
			var args = new object[values.Length];
			for ( int i = 0; i < values.Length; i++ )
			{
				// Each value is passed as a float at the current level, and a missing value as an
				// empty string.
				args[i] = Check( i ) ? ( object )NoCheckRate( i ) : string.Empty;
			}
			string format = DumpFormat();
			try
			{
				// A format that refers to an index past the number of values throws
				// FormatException.
				return string.Format( format, args );
			}
			catch ( System.FormatException )
			{
				// 値が足りないときは書式のまま返す
				return format;
			}
		}

		/// <summary>レベル level での説明文</summary>
		public string GetLevelText( float level )
		{
			// The level stays set after this call and changes every later value read.
			SetLevel( level );
			return GetDumpText();
		}

		#endregion
	}
}
