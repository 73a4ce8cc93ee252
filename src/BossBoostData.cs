/*
 * Tracks boss-battle boosts as two parallel lists, a cloned BossBoost and its turn count at the
 * same index. TurnNext counts active turn-based boosts down and drops them at zero. Each effect
 * query goes through BoostSuccess, which reads the active boosts of one type and removes the ones
 * that are not turn-based, so asking a question also consumes those boosts. MileStone saves the
 * boosts and rebuilds the lists from them later.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BossBoost（ボス戦効果）の情報
/// 対性能とその状態を1つの構造でまとめて
/// バトル意外の状態でも送ることが出来る
/// </summary>
public class BossBoostData
{
	#region member variable

	/// <summary>
	/// ボス効果の性能
	/// </summary>
	private List<BossBoost>		boosts = new List<BossBoost>();

	/// <summary>
	/// 効果ターン、継続値
	/// 定義ずみのBossBoost.boostTurnから効果条件を満したときに更新する
	/// </summary>
	private List<EntangledInt>	turns = new List<EntangledInt>();

	/// <summary>
	/// 効果発動時に表示するテキスト
	/// </summary>
	private int					textIdx = 0;

	#endregion

	#region public Method

	/// <summary>
	/// イベント用 一つのBossBoostを突っ込む
	/// </summary>
	/// <param name="boost"></param>
	public void SetBoost(			BossBoost boost )
	{
		SetBoost( true, boost );		
	}


	/// <summary>
	/// 内部用 一つのBossBoostを突っ込む
	/// ターン増減値で初回効果ターン数を作成
	/// </summary>
	/// <param name="boostList"></param>
	private void SetBoost(			bool isFirstTurn
								,	params BossBoost[] boostList )
	{
		foreach ( var boost in boostList )
		{
			if(boost == null)
			{
				return;
			}

			boosts.Add( boost.Clone() );
			// First-turn entries get one extra turn: boostTurn 3 stores 4, or 3 when a MileStone
			// rebuilds with isFirstTurn false. A null element ends the loop, so the elements after
			// it are not added either.
			turns.Add( new EntangledInt( boost.boostTurn + ( !isFirstTurn ? 0 : 1 ) ) );
		}
	}

	/// <summary>
	/// Clamps each count down to its boostTurn, dropping the first-turn extra: a count of 4 with
	/// boostTurn 3 becomes 3, while a count of 2 stays 2.
	/// </summary>
	public void MaxTurnFormat()
	{
		for(int i = turns.Count-1;0<=i;--i)
		{
			turns[i].Value = Mathf.Min(		turns[i].Value
										,	boosts[i].boostTurn );
		}
	}

	/// <summary>
	/// ボスブーストが有効か
	/// </summary>
	public bool		isBoost
	{
		get
		{
			for(int i = boosts.Count-1;0<=i;--i)
			{
				if ( IsBoost( boosts[i], turns[i] ) )
				{
					return true;
				}
			}

			return false;
		}
	}


	/// <summary>
	/// boost、turnのセットがboostに成立し得るか
	/// boostTurnが1以上の値で、TurnNextにより変化するBossBoostだった場合、バトルで、boost有効
	/// </summary>
	private bool	IsBoost(		BossBoost	boost
								,	EntangledInt	turn		)
	{
		// A pair is active when its count is above zero, or when the boost is not turn-based, in
		// which case the count is ignored.
		return boost != null
				&&	( 0 < turn.Value || ! boost.IsBoostTypeAtTurn() ) ;
	}


	/// <summary>
	/// 次のテキストを設定
	/// </summary>
	public void		NextBoostText()
	{
		int boostNum = boosts.Count;
		if ( boostNum == 0 )
		{
			return;
		}

		if ( boostNum <= ++textIdx )
		{
			textIdx = 0;
		}
	}


	/// <summary>
	/// ボス戦効果テキスト取得
	/// </summary>
	/// <returns></returns>
	public string	GetBoostText()
	{
		int boostNum = boosts.Count;
		if ( boostNum <= 0 )
		{
			return "";
		}

		// Clamped because boosts may have been removed since the index was set: an index of 2 with
		// two boosts left reads entry 1.
		textIdx = Mathf.Min( boostNum - 1, textIdx );
		return SingleObject<ExternalData>.instance.GetBossBoostText( boosts[ textIdx ], false );
	}


	/// <summary>
	/// ボス戦効果発動
	/// </summary>
	/// <param name="success"></param>
	private void	BoostSuccess(	System.Func<BossBoost, EntangledInt, bool> success)
	{
		// Walks backward so RemoveAt cannot shift entries not yet visited; inactive pairs are
		// skipped and kept, and a false return removes the pair from both lists.
		for(int i = boosts.Count-1;0<=i;--i)
		{
			var boost = boosts[i];
			var turn = turns[i];
			if ( ! IsBoost( boost, turn )  )
			{
				continue;
			}

			if ( ! success(  boost, turn ) )
			{
				boosts.RemoveAt(i);
				turns.RemoveAt(i);
			}
		}
	}

	private void	BoostSuccess(	BossBoost.BoostType type, System.Action<BossBoost> success)
	{
		BoostSuccess(	(b,t) =>
				{
					if(b.boostType == type)
					{
						success( b );
						// Matching boosts that are not turn-based return false and are removed
						// after one use; boosts of other types return true and stay.
						return b.IsBoostTypeAtTurn();
					}

					return true;
				});
	}

		
	private void	BoostSuccess(	BossBoost.BoostType type, System.Action<BossBoost, EntangledInt> success)
	{
		BoostSuccess(	(b,t) =>
				{
					if(b.boostType == type)
					{
						success( b, t );						
						return b.IsBoostTypeAtTurn();
					}

					return true;
				});
	}


	/// <summary>
	/// ターンを進める
	/// 残りターンが0を下回った場合成立しない
	/// ターンで経過しない効果はすぐ成立する
	/// </summary>
	public void	TurnNext()
	{
		BoostSuccess(			( b, t ) =>
								{
									// ターン経過でブーストタイプの場合
									if ( b.IsBoostTypeAtTurn() )
									{						
										// カウントを進める

										t.Value = t.Value - 1;
										// The count is written back into the boost so MileStone
										// keeps it; a count of 3 survives two calls and is removed
										// on the third.
										b.boostTurn = t.Value;
										return 0 < b.boostTurn;
									}

									return true;
								});
	}

	/// <summary>
	/// チャクラ消費なし効果
	/// </summary>
	/// <returns></returns>
	public bool	IsNoUseChakra()
	{
		var rType = false;		
		// Checking consumes single-use NoUseChakra boosts, so a second call can return false.
		BoostSuccess(			BossBoost.BoostType.NoUseChakra
							,	( b ) =>
								{
									rType = true;
								});

		return rType;
	}

	/// <summary>
	/// 回復効果
	/// </summary>
	/// <returns></returns>
	public int GetHealHp()
	{
		int rHp = 0;
		BoostSuccess(			BossBoost.BoostType.HealHp
							,	( b ) =>
								{
									rHp += b.boostParam1;
								});

		return rHp;
	}


	/// <summary>
	/// デバフ免疫効果
	/// </summary>
	/// <returns></returns>
	public bool	IsImmuneDebuff( BossBoost.ImmuneType immuneType )
	{
		int rType = 0;
		BoostSuccess(			BossBoost.BoostType.ImmuneDebuff
							,	( b ) =>
								{
									// Single-use ImmuneDebuff boosts are consumed whatever
									// immuneType is asked for.
									rType	|=	b.boostParam1;
								});

		// rTypeが初期値0の時、すべてのImmuneTypeにmaskが合致して
		// 免疫が有効になってしまうので、0だった場合はfalseを返す
		return rType != 0 && ( BossBoost.GetImmuneMask( immuneType ) & rType ) != 0;
	}

	/// <summary>
	/// チャクラ回復量倍効果
	/// </summary>
	/// <returns></returns>
	public bool	IsDoubleHealChakra()
	{
		bool half = false;
		BoostSuccess(			BossBoost.BoostType.DoubleHealChakra
							,	( b ) =>
								{
									half = true;
								});

		return half;
	}

	/// <summary>
	/// ダメージ与えた効果
	/// </summary>
	/// <returns></returns>
	public float	GetMultiplyDamage()
	{
		float damageRate = 1.0f;
		BoostSuccess(		BossBoost.BoostType.MultiplyDamage
							,	( b ) =>
								{
									// Boosts of 50 and 20 give 1.5 × 1.2 = 1.8; with no boost the
									// rate stays 1.0.
									damageRate *= ( 1.0f + b.boostParam1 * 0.01f );
								});

		return damageRate;
	}


	/// <summary>
	/// ダメージバリア
	/// </summary>
	/// <returns></returns>
	public bool	IsBarrier( out int barrier, out int turn )
	{
		int tBarrier = 0;
		int tTurn = 0;
		bool isBarrier = false;

		BoostSuccess(		BossBoost.BoostType.Barrier
							,	( b, t ) =>
								{
									// Sums amounts and remaining counts over all active Barrier
									// boosts; with none, both outs are 0 and the result is false.
									tBarrier += b.boostParam1;
									tTurn += t.Value;
									isBarrier = true;
								});

		barrier = tBarrier;
		turn = tTurn;

		return isBarrier;
	}

	/// <summary>
	/// 全快効果
	/// </summary>
	/// <returns></returns>
	public bool	IsFullHeal()
	{
		bool half = false;
		BoostSuccess(		BossBoost.BoostType.FullHeal
							,	( b ) =>
								{
									half = true;
								});

		return half;
	}


	/// <summary>
	/// チャクラ全快効果
	/// </summary>
	/// <returns></returns>
	public bool	IsFullChakra()
	{
		bool half = false;
		BoostSuccess(			BossBoost.BoostType.FullChakra
							,	( b ) =>
								{
									half = true;
								});

		return half;
	}

	#endregion

	#region MileStone

	[System.Serializable]
	public class MileStone
	{
		public	BossBoost[]			boosts = new BossBoost[ 0 ];

		public MileStone()
		{
		}

		public void Record( BossBoostData data )
		{
			// ToArray copies the list, not the boosts; counts are not saved but rebuilt from
			// boostTurn, and Reflect appends to whatever outData already holds.
			boosts = data.boosts.ToArray();
		}

		public void Reflect( BossBoostData outData )
		{
            outData.SetBoost( false, boosts );
        }
    }

	#endregion

}
