/*
 * Shows one stamp by pointing its UITexture at the combined stamp atlas material and the UV rect
 * for the stamp's imageId.
 */
using UnityEngine;

public class MultiStampItem : LanguageUtil
{
	public UITexture uiTexture;

	public void Awake()
	{
	}

	public void SetState(MultiStampData _data)
	{
		this.SetUV(_data);
	}

	private void SetUV(MultiStampData _data)
	{
		// With no texture, or enabled below 1, it returns and leaves the texture's previous state
		// untouched.
		if (!this.uiTexture || _data.enabled < 1)
		{
			return;
		}
		this.uiTexture.material = this.ed.rm.multiStampTextureCombiner.GetMaterial((uint)_data.imageId);
		this.uiTexture.enabled = (_data.imageId > 0);
		Vector2 uv = this.ed.rm.multiStampTextureCombiner.GetUV((uint)_data.imageId);
		int contentsWidth = this.ed.rm.multiStampTextureCombiner.contentsWidth;
		float atlasInvWidth = this.ed.rm.multiStampTextureCombiner.atlasInvWidth;
		float atlasInvHeight = this.ed.rm.multiStampTextureCombiner.atlasInvHeight;
		// Both rect sizes scale contentsWidth by the inverse atlas dimensions; with contentsWidth
		// 128 and atlasInvWidth 1/1024 the width is 0.125.
		this.uiTexture.uvRect = new Rect(uv.x, uv.y, (float)contentsWidth * atlasInvWidth, (float)contentsWidth * atlasInvHeight);
		this.uiTexture.depth = 75;
		this.uiTexture.width = 128;
		this.uiTexture.height = 128;
	}
}
