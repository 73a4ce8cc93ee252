/*
 * Sets a league stage banner from one of two sources: a bundled image named by its image id, or a
 * league texture downloaded into ExternalData. The downloaded texture is sized and placed for the
 * league screen.
 */
using UnityEngine;

/// <summary>
/// リーグトーナメントステージのバナー
/// </summary>
public class BannerLeagueStageBase : LanguageUtil
{
    /// <summary>
    /// バナーの画像
    /// </summary>
    public TextureString textureString;
    /// <summary>
    /// 外部データからのバナー画像
    /// </summary>
    public UITexture texture;

	/// <summary>
	/// 初期化(アトラス設定型)
	/// </summary>
	public void Initialize(uint _imageId)
	{
		if (textureString == null)
			textureString = gameObject.AddComponent<TextureString>();
		if (texture == null)
			texture = gameObject.AddComponent<UITexture>();
		// The id is zero-padded to five digits, so 42 gives img_league_banner_00042.
		textureString.fileName = string.Format("{0}{1:D5}", "img_league_banner_", _imageId);
		textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
	}

	/// <summary>
	/// 初期化(ダウンロード型)
	/// </summary>
	public void InitializeBanner(int _stageId)
	{
		if (texture == null)
			texture = gameObject.AddComponent<UITexture>();
		string key = string.Format(ed.playerParamInfo.useDownLoadLeagueBannerFormat, _stageId);
		// If no texture was downloaded for the formatted stage key, nothing else changes, and any
		// BoxCollider stays.
		if (!ed.leagueBanners.ContainsKey(key))
			return;
        Texture2D texture2D = ed.leagueBanners[key];
		texture.mainTexture = texture2D;
		texture.material = ResourceManager.CreateMaterial(texture2D);
		texture.width = 1000;
        texture.height = 567;
        // A top pivot anchors the 1000x567 image at its upper edge, and the object is then placed
        // 45 units up.
        texture.pivot = UIWidget.Pivot.Top;
        this.transform.localPosition = new Vector3(0f, 45f);
        // リーグのチェックが見にくいので削除
        if (this.GetComponent<BoxCollider>())
        {
            Destroy(this.GetComponent<BoxCollider>());
        }
	}
}
