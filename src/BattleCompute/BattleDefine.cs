using UnityEngine;

namespace BattleCompute
{
	/// <summary>
	/// バフ種別(内部名用)
	/// </summary>
	public enum BuffType
	{
		// 所属陣営増幅タイプ
		AtkUp = 0,		//!< 攻撃力増加'
		Protect,		//!< 被ダメ軽減'
		Barrier,		//!< 無敵'

		AtkDown,		//!< 攻撃力減退'
		Slip,			//!< スリップダメージ'
		HealBind,		//!< 回復無効'
		Bind,			//!< スキル無効+スキル使用不可'
		SkillBind,		//!< スキル使用不可'
		ChangeBind,		//!< 順番変更不可'
		ChakraBind,		//!< アタックエフェクト使用不可'
		ScapeGoat,		//!< 身代わり付与'

		// 敵対陣営増幅タイプ
		ResAtkDown = 11,	//!< 敵対陣営攻撃力減退'
		ResSlip,			//!< 敵対陣営スリップダメージ'
		ResHealBind,		//!< 敵対陣営回復無効'
		ResBind,			//!< 敵対陣営スキル無効+スキル使用不可'
		ResSkillBind,		//!< 敵対陣営スキル使用不可'
		ResChangeBind,		//!< 敵対陣営順番変更不可'
		ResChakraBind,		//!< 敵対陣営アタックエフェクト使用不可'

		/// <summary>
		/// These continue implicitly from ResChakraBind (17), so CircleChange is 18 and Relief is
		/// 24.
		/// </summary>
		CircleChange,	//!< 順番入れ替え(ターン消費なし)
		SpeedUp,			// ステータス増減
		SpeedDown,
		TurnHeal,			// ターン終了時回復(回復ギミック)

		InvalidateAtk,		// 攻撃無効	(生成ギミック：対象に攻撃状態を緩和されない)
		InvalidateSklScrt,	// 秘奥義無効(生成ギミック：対象に秘奥義状態を緩和されない)
		Relief,		// 攻撃・秘奥義無効(生成ギミック：対象に攻撃、秘奥義による状態異常を緩和されない)
	}

	/// <summary>
	/// An effect that lasts a limited number of turns. Timer holds its remaining duration, and
	/// TurnDecrement moves it one step forward each turn.
	/// </summary>
	public interface ITurn
	{
		float Timer { get; set; }

		/// <summary>
		///　	有効ターンの増減する
		///		<br>safe length.</br>
		///		<br>override only field</br>
		/// </summary>
		void TurnDecrement();

		/// <summary>
		/// The bool result reports whether anything was reset. Callers may branch on it.
		/// </summary>
		bool Reset();

		/// <summary>
		///		クリーンアップ
		/// <br>リフレッシュと過去呼んでいたものと同じ。</br>
		/// <br>(意図不明)</br>
		/// </summary> 
		void CleanUp();

		bool isInstant { get; }
	}

	/// <summary>
	/// One participant in a damage or heal calculation. It exposes stats, rates and every buff
	/// source, so the calculation can combine them.
	/// </summary>
	public interface ICalculateObject
	{
		ComputeResult computeResult { get; }//地味に重要

		BuffStatus buff { get; }

		BattleItemLeagueData.Buff itemBuff { get; }

		BattleScript.AbilityBuff ability { get; }

		BattleScript.ConnectBuff[] connectBuff { get; }

		BattleScript.PassiveStatus passive { get; }

		BossBoostData bossBoost { get; }			// ボスブースト

		int attribute { get; }						// タイプ
		int attribute2 { get; }

		uint[] charaTypes { get; }					// キャラ特性
		/// <summary>
		/// A multiplier derived from the combo count, applied to the damage.
		/// </summary>
		float chainRate { get; }					// comboから求めた連鎖倍率

		/// <summary>
		///		ここに情報として来ることが場合によって異なるため
		///		攻撃情報としての取得
		/// </summary>
		int getCurrentExId { get; }

		// フィールド効果・バディ効果を含んだ、キャラクター位置補正情報		モンスターパラメータの位置補正
		Vector2 push { get; set; }

		/// <summary>
		/// A single object can be asked whether it acts as attacker or defender in the current
		/// calculation, separately from whether it is an enemy or a player.
		/// </summary>
		bool isAttacker { get; }
		bool isDefender { get; }
		bool isEnemy { get; }
		bool isPlayer { get; }
		bool isBossParts { get; }


		int hp { get; }				// 体力
		int power { get; }			// 攻撃
		int def { get; }			// 防御

		float atkRate { get; }		// 攻撃補正
		float defRate { get; }		// 防御補正

		float riseRate { get; }		// 回復補正

		/// <summary>
		/// Write-only. The calculation sets the lane an object is sent back to, and reads it
		/// somewhere else.
		/// </summary>
		int lineBack { set; }		// 後ろに送られるときにセットされるレーンの場所

		/// <summary>
		/// Called after the computation finishes, to apply the result. The bool reports whether the
		/// commit took effect.
		/// </summary>
		bool ComputeCommit();				// 計算完了のコミット処理

		/// <summary>
		/// Both arguments are passed by ref, so the report can update the id and the defender flag
		/// for the caller.
		/// </summary>
		void CalculateReport(ref uint id, ref bool defender);
		Vector2 mapPosition { get; }
		GameBattle.GameUtility.IModuleAccessor getModule { get; }

		// ダメージ計算時にリアクティブタイプの追加
		void AddReactiveType(AIPattern.AIReactiveType.Flag flag);
	}
}
