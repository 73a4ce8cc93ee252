/*
 * Shows one image from a combined atlas on a UITexture. Initialize sets the UV rectangle for an
 * image id and resets the tint to white. It takes the material, offset and cell size from the
 * textureCombiner reference, which must be assigned before use.
 */
using UnityEngine;

public class TextureCombinerCommon : MonoBehaviour
{
	public UITexture texture;

	protected TextureCombiner textureCombiner; //co-op追加点 テクスチャコンバイナー参照 //Mod NOTE protectedに変更 getter使いたかった

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	//---------------- メソッド ----------------//
	public virtual void Initialize( uint _imageId )
	{
		SetUV ( _imageId );
		SetColor ( Color.white );
	}
	public void SetColor( Color _color )
	{
		texture.color = _color;
	}
	public void SetDepth( int _depth )
	{
		texture.depth = _depth;
	}
    protected void SetMaterial( uint _imageId )
	{
		texture.material = textureCombiner.GetMaterial( _imageId );
	}
	protected void SetUV( uint _imageId )
	{
		if( !texture )
			return;
		// Id 0 means no image and leaves the texture as it was.
		if( _imageId < 1 )
			return;
		SetMaterial( _imageId );
		texture.alpha = _imageId < 1 ? 0.0f : 1.0f;
		Vector2 v2 = textureCombiner.GetUV( _imageId );
		int w = textureCombiner.contentsWidth;
		int h = textureCombiner.contentsHeight;
		float invX = textureCombiner.atlasInvWidth;
		float invY = textureCombiner.atlasInvHeight;

		// The rectangle spans one content cell, in atlas fractions.
		texture.uvRect = new Rect( v2.x , v2.y , w * invX , h * invY );
	}
}
