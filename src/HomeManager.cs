/*
 * Drives the home screen: Start waits for common setup and for every home banner image, then
 * initializes the roll list items, builds both banner lists and, once the fade finishes, enters
 * home, sets isReady and starts any pending tutorial. OnEnable re-enters only after isReady, so
 * the first showing is left to Start alone, and Update skips the base logic until then. The
 * present box and beginner achievement methods are public so other screens can refresh those
 * buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホーム画面 (SceneHome) のマネージャー: モードの回転リスト、バナー、初心者達成項目のボタンとポップアップ、
/// プレゼントボックスのボタンを用意し、他の画面からの更新を受ける
/// </summary>
public class HomeManager : ManagerPageBase
{
	/// <summary>モード (ストーリー・リーグなど) の回転リスト</summary>
	public HomeRollListAdviser homeRollListAdviser;

	/// <summary>お知らせバナーの回転リスト</summary>
	public HomeBannerRollListAdviser homeBannerRollListAdviser;
	public GameObject bannerHomePrefab;

	/// <summary>イベントバナーの入れ替えリスト</summary>
	public HomeBannerSwapListAdviser homeBannerSwapListAdviser;
	public GameObject bannerEventHomePrefab;

	/// <summary>初心者達成項目のポップアップ</summary>
	public AchievementsPopup beginnerAchievementsPopup;
	/// <summary>初心者達成項目のボタン (進み具合と、報酬を受け取れる印)</summary>
	public GameObject beginnerAchievementButton;
	public UILabel beginnerAchievementProgressLabel;
	public GameObject beginnerAchievementBadge;

	/// <summary>プレゼントボックスのボタンの件数表示</summary>
	public GameObject presentBoxBadge;
	public UILabel presentBoxCountLabel;

	/// <summary>達成項目の進み: 報酬を受け取れる</summary>
	const int ACHIEVEMENT_STATE_RECEIVABLE = 3;

	/// <summary>バナー画像を読めなかった時に取り直すまでの秒数</summary>
	const float BANNER_RETRY_WAIT = 1f;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneHome);
	}

	private IEnumerator Start()
	{
		// Later steps use shared data, so the coroutine polls each frame until SceneManager
		// reports common initialization done.
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		// お知らせバナーの画像を読み込んでから並べる (読めなかったものは少し待って取り直す)
		bool isBannerLoaded = false;
		BannerDownloader downloader = SingleObject<BannerDownloader>.instance;
		// The first callback ends the wait below; the second retries failed downloads after
		// BANNER_RETRY_WAIT seconds, so the loop exits only on the success callback.
		downloader.LoadAllHomeBanners(() => { isBannerLoaded = true; }, () => { downloader.RetryDownload(BANNER_RETRY_WAIT); });
		while (!isBannerLoaded)
		{
			yield return null;
		}

		// Each item gets the roll list and this manager before SetIListItem runs.
		foreach (HomeListItem item in homeRollListAdviser.homeListItems)
		{
			item.Initialize(homeRollListAdviser, this);
		}
		homeRollListAdviser.SetIListItem();

		CreateHomeBanners();
		CreateEventBanners();

		// isReady is set only inside the fade callback, so OnEnable and Update stay inactive until
		// the first entry completes.
		cm.SceneFadeOut(() =>
		{
			EnterHome();
			isReady = true;
			StartTutorial();
		});
	}

	/// <summary>
	/// 他の画面から戻り、キャッシュから開き直した時 (初回は Start が開く)
	/// </summary>
	private void OnEnable()
	{
		if (isReady)
		{
			cm.SceneFadeOut(EnterHome);
		}
	}

	/// <summary>
	/// ホームに入る: ページを開き、ヘッダーとプレゼントボックスの件数を出し直し、ポップアップを順に出す
	/// </summary>
	private void EnterHome()
	{
		cm.ConnectClose();
		// The page is chosen by CheckStartTransitMode from Home_Home and ed.transitParam.
		TransitPage(CheckStartTransitMode(TransitMode.Home_Home, ed.transitParam));
		cm.HeaderInfoUpdate();
		UpdateHomePresentBoxButton();
		um.POPUP_StartHomeQueues();
	}

	protected override void Update()
	{
		if (!isReady)
		{
			return;
		}
		base.Update();
	}

	/// <summary>
	/// チュートリアルを終えていない (サーバーの記録の進行度が終わりに届かない) なら、今の進行度の手順をホームで始める。
	/// 始まりの手順は PlayTutorialEvent(true) でだけ進む
	/// </summary>
	private void StartTutorial()
	{
		TutorialManager tm = SingleObject<TutorialManager>.instance;
		// Skipped while a tutorial is already in Play state, so re-entering home does not restart
		// one.
		if (ed.isTutorialOpen && tm.tutorialState != TutorialManager.TutorialState.Play)
		{
			ed.LoadCurrentTutorialList();
			TutorialEventButton.Reset();
			tm.PlayTutorialEvent(true);
		}
	}

	/// <summary>
	/// お知らせバナーを回転リストに並べる (画像の無いバナーは自分で消える)
	/// </summary>
	private void CreateHomeBanners()
	{
		List<Net.BannerData> bannerDatas = ed.GetDivisionBannsers(GameConfig.BannerType.Home);
		for (int i = 0; i < bannerDatas.Count; i++)
		{
			// Banners are laid side by side: banner i sits at x = i * itemSize, so with itemSize
			// 600 the third banner is at 1200.
			BannerHomeBase banner = ResourceManager.CreateObject<BannerHomeBase>(bannerHomePrefab, homeBannerRollListAdviser.contents, new Vector3(i * homeBannerRollListAdviser.itemSize, 0f));
			banner.Initialize(homeBannerRollListAdviser, bannerDatas[i], i);
			banner.SetRate(bannerDatas.Count);
			homeBannerRollListAdviser.bannerHomes.Add(banner);
		}
		// Runs once every banner has been added, starting at index 0.
		homeBannerRollListAdviser.Initialize(0);
	}

	/// <summary>
	/// イベントバナーを入れ替えリストに並べる
	/// </summary>
	private void CreateEventBanners()
	{
		List<Net.BannerData> bannerDatas = ed.GetDivisionBannsers(GameConfig.BannerType.EventMission);
		for (int i = 0; i < bannerDatas.Count; i++)
		{
			BannerEventHomeBase banner = ResourceManager.CreateObject<BannerEventHomeBase>(bannerEventHomePrefab, homeBannerSwapListAdviser.transform);
			banner.Initialize(bannerDatas[i], i, homeBannerSwapListAdviser);
			homeBannerSwapListAdviser.banners.Add(banner);
		}
		homeBannerSwapListAdviser.Initialize();
	}

	/// <summary>
	/// プレゼントボックスのボタンに受け取っていない件数を出す (0 件なら出さない)
	/// </summary>
	public void UpdateHomePresentBoxButton()
	{
		// Zero hides the badge, but the label text is still written.
		uint count = (uint)ed.getPresentBoxCount;
		presentBoxBadge.SetActive(count > 0);
		presentBoxCountLabel.text = count.ToString();
	}

	/// <summary>
	/// 初心者達成項目のボタンを進み具合に合わせる (達成項目が無ければボタンを隠す)
	/// </summary>
	public void UpdateHomeBeginnerAchievementButton(ExternalData.AchievementProgress _progress)
	{
		// A null progress hides the button and leaves the label and badge unchanged.
		beginnerAchievementButton.SetActive(_progress != null);
		if (_progress == null)
		{
			return;
		}
		beginnerAchievementProgressLabel.text = string.Format("{0}/{1}", _progress.now, _progress.max);
		// The badge shows only at state 3, the receivable state.
		beginnerAchievementBadge.SetActive(_progress.state == ACHIEVEMENT_STATE_RECEIVABLE);
	}

	/// <summary>
	/// 初心者達成項目のポップアップを次の達成項目にする
	/// </summary>
	public void UpdateBeginnerAchievementPopup(ExternalData.AchievementProgress _progress)
	{
		// The button is updated for any progress; the popup only for a non-null one.
		UpdateHomeBeginnerAchievementButton(_progress);
		if (_progress != null)
		{
			beginnerAchievementsPopup.UpdateAchievementData(_progress.id);
		}
	}
}
