/*
 * Puts a text image loaded from Resources onto the UITexture of the same object, adding that
 * component if it is missing. Loaded textures are shared through a static cache keyed by file
 * name, with a use count. SetTexture takes a reference, and Release (also run from OnDestroy)
 * drops it. A texture is unloaded only when UnusedFreeTexture finds its count at zero, so changing
 * or destroying a TextureString never frees memory by itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文字を画像にしたテクスチャ (fileName の画像) を同じオブジェクトの UITexture に貼る。
/// 読み込んだ画像はファイル名ごとに共有し、使う TextureString が無くなったものは UnusedFreeTexture で解放する。
/// </summary>
public class TextureString : MonoBehaviour
{
	/// <summary>画像の置き場所 (Resources 以下)</summary>
	public const string TEXTURE_PATH = "Textures/String/";

	class CacheEntry
	{
		public Texture2D texture;
		public int useCount;
	}

	/// <summary>
	/// Shared by all instances. useCount is the number of instances that currently hold that file
	/// name.
	/// </summary>
	static Dictionary<string, CacheEntry> cache = new Dictionary<string, CacheEntry>();

	/// <summary>貼る画像のファイル名</summary>
	public string fileName;

	/// <summary>描画優先度 (0 以下ならシェーダーのまま)</summary>
	[HideInInspector]
	public int renderQueue;

	UITexture mTexture;
	string mLoadedName;
	Transform mTrans;
	GameObject mGo;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

	/// <summary>貼り先 (無ければ付ける)</summary>
	public UITexture uiTexture
	{
		get
		{
			if (mTexture == null)
			{
				mTexture = GetComponent<UITexture>();
				if (mTexture == null)
				{
					mTexture = gameObject.AddComponent<UITexture>();
				}
			}
			return mTexture;
		}
	}

	public Color color { get { return uiTexture.color; } set { uiTexture.color = value; } }
	public UIWidget.Pivot pivot { get { return uiTexture.pivot; } set { uiTexture.pivot = value; } }

	void OnEnable()
	{
		// The widget is switched on and off together with this component.
		uiTexture.enabled = true;
	}

	void OnDisable()
	{
		if (mTexture != null)
		{
			mTexture.enabled = false;
		}
	}

	void OnDestroy()
	{
		Release();
	}

	/// <summary>
	/// 貼る画像を _fileName に替えて貼る
	/// </summary>
	public void SetTexture(string _fileName)
	{
		fileName = _fileName;
		SetTexture();
	}

	/// <summary>
	/// fileName の画像を読み込んで (読み込み済みなら共有して) 貼る
	/// </summary>
	public void SetTexture(ResourceManager.ShaderFormat _format = ResourceManager.ShaderFormat.RGBA)
	{
		if (string.IsNullOrEmpty(fileName))
		{
			return;
		}
		// Loads again when the name has changed or the cached entry was removed, for example by
		// FreeCache. Otherwise the reference already held is reused without being counted again.
		if (mLoadedName != fileName || !cache.ContainsKey(mLoadedName))
		{
			Release();
			CacheEntry entry;
			// An entry whose texture has been destroyed is replaced by a fresh load. The new entry
			// starts at 0 and is counted just below.
			if (!cache.TryGetValue(fileName, out entry) || entry.texture == null)
			{
				entry = new CacheEntry();
				entry.texture = Resources.Load<Texture2D>(TEXTURE_PATH + fileName);
				if (entry.texture == null)
				{
					// A missing file returns after Release has run. The instance then holds no
					// reference, and the widget keeps whatever texture it had.
					return;
				}
				cache[fileName] = entry;
			}
			entry.useCount++;
			mLoadedName = fileName;
		}

		Texture2D texture = cache[mLoadedName].texture;
		UITexture target = uiTexture;
		if (target.material != null)
		{
			// Each call makes a new material, so the previous one is destroyed first.
			Object.DestroyImmediate(target.material);
		}
		target.mainTexture = texture;
		target.material = ResourceManager.CreateMaterial(texture, _format);
		// A renderQueue of 0 or less keeps the shader's own queue.
		if (0 < renderQueue)
		{
			target.material.renderQueue = renderQueue;
		}
		// The widget is sized to the texture's pixel size.
		target.width = texture.width;
		target.height = texture.height;
	}

	/// <summary>この TextureString が使っていた画像を手放す</summary>
	void Release()
	{
		if (mLoadedName == null)
		{
			return;
		}
		CacheEntry entry;
		if (cache.TryGetValue(mLoadedName, out entry))
		{
			// The count can reach zero here, but the entry stays cached until UnusedFreeTexture
			// runs.
			entry.useCount--;
		}
		mLoadedName = null;
	}

	/// <summary>
	/// どの TextureString も使っていない画像を解放する
	/// </summary>
	public static void UnusedFreeTexture()
	{
		// Names are collected first because removing from a dictionary while enumerating it
		// throws.
		List<string> unused = new List<string>();
		foreach (KeyValuePair<string, CacheEntry> pair in cache)
		{
			if (pair.Value.useCount <= 0)
			{
				unused.Add(pair.Key);
			}
		}
		foreach (string name in unused)
		{
			Resources.UnloadAsset(cache[name].texture);
			cache.Remove(name);
		}
	}

	/// <summary>
	/// 読み込んだ画像の共有を全て忘れる (使用中の TextureString は次の SetTexture で読み込み直す)
	/// </summary>
	public static void FreeCache()
	{
		// Zeroing every count makes all entries removable, so every cached texture is unloaded,
		// including ones still on screen. Those instances find their name missing and load again
		// on their next SetTexture.
		foreach (CacheEntry entry in cache.Values)
		{
			entry.useCount = 0;
		}
		UnusedFreeTexture();
	}
}
