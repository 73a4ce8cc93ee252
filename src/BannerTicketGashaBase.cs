/*
 * Displays a banner on the UITexture by id. A texture found in the shared ExternalData banner
 * table is assigned with a material made from it, and the widget takes the image's width and
 * height. A missing id falls back to a blank 750 by 400 texture using an RGB material.
 */
using UnityEngine;

public class BannerTicketGashaBase : MonoBehaviour
{
    public UITexture    uiTexture;

    public ExternalData    ed { get { return SingleObject<ExternalData>.instance; } }
    public SceneManager    sm { get { return SingleObject<SceneManager>.instance; } }
    public UIManager       um { get { return SingleObject<UIManager>.instance; } }

    public void Initialize(uint _bannerId)
    {
        if (ed.banners.ContainsKey(_bannerId))
        {
            Texture2D banner = ed.banners[_bannerId];
            uiTexture.mainTexture = banner;
            uiTexture.material    = ResourceManager.CreateMaterial( banner );
            uiTexture.width       = banner.width;
            uiTexture.height      = banner.height;
        }
        else
        {
            Texture2D noTexture     = new Texture2D(750, 400);
            // The default Color array is all zeros, so the placeholder's pixels are transparent
            // black before Apply pushes them to the texture.
            noTexture.SetPixels(new Color[noTexture.width * noTexture.height]);
            noTexture.Apply();
            uiTexture.mainTexture   = noTexture;
            uiTexture.material = ResourceManager.CreateMaterialRGB(noTexture);
            uiTexture.width         = uiTexture.width;
            uiTexture.height        = uiTexture.height;
        }
    }
}
