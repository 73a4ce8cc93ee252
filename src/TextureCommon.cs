/*
 * Loads a shared texture by imageID through the asset bundle manager and shows it on this object's
 * UITexture. Loading starts when the object is enabled and is skipped if that image is already
 * shown. ResetTexture frees the created material and bumps a request counter, so a load still in
 * flight is ignored when it finishes. Destroying the object also resets it.
 */
using UnityEngine;

/// <summary>
/// 汎用のPNGテクスチャを貼り付けるクラス
/// </summary>
[RequireComponent(typeof(UITexture))]
public class TextureCommon : MonoBehaviour
{
    /// <summary>
    /// A negative id means nothing is loaded.
    /// </summary>
    public int imageID = -1;

    private int lastImageID;

    private UITexture texture;

    private Texture2D target;

    /// <summary>
    /// Counter captured by each load; every reset increments it, marking older loads as stale.
    /// </summary>
    private int loadRequest;

    private Transform _cachedTransform;
    private GameObject _cachedGameObject;

    /// <summary>
    /// Values above 0 override the created material's render queue; 0 keeps the default.
    /// </summary>
    [HideInInspector]
    public int renderQueue;

    /// <summary>For quick access to EXTERNAL DATA.</summary>
    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
       
    /// <summary>
    /// Cached transform.
    /// </summary>
    public Transform cachedTransform { get { if (_cachedTransform == null) _cachedTransform = base.transform; return _cachedTransform; } }

    /// <summary>
    /// Cached game object.
    /// </summary>
    public GameObject cachedGameObject { get { if (_cachedGameObject == null) _cachedGameObject = base.gameObject; return _cachedGameObject; } }

    /// <summary>
    /// Sets or returns the texture's color.
    /// </summary>
    public Color color
    {
        get
        {
            return (this.texture != null) ? this.texture.color : Color.clear;
        }
        set
        {
            if (this.texture != null) this.texture.color = value;
        }
    }
    
    /// <summary>
    /// Load the texture when the object is enabled.
    /// </summary>
	public void OnEnable ()
    {
        SetTexture();
    }

    /// <summary>
    /// Release the texture when the object is destroyed.
    /// </summary>
	public void OnDestroy ()
    {
        ResetTexture();
    }

    /// <summary>
    /// Load and apply the texture.
    /// </summary>
    public void SetTexture(ResourceManager.ShaderFormat format = ResourceManager.ShaderFormat.RGBA)
    {
        if (imageID < 0)
        {
            return;
        }

        // A reload happens when no texture is cached, its material was cleared, or the id changed
        // since the last completed load.
        if (this.texture == null || this.texture.material == null || this.lastImageID != this.imageID)
        {
            ResetTexture();

            if (this.texture == null)
            {
                this.texture = GetComponent<UITexture>();

                if (this.texture == null )
                {
                    return;
                }
            }

            // Captured after the reset above; a later ResetTexture makes the counters differ, and
            // the callback then drops its result.
            int request = this.loadRequest;
            GlobalCoroutine.Go(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine(imageID, target =>
            {
                if(target != null && request == this.loadRequest && this.texture != null)
                {
                    texture.mainTexture = target;
                    texture.material = ResourceManager.CreateMaterial(target, format);
                    // 描画優先度の設定
                    if(0 < renderQueue)
                        texture.material.renderQueue = renderQueue;

                    this.texture.width = target.width;
                    this.texture.height = target.height;
                    this.texture.color = Color.white;

                    // Recorded only on success, so a failed load is retried on the next call.
                    this.lastImageID = imageID;
                }
            }));
        }
    }
    
    /// <summary>
    /// テクスチャのリセット
    /// Texture Reset.
    /// </summary>
    public void ResetTexture()
    {
        this.loadRequest++;
        if (texture != null)
        {
            if (this.texture.material != null)
            {
                // Each load creates its own material, so it is destroyed here instead of being
                // left behind.
                Object.DestroyImmediate(this.texture.material);
                this.texture.material = null;
            }
            this.texture = null;
        }
        
        if (this.target != null)
        {
            Object.DestroyImmediate(this.target);
            this.target = null;
        }
    }

}
