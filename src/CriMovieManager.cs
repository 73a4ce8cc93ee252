/*
 * DeleteAllUsm deletes every .usm file under the persistent data path, including subfolders, and
 * returns at once when that folder does not exist.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// ダウンロードした動画 (.usm) の管理
/// </summary>
public static class CriMovieManager
{
	/// <summary>端末に保存した動画をすべて消す</summary>
	public static void DeleteAllUsm()
	{
		if (!Directory.Exists(Application.persistentDataPath))
		{
			return;
		}
		foreach (string path in Directory.GetFiles(Application.persistentDataPath, "*.usm", SearchOption.AllDirectories))
		{
			File.Delete(path);
		}
	}
}
