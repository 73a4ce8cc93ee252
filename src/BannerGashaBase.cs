using UnityEngine;
using System;
/// <summary>
/// ガチャ選択バナーBASE
/// </summary>
public class BannerGashaBase : MonoBehaviour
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
	/// バナーのデータ
	/// </summary>
	public Net.BannerData data;
	/// <summary>
	/// ガチャ名前
	/// </summary>
	public UILabel title;
	/// <summary>
	/// タイトルの背景
	/// </summary>
	public UISprite titleBG;
	/// <summary>
	/// 告知枠
	/// </summary>
	public UISprite frame;
	/// <summary>
	/// バナーの背景
	/// </summary>
	public UISprite bg;

	/// <summary>
	/// バナーリスト
	/// </summary>
	GashaBannerRollListAdviser rollListAdviser;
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
	/// 大きさのレート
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
	/// バナーの押されたときのアクション
	/// </summary>
	public Action<int> callback = null;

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
	public void Initialize(GashaBannerRollListAdviser _rollListAdviser
		, uint _gashaType, Net.BannerData _bannerData, int _index, Action<int> _callback)
	{
		data = _bannerData;
		callback = _callback;
		if (ed.banners.ContainsKey((uint)data.banner_id))
		{
			index = _index;
			Texture2D texture2D = ed.banners[(uint)data.banner_id];
			uiTexture.mainTexture = texture2D;
			uiTexture.material = ResourceManager.CreateMaterial(texture2D);
			uiTexture.width = 264;
			uiTexture.height = 85;
			// テキストの入っていない背景
			if (_gashaType < ed.playerParamInfo.GashaCategoryNameLangId.Count && !string.IsNullOrEmpty(ed.playerParamInfo.GashaCategoryNameLangId[(int)_gashaType]))
			{
				titleBG.gameObject.SetActive(true);
				title.text = ed.GetLanguageData(ed.playerParamInfo.GashaCategoryNameLangId[(int)_gashaType]);
			}
			else
			{
				titleBG.gameObject.SetActive(false);
				title.text = string.Empty;
			}
			gameObject.AddComponent<UIDragScrollView>();
		}
		else
		{
			index = _index;
			// Uncached banners get a blank 64x64 placeholder instead of being destroyed, so the
			// list keeps its indices.
			Texture2D texture2D = new Texture2D(64, 64);
			uiTexture.mainTexture = texture2D;
			uiTexture.material = ResourceManager.CreateMaterial(texture2D);
			uiTexture.width = 264;
			uiTexture.height = 85;
			titleBG.gameObject.SetActive(false);
			title.text = string.Empty;
			gameObject.AddComponent<UIDragScrollView>();
		}
		// The background is 18 px larger and the frame 34x32 px larger than the 264x85 texture,
		// giving 282x103 and 298x117.
		bg.width = uiTexture.width + 18;
		bg.height = uiTexture.height + 18;
		frame.width = uiTexture.width + 34;
		frame.height = uiTexture.height + 32;
		_transform = transform;
		rollListAdviser = _rollListAdviser;
		range = rollListAdviser.itemSize;
		// The scroll position at which this item is centred; for example, list x 0, itemSize 300
		// and index 2 give -600.
		_from = rollListAdviser.transform.localPosition.x - index * rollListAdviser.itemSize;
		isInitialize = true;		
	}

	public void SetRate(int num)
	{
		// num is the item count; a zero count or a zero itemSize divides by zero and makes the
		// rate infinite.
		_rate = 1.0f / (range * num);
	}

	private void Update()
	{
	}

	/// <summary>
	/// 枠の表示フラグの設定
	/// </summary>
	public void SetGashaBannerFrame(bool _enabled)
	{
		frame.enabled = _enabled;
	}

	/// <summary>
	/// ガチャバナーを押した時の処理
	/// </summary>
	public void OnClickGashaBanner()
	{
		if (callback != null)
			callback(index);
	}
}
