using UnityEngine;

/// <summary>
/// ホームテクスチャーの背景画像
/// </summary>
public class HomeBGBase : MonoBehaviour {
	/// <summary>
	/// 背景画像のかたまり
	/// </summary>
	public UITexture homeBGTexture;

	public ExternalData ed{
		get{
			return(SingleObject<ExternalData> .instance );
		}
	}

	/// <summary>
	/// 初めて生成するときの初期化
	/// </summary>
	/// <param name="_textrue">Textrue.</param>
	public void Initialize(Texture2D _textrue)
	{
		homeBGTexture.mainTexture = _textrue;
		homeBGTexture.material = ResourceManager.CreateMaterial( _textrue );
		// The size is fixed at 750x1334 whatever the texture's own size.
		homeBGTexture.width = 750;
		homeBGTexture.height = 1334;
	}
}
