/*
 * Loads textures, map info, league data and sprite prefabs from Resources by path, with one
 * private coroutine doing every single-asset load. LoadAssetCoroutine waits a frame, checks
 * cachedAssets, loads with the requested type, caches on request and hands the result to the
 * callback. The public loaders build the path for each asset kind and wrap the callback to convert
 * results or register them with ResourceManager. Batch loaders load one asset at a time. The
 * static cache methods only act when an instance exists and change nothing but cachedAssets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SpriteStudioForUnity;

namespace AssetBundleResource
{
	/// <summary>
	/// 種類ごとの資産(テクスチャ、マップ、リーグのデータ、UX スプライト)の読み込み
	/// バンドルのサーバーは無いので、Resources の同じパスから型を指定して読む。
	/// </summary>
	public partial class ABRManager
	{
		/// <summary>
		/// Shortcut to the ResourceManager singleton, looked up on each access.
		/// </summary>
		static ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }

		/// <summary>
		/// パスの資産を型を指定して読む(キャッシュがあればそれ)。1フレーム待ってから _callback
		/// </summary>
		IEnumerator LoadAssetCoroutine<T>(string _path, bool _isCache, Action<T> _callback) where T : UnityEngine.Object
		{
			// Because of this wait, the callback always runs at least one frame later, even on a
			// cache hit.
			yield return null;
			UnityEngine.Object asset;
			// A cached entry that compares equal to null, such as a destroyed Unity object, is
			// loaded again.
			if (!cachedAssets.TryGetValue(_path, out asset) || asset == null)
			{
				asset = Resources.Load(_path, typeof(T));
				// Only found assets are cached, so a missing path is tried again on the next call.
				if (_isCache && asset != null)
				{
					cachedAssets[_path] = asset;
				}
			}
			if (_callback != null)
			{
				// The cast yields null when the asset is missing or the cached object is not a T.
				_callback(asset as T);
			}
		}

		#region テクスチャ
		/// <summary>共通のテクスチャ(背景など)</summary>
		public IEnumerator LoadCommonTextureCoroutine(int _imageId, Action<Texture2D> _callback)
		{
			return LoadAssetCoroutine("commontexture/" + _imageId, true, _callback);
		}

		/// <summary>バンドルのパス("フォルダ/名前.png")のテクスチャ</summary>
		public IEnumerator LoadTextureCoroutine(string _bundlePath, Action<Texture2D> _callback)
		{
			// The text after the last '/' is passed as the name. For example, "ui/bg.png" gives
			// "bg.png", and a path with no '/' passes the whole string.
			return LoadAssetCoroutine(GetResourcesPath(_bundlePath, _bundlePath.Substring(_bundlePath.LastIndexOf('/') + 1)), false, _callback);
		}

		/// <summary>ユニットのカード</summary>
		public IEnumerator LoadUnitCardTextureCoroutine(int _cardImageId, Action<Texture2D> _callback)
		{
			return LoadAssetCoroutine(ABRParams.cacheParams[8][0] + _cardImageId, false, _callback);
		}

		/// <summary>ユニットのアイコン</summary>
		public IEnumerator LoadUnitIconTextureCoroutine(int _imageId, bool _isCache, Action<Texture2D> _callback)
		{
			return LoadAssetCoroutine("icon/" + _imageId, _isCache, _callback);
		}

		/// <summary>ガチャのユニットの背景。読んだものは ResourceManager に覚えておく</summary>
		public IEnumerator LoadUnitGashaBgTextureCoroutine(int _imageId, Action<Texture2D> _callback)
		{
			// _callback is called without a null check, even when the texture is missing.
			return LoadAssetCoroutine<Texture2D>("gashacharabg/" + _imageId, false, (Texture2D _texture) =>
			{
				if (_texture != null)
				{
					rm.AddDownLoadResourceCache(ResourceManager.TextureNamesType.UnitGashaBg, _imageId, _texture);
				}
				_callback(_texture);
			});
		}

		/// <summary>
		/// ユニットのサムネイルをまとめて読み、ExternalData に渡す。全て読んだら _callback(全て読めたか)
		/// </summary>
		public void LoadUnitThumbnailTexture(List<int> _charaIds, Action<bool> _callback)
		{
			// The ids are copied, so later changes to the caller's list do not affect this run.
			GlobalCoroutine.Go(LoadUnitThumbnailTextureCoroutine(new List<int>(_charaIds), _callback));
		}

		IEnumerator LoadUnitThumbnailTextureCoroutine(List<int> _charaIds, Action<bool> _callback)
		{
			bool isAll = true;
			foreach (int charaId in _charaIds)
			{
				Texture2D texture = null;
				// Each load finishes before the next starts, and the lambda captures the result
				// into the local variable.
				yield return StartCoroutine(LoadAssetCoroutine<Texture2D>("thumbnail/" + charaId, true, (Texture2D _texture) => texture = _texture));
				if (texture == null)
				{
					// A miss does not stop the loop. Only found textures go to ExternalData, and
					// an empty list reports true.
					isAll = false;
					continue;
				}
				SingleObject<ExternalData>.instance.SetThumbnailTextrue(texture);
			}
			_callback(isAll);
		}

		/// <summary>説明の画像を一覧の分だけ読んで ResourceManager に覚えてから _callback</summary>
		public IEnumerator LoadAllDescriptionTextures(Action _callback)
		{
			foreach (string name in rm.GetTextList(ResourceManager.TextureNamesType.Description))
			{
				// Names that ResourceManager already returns are skipped, so repeated calls only
				// load what is missing.
				if (rm.GetDescriptionTexture(name) != null)
				{
					continue;
				}
				yield return StartCoroutine(LoadAssetCoroutine<Texture2D>(ABRParams.cacheParams[7][0] + name, false, (Texture2D _texture) =>
				{
					if (_texture != null)
					{
						_texture.name = name;
						rm.AddDescriptionTexture(_texture);
					}
				}));
			}
			_callback();
		}

		/// <summary>戦果の画像を一覧の分だけ読んで ResourceManager に覚えてから _callback</summary>
		public IEnumerator LoadAllAchievementsTextures(Action _callback)
		{
			foreach (string name in rm.GetTextList(ResourceManager.TextureNamesType.Achievements))
			{
				if (rm.GetAchievementsTexture(name) != null)
				{
					continue;
				}
				yield return StartCoroutine(LoadAssetCoroutine<Texture2D>("achievementstextures/" + name, false, (Texture2D _texture) =>
				{
					if (_texture != null)
					{
						_texture.name = name;
						rm.AddAchievementsTexture(_texture);
					}
				}));
			}
			_callback();
		}
		#endregion

		#region マップ・リーグ
		/// <summary>マップの情報(MapInfo のバイナリのパスにある JSON のテキスト)。空なら空のマップ</summary>
		public IEnumerator LoadMapInfo(uint _mapId, Action<MapInfo> _callback)
		{
			return LoadAssetCoroutine<TextAsset>(GetResourcesPath(MapInfo.GetBinPath(_mapId), MapInfo.GetBinName(_mapId)), false, (TextAsset _text) =>
			{
				// A missing asset, empty text or JSON that parses to null all give a new empty
				// MapInfo.
				MapInfo info = (_text != null && !string.IsNullOrEmpty(_text.text)) ? _text.text.JsonUtilityToObject<MapInfo>() : null;
				_callback(info ?? new MapInfo());
			});
		}

		/// <summary>
		/// バンドルのプレハブ(またはバイナリのテキスト)を読んで _load でデータにし _callback に渡す。読めなければ _failCallback(パス)
		/// </summary>
		IEnumerator LoadDataCoroutine<T>(string _path, Func<UnityEngine.Object, T> _load, Action<T> _callback, Action<string> _failCallback)
		{
			// _load runs only on a found asset. Otherwise the path goes to _failCallback and
			// _callback is not called.
			return LoadAssetCoroutine<UnityEngine.Object>(_path, false, (UnityEngine.Object _asset) =>
			{
				if (_asset == null)
				{
					_failCallback(_path);
					return;
				}
				_callback(_load(_asset));
			});
		}

		public IEnumerator LoadLeagueLeagueDatas(Action<List<LeagueLeagueData>> _callback, Action<string> _failCallback)
		{
			return LoadDataCoroutine(ABRParams.leagueLeagueDataParams[0], rm.LoadLeagueLeagueData, _callback, _failCallback);
		}

		public IEnumerator LoadLeagueTitleDatas(Action<List<LeagueTitleData>> _callback, Action<string> _failCallback)
		{
			string path = ABRParams.leagueTitleParams[0];
			// Drops the extension, so "dir/title.bytes" becomes "dir/title". The table entry must
			// contain a '.', or Substring throws.
			path = path.Substring(0, path.LastIndexOf('.'));
			// 称号はバイナリ(テキスト)でも一覧のプレハブでもよいので、型を決めずに読む
			return LoadAssetCoroutine<UnityEngine.Object>(path, false, (UnityEngine.Object _asset) =>
			{
				if (_asset == null)
				{
					_failCallback(path);
					return;
				}
				_callback(rm.LoadLeagueTitleData(_asset));
			});
		}

		/// <summary>シーズンのランキング: バイナリ(テキスト)か、一覧のプレハブ</summary>
		public IEnumerator LoadLeagueRankingDatas(uint _seasonId, Action<List<LeagueRankingData>> _callback, Action<string> _failCallback)
		{
			return LoadDataCoroutine(ABRParams.leagueRankingDataListParams[0] + _seasonId, (UnityEngine.Object _asset) =>
			{
				// Anything other than TextAsset is cast to GameObject, and that cast throws for
				// other types. A prefab without the component gives an empty list.
				if (_asset is TextAsset) { return ((TextAsset)_asset).text.ListJsonUtilityToObject<LeagueRankingData>(); }
				LeagueRankingAsset asset = ((GameObject)_asset).GetComponent<LeagueRankingAsset>();
				return asset != null ? asset.Clone() : new List<LeagueRankingData>();
			}, _callback, _failCallback);
		}

		/// <summary>シーズンの称号の報酬: バイナリ(テキスト)か、一覧のプレハブ</summary>
		public IEnumerator LoadLeagueTitleRewardDatas(uint _seasonId, Action<List<LeagueTitleRewardData>> _callback, Action<string> _failCallback)
		{
			return LoadDataCoroutine("leaguedatabin/leaguetitlereward" + _seasonId, (UnityEngine.Object _asset) =>
			{
				if (_asset is TextAsset) { return ((TextAsset)_asset).text.ListJsonUtilityToObject<LeagueTitleRewardData>(); }
				LeagueTitleReward asset = ((GameObject)_asset).GetComponent<LeagueTitleReward>();
				return asset != null ? asset.GetData() : new List<LeagueTitleRewardData>();
			}, _callback, _failCallback);
		}
		#endregion

		#region UX スプライト
		/// <summary>言語ごとの UX スプライトを1つ読む</summary>
		public IEnumerator LoadLanguageUXSpriteCoroutine(string _name, string _folder, Action<SSController> _callback)
		{
			return LoadAssetCoroutine<GameObject>(rm.GetLanguageUXSpriteAssetPath(_folder) + "/" + _name, true, (GameObject _asset) =>
			{
				_callback(_asset != null ? _asset.GetComponent<SSController>() : null);
			});
		}

		/// <summary>言語によらない UX スプライトをフォルダの分だけ読む</summary>
		public IEnumerator LoadAllCommonUXSpriteCoroutine(string _folder, Action<List<SSController>> _callback)
		{
			// Waits a frame like the single-asset loader, then loads the whole folder at once
			// without using cachedAssets. Prefabs without an SSController are skipped, and an
			// empty folder gives an empty list.
			yield return null;
			List<SSController> controllers = new List<SSController>();
			foreach (GameObject asset in Resources.LoadAll<GameObject>(rm.GetCommonUXSpriteAssetPath(_folder)))
			{
				SSController controller = asset.GetComponent<SSController>();
				if (controller != null)
				{
					controllers.Add(controller);
				}
			}
			_callback(controllers);
		}
		#endregion

		#region キャッシュ
		/// <summary>パス(フォルダ)の下の読んだ資産をメモリから外す</summary>
		public static void DeleteMemoryCache(string _path)
		{
			if (!isInstance)
			{
				return;
			}
			// The keys are copied first because removing entries while enumerating the
			// dictionary's key collection would throw.
			List<string> keys = new List<string>(instance.cachedAssets.Keys);
			foreach (string key in keys)
			{
				// This is a plain prefix match, so "icon/1" also removes "icon/10" and "icon/123".
				if (key.StartsWith(_path))
				{
					instance.cachedAssets.Remove(key);
				}
			}
		}

		/// <summary>どこからも使われていない資産を解放する</summary>
		public static void UnloadNonReferencedAssetBundle()
		{
			// The returned AsyncOperation is not kept, so this returns before unloading finishes.
			Resources.UnloadUnusedAssets();
		}

		/// <summary>メモリのキャッシュを全て消す(取り込んだ記録は残す)</summary>
		public static void DeleteAllCaches()
		{
			if (isInstance)
			{
				// Only cachedAssets is cleared. Textures registered with ResourceManager are left
				// in place.
				instance.cachedAssets.Clear();
			}
		}
		#endregion
	}
}
