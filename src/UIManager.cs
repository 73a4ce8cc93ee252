/*
 * Resident manager for UI flows used across scenes. Home popups run through a queue: each shown
 * popup must call DequeuePOPUP_Action when it closes to show the next, and an empty queue sets
 * isEndHomePopupAction. Multi-select unit picks are written into the main quest team or the
 * current league team, then the scene is loaded again. For rank and friend battles it sets the
 * play mode, checks that the team has a member, builds the room name and password, and asks the
 * multiplayer manager to connect.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;
using Net;

/// <summary>
/// 画面をまたいで使う UI の処理を受け持つ常駐マネージャー(CommonManager のプレハブにある)
/// ホームのポップアップの順番待ち、ユニットのまとめて編成、リーグのマッチングの状態を持つ。
/// </summary>
public class UIManager : SingleObject<UIManager>
{
	/// <summary>フレンド対戦のマッチングでの立場</summary>
	public enum FrienfBattleMatchingMode
	{
		None,	//!< フレンド対戦ではない(ランクマッチ)
		Host,	//!< ルームを作る
		Guest,	//!< ルームに入る
	}

	/// <summary>
	/// リーグのマッチングの検索条件
	/// </summary>
	public class LeagueFilter
	{
		/// <summary>探すマッチンググループ</summary>
		public uint matchingGroup;
		/// <summary>範囲を広げた検索(2回目)か</summary>
		public bool isExpandSearch;

		/// <summary>
		/// Reads the selected group and whether this is a second search, so call it after
		/// SetMatching1stTime or SetMatching2ndTime.
		/// </summary>
		public void Initialize()
		{
			matchingGroup = SingleObject<ExternalData>.instance.selectedLeagueMatchingGroup;
			isExpandSearch = !UIManager.instance.IsMatching1stTime();
		}
	}

	/// <summary>フレンド対戦のルーム ID の桁数</summary>
	const int FRIEND_BATTLE_ID_LENGTH = 7;
	/// <summary>リーグのルーム名の頭</summary>
	const string LEAGUE_ROOM_PREFIX = "_RP";
	/// <summary>フレンド対戦のルーム名の頭</summary>
	const string FRIEND_BATTLE_ROOM_PREFIX = "_FB";

	/// <summary>
	/// These properties look up the singletons on every access.
	/// </summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	MultiplayManager mm { get { return SingleObject<MultiplayManager>.instance; } }

	#region ホーム

	/// <summary>ホームのリールで最後に真ん中にあったボタン</summary>
	public int getHomeReelButtonIndex { get { return homeReelButtonIndex; } }
	public int homeReelButtonIndex = 0;

	/// <summary>ホームのポップアップの順番待ち</summary>
	Queue<System.Action> popupActions = new Queue<System.Action>();

	/// <summary>ホームのポップアップを全て出し終わったか</summary>
	public bool isEndHomePopupAction { get; private set; }

	/// <summary>
	/// 次のポップアップを出す。_closeCallback は次を出す前に呼ぶ。
	/// 順番待ちが空になったらポップアップは終わり。
	/// </summary>
	public void DequeuePOPUP_Action(System.Action _closeCallback = null)
	{
		// The closing popup's callback runs before the next popup opens, so it can tear itself
		// down first.
		if (_closeCallback != null)
		{
			_closeCallback();
		}
		if (popupActions.Count == 0)
		{
			isEndHomePopupAction = true;
			return;
		}
		// Each queued action must in the end call DequeuePOPUP_Action again. Otherwise the chain
		// stops and isEndHomePopupAction stays false.
		popupActions.Dequeue()();
	}

	/// <summary>ホームのポップアップを最初からやり直す</summary>
	public void ResetEndHomePopupAction()
	{
		popupActions.Clear();
		isEndHomePopupAction = false;
	}

	/// <summary>ホームに入った時のポップアップ(説明、お知らせ)を順に出す</summary>
	public void POPUP_StartHomeQueues()
	{
		StartPopupQueues(true);
	}

	/// <summary>戦果の画面に入った時のポップアップ(説明、お知らせ)を順に出す</summary>
	public void POPUP_StartAchievementQueues()
	{
		StartPopupQueues();
	}

	/// <summary>リーグの画面に入った時のポップアップ(説明、お知らせ)を順に出す</summary>
	public void POPUP_StartLeagueQueues()
	{
		StartPopupQueues();
	}

	void StartPopupQueues(bool _isHome = false)
	{
		// Clearing first drops any popups left from an earlier run.
		ResetEndHomePopupAction();
		// Without the tutorial page manager nothing is queued, so the call below marks the popups
		// finished at once.
		if (SingleObject<TutorialManager>.isInstance && TutorialManager.instance.tpm != null)
		{
			TutorialPageManager tpm = TutorialManager.instance.tpm;
			popupActions.Enqueue(tpm.OpenNowDescriptionWindow);
			popupActions.Enqueue(tpm.OpenNowNewsWindow);
			// ホームではランクで開いた戦果のカテゴリを一度ずつ知らせる
			if (_isHome)
			{
				foreach (AchievementsCategoryRankData data in ed.achievementsCategoryDataListNoTutorial)
				{
					// Copied into a local so each lambda keeps its own category.
					int category = data.category;
					// When the rank dialog is not due, the action skips straight to the next popup
					// so the chain keeps going.
					popupActions.Enqueue(() => { if (ed.IsSawAchievementOpenRank(category)) { TutorialManager.instance.OpenRankAllAchievementDialog(category); } else { DequeuePOPUP_Action(); } });
				}
			}
		}
		DequeuePOPUP_Action();
	}

	/// <summary>初心者向けの戦果を開く</summary>
	public void OpenBeginnerAchievement()
	{
		if (SingleObject<TutorialManager>.isInstance && TutorialManager.instance.tpm != null)
		{
			TutorialManager.instance.tpm.OpenAchievementTopPage();
		}
	}

	/// <summary>
	/// URL クエリ ("scene=シーン名&to=遷移モード") のシーンへ遷移する
	/// </summary>
	public void LoadSceneFromString(string _scene)
	{
		if (string.IsNullOrEmpty(_scene))
		{
			return;
		}
		// A null result means the query named no known jump, and nothing happens.
		TransitParam param = TransitParam.GetSceneJumpParam(_scene);
		if (param != null)
		{
			sm.LoadScene(param);
		}
	}

	/// <summary>バナー: 遷移先のシーンがあればそこへ、無ければ URL を開く</summary>
	public void OnClickHomeBanner(BannerData _data)
	{
		if (_data == null)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		// A scene takes precedence over a URL. A banner with neither only plays the sound.
		if (!string.IsNullOrEmpty(_data.scene))
		{
			LoadSceneFromString(_data.scene);
		}
		else if (!string.IsNullOrEmpty(_data.url))
		{
			Application.OpenURL(_data.url);
		}
	}

	/// <summary>お知らせの詳細を開く</summary>
	public void OnClickHomeBanner(uint _newsId)
	{
		if (SingleObject<WebViewManager>.isInstance && SingleObject<WebViewManager>.instance.wvpm != null)
		{
			SingleObject<WebViewManager>.instance.wvpm.OpenNewsDetailWebview(_newsId);
		}
	}

	/// <summary>リーグへ。公開中のリーグを選び、そのシーズンのリソースを読んで成績を取ってからトップを開く。
	/// 開いているシーズンが無ければ期間外のダイアログを出してホームに残る</summary>
	public void OnClickLeague()
	{
		ed.SelectOpenLeague();
		uint seasonId = ed.selectedSeasonId;
		// A season id of 0 means no league is open.
		if (seasonId == 0)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueNonperiodic, closeDialog => closeDialog());
			return;
		}
		// Steps run in order: load the season resources, fetch the league top data, then load the
		// league scene only on an OK status. On a failed status the player stays on this screen.
		StartCoroutine(ed.LoadLeagueSeasonResources(seasonId, () => SingleObject<NetworkManager>.instance.RtPvPTop(seasonId, true, (res) =>
		{
			if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
			{
				sm.LoadScene(SceneList.SceneLeague, TransitMode.League_Top);
			}
		}), null));
	}

	/// <summary>フレンドガチャの確認へ</summary>
	public void OnClickFriendGasha()
	{
		sm.TransitTo(TransitMode.Gasha_FriendGashaConfirm);
	}

	/// <summary>ガチャの結果から抜ける</summary>
	public void ExitGashaEvent()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
	}

	/// <summary>闘技場: 選んだ相手で対戦の確認へ</summary>
	public PvPOopponentData selectPvPOpponentData;
	public void OnClickArenaConfirm_StartBattleButton(PvPOopponentData _opponentData)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		selectPvPOpponentData = _opponentData;
		sm.TransitTo(TransitMode.Arena_Confirm);
	}

	#endregion

	#region キャラ一覧

	/// <summary>
	/// キャラ一覧が満杯なら満杯のダイアログを開いて true。閉じたら _callback
	/// </summary>
	public bool CheckCharaListFull(System.Action _callback = null)
	{
		// Full once the count reaches the maximum; for example, 300 of 300 opens the dialog.
		if (ed.userCharas.Count < ed.getCharaListMax)
		{
			return false;
		}
		// The callbacks go to selling, the shop and mixing. The close callback closes the dialog
		// and then runs _callback.
		cm.OpenCharaListFullDialog(
			() => sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_SellAddMulti),
			() => sm.LoadScene(SceneList.SceneShop, TransitMode.Transit_NONE),
			() => sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect),
			() =>
			{
				cm.CloseCharaListFullDialog();
				if (_callback != null)
				{
					_callback();
				}
			});
		return true;
	}

	#endregion

	#region まとめて編成

	/// <summary>選んだユニットをメインのクエストチームにして戻る</summary>
	public void OnClickAddMultiCommit()
	{
		// Only teams with main_team_flag 1 are overwritten. Location ids 1 to 5 map to members 1
		// to 5, and an empty slot gets 0.
		foreach (CharaTeamMissionData team in ed.userInfo.playerData.u_chara_team_mission.Values)
		{
			if (team.main_team_flag == 1)
			{
				team.member1_chara_no = GetSelectCharaNo(1);
				team.member2_chara_no = GetSelectCharaNo(2);
				team.member3_chara_no = GetSelectCharaNo(3);
				team.member4_chara_no = GetSelectCharaNo(4);
				team.member5_chara_no = GetSelectCharaNo(5);
			}
		}
		CommitSelect();
	}

	/// <summary>選んだユニットを今のリーグチームにして戻る</summary>
	public void OnClickLeagueAddMultiCommit()
	{
		CharaTeamLeagueData team;
		// League teams have six members. If no team has the current name, nothing is written but
		// the commit still runs.
		if (ed.userInfo.playerData.u_chara_team_rtpvp.TryGetValue(ed.currentLeagueTeamName, out team))
		{
			team.member1_chara_no = GetSelectCharaNo(1);
			team.member2_chara_no = GetSelectCharaNo(2);
			team.member3_chara_no = GetSelectCharaNo(3);
			team.member4_chara_no = GetSelectCharaNo(4);
			team.member5_chara_no = GetSelectCharaNo(5);
			team.member6_chara_no = GetSelectCharaNo(6);
		}
		CommitSelect();
	}

	public void OnClickAddMultiUnitsClear(System.Action _callback)
	{
		ed.ClearAllSelectCharaData();
		if (_callback != null)
		{
			_callback();
		}
	}

	public void OnClickAddMultiLeagueUnitsClear(System.Action _callback)
	{
		OnClickAddMultiUnitsClear(_callback);
	}

	/// <summary>リーグチームのメンバーをまとめて選び直す画面へ</summary>
	public void OnClickUnitLeagueMemberAllChangeButton()
	{
		ed.ClearAllSelectCharaData();
		List<CharaData> charaDatas = ed.currentLeagueTeamCharaDatas;
		for (int i = 0; i < charaDatas.Count; i++)
		{
			if (charaDatas[i] != null)
			{
				// Slot i gets location id i+1, the numbering GetSelectCharaNo reads, so a commit
				// keeps the same order. Null slots are skipped and stay empty.
				ed.AddSelectCharaData(charaDatas[i].chara_id, 0, charaDatas[i].chara_no, i + 1);
			}
		}
		sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_LeagueAddMulti);
	}

	ulong GetSelectCharaNo(int _locationId)
	{
		// With no selection at that location the result is 0, used for an empty member.
		ExternalData.SelectUICharaData select = ed.selectCharaList.Find(p => p.location_id == _locationId);
		return select != null ? select.chara_no : 0;
	}

	void CommitSelect()
	{
		// The change flags are set, the selection is cleared, and then LoadScene runs with its
		// default arguments.
		ed.isMemberChange = true;
		ed.isMemberChangeConnectSkillAnimFlag = true;
		ed.ClearAllSelectCharaData();
		sm.LoadScene();
	}

	#endregion

	#region リーグ・フレンド対戦

	public FrienfBattleMatchingMode friendBattleMatchingMode = FrienfBattleMatchingMode.None;
	public LeagueFilter leaguefilter = new LeagueFilter();

	/// <summary>フレンド対戦のルームを探す確認を押したか</summary>
	public bool isClickStandbyOk;
	/// <summary>入力したルームが見つからなかった</summary>
	public bool notFountTargetRoom;
	/// <summary>CPU と対戦を始めた</summary>
	public bool isStartMatchingCpu;
	/// <summary>フレンドのマルチの画面を用意したか</summary>
	public bool isInitializedPageFriendMulti;
	/// <summary>ゲストが入力したルーム ID(元の形)</summary>
	public string originalPW = string.Empty;

	/// <summary>マッチングの回数(1回目か、範囲を広げた2回目か)</summary>
	bool isMatching1stTime = true;

	public void SetMatching1stTime() { isMatching1stTime = true; }
	public void SetMatching2ndTime() { isMatching1stTime = false; }
	public bool IsMatching1stTime() { return isMatching1stTime; }

	/// <summary>このマッチングで CPU と当たるか (チュートリアルの CPU 戦が済んでいなければ練習の CPU)</summary>
	public bool isMatchingCpu
	{
		get
		{
			// No league team means no CPU opponent, and an unfinished league tutorial battle
			// always means a CPU opponent. Otherwise the first and the wider second search use
			// different checks.
			if (ed.myLeagueTeam == null)
			{
				return false;
			}
			if (!ed.isCompleteLeagueTutorialBattle)
			{
				return true;
			}
			return isMatching1stTime ? ed.IsMatchingCPU1stTime(ed.myLeagueTeam) : ed.IsMatchingCPU(ed.myLeagueTeam);
		}
	}

	/// <summary>CPU と当たる時は探すのを打ち切る</summary>
	public bool isMatchingFinished { get { return isMatchingCpu; } }

	/// <summary>マルチのルームに相手と居るか (ルームで一人で待っている間は false)</summary>
	public bool isInRoom
	{
		// A player alone in the room counts as not in it.
		get { return SingleObject<MultiplayManager>.isInstance && mm.PlayerCountInRoom > 1; }
	}

	/// <summary>
	/// マルチの接続が生きているか。切れていたら接続を止め、切断のダイアログを閉じた後 _onDisconnect
	/// </summary>
	public bool CheckConnectMulti(System.Action _onDisconnect)
	{
		// A failed state also returns true here. Only a plain disconnect leads to the dialog.
		if (SingleObject<MultiplayManager>.isInstance && (mm.Client.IsConnected || mm.isFailed))
		{
			return true;
		}
		if (SingleObject<MultiplayManager>.isInstance)
		{
			// The update callback is cleared and the connection stopped before the dialog opens.
			mm.SetUpdateCallback(null);
			mm.ConnectStop();
		}
		cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueConnectOut, (closeDialog) =>
		{
			closeDialog();
			if (_onDisconnect != null)
			{
				_onDisconnect();
			}
		});
		return false;
	}

	/// <summary>
	/// ランクマッチを始める。チームが揃っていればマッチンググループのルームへ接続して true
	/// </summary>
	public bool SetupBattleOkLeague(uint _matchingGroup)
	{
		friendBattleMatchingMode = FrienfBattleMatchingMode.None;
		isStartMatchingCpu = false;
		// マッチングの表示から、ランクマッチとして扱う
		ed.SetMissionPlayMode(ExternalData.MissionPlayMode.League);
		// The mode and play mode are already set when this check fails.
		if (!IsTeamReady())
		{
			return false;
		}
		// D4 pads the group to four digits: group 7 gives "_RP0007", while 12345 keeps all five
		// digits.
		ConnectMultiLeague(LEAGUE_ROOM_PREFIX + _matchingGroup.ToString("D4"));
		return true;
	}

	/// <summary>
	/// フレンド対戦を始める。ホストは保持しているルーム ID(切れていれば新しく作る)で、
	/// ゲストは入力したルーム ID で接続して true
	/// </summary>
	public bool SetupBattleOkFriendBattle(FrienfBattleMatchingMode _matchingMode)
	{
		friendBattleMatchingMode = _matchingMode;
		isStartMatchingCpu = false;
		// マッチングの表示から、フレンド対戦として扱う
		ed.SetMissionPlayMode(ExternalData.MissionPlayMode.FriendBattle);
		if (!IsTeamReady())
		{
			return false;
		}
		string password;
		if (_matchingMode == FrienfBattleMatchingMode.Host)
		{
			// The host reuses the stored id while it is valid. Otherwise a new random id is stored
			// first.
			if (!ed.IsValidFriendBattleId())
			{
				ed.SetFriendBattleId(CreateFriendBattleId());
			}
			password = ed.userInfo.friendBattleRoomId;
		}
		else
		{
			password = originalPW;
			// A guest id shorter than seven characters fails. A longer one is used as typed.
			if (password.Length < FRIEND_BATTLE_ID_LENGTH)
			{
				return false;
			}
		}
		// The room name is the prefix plus the id, and the password is the bare id; "1234567"
		// gives the room "_FB1234567".
		ed.lastFriendBattleRoomName = FRIEND_BATTLE_ROOM_PREFIX + password;
		mm.ConnectLeague(ed.lastFriendBattleRoomName, password, _matchingMode == FrienfBattleMatchingMode.Host);
		return true;
	}

	/// <summary>リーグのルームへ接続する(フレンド対戦の再戦も)</summary>
	public void ConnectMultiLeague(string _roomName)
	{
		ed.lastFriendBattleRoomName = _roomName;
		mm.ConnectLeague(_roomName, string.Empty, false);
	}

	/// <summary>表示用のルーム ID(3桁-4桁)</summary>
	public string GetDisplayPW()
	{
		// Only ids of exactly seven characters are split: "1234567" shows as "123-4567".
		string password = mm.RoomPassword ?? string.Empty;
		if (password.Length != FRIEND_BATTLE_ID_LENGTH)
		{
			return password;
		}
		return password.Substring(0, 3) + "-" + password.Substring(3);
	}

	/// <summary>入力されたルーム ID から区切りを除いた元の ID</summary>
	public string GetOriginalPW()
	{
		// Removes hyphens and spaces, so "123-4567" and "123 4567" both become "1234567".
		return (ed.friendBattleInputId ?? string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty);
	}

	bool IsTeamReady()
	{
		// The team is ready when at least one member is not null.
		if (ed.myLeagueTeam == null || ed.myLeagueTeam.teamCharacters == null)
		{
			return false;
		}
		foreach (CharaData chara in ed.myLeagueTeam.teamCharacters)
		{
			if (chara != null)
			{
				return true;
			}
		}
		return false;
	}

	static string CreateFriendBattleId()
	{
		System.Text.StringBuilder id = new System.Text.StringBuilder();
		for (int i = 0; i < FRIEND_BATTLE_ID_LENGTH; i++)
		{
			// Each digit is 0 to 9, since the int Range leaves out its maximum. Leading zeros can
			// occur, and the id is always seven characters.
			id.Append(Random.Range(0, 10));
		}
		return id.ToString();
	}

	#endregion
}
