// Stand-in for the Unity engine's SystemInfo: this machine's identifier, stable across runs.
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + System.Environment.UserName));
				return System.Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
