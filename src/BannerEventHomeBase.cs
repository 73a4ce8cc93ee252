using UnityEngine;

/// <summary>
/// イベントクエストのバナー(ホーム画面)
/// </summary>
public class BannerEventHomeBase : MonoBehaviour
{
	/// <summary>
	/// バナーインデックス
	/// </summary>
	public int index;
	/// <summary>
	/// テクスチャ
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
	/// サーバから受け取ったバナー情報
	/// </summary>
	public Net.BannerData data;
	/// <summary>
	/// バナーデータを保持しているオブジェクトの親
	/// </summary>
	public HomeBannerSwapListAdviser bannerSwap;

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

	/// <summary>
	/// バナーの準備
	/// </summary>
	public void Initialize(Net.BannerData _bannerData, int _index, HomeBannerSwapListAdviser swapList)
	{
		data = _bannerData;
		bannerSwap = swapList;
		// Without a cached texture the banner object is destroyed, so uncached banners never
		// appear in the list.
		if (ed.banners.ContainsKey((uint)data.banner_id))
		{
			index = _index;
			Texture2D texture2D = ed.banners[(uint)data.banner_id];
			uiTexture.mainTexture = texture2D;
			uiTexture.material = ResourceManager.CreateMaterial(texture2D);
			uiTexture.width = texture2D.width;
			uiTexture.height = texture2D.height;
			// Fixed offset inside the frame; the texture keeps its native pixel size.
			uiTexture.transform.localPosition = new Vector3(-6f, 8f);
			gameObject.AddComponent<UIDragScrollView>();
		}
		else
			DestroyObject(gameObject);
	}


	private void Update()
	{
	}

	/// <summary>
	/// イベントクエストのバナーを押した時の処理
	/// </summary>
	public void OnClickHomeBanner()
	{
		um.OnClickHomeBanner(data);
	}

	public void OnclickHomeEventBanner()
	{
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	/// <summary>
	/// バナースワップリストでボタンが押された時
	/// </summary>
	public void OnPress(bool isDown)
	{
		// Press and drag are forwarded so taps on the banner still let the swap list scroll.
		if (bannerSwap != null)
			bannerSwap.OnPress(isDown);
	}

	/// <summary>
	/// バナースワップリストでドラッグされた時
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if (bannerSwap != null)
			bannerSwap.Drag();
	}
}
