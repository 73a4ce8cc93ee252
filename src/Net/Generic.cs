/*
 * Creates an instance of a type given as a type argument, using reflection to find a constructor
 * whose parameter types exactly match the given type arguments.
 */
namespace Net{
using System;
	/// <summary>
	/// 型指定によるインスタンス生成.
	/// </summary>
	public static class Generic
	{
		/// <summary>
		/// 配列引数のコンストラクタで生成.
		/// </summary>
		public static T Construct<T, P1>(params P1[] p1)
		{
			// Looks up a constructor that takes a single P1[] and passes the whole array as one
			// argument, so Construct<T, int>(1, 2) calls T(int[]).
			return (T)typeof(T).GetConstructor(new Type[] { typeof(P1[]) }).Invoke(new object[] { p1 });
		}

		/// <summary>
		/// 引数なしのコンストラクタで生成.
		/// </summary>
		public static T Construct<T>() where T : new()
		{
			return Activator.CreateInstance<T>();
		}

		/// <summary>
		/// 引数1つのコンストラクタで生成.
		/// </summary>
		public static T Construct<T, P1>(P1 p1)
		{
			// GetConstructor returns null when no exact match exists, and calling Invoke on that
			// null then throws NullReferenceException.
			return (T)typeof(T).GetConstructor(new Type[] { typeof(P1) }).Invoke(new object[] { p1 });
		}

		/// <summary>
		/// 引数2つのコンストラクタで生成.
		/// </summary>
		public static T Construct<T, P1, P2>(P1 p1, P2 p2)
		{
			return (T)typeof(T).GetConstructor(new Type[] { typeof(P1), typeof(P2) }).Invoke(new object[] { p1, p2 });
		}

		/// <summary>
		/// 引数3つのコンストラクタで生成.
		/// </summary>
		public static T Construct<T, P1, P2, P3>(P1 p1, P2 p2, P3 p3)
		{
			return (T)typeof(T).GetConstructor(new Type[] { typeof(P1), typeof(P2), typeof(P3) }).Invoke(new object[] { p1, p2, p3 });
		}
	};
}
