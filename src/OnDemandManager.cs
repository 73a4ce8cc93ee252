/*
 * Installs asset bundle folders on demand before a scene transition, a league matching step or a
 * battle movie. Each entry point builds a folder list and returns early when caching reports every
 * folder cached. Otherwise it runs Install, which polls caching.Install each frame for progress
 * and then reports success. A successful transition install replays the transition through
 * SceneManager, and a failed matching install shows a network error whose retry starts over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;

/// <summary>
/// 遷移やリーグのマッチングの前に、その先で使うアセットバンドルをその場で取り込む
/// 取り込みの記録は UserCaching.AssetBundleCaching が持つ。
/// </summary>
public static class OnDemandManager
{
	/// <summary>遷移以外で取り込む場面</summary>
	public enum OnDemandType
	{
		ToLeagueStartMatching,	//!< リーグのマッチングを始める前
		ToLeagueMatching,		//!< 相手が決まった後(相手のユニット)
	}

	static UserCaching.AssetBundleCaching caching { get { return SingleObject<UserCaching.AssetBundleCaching>.instance; } }

	/// <summary>
	/// 遷移先で使うバンドルのフォルダ
	/// </summary>
	static List<string> GetOnDemandPaths(TransitMode _transit)
	{
		List<string> paths = new List<string>();
		string name = _transit.ToString();
		// The prefixes are tested in this order, so a name starting with "Home_" that also
		// contains "Help" takes the Home branch. A name matching none of them gives an empty list.
		if (name.StartsWith("Mission_"))
		{
			// クエスト: ミッションのデータとストーリーの画像
			paths.Add(ABRParams.onDemandParams[1][0]);
			paths.Add(ABRParams.onDemandParams[2][0]);
		}
		else if (name.StartsWith("Home_"))
		{
			paths.Add(ABRParams.onDemandParams[6][0]);
		}
		else if (name.Contains("Help"))
		{
			paths.Add(ABRParams.onDemandParams[7][0]);
		}
		return paths;
	}

	/// <summary>
	/// 場面で使うバンドルのフォルダ(リーグはユニットのスプライト)
	/// </summary>
	static List<string> GetOnDemandPaths(OnDemandType _type)
	{
		return new List<string> { "sprite/unit/sprite/", "sprite/unit/textures/", "sprite/unit/mockanimations/" };
	}

	static bool IsCachedAll(List<string> _paths)
	{
		// TrueForAll on an empty list is true, so a transition with no folders counts as fully
		// cached and needs no install.
		return _paths.TrueForAll(caching.IsCached);
	}

	/// <summary>遷移の前に取り込みが要るか</summary>
	public static bool IsOnDemand(TransitMode _transit)
	{
		return !IsCachedAll(GetOnDemandPaths(_transit));
	}

	/// <summary>
	/// 遷移先のバンドルを取り込む。取り込みが要る時は先に _startCallback を呼んでから取り込み、
	/// 終わったら元の遷移をやり直す(SceneManager.ReturnOnDemand)。失敗したら _failCallback
	/// </summary>
	public static void OnDemand(TransitMode _transit, System.Action _startCallback, System.Action _failCallback, System.Action<float> _progressCallback)
	{
		List<string> paths = GetOnDemandPaths(_transit);
		if (IsCachedAll(paths))
		{
			// Returns without calling any callback when nothing is missing. _startCallback is
			// called unchecked below, so it must not be null.
			return;
		}
		_startCallback();
		GlobalCoroutine.Go(Install(paths, _progressCallback, (bool _isSuccess) =>
		{
			if (_isSuccess)
			{
				GlobalCoroutine.Go(ReturnOnDemand());
			}
			else if (_failCallback != null)
			{
				_failCallback();
			}
		}));
	}

	/// <summary>
	/// 元の遷移をやり直す。取り込みがオンデマンド画面への遷移より早く終わった時は、その遷移が終わってから
	/// </summary>
	static IEnumerator ReturnOnDemand()
	{
		SceneManager sm = SingleObject<SceneManager>.instance;
		// The do/while waits at least one frame. It then keeps waiting while sm.isMoveNext is
		// true, so ReturnOnDemand never runs in the middle of a move.
		do
		{
			yield return null;
		} while (sm.isMoveNext);
		sm.ReturnOnDemand();
	}

	/// <summary>
	/// 場面のバンドルを取り込んでから _callback。失敗したら通信エラーを出し、やり直す
	/// </summary>
	public static void OnDemand(OnDemandType _type, System.Action _callback)
	{
		List<string> paths = GetOnDemandPaths(_type);
		if (IsCachedAll(paths))
		{
			_callback();
			return;
		}
		CommonManager cm = SingleObject<CommonManager>.instance;
		cm.ConnectOpen();
		GlobalCoroutine.Go(Install(paths, null, (bool _isSuccess) =>
		{
			cm.ConnectClose();
			if (_isSuccess)
			{
				_callback();
			}
			else
			{
				// The retry calls OnDemand again from the top, so it re-checks the cache and calls
				// _callback at once if the folders arrived in the meantime.
				cm.OpenNetwokError(() => OnDemand(_type, _callback));
			}
		}));
	}

	/// <summary>
	/// バトルの開始前にムービーのバンドルを取り込む
	/// </summary>
	public static IEnumerator LoadCriMovie(MonoBehaviour _owner)
	{
		List<string> paths = new List<string> { ABRParams.criMovieParams[0] };
		if (IsCachedAll(paths))
		{
			yield break;
		}
		yield return _owner.StartCoroutine(caching.Install(paths, null));
	}

	static IEnumerator Install(List<string> _paths, System.Action<float> _progressCallback, System.Action<bool> _callback)
	{
		int total = _paths.Count;
		bool isDone = false;
		bool isSuccess = false;
		GlobalCoroutine.Go(caching.Install(_paths, (bool _result) =>
		{
			isSuccess = _result;
			isDone = true;
		}));
		while (!isDone)
		{
			if (_progressCallback != null && total > 0)
			{
				// Progress is the share of folders already cached. With 3 folders of which 2 are
				// still missing, it reports 1 − 2/3 ≈ 0.33. The total > 0 check keeps an empty
				// list from dividing by zero.
				_progressCallback(1f - (float)_paths.FindAll(path => !caching.IsCached(path)).Count / total);
			}
			yield return null;
		}
		if (_progressCallback != null)
		{
			// 1 is reported once the install ends, whether or not it succeeded.
			_progressCallback(1f);
		}
		_callback(isSuccess);
	}
}
