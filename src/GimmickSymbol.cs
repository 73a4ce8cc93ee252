/*
 * Sets up a 64 by 64 texture drawn through the shared gimmick symbol combiner at a given image and
 * depth, and greys it out when disabled.
 */
using UnityEngine;

public class GimmickSymbol : TextureCombinerCommon {

	public GimmickData gimmickData;

	public void Initialize(uint _imageId, int depth){
		texture = gameObject.AddComponent<UITexture>();
		texture.width = 64;
		texture.height = 64;
		textureCombiner = ed.rm.gimmickSymbolTextureCombiner;
		Initialize(_imageId);
		SetDepth(depth);
	}

	public void SetEnable(bool isEnable){
		SetColor( isEnable ? Color.white : Color.gray );
	}
}
