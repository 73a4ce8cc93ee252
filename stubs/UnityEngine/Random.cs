// Stand-in for the Unity engine's Random: deterministic, a System.Random with a fixed seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		/// Starts the sequence again from the given seed.
		public static void InitState(int seed) { rng = new System.Random(seed); }

		/// 0.0 to 1.0, both inclusive.
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		/// min inclusive, max inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// A uniform point inside the circle of radius 1.
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = rng.NextDouble() * 2.0 * System.Math.PI, radius = System.Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
			}
		}

		/// min inclusive, max exclusive; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}
	}
}
