/*
 * Shows one title banner from the downloaded texture cache and, each frame, shrinks and greys it
 * by how far the list's scroll view has moved from this banner's start offset. Initialize fixes
 * that offset from the index and item size, and SetRate supplies the normalising factor.
 */
using UnityEngine;
/// <summary>
/// タイトルのバナー
/// </summary>
public class BannerTitleBase : MonoBehaviour
{
	/// <summary>
	/// リスト内の指標
	/// </summary>
	public int index;
	/// <summary>
	/// テクスチャ
	/// </summary>
	public UITexture uiTexture;
	/// <summary>
	/// バナーデータ
	/// </summary>
	public Net.BannerData data;

	/// <summary>
	/// バナーScrollview内
	/// </summary>
	TitleBannerRollListAdviser rollListAdviser;
	/// <summary>
	/// 最大のズレ
	/// </summary>
	public float maxInv;
	float range;
	Vector3 _pos;
	/// <summary>
	/// 最初のバナーの座標
	/// </summary>
	float _from;
	float _rate;
	/// <summary>
	/// 自身のトランスフォーム
	/// </summary>
	Transform _transform;
	UIDragScrollView view;

	/// <summary>
	/// ゲームで使う外部データを扱う
	/// ★外部データに登録されているものはSingletonを利用してください
	/// </summary>
	public ExternalData ed { get { return ExternalData.instance; } }
	/// <summary>
	/// ゲームのシーンを管理する
	/// </summary>
	public SceneManager sm { get { return SceneManager.instance; } }
	/// <summary>
	/// ゲーム内UIを管理する
	/// </summary>
	public UIManager um { get { return UIManager.instance; } }

	public bool isInitialize { get; private set; }

	/// <summary>
	/// バナーの初期化
	/// </summary>
	public void Initialize(TitleBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index)
	{
		data = _bannerData;
		if (ed.banners.ContainsKey((uint)data.banner_id))
		{
			index = _index;
			Texture2D texture2D = ed.banners[(uint)data.banner_id];
			uiTexture.mainTexture = texture2D;
			uiTexture.material = ResourceManager.CreateMaterial(texture2D);
			uiTexture.width = 374;
			uiTexture.height = 87;
			gameObject.AddComponent<UIDragScrollView>();
		}
		else
			DestroyObject(gameObject);
		// These lines still run after DestroyObject is requested, since Unity destroys the object
		// at frame end. isInitialize becomes true either way, and index keeps its previous value.
		_transform = transform;
		rollListAdviser = _rollListAdviser;
		range = rollListAdviser.itemSize;
		_from = rollListAdviser.transform.localPosition.x - index * rollListAdviser.itemSize;
		isInitialize = true;
	}

	public void SetRate(int num)
	{
		// Until this is called _rate is 0, so Update computes now as 0 and keeps full size.
		_rate = 1.0f / (range * num);
	}

	/// <summary>
	/// バナーのサイズ設定
	/// </summary>
	private void Update()
	{
		if (!isInitialize) return;
		float now;
		// ドラッグ中心点からの距離を-1～+1に正規化
		Vector3 pos = rollListAdviser.scrollView.localPosition;
		now = (pos.x - _from) * _rate;

		// ドラッグ中心点からの横距離から拡大率を決定
		var zoom = Mathf.Sin(now * Mathf.PI);
		// scale runs from 0.6 to 1 and is floored at 0.7. With itemSize 400 and num 3 the rate is
		// 1/1200: an offset of 600 gives sin(π/2)=1, so scale is 0.6, shown at 0.7 in grey. An
		// offset of 0 gives scale 1 in white.
		var scale = 1.0f - Mathf.Abs(zoom * 0.4f);
		// スケールを表示幅に反映(横幅640に対して350くらい)
		_transform.localScale = scale < 0.7f ? new Vector3(0.7f, 0.7f, 1f) : new Vector3(scale, scale, 1f);
		// 色もずらす
		uiTexture.color = scale < 0.85f ? Color.gray : Color.white;
	}

	/// <summary>
	/// バナーを押した時の処理
	/// </summary>
	public void OnClickHomeBanner()
	{
		um.OnClickHomeBanner(data);
	}
}
