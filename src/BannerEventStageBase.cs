/*
 * Sets an event stage banner from one of two sources: a bundled image named by its image id, or an
 * event-mission texture downloaded into ExternalData. A downloaded texture is greyed when its
 * stage is not open.
 */
using UnityEngine;

/// <summary>
/// イベントクエストステージのバナー
/// </summary>
public class BannerEventStageBase : LanguageUtil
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
	/// バナー(イベントのみダウンロード化用)の準備
	/// </summary>
	public void Initialize(uint _imageId)
	{
		if (textureString == null)
			textureString = gameObject.AddComponent<TextureString>();
		if (texture == null)
			texture = gameObject.AddComponent<UITexture>();
		// The id is zero-padded to five digits, so 42 gives img_event_banner_00042.
		textureString.fileName = string.Format("{0}{1:D5}", "img_event_banner_", _imageId);
		textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
	}

	/// <summary>
	/// バナー(ダウンロード化用)の準備 
	/// </summary>
	public void InitializeBanner(int _stageId)
	{
		if (texture == null)
			texture = gameObject.AddComponent<UITexture>();
		string key = string.Format(ed.playerParamInfo.useDownLoadBannerFormat, _stageId);
		// キーが見つからないとき
		if (!ed.eventMissionBanners.ContainsKey(key))
        {
            // If no texture was downloaded for the formatted key, the widget is left unchanged,
            // including its size and colour.
            return;
        }
		Texture2D texture2D = ed.eventMissionBanners[key];
		texture.mainTexture = texture2D;
		texture.material = ResourceManager.CreateMaterial(texture2D);
		// The downloaded texture is always shown at a fixed 512x130, whatever its own size.
		texture.width = 512;
		texture.height = 130;
		// そのイベントステージを所持していない場合
		if (!ed.IsOpenStage((uint)_stageId))
			texture.color = Color.gray;
	}
}
