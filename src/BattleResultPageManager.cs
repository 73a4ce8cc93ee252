/*
 * Runs the battle result scene: once common setup is done, it registers three pages, waits for the
 * friend list from the network, adds a friend-request row for each other player, then fades in and
 * opens the first page. Each frame, Update counts up the rewards of the open page through
 * countUpRewardLabel. Taps either skip the count or move through the pages in the order main
 * reward → first meeting → guest reward, and finally load the home or tower scene. countNow,
 * countTotal, isSkip and isCountEnd hold the state for the open page and are reset by OpenPage.
 * isReady holds back both Update and OnClickNext until the fade has finished.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// バトル結果画面 (SceneBattleResult) のマネージャー: 報酬の数え上げ表示と、一緒に遊んだ相手へのフレンド申請
/// </summary>
public class BattleResultPageManager : ManagerPageBase
{
	/// <summary>数え上げにかけるフレーム数</summary>
	const int COUNT_UP_FRAMES = 30;

	/// <summary>
	/// Each root is wrapped in a PageResult in Start, and that page is active only while
	/// transitMode equals its own mode.
	/// </summary>
	public Transform rootPageMainReward;
	public Transform rootPageFirstMeeting;
	public Transform rootPageGuestReward;

	/// <summary>報酬ページ: 獲得した経験値とコインを数え上げ、プレイヤーの合計も同じだけ増やして見せる</summary>
	[Serializable]
	public class DataPageMainReward
	{
		public UILabel expLabel;
		public UILabel totalExpLabel;
		public UILabel coinLabel;
		public UILabel totalCoinLabel;
	}
	public DataPageMainReward dataPageMainReward = new DataPageMainReward();

	/// <summary>初めて会ったユニットのページ: その名前を並べる</summary>
	[Serializable]
	public class DataPageFirstMeeting
	{
		public UILabel unitNameLabel;
	}
	public DataPageFirstMeeting dataPageFirstMeeting = new DataPageFirstMeeting();

	/// <summary>助っ人の報酬ページ: 得たフレンドポイントを数え上げる</summary>
	[Serializable]
	public class DataPageGuestReward
	{
		public UILabel friendPointLabel;
		public UILabel totalFriendPointLabel;
	}
	public DataPageGuestReward dataPageGuestReward = new DataPageGuestReward();

	/// <summary>協力プレイの結果: 一緒に遊んだプレイヤーの行(フレンド申請ボタン付き)</summary>
	[Serializable]
	public class DataPageMultiFriendRequest
	{
		public GameObject friendListItemPrefab;
		public Transform friendListItemAnchor;
	}
	public DataPageMultiFriendRequest dataPageMultiFriendRequest = new DataPageMultiFriendRequest();

	/// <summary>数え上げの途中の値(経験値・コイン・フレンドポイントの順)と合計</summary>
	int[] countNow = new int[3];
	/// <summary>
	/// Uses the same indexes as countNow (0 exp, 1 coin, 2 friend point). OpenPage sets each total
	/// to the value before the reward, so counting up ends on the current status: with coin 1200
	/// and getCoin 200 it starts at 1000 and climbs to 1200 as countNow reaches 200.
	/// </summary>
	int[] countTotal = new int[3];
	/// <summary>
	/// A tap during counting sets isSkip, so the next count step jumps straight to the target.
	/// isCountEnd stops UpdateCountUp and lets OnClickNext move to the next page.
	/// </summary>
	bool isSkip = false;
	bool isCountEnd = false;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneBattleResult);
	}

	private IEnumerator Start()
	{
		// Page registration and the network request must wait for common setup, so the coroutine
		// yields one frame at a time until it is ready.
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		pages.AddPage(new PageResult(this, rootPageMainReward, TransitMode.BattleResult_MainReward));
		pages.AddPage(new PageResult(this, rootPageFirstMeeting, TransitMode.BattleResult_FirstMeeting));
		pages.AddPage(new PageResult(this, rootPageGuestReward, TransitMode.BattleResult_GuestReward));
		// 協力プレイの他のプレイヤーを申請の状態と並べる(状態はフレンド一覧を読んでから)
		bool isFriendListRead = false;
		// The callback ignores the response and only raises the flag that the loop below polls
		// every frame. If the callback never runs, the scene waits here and isReady stays false.
		nm.FriendList(res => { isFriendListRead = true; });
		while (!isFriendListRead) { yield return null; }
		foreach (Net.MultiJoinPlayerData player in ed.multi_player_list.player_list.Values)
		{
			// The local player's own entry is skipped, so request rows are made only for the other
			// players.
			if (player.player_id == ed.getPlayerId) { continue; }
			ed.friendListType = ExternalData.FriendListType.ResultFriendRequest;
			ResourceManager.CreateObject<FriendListItem>(dataPageMultiFriendRequest.friendListItemPrefab, dataPageMultiFriendRequest.friendListItemAnchor).SetFriestMeetingRequestFriendState(new Net.FriendData(player));
		}
		cm.SceneFadeOut(() =>
		{
			OpenPage(CheckStartTransitMode(TransitMode.BattleResult_MainReward, ed.transitParam));
			// isReady is set only inside the fade callback, so taps and the count-up wait until
			// the first page has been opened.
			isReady = true;
		});
	}

	protected override void Update()
	{
		// While not ready, base.Update is skipped as well as the count-up.
		if (!isReady)
		{
			return;
		}
		base.Update();
		if (!isCountEnd)
		{
			UpdateCountUp();
		}
	}

	/// <summary>ページを開き、そのページの数え上げを最初から始める</summary>
	void OpenPage(TransitMode _mode)
	{
		// When there is no mission result, an empty MissionResultData is used so the reward reads
		// below do not dereference null.
		ExternalData.MissionResultData result = ed.missionResultData ?? new ExternalData.MissionResultData();
		Net.PlayerStatusData status = ed.userInfo.playerData.u_status;
		// 合計は報酬を受け取る前の値から数える
		countTotal[0] = (int)status.player_exp - (int)result.getExp;
		countTotal[1] = (int)status.coin - (int)result.getCoin;
		countTotal[2] = (int)status.friend_point - (int)result.getFriendPoint;
		// Fresh counters mean every page, including one opened again, counts from zero.
		countNow = new int[3];
		isSkip = false;
		// The first-meeting page has nothing to count, so counting is marked finished at once and
		// the next tap moves on.
		isCountEnd = _mode == TransitMode.BattleResult_FirstMeeting;
		if (_mode == TransitMode.BattleResult_FirstMeeting)
		{
			var names = new System.Collections.Generic.List<string>();
			foreach (ExternalData.DropResultData drop in ed.dropResultDataList)
			{
				if (drop.isNew) { names.Add(ed.GetLanguageData(drop.unit.langId)); }
			}
			// Names of the new units are shown one per line; with no new units the label is empty.
			dataPageFirstMeeting.unitNameLabel.text = string.Join("\n", names.ToArray());
		}
		TransitPage(_mode);
	}

	/// <summary>開いているページの報酬を 1 フレーム分数え上げる</summary>
	void UpdateCountUp()
	{
		ExternalData.MissionResultData result = ed.missionResultData ?? new ExternalData.MissionResultData();
		if (transitMode == TransitMode.BattleResult_MainReward)
		{
			// Both calls run every frame (the results are combined only afterwards), so exp and
			// coin advance together. The page finishes only when both have reached their rewards.
			bool exp = countUpRewardLabel(isSkip, 0, ref countNow[0], (int)result.getExp, ref countTotal[0], null, dataPageMainReward.expLabel, dataPageMainReward.totalExpLabel, true, null, null);
			bool coin = countUpRewardLabel(isSkip, 0, ref countNow[1], (int)result.getCoin, ref countTotal[1], null, dataPageMainReward.coinLabel, dataPageMainReward.totalCoinLabel, true, null, null);
			isCountEnd = exp && coin;
		}
		else if (transitMode == TransitMode.BattleResult_GuestReward)
		{
			// Only the guest-reward page counts friend points. On any other mode nothing happens
			// here.
			isCountEnd = countUpRewardLabel(isSkip, 0, ref countNow[2], (int)result.getFriendPoint, ref countTotal[2], null, dataPageGuestReward.friendPointLabel, dataPageGuestReward.totalFriendPointLabel, true, null, null);
		}
	}

	/// <summary>
	/// 画面のタップ: 数え上げの途中なら最後まで飛ばし、終わっていれば次のページ
	/// (報酬 → 初めて会ったユニット → 助っ人の報酬、無いページは飛ばす)、最後はホーム(修練場のバトルなら修練場)へ
	/// </summary>
	public void OnClickNext()
	{
		if (!isReady)
		{
			return;
		}
		// The first tap during a count only requests the skip, which Update applies on the next
		// frame. A further tap is needed to leave the page.
		if (!isCountEnd)
		{
			isSkip = true;
			return;
		}
		ExternalData.MissionResultData result = ed.missionResultData ?? new ExternalData.MissionResultData();
		// The order of these checks sets the page order. Example: on the main reward page with no
		// new drops and getFriendPoint 0, every page branch fails and the scene is loaded.
		if (transitMode == TransitMode.BattleResult_MainReward && ed.dropResultDataList.Exists(drop => drop.isNew))
		{
			OpenPage(TransitMode.BattleResult_FirstMeeting);
		}
		else if (transitMode != TransitMode.BattleResult_GuestReward && result.getFriendPoint != 0)
		{
			// The check above keeps the guest page from reopening itself. From the main or
			// first-meeting page it opens only when friend points are non-zero.
			OpenPage(TransitMode.BattleResult_GuestReward);
		}
		else if (ed.battleMode == GameConfig.BattleMode.Tower)
		{
			// 修練場のバトルは修練場の画面へ戻る
			isReady = false;
			// isReady is cleared so taps and counting stop during the load. towerReturnTransitMode
			// chooses between the brigade team top and the tower top.
			sm.LoadScene(SceneList.SceneTower, ed.towerReturnTransitMode == TowerReturnTransitMode.BrigadeTeamTop ? TransitMode.Tower_BrigadeTeamTop : TransitMode.Tower_Top);
		}
		else
		{
			// isReady is cleared so taps and counting stop while the home scene loads.
			isReady = false;
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
	}

	/// <summary>結果画面のページ: 自分のモードの間だけ開く</summary>
	class PageResult : PageBase
	{
		readonly TransitMode mode;

		public PageResult(ManagerPageBase _mpb, Transform _root, TransitMode _mode) : base(_mpb, _root)
		{
			mode = _mode;
		}

		/// <summary>
		/// Each page matches exactly one mode, so only the page for the current transitMode counts
		/// as active.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return mode == transitMode;
		}
	}

	/// <summary>
	/// 一緒に遊んだ相手へのフレンド申請を確認して送る
	/// </summary>
	public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		// A false _isOK does nothing, so no request is sent.
		if (_isOK)
		{
			FriendPageManager.OpenFriendRequest(this, _friendListItem);
		}
	}

	/// <summary>
	/// 報酬の数え上げを 1 フレーム進める: _now を _from から _to へ進め (_isAddTotal なら _total も同じだけ増やし)、
	/// ラベルに書く。進めた時は _onCount、_to に着いた時は _onFinish を呼んで true を返す。_isSkip なら一度に _to まで進める。
	/// </summary>
	public static bool countUpRewardLabel(bool _isSkip, int _from, ref int _now, int _to, ref int _total, string _format, UILabel _nowLabel, UILabel _totalLabel, bool _isAddTotal, Action _onCount, Action _onFinish)
	{
		// The step size comes from the whole span _to - _from, not from the remaining distance,
		// and uses integer division with a minimum of 1. Example: a reward of 450 from 0 moves 15
		// per frame (30 frames), while a reward of 20 moves 1 per frame (20 frames).
		int step = Mathf.Max(1, Mathf.Abs(_to - _from) / COUNT_UP_FRAMES);
		// A skip jumps straight to _to. Otherwise the value moves toward _to from either side and
		// is clamped so it never overshoots.
		int next = _isSkip ? _to : (_to >= _now ? Mathf.Min(_now + step, _to) : Mathf.Max(_now - step, _to));
		if (next != _now)
		{
			if (_isAddTotal)
			{
				// The total moves by the same delta, so when _now reaches _to the total has gained
				// exactly the reward.
				_total += next - _now;
			}
			_now = next;
			if (_onCount != null)
			{
				_onCount();
			}
		}
		// The labels are written on every call, including calls where nothing changed.
		_nowLabel.text = FormatValue(_format, _now);
		if (_totalLabel != null)
		{
			_totalLabel.text = FormatValue(_format, _total);
		}
		// _onFinish runs on every call made after _to is reached, not just the first one; in this
		// class isCountEnd stops those extra calls.
		if (_now != _to)
		{
			return false;
		}
		if (_onFinish != null)
		{
			_onFinish();
		}
		return true;
	}

	static string FormatValue(string _format, int _value)
	{
		// A null or empty format prints the plain integer; any other format receives the value as
		// {0}.
		return string.IsNullOrEmpty(_format) ? _value.ToString() : string.Format(_format, _value);
	}
}
