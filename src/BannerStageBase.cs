using UnityEngine;
/// <summary>
/// ステージのバナー
/// </summary>
public class BannerStageBase : MonoBehaviour
{
	/// <summary>
	/// バナー画像
	/// </summary>
	public UITexture texture;
	/// <summary>
	/// バナー用テクスチャコンバイナー
	/// </summary>
	protected TextureCombiner textureCombiner;

	/// <summary>
	/// ゲームで使う外部データを扱う
	/// ★外部データに登録されているものはSingletonを利用してください
	/// </summary>
	public ExternalData ed { get { return ExternalData.instance; } }

	/// <summary>
	///	バナーの準備
	/// </summary>
	public virtual void Initialize(uint _imageId)
	{
		SetUV(_imageId);
		SetColor(Color.white);
	}

	/// <summary>
	/// バナーの色設定
	/// </summary>
	public void SetColor(Color _color)
	{
		texture.color = _color;
	}

	/// <summary>
	/// バナーの描画深度設定
	/// </summary>
	public void SetDepth(int _depth)
	{
		texture.depth = _depth;
	}

	/// <summary>
	/// バナーのマテリアル変更
	/// </summary>
	protected void SetMaterial(uint _imageId)
	{
		texture.material = textureCombiner.GetMaterial(_imageId);
	}

	/// <summary>
	/// 画像のロード
	/// </summary>
	protected void SetUV(uint _imageId)
	{
		if (!texture)
		{
			return;
		}
		// Id 0 means no image; the widget is left as it was, so the alpha line below always sets
		// 1.
		if (_imageId < 1u)
		{
			return;
		}
		SetMaterial(_imageId);
		texture.alpha = ((_imageId >= 1u) ? 1f : 0f);
		Vector2 uv = textureCombiner.GetUV(_imageId);
		int width = textureCombiner.contentsWidth;
		int height = textureCombiner.contentsHeight;
		float w = textureCombiner.atlasInvWidth;
		float h = textureCombiner.atlasInvHeight;
		// The UV size is the content pixel size times the inverse atlas size, i.e. the fraction of
		// the atlas one banner covers.
		texture.uvRect = new Rect(uv.x, uv.y, (float)width * w, (float)height * h);
	}
}
