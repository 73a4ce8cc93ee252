using System.Text;

namespace TS
{
	/// <summary>
	/// 共通の小物
	/// </summary>
	public static class Utility
	{
		private static readonly StringBuilder builder = new StringBuilder();

		/// <summary>
		/// 使い回しの StringBuilder を空にして返す。次に呼ばれるまでに使い終えること
		/// </summary>
		public static StringBuilder getBuilderInstance()
		{
			builder.Length = 0;
			return builder;
		}
	}
}
