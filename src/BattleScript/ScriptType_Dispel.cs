/*
 * Shared base for dispel effects. It fixes every kind property to a support effect that does no
 * damage, needs no values and places no gimmick, and it sends CalculateInfo to the abstract Reset
 * on the target's buff. Subclasses supply type, RegexFormat, DumpFormat and Reset, and every other
 * hook is left empty. A buddyTextIdx of -1 makes GetText return an empty string.
 */
namespace BattleScript
{
	// 解除系の親クラス
	public abstract class ScriptType_Dispel : DetailScript
	{
		// 要求Passive
		public override PassiveType passiveMask { get { return PassiveType.None; } }

		// 攻撃コマンド
		public override ComHitType hitType { get { return ComHitType.Dispel; } }

		// 支援か？
		public override bool support { get { return true; } }

		// ダメージか？
		public override bool isDamage { get { return false; } }

		// 早発可能か？
		public override bool isChain { get { return false; } }

		// 対象共通化か？
		public override bool isShare { get { return false; } }

		// 刺客回避か？
		public override bool isProtectSensor { get { return false; } }

		// 付与する特殊行動値の量
		public override int getExCounter { get { return 0; } }

		// 付与する特殊行動値の種類
		public override int getExCounterID { get { return -1; } }

		// ギミック設置か？
		public override bool isGimmick { get { return false; } }

		// 設置するギミックID
		public override int gimmickId { get { return -1; } }

		// 設置するギミック情報
		public override Gimmick.Data gimmick { get { return null; } }

		// 交代時 0:削除、1:引き継ぎ、2: 解除
		public override int buddyTextIdx { get { return -1; } }

		// ターン数を引き継ぐか？
		public override int isTurnIndex { get { return -1; } }

		// 必要な設定値
		public override int requiredValueCnt { get { return 0; } }

		// PvPのタイマー設定か？
		public override bool isPvPTimer { get { return false; } }

		/// <summary>
		/// 対象のバフ状態を解除する。何か解除したら true。
		/// </summary>
		protected abstract bool Reset( BattleCompute.BuffStatus buff );

		// Passive更新
		public override void PassiveUpdate( PassiveType type, PassiveStatus passive )
		{
			// ここには来ないはず
		}

		// 戦場反映
		public override void FieldSetup( CharacterUnit owner, FieldBuff.Info field )
		{
			// ここには来ないはず
		}

		// 交代反映
		public override void BuddySetup( BuddyBuff.Info buddy )
		{
			// ここには来ないはず
		}

		// 特性反映
		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			// ここには来ないはず
		}

		// コネクト効果適用
		public override void ConnectSetup( ConnectBuff.Info connect )
		{
			// ここには来ないはず
		}

		// コネクト効果更新
		public override void ConnectUpdate( CharacterUnit owner )
		{
			// ここには来ないはず
		}

		// 解除を実行する。バフ値を持たないので false（解除系）を返す
		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Reset is always called. The result is OR-ed into the flag, so once any effect of the
			// skill has reset something, the flag stays true even when later effects reset
			// nothing.
			target.computeResult.isReset |= Reset( target.buff );
			// False is returned unconditionally, whatever Reset did.
			return false;
		}

		// ダメージ情報を計算
		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			// ここには来ないはず
		}

		// ダメージ情報を計算（通常 -> 早発）
		public override void CalculateChainStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			// ここには来ないはず
		}
	}
}
