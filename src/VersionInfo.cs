using UnityEngine;

/// <summary>
/// アプリのバージョン情報
/// </summary>
public class VersionInfo
{
	/// <summary>アプリのバージョン(例 "1.2.3")</summary>
	public string Version;

	/// <summary>
	/// インストールされているアプリのバージョンを読み込む
	/// </summary>
	public static VersionInfo Load() {
		VersionInfo info = new VersionInfo();
		info.Version = Application.version;
		return info;
	}
}
