/*
 * Shows a unit gasha background texture for an image id. Initialize applies a copy from the memory
 * cache at once if one exists. Start, as a coroutine, waits until Initialize has run and then,
 * only when there was no cached copy, loads the texture through ed.abrm and applies it. Both paths
 * give the texture a new material and a 750 by 492 size.
 */
using UnityEngine;

using Net;

/// <summary>
/// ユニットガシャ背景
/// </summary>
public class UnitGashaBgBase : MonoBehaviour {

	public ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	/// <summary>
	/// Start polls this each frame, so the load waits however late Initialize comes.
	/// </summary>
	private bool isIsInitialize;
	private int imageId;
	public UITexture uiTexture;

	//メモリキャッシュのがあるか
	private bool isUseMemCache;

	public void Initialize(int _imageId)
	{
		// Must be set before Start reads isUseMemCache, which the wait on isIsInitialize ensures.
		isUseMemCache	= ed.rm.IsDownLoadResourceCache(ResourceManager.TextureNamesType.UnitGashaBg, _imageId);
		
		//メモリキャッシュから取得
		if (isUseMemCache)
		{
			Texture2D tex = ed.rm.GetDownLoadResourceCache(ResourceManager.TextureNamesType.UnitGashaBg, _imageId);
			uiTexture.mainTexture	= tex;
			uiTexture.material		= ResourceManager.CreateMaterial(tex);
			uiTexture.width			= 750;
			uiTexture.height		= 492;
		}
		
		imageId						= _imageId;
		isIsInitialize				= true;
	}

	private System.Collections.IEnumerator Start()
	{
		while(!isIsInitialize)
		{
			yield return null;
		}

		//メモリキャッシュがあったらロード処理しない
		if (isUseMemCache)
		{
			yield break;
		}
		
		yield return StartCoroutine(ed.abrm.LoadUnitGashaBgTextureCoroutine(imageId, (Texture2D textrue)=>{
			uiTexture.mainTexture	= textrue;
			uiTexture.material		= ResourceManager.CreateMaterial(textrue);
			uiTexture.width			= 750;
			uiTexture.height		= 492;
		}));
	}
}
