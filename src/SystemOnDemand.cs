/*
 * Asks the BannerDownloader singleton to fetch home banners of the given types. It passes on the
 * completion callback and a failure handler that retries after RETRY_WAIT seconds.
 */
using UnityEngine;

/// <summary>
/// 遷移の直前に必要なものをその場でダウンロードする常駐マネージャー
/// </summary>
public class SystemOnDemand : SingleObject<SystemOnDemand>
{
	/// <summary>ダウンロードに失敗した時に取り直すまでの秒数</summary>
	const float RETRY_WAIT = 1f;

	/// <summary>
	/// 指定種類のバナーをダウンロードし、全て揃ったら _downloadedCallback を呼ぶ。
	/// 失敗したものは少し待ってから取り直す。
	/// </summary>
	public void DownloadBanner(System.Action _downloadedCallback, params GameConfig.BannerType[] _types) {
		BannerDownloader downloader = SingleObject<BannerDownloader>.instance;
		downloader.LoadHomeBanners(_downloadedCallback, () => {
			downloader.RetryDownload(RETRY_WAIT);
		}, _types);
	}
}
