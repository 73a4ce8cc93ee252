using UnityEngine;

/// <summary>
/// 端末ごとの設定と情報
/// </summary>
public static class DeviceOptions
{
	/// <summary>端末を識別するID (アカウントのキーの元になる)</summary>
	public static string getDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
