using System;

/// <summary>
/// ゲーム共通の道具
/// </summary>
public static partial class Utility
{
	/// <summary>
	/// Mersenne Twister (MT19937) pseudo random generator. The same seed always gives the same
	/// sequence, so battles that share a seed draw the same numbers on every client.
	/// </summary>
	public class RandomMT
	{
		const int N = 624;
		const int M = 397;
		const uint MATRIX_A = 0x9908b0dfU;		// 定数ベクトル a
		const uint UPPER_MASK = 0x80000000U;	// 上位 w-r ビット
		const uint LOWER_MASK = 0x7fffffffU;	// 下位 r ビット

		uint[] mt = new uint[N];
		int mti = N + 1;

		/// <summary>時刻から種を作る</summary>
		public RandomMT() : this((uint)Environment.TickCount) { }

		public RandomMT(uint seed)
		{
			InitGenrand(seed);
		}

		public RandomMT(int seed) : this((uint)seed) { }

		/// <summary>種で状態ベクトルを初期化する</summary>
		public void InitGenrand(uint s)
		{
			mt[0] = s;
			for (mti = 1; mti < N; mti++)
			{
				mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
			}
		}

		/// <summary>[0, 0xffffffff] の一様乱数</summary>
		public uint GenrandInt32()
		{
			uint y;
			if (mti >= N)
			{
				int kk;
				for (kk = 0; kk < N - M; kk++)
				{
					y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					mt[kk] = mt[kk + M] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
				}
				for (; kk < N - 1; kk++)
				{
					y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
				}
				y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
				mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
				mti = 0;
			}

			y = mt[mti++];

			// Tempering
			y ^= (y >> 11);
			y ^= (y << 7) & 0x9d2c5680U;
			y ^= (y << 15) & 0xefc60000U;
			y ^= (y >> 18);
			return y;
		}

		/// <summary>[0, 1) の実数乱数 (24bit 精度)</summary>
		public float NextFloat()
		{
			return (GenrandInt32() >> 8) * (1.0f / 16777216.0f);
		}

		/// <summary>[0, 1) の実数乱数 (32bit 精度)</summary>
		public double NextDouble()
		{
			return GenrandInt32() * (1.0 / 4294967296.0);
		}

		/// <summary>min以上max未満の整数乱数</summary>
		public int Next(int min, int max)
		{
			return min + (int)(NextDouble() * ((long)max - min));
		}

		public bool NextBool()
		{
			return (GenrandInt32() & 0x80000000U) != 0;
		}
	}
}
