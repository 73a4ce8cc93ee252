/*
 * Downloads banner and home-background images listed in the startup data, stores each texture in
 * the matching ExternalData cache, then runs a completion callback and destroys its own
 * GameObject. A Load* entry point resets all state, picks the entries whose texture is not cached
 * yet, keys them by image URL in downloadBanners and queues them in downloads. Each Update starts
 * up to five requests, advances the queued download enumerators, and checks for completion. A
 * failed request moves the phase to RequestPause. Once in-flight requests drain, the phase becomes
 * Pause and retryCallback runs, and only RetryDownload resumes downloading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;

using BannerType = GameConfig.BannerType;

// バナーダウンロードを行う為のクラス定義
public class BannerDownloader : SingleObject<BannerDownloader>
{
	/// <summary>
	/// Pairs a banner kind with its server record. The record is held as object because HomeBg
	/// entries carry a Net.BackgroundData while every other kind carries a Net.BannerData.
	/// </summary>
	public class BannerData
	{
		public BannerType bannerType;
		private System.Object data;

		public BannerData(BannerType _type, Net.BannerData bannerData)
		{
			bannerType = _type;
			data = bannerData;
		}
		public BannerData(Net.BackgroundData backgroundData)
		{
			bannerType = BannerType.HomeBg;
			data = backgroundData;
		}

		/// <summary>
		/// All five Net.BannerData getters cast the same stored object, so they only work for
		/// entries built with the first constructor, and homeBgData only works for HomeBg entries.
		/// </summary>
		public Net.BannerData getBannerData { get { return (Net.BannerData)data; } }
		public Net.BannerData eventMissionData { get { return (Net.BannerData)data; } }
		public Net.BannerData towerMissionData { get { return (Net.BannerData)data; } }
		public Net.BannerData trialMissionData { get { return (Net.BannerData)data; } }
		public Net.BannerData leagueData { get { return (Net.BannerData)data; } }
		public BackgroundData homeBgData { get { return (Net.BackgroundData)data; } }
		/// <summary>
		/// Used as the key in downloadings. It picks the background URL for HomeBg and the banner
		/// URL for every other kind.
		/// </summary>
		public string bannerImgUrl { get { return (bannerType != BannerType.HomeBg) ? getBannerData.banner_img_url : homeBgData.background_img_url; } }
	}

	/// <summary>
	/// 最大ダウンロード個数
	/// </summary>
	private const int MULTI_DOWNLOAD_MAX = 5;
	private const int REQUEST_PER_FRAME = 5;
	/// <summary>
	/// 状態
	/// </summary>
	private Phase phase;
	/// <summary>
	/// リトライの回数
	/// </summary>
	private int retryCount;
	/// <summary>
	/// ダウンロード完了時のコールバック
	/// </summary>
	private Action downloadedCallback;
	/// <summary>
	/// リトライ確認時のコールバック
	/// </summary>
	private Action retryCallback;
	/// <summary>
	/// 初期化
	/// </summary>
	private bool isInitialized;
	/// <summary>
	/// ダウンロードMAX数
	/// </summary>
	private int maxDownloadBanners;
	/// <summary>
	/// リトライの時間
	/// </summary>
	private float retryWaitTime;

	// ダウンロード中のバナーリスト
	private Dictionary<string, BannerData> downloadBanners = new Dictionary<string, BannerData>();
	// ダウンロード予定のバナー(URL)を入れてるQueue
	private Queue<BannerData> downloads = new Queue<BannerData>();
	// リトライ予定のバナー(URL)を入れてるQueue
	private Queue<BannerData> retryDownloads = new Queue<BannerData>();
	// ダウンロード中のURL
	private List<string> downloadings = new List<string>();
	// 実処理
	private Queue<IEnumerator> queues = new Queue<IEnumerator>();
	#region Property

	/// <summary>
	/// ゲームで使う外部データを扱う
	/// </summary>
	public ExternalData ed { get { return ExternalData.instance; } }
	/// <summary>
	/// ネットワークで使用する通信クラス
	/// </summary>
	public NetworkManager nm { get { return NetworkManager.instance; } }

	/// <summary>
	/// 残り数
	/// </summary>
	public int remainCount { get { return downloadBanners.Count; } }
	/// <summary>
	/// MAX数
	/// </summary>
	public int maxCount { get { return maxDownloadBanners; } }

	#endregion Property

	public void Start()
	{
	}

	public void End()
	{
	}

	/// <summary>
	/// Order matters within a frame: new requests are started, then the head of the enumerator
	/// queue is advanced, then completion is checked.
	/// </summary>
	public void Update()
	{
		UpdateDownload();
		UpdateConnect();
		UpdateDestroy();
	}

	// リセット
	private void ResetBannerDownloadStatus()
	{
		// Clears every queue, callback and counter so that each Load* call starts from the
		// Downloading phase with nothing outstanding.
		phase = Phase.Downloading;
		retryCount = 0;
		downloadedCallback = null;
		retryCallback = null;
		maxDownloadBanners = 0;
		downloadBanners.Clear();
		downloads.Clear();
		retryDownloads.Clear();
		downloadings.Clear();
		queues.Clear();
	}

	/// <summary>
	/// バナー画像の読み込み
	/// </summary>
	private void LoadBanners(params BannerType[] _params)
	{
		// With no banner table this returns before maxDownloadBanners is written, so the value set
		// by the reset stays.
		if (nm.startUpData.m_banner == null || nm.startUpData.m_banner.Count < 1)
			return;
		List<BannerType> bannerTypes = new List<BannerType>(_params);
		foreach (Net.BannerData a in nm.startUpData.m_banner.Values)
		{
			// banner_division is cast straight to BannerType, and entries whose kind was not
			// requested are skipped.
			BannerType banerType = (BannerType)a.banner_division;
			if (!bannerTypes.Exists((BannerType param) => param == banerType))
				continue;
			BannerDownloader.BannerData bannerData = new BannerDownloader.BannerData(banerType, a);
			if (!string.IsNullOrEmpty(a.banner_img_url))
			{
				// URLs already queued in this run are skipped, so two entries sharing an image URL
				// download once and only the first entry's record is kept.
				if (!this.downloadBanners.ContainsKey(a.banner_img_url))
				{
					// flag becomes true only when the texture is missing from the cache for its
					// kind. Title, Home and both Gasha kinds are checked in banners by banner_id;
					// the mission and league kinds are checked in their caches by popup. Any other
					// kind leaves flag false and is never queued.
					bool flag = false;
					switch (banerType)
					{
						case BannerType.Title:
						case BannerType.Home:
						case BannerType.GashaBanner:
						case BannerType.GashaTopBanner:
							if (!this.ed.banners.ContainsKey((uint)a.banner_id))
							{
								flag = true;
							}
							break;
						case BannerType.EventMission:
							if (!this.ed.eventMissionBanners.ContainsKey(a.popup))
							{
								flag = true;
							}
							break;
						case BannerType.TowerMission:
							if (!this.ed.towerMissionBanners.ContainsKey(a.popup))
							{
								flag = true;
							}
							break;
						case BannerType.League:
							if (!this.ed.leagueBanners.ContainsKey(a.popup))
							{
								flag = true;
							}
							break;
					}
					if (flag)
					{
						// downloadBanners holds what is still outstanding and is emptied only by
						// successful downloads. downloads is the FIFO of work not yet started.
						this.downloadBanners.Add(a.banner_img_url, bannerData);
						this.downloads.Enqueue(bannerData);
					}
				}
			}
		}
		// Recorded as the total for this run. remainCount then falls as downloads succeed: with 4
		// queued and 1 done, remainCount is 3 against maxCount 4.
		this.maxDownloadBanners = this.downloadBanners.Count;
	}

	/// <summary>
	/// ホーム背景の読み込み
	/// </summary>
	private void LoadHomeBgs()
	{
		if (nm.startUpData.m_background == null || nm.startUpData.m_background.Count < 1)
			return;
		// At most one background is queued per call: the qualifying entry with the smallest
		// sort_no.
		BackgroundData nextBackGround = null;
		foreach (BackgroundData a in nm.startUpData.m_background.Values)
		{
			BannerDownloader.BannerData bannerData = new BannerDownloader.BannerData(a);
			if (!string.IsNullOrEmpty(a.background_img_url))
			{
				if (!downloadBanners.ContainsKey(a.background_img_url))
				{
					// A background qualifies when now lies within op_date..ed_date inclusive and
					// its background_id is not in homeBgs. Entries with an empty URL, or a URL
					// already queued, are ignored.
					var now = TimeUtility.GetNow();
					// 表示期間内かどうか
					if (a.op_date <= now && a.ed_date >= now && !ed.homeBgs.ContainsKey((uint)a.background_id))
					{
						// ソート番号が最も小さいものを選ぶ
						if (nextBackGround == null || nextBackGround.sort_no > a.sort_no)
						{
							// The strict comparison keeps the earlier entry on a tie. With sort_no
							// 3, 1, 1 in iteration order, the first 1 wins.
							nextBackGround = a;
						}
					}
				}
				
			}
		}

		// ダウンロード
		if (nextBackGround != null)
		{
			BannerData bd = new BannerData(nextBackGround);
			downloadBanners.Add(nextBackGround.background_img_url, bd);
			downloads.Enqueue(bd);
		}
		// When called from LoadAllTitleBanners, this overwrites the count set by LoadBanners with
		// the combined total of banners and the background.
		maxDownloadBanners = downloadBanners.Count;
	}

	/// <summary>
	/// タイトルバナー読み込み
	/// </summary>
	public void LoadAllTitleBanners(Action downloadedCallback, Action retryCallback)
	{
		// isInitialized stays false while state is reset and rebuilt, so UpdateDestroy cannot see
		// the emptied collections mid-setup and finish early. Once it is set true, an empty
		// download set completes on the next Update.
		isInitialized = false;
		ResetBannerDownloadStatus();
		this.downloadedCallback = downloadedCallback;
		this.retryCallback = retryCallback;
		LoadBanners(BannerType.Title);
		LoadHomeBgs();
		isInitialized = true;
	}
	/// <summary>
	/// ホームバナー読み込み
	/// </summary>
	public void LoadAllHomeBanners(Action downloadedCallback, Action retryCallback)
	{
		isInitialized = false;
		ResetBannerDownloadStatus();
		this.downloadedCallback = downloadedCallback;
		this.retryCallback = retryCallback;
		LoadBanners(BannerType.Home);
		isInitialized = true;
	}
	/// <summary>
	/// ホームバナー数の取得
	/// </summary>
	public int GetAllHomeBannerCount()
	{
		int count = 0;
		if (nm.startUpData.m_banner != null)
		{
			// Counts every Home entry in the startup data, whether or not its texture is cached.
			// Returns 0 when there is no banner table.
			count += nm.startUpData.m_banner.Where(x => x.Value.banner_division == (int)BannerType.Home).Count();
		}
		// 情報から数を取得
		return count;
	}
	/// <summary>
	/// ホームバナー読み込み
	/// </summary>
	public void LoadHomeBanners(Action downloadedCallback, Action retryCallback, params BannerType[] _params)
	{
		isInitialized = false;
		ResetBannerDownloadStatus();
		this.downloadedCallback = downloadedCallback;
		this.retryCallback = retryCallback;
		List<BannerType> types = _params.ToList<BannerType>();
		// HomeBg is dropped because LoadBanners only reads m_banner. Backgrounds are not loaded by
		// this method.
		if (_params.Where(x => x == BannerType.HomeBg).Any()) {
			// バナーはHomeBgを含んでない
			types.Remove(BannerType.HomeBg);
		}
		// バナー
		LoadBanners(types.ToArray());
		isInitialized = true;
	}

	/// <summary>
	/// リトライ
	/// </summary>
	public void RetryDownload(float time)
	{
		// Has effect only in Pause, so calls made during Downloading or RequestPause do nothing.
		if (phase == Phase.Pause)
		{
			// Failed items go to the back of downloads, behind items never started. The delay
			// given in time counts down in UpdateDownload before new requests begin; for example,
			// 2.0 at 60 frames per second is about 120 frames.
			while (retryDownloads.Count > 0)
				downloads.Enqueue(retryDownloads.Dequeue());
			retryCount++;
			retryWaitTime = time;
			phase = Phase.Downloading;
		}
	}

	/// <summary>
	/// ダウンロード
	/// </summary>
	private void UpdateDownload()
	{
		// Downloading falls through to dispatch unless a retry wait is counting down. RequestPause
		// waits for in-flight requests to clear, then pauses and runs retryCallback. Pause does
		// nothing until RetryDownload.
		switch (phase)
		{
			case Phase.Downloading:
				if (retryWaitTime > 0.0f)
				{
					retryWaitTime -= Time.deltaTime;
					return;
				}
				break;
			case Phase.RequestPause:
				if (downloadings.Count == 0)
				{
					phase = Phase.Pause;
					// リトライするか確認画面
					if (retryCallback != null)
						retryCallback();
				}
				return;
			case Phase.Pause:
				return;
		}

		// 同時ダウンロードが可能か？
		if (downloadings.Count < MULTI_DOWNLOAD_MAX)
		{
			// 可能数を算出
			int can_request = MULTI_DOWNLOAD_MAX - downloadings.Count;
			// ダウンロード
			while (can_request > 0)
			{
				// ダウンロードするファイルがないか？
				if (downloads.Count == 0)
					break;
				// ダウンロードリストに取得したダウンロードURLを追加
				BannerDownloader.BannerData bannerData = downloads.Dequeue();
				// At most five URLs are in flight. With two in downloadings, three more are
				// dequeued this frame, or fewer if downloads runs out. Each URL leaves
				// downloadings in its success or failure handler.
				downloadings.Add(bannerData.bannerImgUrl);
				// ダウンロード開始
				Connect(DownloadBanner(bannerData));
				can_request--;
			}
		}
	}

	// HTTPでダウンロード
	private IEnumerator DownloadBanner(BannerData bannerData)
	{
		// Every case stores the texture under the same key that LoadBanners checked. On success it
		// removes the URL from both downloadBanners and downloadings. On failure it removes the
		// URL only from downloadings and queues the item for retry, so downloadBanners stays
		// non-empty and completion is held back.
		switch (bannerData.bannerType)
		{
			case BannerType.Title:
			case BannerType.Home:
			case BannerType.GashaBanner:
			case BannerType.GashaTopBanner:
			default:
				yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.getBannerData.banner_img_url, (Texture2D texture) =>
				{
					if (!ed.banners.ContainsKey((uint)bannerData.getBannerData.banner_id))
					{
						ed.banners.Add((uint)bannerData.getBannerData.banner_id, texture);
					}
					downloadBanners.Remove(bannerData.getBannerData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				failedText =>
				{
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					// 再ダウンロード用キューにセット
					retryDownloads.Enqueue(bannerData);
				}));
				break;
			case BannerType.HomeBg:
				yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.homeBgData.background_img_url, (Texture2D texture) =>
				{
					if (!ed.homeBgs.ContainsKey((uint)bannerData.homeBgData.background_id))
					{
						ed.homeBgs.Add((uint)bannerData.homeBgData.background_id, texture);
					}
					downloadBanners.Remove(bannerData.homeBgData.background_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				failedText =>
				{
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					// 再ダウンロード用キューにセット
					retryDownloads.Enqueue(bannerData);
				}));
				break;
			case BannerType.EventMission:
				yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.eventMissionData.banner_img_url, (Texture2D texture) =>
				{
					string key = bannerData.eventMissionData.popup;
					if (!ed.eventMissionBanners.ContainsKey(key))
					{
						ed.eventMissionBanners.Add(key, texture);
					}
					downloadBanners.Remove(bannerData.eventMissionData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				failedText =>
				{
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					// 再ダウンロード用キューにセット
					retryDownloads.Enqueue(bannerData);
				}));
				break;
			case BannerType.TowerMission:
				yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.towerMissionData.banner_img_url, (Texture2D texture) =>
				{
					string key = bannerData.towerMissionData.popup;
					if (!ed.towerMissionBanners.ContainsKey(key))
					{
						ed.towerMissionBanners.Add(key, texture);
					}
					downloadBanners.Remove(bannerData.towerMissionData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				failedText =>
				{
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					// 再ダウンロード用キューにセット
					retryDownloads.Enqueue(bannerData);
				}));
				break;
			
			case BannerType.League:
				yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.leagueData.banner_img_url, (Texture2D texture) =>
				{
					string key = bannerData.leagueData.popup;
					if (!ed.leagueBanners.ContainsKey(key))
					{
						ed.leagueBanners.Add(key, texture);
					}
					downloadBanners.Remove(bannerData.leagueData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				failedText =>
				{
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					// 再ダウンロード用キューにセット
					retryDownloads.Enqueue(bannerData);
				}));
				break;

		}
	}


	/// <summary>
	/// 実処理を実行キューに登録
	/// </summary>
	private void Connect(IEnumerator queue)
	{
		// Enumerators queued here are advanced by UpdateConnect, not by Unity's coroutine
		// scheduler.
		queues.Enqueue(queue);
	}

	/// <summary>
	/// キューを更新
	/// </summary>
	private void UpdateConnect()
	{
		if (queues.Count == 0)
			return;
		// キューを実行する
		IEnumerator coroutine = queues.Peek();
		// Only the head is advanced, one step per frame. A DownloadBanner enumerator starts its
		// HTTP coroutine on the first step and ends on the second, because the yielded Coroutine
		// is not awaited here. The request itself runs under StartCoroutine and reports back
		// through its callbacks.
		if (!coroutine.MoveNext())
		{
			// 終わったらキューから削除
			queues.Dequeue();
		}
	}

	/// <summary>
	/// 初期化が終わったらGameObjectを削除
	/// </summary>
	private void UpdateDestroy()
	{
		// Completion needs no request in flight, nothing outstanding and nothing waiting for
		// retry.
		if (isInitialized && downloadings.Count == 0
			&& downloadBanners.Count == 0 && retryDownloads.Count == 0)
		{
			// Cleared before the callback, so completion fires only once while the GameObject
			// waits for Unity's end-of-frame destroy.
			isInitialized = false;
			if (downloadedCallback != null)
				downloadedCallback();
			GameObject.Destroy(gameObject);
		}
	}
	/// <summary>
	/// ダウンロードのフェーズ
	/// </summary>
	private enum Phase
	{
		/// <summary>
		/// Downloading means requests may start. RequestPause means a failure occurred: no new
		/// requests start while in-flight ones finish. Pause means retryCallback has run and the
		/// downloader waits for RetryDownload.
		/// </summary>
		Downloading,
		RequestPause,
		Pause,
	}
}
