/*
 * Shows a banner on the attached UITexture. Initialize looks the id up in the shared ExternalData
 * banner table. When the id is found, it assigns that texture with a material made from it and
 * sizes the widget to the image. An unknown id gets a blank 750 by 400 texture with an RGB
 * material instead.
 */
using UnityEngine;

public class BannerFriendGashaBase : MonoBehaviour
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
            uiTexture.mainTexture   = banner;
            uiTexture.material = ResourceManager.CreateMaterial(banner );
            uiTexture.width         = banner.width;
            uiTexture.height        = banner.height;
        }
        else
        {
            Texture2D noTexture     = new Texture2D(750, 400);
            // A newly allocated Color array holds only zero values, so every pixel of the
            // placeholder is transparent black; Apply uploads them.
            noTexture.SetPixels(new Color[noTexture.width * noTexture.height]);
            noTexture.Apply();
            uiTexture.mainTexture   = noTexture;
            uiTexture.material = ResourceManager.CreateMaterialRGB(noTexture);
            uiTexture.width         = uiTexture.width;
            uiTexture.height        = uiTexture.height;
        }
    }

}
