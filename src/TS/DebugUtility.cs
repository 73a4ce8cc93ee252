using UnityEngine;

namespace TS
{
	/// <summary>
	/// デバッグ用の小物: どのクラスで何が起きたかを揃えた形でログに出す
	/// </summary>
	public static class DebugUtility
	{
		/// <summary>エラーの種類</summary>
		public enum ERROR_TYPE
		{
			OutOfException,
		}

		/// <summary>
		/// "[クラス名] 種類 : 文" の形でエラーログを出す
		/// </summary>
		public static void LogError(System.Type _type, string _message, ERROR_TYPE _errorType)
		{
			Debug.LogError("[" + _type.Name + "] " + _errorType + " : " + _message);
		}
	}
}
