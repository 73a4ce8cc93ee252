/*
 * Singleton that maps bundle paths to Resources paths and loads the assets from there. It keeps an
 * optional per-path cache of loaded objects in cachedAssets, which the typed loaders also use.
 * LoadAssetBundleCoroutine is the untyped entry point. The story loader runs it and passes on the
 * root Transform when the result is a GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleResource
{
	/// <summary>
	/// アセットバンドルの読み込み
	/// バンドルのパス("フォルダ/名前.prefab")で資産を読み、呼び出し元へ渡す。キャッシュ指定のものは
	/// パスごとに覚えておき、二度目からはそれを渡す。
	/// ここではバンドルを取りに行かないので、資産は Resources の同じパス(拡張子抜き)から読む。
	/// </summary>
	public partial class ABRManager : SingleObject<ABRManager>
	{
		/// <summary>
		/// The key depends on the caller: this class uses the bundle path and the typed loaders use
		/// the Resources path, so one asset may be held under two keys.
		/// </summary>
		private Dictionary<string, UnityEngine.Object> cachedAssets = new Dictionary<string, UnityEngine.Object>();

		/// <summary>
		/// バンドルの資産を読み、_callback に渡す。_isAsync なら一フレーム待ってから読む。
		/// _isUnload なら読んだ後にキャッシュから外し、_isCache ならキャッシュに残す。
		/// </summary>
		public IEnumerator LoadAssetBundleCoroutine(string _bundlePath, string _assetName, bool _isAsync, bool _isUnload, bool _isCache, Action<UnityEngine.Object> _callback)
		{
			if (_isAsync)
			{
				yield return null;
			}

			UnityEngine.Object asset;
			// The cache is looked up by bundle path, while the load itself uses the Resources
			// path.
			if (!cachedAssets.TryGetValue(_bundlePath, out asset) || asset == null)
			{
				// Loaded without a type filter.
				asset = Resources.Load(GetResourcesPath(_bundlePath, _assetName));
				if (_isCache && asset != null)
				{
					cachedAssets[_bundlePath] = asset;
				}
			}

			if (_callback != null)
			{
				_callback(asset);
			}

			// Removal happens after the callback and after any caching, so with both flags set the
			// entry is gone again.
			if (_isUnload)
			{
				cachedAssets.Remove(_bundlePath);
			}
		}

		/// <summary>
		/// ストーリーのバンドルを読み、そのルートを _callback に渡す(無ければ呼ばない)。
		/// ストーリーのバンドルは読めない形で置かれている。ここでは戻さず、読めたものをそのまま渡す。
		/// </summary>
		public IEnumerator LoadObfuscatedStoryCoroutine(uint _storyId, Action<Transform> _callback)
		{
			UnityEngine.Object story = null;
			// Loaded a frame later, not cached, and removed from the cache after the callback.
			yield return StartCoroutine(LoadAssetBundleCoroutine(StoryList.GetBundlePath(_storyId), StoryList.GetBundleName(_storyId), true, true, false, (UnityEngine.Object asset) =>
			{
				story = asset;
			}));

			GameObject storyObject = story as GameObject;
			// A missing result, or one that is not a GameObject, means _callback is never called.
			if (storyObject != null && _callback != null)
			{
				_callback(storyObject.transform);
			}
		}

		/// <summary>
		/// バンドルのフォルダ + 資産名(拡張子抜き)
		/// </summary>
		private static string GetResourcesPath(string _bundlePath, string _assetName)
		{
			string name = _assetName;
			int dot = name.LastIndexOf('.');
			// Because of dot > 0, a name whose only dot is its first character, such as ".x", is
			// kept whole.
			if (dot > 0)
			{
				name = name.Substring(0, dot);
			}
			int slash = _bundlePath.LastIndexOf('/');
			// Example: ("story/s1.prefab", "s1.prefab") gives "story/s1"; with no slash in the
			// bundle path, only the name is returned.
			return (slash < 0) ? name : _bundlePath.Substring(0, slash + 1) + name;
		}
	}
}
