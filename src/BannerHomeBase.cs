using UnityEngine;
/// <summary>
/// ホーム画面右側のバナー
/// </summary>
public class BannerHomeBase : MonoBehaviour
{
	/// <summary>
	/// バナーすべての中のindex
	/// </summary>
	public int index;
	/// <summary>
	/// バナー画像
	/// </summary>
	public UITexture uiTexture;
	/// <summary>
	/// 枠
	/// </summary>
	public UISprite frame;
	/// <summary>
	/// 背景
	/// </summary>
	public UISprite bg;
	/// <summary>
	/// バナーのデータ
	/// </summary>
	public Net.BannerData data;

	/// <summary>
	/// バナーリスト
	/// </summary>
	HomeBannerRollListAdviser rollListAdviser;
	/// <summary>
	/// ずれの最大値
	/// </summary>
	public float maxInv;
	/// <summary>
	/// 範囲
	/// </summary>
	float range;
	Vector3 _pos;
	/// <summary>
	/// 最初のバナーの座標
	/// </summary>
	float _from;
	/// <summary>
	/// レート
	/// </summary>
	float _rate;
	/// <summary>
	/// 自身のトランスフォーム
	/// </summary>
	Transform _transform;
	/// <summary>
	/// listのドラッグ用
	/// </summary>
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
	/// 初期化
	/// </summary>
	public void Initialize(HomeBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index)
	{
		data = _bannerData;
		if (ed.banners.ContainsKey((uint)data.banner_id))
		{
			index = _index;
			Texture2D texture2D = ed.banners[(uint)data.banner_id];
			uiTexture.mainTexture = texture2D;
			uiTexture.material = ResourceManager.CreateMaterial(texture2D);
			uiTexture.width = 490;
			uiTexture.height = 110;
			gameObject.AddComponent<UIDragScrollView>();
		}
		else
			DestroyObject(gameObject);
		// Runs even after DestroyObject, which takes effect at the end of the frame; index then
		// keeps its previous value.
		_transform = transform;
		rollListAdviser = _rollListAdviser;
		range = rollListAdviser.itemSize;
		_from = rollListAdviser.transform.localPosition.x - index * rollListAdviser.itemSize;
		isInitialize = true;
	}

	public void SetRate(int num)
	{
		_rate = 1.0f / (range * num);
	}

	/// <summary>
	/// バナーの大きさを変更
	/// </summary>
	private void Update()
	{
		if (!isInitialize) return;
		float now;
		// ドラッグ中心点からの距離を-1～+1に正規化
		Vector3 pos = rollListAdviser.scrollView.localPosition;
		// With _rate = 1/(range*num), now changes by 1/num per item of scroll offset and is 0 when
		// this banner is centred.
		now = (pos.x - _from) * _rate;

		// ドラッグ中心点からの横距離から拡大率を決定
		var zoom = Mathf.Sin(now * Mathf.PI);
		// Scale runs from 1.0 at the centre down to 0.6 at sin=±1, then is clamped to 0.7 below;
		// for example, sin 0.5 gives 0.8, which is tinted gray since it is below 0.85.
		var scale = 1.0f - Mathf.Abs(zoom * 0.4f);
		// スケールを表示幅に反映(横幅640に対して350くらい)
		_transform.localScale = scale < 0.7f ? new Vector3(0.7f, 0.7f, 1f) : new Vector3(scale, scale, 1f);
        // 色もずらす
        uiTexture.color = scale < 0.85f ? Color.gray : Color.white;
        frame.color = scale < 0.85f ? Color.gray : Color.white;
        bg.color = scale < 0.85f ? Color.gray : Color.white;
    }
    
	/// <summary>
	/// バナーを押した時の処理
	/// </summary>
	public void OnClickHomeBanner()
	{
		um.OnClickHomeBanner(data);
	}
}
