/*
 * Builds a 256×256 UITexture character icon on a new GameObject, assigns it the achievement icon
 * combiner before base initialization, and tints it white when enabled or gray when disabled.
 */
using UnityEngine;

public class AchievementCharaIcon : TextureCombinerCommon
{
	public void Initialize(uint _imageId, int depth)
	{
		this.texture = gameObject.AddComponent<UITexture>();
		this.texture.width = 256;
		this.texture.height = 256;

		this.textureCombiner = this.ed.rm.achievementsCharaIconCombiner;

		base.Initialize(_imageId);
		SetDepth(depth);
	}

	public void SetEnable(bool isEnable)
	{
		SetColor(isEnable ? Color.white : Color.gray);
	}

	public static AchievementCharaIcon Create(int _imageId, Transform _parent, int _layer, int _posX, int _posY)
	{
		var go = new GameObject("AchievementCharaIcon_" + _imageId);
		go.layer = _layer;

		var ins = go.AddComponent<AchievementCharaIcon>();
		// Icons made through Create always get depth 20, and a negative int id wraps to a large
		// uint.
		ins.Initialize((uint) _imageId, 20);
		ins.transform.parent = _parent;
		ins.transform.localPosition = new Vector3(_posX, _posY);
		ins.transform.localScale = Vector3.one;

		return ins;
	}
}
