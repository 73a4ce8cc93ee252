/*
 * Tracks which asset bundle paths count as installed on the device, storing them in PlayerPrefs as
 * one newline-joined string. SetCaches records sizes from the server list so that GetInstallSize
 * can total what Install is about to add. Install marks the missing paths, one per frame, and
 * saves the set at the end. CleanCache deletes the saved string and drops the loaded set, so the
 * set is read again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 端末に取り込んだアセットバンドルの記録
/// </summary>
public static class UserCaching
{
	/// <summary>
	/// サーバーが返すアセットバンドルの一覧(パスごとの CRC と大きさ)
	/// </summary>
	[System.Serializable]
	public class AssetBundleCaches
	{
		[System.Serializable]
		public class AssetBundleCache
		{
			public string path;
			public uint crc;
			public int size;	// バイト
		}

		public AssetBundleCache[] asset_bundles = new AssetBundleCache[0];
	}

	/// <summary>
	/// 取り込み済みのアセットバンドルのパスを PlayerPrefs に覚え、まだのものを取り込む
	/// バンドルのサーバーは無いので、取り込みは資産を Resources から読めるものとして記録するだけ。
	/// </summary>
	public class AssetBundleCaching : SingleObject<AssetBundleCaching>
	{
		public enum ErrorCode
		{
			None,
			NoSpace,		//!< 端末の空きが足りない
			NetworkError,	//!< 取り込みに失敗した
		}

		const string PREFS_KEY = "AssetBundleCaching";

		/// <summary>最後の取り込みの結果</summary>
		public static ErrorCode errorCode = ErrorCode.None;

		/// <summary>取り込み済みのパス(読み込みは初回のみ)</summary>
		HashSet<string> cachedPaths;
		/// <summary>サーバーの一覧で知っているバンドルの大きさ</summary>
		Dictionary<string, int> bundleSizes = new Dictionary<string, int>();
		/// <summary>取り込み待ちのパス</summary>
		List<string> installPaths = new List<string>();

		HashSet<string> cached
		{
			get
			{
				// Read from PlayerPrefs once, on first use. Empty pieces from the split are
				// skipped, so an empty saved string gives an empty set.
				if (cachedPaths == null)
				{
					cachedPaths = new HashSet<string>();
					foreach (string path in PlayerPrefs.GetString(PREFS_KEY, string.Empty).Split('\n'))
					{
						if (path.Length > 0)
						{
							cachedPaths.Add(path);
						}
					}
				}
				return cachedPaths;
			}
		}

		/// <summary>記録を全て消す(次に要る時に取り込み直す)</summary>
		public static void CleanCache()
		{
			PlayerPrefs.DeleteKey(PREFS_KEY);
			errorCode = ErrorCode.None;
			// Only an existing instance is reset; none is created just to clear it.
			if (isInstance)
			{
				instance.cachedPaths = null;
			}
		}

		/// <summary>サーバーの一覧からバンドルの大きさを覚える</summary>
		public void SetCaches(AssetBundleCaches _caches)
		{
			foreach (AssetBundleCaches.AssetBundleCache cache in _caches.asset_bundles)
			{
				// A repeated path keeps the last size given.
				bundleSizes[cache.path] = cache.size;
			}
		}

		public bool IsCached(string _path)
		{
			return cached.Contains(_path);
		}

		/// <summary>取り込み待ちのバンドルの大きさの合計(バイト)</summary>
		public int GetInstallSize()
		{
			int size = 0;
			foreach (string path in installPaths)
			{
				int bundleSize;
				// Paths absent from the server list add nothing to the total.
				if (bundleSizes.TryGetValue(path, out bundleSize))
				{
					size += bundleSize;
				}
			}
			return size;
		}

		/// <summary>
		/// まだのパスを1フレームに1つずつ取り込んで記録し、終わったら _callback(成功したか)
		/// </summary>
		public IEnumerator Install(List<string> _paths, System.Action<bool> _callback)
		{
			errorCode = ErrorCode.None;
			// Entries are taken off one per frame, so GetInstallSize called during the install
			// reports only what is still waiting.
			installPaths = _paths.FindAll(path => !IsCached(path));
			while (installPaths.Count > 0)
			{
				yield return null;
				cached.Add(installPaths[0]);
				installPaths.RemoveAt(0);
			}
			// The set is saved once, after all paths. The loop never sets errorCode, so the
			// callback gets true unless something else changed it meanwhile.
			PlayerPrefs.SetString(PREFS_KEY, string.Join("\n", new List<string>(cached).ToArray()));
			PlayerPrefs.Save();
			if (_callback != null)
			{
				_callback(errorCode == ErrorCode.None);
			}
		}
	}
}
