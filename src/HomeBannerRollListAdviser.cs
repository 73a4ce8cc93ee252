/*
 * Auto-scrolls the home banner list. When more than one banner is present, it advances one item to
 * the right every 300 updates, wrapping from the last item to the first. While the list has items,
 * each update also derives the current target index from the scroll view's x position and item
 * size. It also switches the scroll view off when fewer than two banners are present.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ホームの広告用自動スクロール
/// </summary>
public class HomeBannerRollListAdviser : RollListAdviser {

	/// <summary>
	/// Counted in Update calls, not seconds, so the interval depends on frame rate.
	/// </summary>
	int moveTime = 0;
	public float stockScrollWidth = 0;

	private UIScrollView uiScrollView;

	public List<BannerHomeBase> bannerHomes = new List<BannerHomeBase>();

	/// <summary>
	/// Home広告の高さを取得
	/// </summary>
	public float defaultHeight{
		get;
		private set;
	}

	public override void Awake()
	{
		base.Awake ();
		// Records the scroll view's starting y.
		defaultHeight = scrollView.localPosition.y;
		moveTime = 0;
	}

	public override void Start ()
	{
		base.Start ();

		//スクロールのゼロ地点から始める
		Initialize(0);
		stockScrollWidth = scrollView.localPosition.x;
		uiScrollView = scrollView.GetComponent<UIScrollView> ();
	}

	public void Update()
	{
		//一定時間ごとに右に遷移する
		if(bannerHomes.Count > 1)
		{
			moveTime ++;
			if(moveTime >= 300)
			{
				ImageMove(+1);
				moveTime = 0;
			}
		}
		
		// Nothing below runs when the list has no items, so the later modulo never divides by
		// zero.
		if(max < 1)
		{
			return;
		}

		//Uiパネルが許可状態であり、画像の枚数が1枚以下の場合許可を取り消す
		if(uiScrollView != null && uiScrollView.enabled && bannerHomes.Count < 2){
			uiScrollView.enabled = false;
		}

		List<Net.BannerData> bannerDataList = ed.GetDivisionBannsers( GameConfig.BannerType.Home );
		// Example with itemSize 100 and 4 home banners: x -200 gives -2.00 and remainder -2, which
		// is not above 0, so the target is 2; x 100 gives remainder 1, minus 4 is -3, so the
		// target is 3.
		double tmpTarget = System.Math.Round(scrollView.localPosition.x / itemSize , 2);
		int rem = ((int)tmpTarget % max);
		target = Mathf.Abs(rem <= 0 ? rem : rem - bannerDataList.Count);
	}

	/// <summary>
	/// 自動で行う際の画像変更
	/// </summary>
	/// <param name="_dir"></param>
	public void ImageMove( int _dir)
	{
		int currentTarget = target;
		currentTarget += _dir;
		// Wraps in both directions: past max-1 goes to 0, and below 0 goes to max-1.
		if(currentTarget >= max)
		{
			currentTarget = 0;
		}
		else if(currentTarget < 0)
		{
			currentTarget = max-1;
		}

		SetCenterChild(currentTarget);
	}

}
