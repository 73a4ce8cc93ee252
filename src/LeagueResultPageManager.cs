/*
 * Runs the league result scene. Once common setup is ready, the manager registers its pages, then
 * opens either the reward flow or the friend-battle result flow depending on ed.isFriendBattle,
 * and routes button events to the pages it holds references to. The reward page counts up rank
 * points, coins and title points, plays promotion or relegation effects, and opens a breakdown
 * page whose content is chosen through detailMode. The friend-battle page runs a timed rematch
 * handshake over MultiplayManager and then either starts a battle or moves on to a friend-request
 * page, where a request or cancellation can be sent. Static helpers turn per-mille campaign rates
 * into bonus values and labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// Pages read their scene references from the public Data* blocks below. detailMode is the one
/// value the manager passes from the reward page to the detail page.
/// </summary>
public class LeagueResultPageManager : ManagerPageBase
{
	/// <summary>
	/// Selects which breakdown the detail page builds. OnClickDetailButton sets it, and it indexes
	/// titleLngId and totalLngId, which cover all three values, so those lookups cannot miss.
	/// </summary>
	public enum DetailMode
	{
		Rank,
		Coin,
		Title
	}

	public DetailMode detailMode { get; private set; }

	/// <summary>
	/// Language ids for the detail page heading, one per DetailMode, read in
	/// PageLeagueResultRewardDetail.Start.
	/// </summary>
	private static readonly Dictionary<DetailMode, string> titleLngId = new Dictionary<DetailMode, string>()
	{
		{ DetailMode.Rank, "common_name_715" },
		{ DetailMode.Coin, "common_name_768" },
		{ DetailMode.Title, "common_name_718" },
	};

	/// <summary>
	/// Language ids for the label beside the detail page's total value, one per DetailMode.
	/// </summary>
	private static readonly Dictionary<DetailMode, string> totalLngId = new Dictionary<DetailMode, string>()
	{
		{ DetailMode.Rank, "common_name_713" },
		{ DetailMode.Coin, "common_name_769" },
		{ DetailMode.Title, "common_name_721" },
	};

	/// <summary>
	/// Head-row language ids per battle result. getIssueText uses index 0 for ordinary battles and
	/// index 1 for title or league promotion battles; a draw uses the same id in both slots.
	/// </summary>
	private static readonly Dictionary<GameConfig.LeagueResultType, string[]> issueHeadTexts = new Dictionary<GameConfig.LeagueResultType, string[]>()
	{
		{ GameConfig.LeagueResultType.Win, new[] { "common_name_131", "common_name_739" } },
		{ GameConfig.LeagueResultType.Lose, new[] { "common_name_132", "common_name_740" } },
		{ GameConfig.LeagueResultType.Draw, new[] { "common_name_638", "common_name_638" } },
	};

	/// <summary>リーグ結果ページ</summary>
	public Transform rootPageLeagueResultReward;
	/// <summary>リーグ結果詳細</summary>
	public Transform rootPageLeagueResultRewardDetail;
	/// <summary>友達リーグ結果(友達対戦)</summary>
	public Transform rootPageLeagueResultFriendBattle;
	/// <summary>チュートリアルリーグ結果</summary>
	public Transform rootPageLeagueResultTutorialBattle;
	/// <summary>友達リーグ結果(友達リクエスト)</summary>
	public Transform rootPageLeagueResultFriendBattleFriendRequest;
	/// <summary>プレイヤーランク経験値</summary>
	public Transform rootPageLeagueResultPlayerRankExp;

	/// <summary>
	/// These references are kept only for pages that a click handler below must call into (skip,
	/// rematch, friend-request confirm). The other pages are added anonymously in Start.
	/// </summary>
	PageLeagueResultReward pageLeagueResultReward;
	PageLeagueResultFriendRequestConfirm pageLeagueResultFriendRequestConfirm;
	PageLeagueFriendBattleResult pageLeagueFriendBattleResult;
	PageLeagueFriendBattleResultFriendRequest pageLeagueFrienBattleFriendRequest;
	PageLeagueResultPlayerRankExp pageLeagueResultPlayerRankExp;
	/// <summary>
	/// Season whose league top data OnClickRewardNextButton last fetched successfully. Zero means
	/// nothing has been fetched yet, so the first press always requests RtPvPTop.
	/// </summary>
	uint cacheSeasonId = 0;

	/// <summary>
	/// Inspector-filled scene references. Each page reads its own block through a private property
	/// on every access.
	/// </summary>
	public DataLeagueFriendBattleResult dataFriendBattleLeagueResult;
	public DataLeagueFriendBattleResultFriendRequest dataFriendBattleLeagueResultFriendRequest;
	public DataPageLeagueResultReward dataPageLeagueResultReward;
	public DataPageLeagueResultRewardDetail dataPageLeagueResultRewardDetail;
	public DataPageLeagueResultPlayerRankExp dataPageLeagueResultPlayerRankExp;

	/// <summary>
	/// Waits one frame at a time until SceneManager.isInitializeCommon is set, because the pages
	/// and the fade call below are used only after common setup.
	/// </summary>
	public IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		// The assignments inside these calls keep the instances that the click handlers call into,
		// so replacing a page here must keep its assignment. The friend-request confirm page and
		// the result-advice page are given a null root transform.
		pages.AddPage(pageLeagueResultReward = new PageLeagueResultReward(this, rootPageLeagueResultReward));
		pages.AddPage(new PageLeagueResultRewardDetail(this, rootPageLeagueResultRewardDetail));
		pages.AddPage(pageLeagueResultFriendRequestConfirm = new PageLeagueResultFriendRequestConfirm(this, null));
		pages.AddPage(pageLeagueFriendBattleResult = new PageLeagueFriendBattleResult(this, rootPageLeagueResultFriendBattle));
		pages.AddPage(pageLeagueFrienBattleFriendRequest = new PageLeagueFriendBattleResultFriendRequest(this, rootPageLeagueResultFriendBattleFriendRequest));
		pages.AddPage(new PageLeagueResultResultAdvice(this, null));
		pages.AddPage(pageLeagueResultPlayerRankExp = new PageLeagueResultPlayerRankExp(this, rootPageLeagueResultPlayerRankExp));

		// The first page is chosen inside the cm.SceneFadeOut callback: the reward flow for league
		// battles, or the friend-battle result otherwise. Both go through CheckStartTransitMode
		// with ed.transitParam. isReady is set only after the transit has been requested.
		cm.SceneFadeOut(() =>
		{
			if (!ed.isFriendBattle)
			{
				TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_Reward, ed.transitParam));
			}
			else
			{
				TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_FriendBattle, ed.transitParam));
			}
			isReady = true;
		});
	}

	/// <summary>
	/// While common setup is not ready, only Start performs the first transit; once it is ready,
	/// each enable repeats the same fade-and-transit here. The friend list is requested on every
	/// enable.
	/// </summary>
	void OnEnable()
	{
		//fectch FriendList
		if (SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(() =>
			{
				if (!ed.isFriendBattle)
				{
					TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_Reward, ed.transitParam));
				}
				else
				{
					TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_FriendBattle, ed.transitParam));
				}
				isReady = true;
			});
		}
		// Only a failed status is handled here: it opens the network-conflict dialog, and closing
		// that dialog loads the boot scene. The friend-battle pages' coroutines separately poll
		// nm.friendListData until it and its friend_list are non-null.
		nm.FriendList(res =>
		{
			if ((StatusCode)res.status_code != StatusCode.OK)
			{
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, closeDialogOk => { closeDialogOk.Invoke(); SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top); });
				return;
			}
		});
	}

	public override void Awake()
	{
		// SetParam registers this manager for the league result scene after the base Awake, before
		// any Start runs.
		base.Awake();
		SetParam(SceneList.SceneLeagueResult);
	}

	protected override void Update()
	{
		base.Update();
	}

	////////////////
	public void OnClickPlayerRankExpNextButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// Until the league is open (the unlock page after the tutorial CPU battle opens it), Next
		// goes on to the tutorial battle's page; with the league open it goes to the rewards.
		if (!ed.isOpenLeagueFromTutorialBattle)
		{
			sm.TransitTo(TransitMode.LeagueResult_TutorialBattle);
		}
		else
		{
			sm.TransitTo(TransitMode.LeagueResult_Reward);
		}
	}

	////////////////
	public void OnClickRewardNextButton()
	{
		// Clicks are ignored while a confirm dialog is open or still tweening, so a tap behind a
		// dialog cannot leave the scene.
		if (cm.pageManager.pageConfirmDialogWindow.isOn || cm.pageManager.pageConfirmDialogWindow.isTweensOn())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// A season id of zero, or a disconnect flagged in the result data, sends the player home
		// instead of to the league top.
		uint seasonId = ed.getOpenLeagueSeasonId;
		// Read now: the callback below runs after ClearLeagueExternalDataEveryTime.
		GameConfig.LeagueResultType result = ed.leagueResultData.result;

		if (seasonId != 0 && !ed.leagueResultData.isDisconect)
		{
			// RtPvPTop is requested once per season. After a successful response cacheSeasonId
			// holds the season, and a later press in the same season skips the request and loads
			// the league top directly. A failed response neither caches the season nor changes
			// scene.
			if (cacheSeasonId < 1 || cacheSeasonId != seasonId)
			{
				nm.RtPvPTop(seasonId, true, (res) =>
				{
					if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
					{
						TransitParam t = new TransitParam(SceneList.SceneLeague, TransitMode.League_Top);

						cacheSeasonId = seasonId;
						// A loss while the tutorial's result-advice description is still open
						// sends the player back into this scene with transit target 3806 instead
						// of the league top. If the current transit target is already 3806, the
						// previous description number is cleared first.
						if(result == GameConfig.LeagueResultType.Lose
							&& SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.tpm && SingleObject<TutorialManager>.instance.tpm.IsOpenDescription(TransitMode.LeagueResult_ResultAdvice))
						{
							if(ed.transitParam.to == 3806)
							{
								SingleObject<TutorialManager>.instance.tpm.ClearPreviousDescriptionNo();
							}
							t.scene = SceneList.SceneLeagueResult.ToStringFromEnum();
							t.to = 3806;
						}
						sm.LoadScene(t);
					}
				});
			}
			else
			{
				// Cached path: it makes the same target choice as the callback, but synchronously,
				// so it can read ed.leagueResultData directly before the clear below.
				TransitParam t = new TransitParam(SceneList.SceneLeague, TransitMode.League_Top);
				if(ed.leagueResultData.result == GameConfig.LeagueResultType.Lose
					&& SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.tpm && SingleObject<TutorialManager>.instance.tpm.IsOpenDescription(TransitMode.LeagueResult_ResultAdvice))
				{
					if(ed.transitParam.to == 3806)
					{
						SingleObject<TutorialManager>.instance.tpm.ClearPreviousDescriptionNo();
					}
					t.scene = SceneList.SceneLeagueResult.ToStringFromEnum();
					t.to = 3806;
				}
				sm.LoadScene(t);
			}
		}
		else
		{
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
		// The clear runs on all three branches in the same call. The cached and home paths have
		// already used the data they need by this point.
		ed.ClearLeagueExternalDataEveryTime();
	}

	////////////////
	public void OnClickDetailButton(GameObject buttonObject)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// The pressed object is matched against the three detail buttons. Any other object leaves
		// detailMode unchanged, and the detail page then opens with the previous mode.
		if (buttonObject == dataPageLeagueResultReward.rankDetailButton)
		{
			detailMode = DetailMode.Rank;
		}
		else if (buttonObject == dataPageLeagueResultReward.coinDetailButton)
		{
			detailMode = DetailMode.Coin;
		}
		else if (buttonObject == dataPageLeagueResultReward.titleDetailButton)
		{
			detailMode = DetailMode.Title;
		}

		sm.TransitTo(TransitMode.LeagueResult_RewardDetail);
	}

	////////////////
	public void OnClickDetailClose()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// The reward page also answers true for the detail mode, and its Start returns early once
		// initialised, so returning does not replay the count-ups.
		sm.TransitTo(TransitMode.LeagueResult_Reward);
	}

	////////////////
	public void OnClickFriendBattleNextButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// Uses the same season and disconnect check as the reward page, but without the per-season
		// cache: every press with an open league requests RtPvPTop again, and only an OK response
		// changes scene.
		uint seasonId = ed.getOpenLeagueSeasonId;

		if (seasonId != 0 && !ed.leagueResultData.isDisconect)
		{
			nm.RtPvPTop(seasonId, true, (res) =>
			{
				if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
				{
					sm.LoadScene(SceneList.SceneLeague, TransitMode.League_Top);
				}
			});
		}
		else
		{
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
	}

	////////////////
	public void OnClickFriendBattleFinishButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// While the rematch wait is running, the multiplayer connection is stopped and the wait is
		// ended with dialog type -1. EndRematch treats -1 as "no dialog", so this handler's own
		// transit is the only navigation.
		if (pageLeagueFriendBattleResult.isSelectingRematch)
		{
			SingleObject<MultiplayManager>.instance.ConnectStop();
			pageLeagueFriendBattleResult.EndRematch((CommonManager.ConfirmDialogType)(-1));
		}

		sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
	}

	////////////////
	public void OnClickRematchButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// This only marks the local player as accepted and updates the UI. UpdateRematch sends the
		// sync messages to the opponent on later frames, gated by the accepted flag.
		pageLeagueFriendBattleResult.AcceptRematch();
	}

	////////////////
	public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		// Hands the item and the request/cancel choice to the confirm page, which stores them and
		// transits to the confirm mode.
		pageLeagueResultFriendRequestConfirm.Open(_friendListItem, _isOK);
	}

	////////////////
	public void OnClickPlayerRankUpSkip()
	{
		// Sets the skip flag that the rank-exp coroutine reads on its next frame.
		pageLeagueResultPlayerRankExp.PlayerRankUpSkip();
	}

	////////////////
	public void OnSkipReward()
	{
		// Sets isSkip on the reward page, so the count-up in progress finishes on its next step.
		pageLeagueResultReward.skipEffects();
	}


	/// <summary>
	/// Returns the extra amount a campaign rate adds to sourceValue. The rate is per mille, with
	/// 1000 meaning no change: campaign 1500 and source 200 give (500 / 1000) * 200 = 100. A rate
	/// of 0 means no campaign and returns 0. The subtraction is unsigned, so it relies on a
	/// non-zero rate being at least 1000. The int cast truncates the float toward zero.
	/// </summary>
	public static int GetCampaignAffectedValue(uint sourceValue, uint campaign)
	{
		if (campaign == 0) { return 0; }
		float resVal = ((float)(campaign - 1000) / 1000.0F) * sourceValue;
		return (int)resVal;
	}

	/// <summary>
	/// Formats a per-mille rate as a multiplier string. 1500 gives "1.5"; 1050 gives "1.05",
	/// because the remainder is padded to three digits and trailing zeros are trimmed. 2000 gives
	/// "2", 500 gives "0.5", and 0 gives "-".
	/// </summary>
	public static string GetCampaignValueString(ushort value)
	{
		if (value == 0) { return "-"; }
		string resultString = "";
		resultString = (value / 1000).ToString();
		if ((value % 1000) > 0)
		{
			resultString = resultString + "." + (value % 1000).ToString("000").TrimEnd(new char[] { '0' });
		}
		return resultString;
	}

	/// <summary>
	/// Shows the label's parent only for a non-zero rate and fills the label from the campaign_30
	/// format with the multiplier string. A rate of 0 hides the whole parent rather than showing
	/// "-".
	/// </summary>
	public static void SetCampaignLable(UILabel labelObject, ushort value)
	{
		if (value > 0)
		{
			labelObject.transform.parent.gameObject.SetActive(true);
			labelObject.text = string.Format(
				SingleObject<ExternalData>.instance.GetLanguageData("campaign_30"),
				GetCampaignValueString(value)
			);
		}
		else
		{
			labelObject.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rematch button with three visual states. SetDisableCollider greys everything and blocks taps
	/// before the countdown starts. SetReady(false) makes it tappable once StartTimeCount runs.
	/// SetReady(true) greys it again and shows the ready mark after the player accepts.
	/// </summary>
	[System.Serializable]
	public class RematchButton
	{
		public UISprite sprite;
		public BoxCollider cllider;
		public UITexture NotReadyRematch;
		public GameObject ReadyRematch;

		public void SetDisableCollider()
		{
			NotReadyRematch.color = Color.gray;
			sprite.color = Color.gray;
			cllider.enabled = false;
			NotReadyRematch.gameObject.SetActive(true);
			ReadyRematch.SetActive(false);
		}

		public void SetReady(bool _ready)
		{
			// When ready, the sprite is greyed and the collider disabled, so an accepted rematch
			// cannot be tapped again. When not ready, the white colours and the not-ready texture
			// are restored.
			sprite.color = _ready ? Color.gray : Color.white;
			cllider.enabled = !_ready;
			if (!_ready)
			{
				NotReadyRematch.color = Color.white;
			}
			NotReadyRematch.gameObject.SetActive(!_ready);
			ReadyRematch.SetActive(_ready);
		}

		public void SetEnable(bool _enable)
		{
			sprite.gameObject.SetActive(_enable);
		}
	}


	/// <summary>
	/// Inspector references for the friend-battle result page: the two player rows, the rematch
	/// indicators for each side, the countdown label, the rematch and finish buttons, and the mask
	/// shown while matching.
	/// </summary>
	[System.Serializable]
	public class DataLeagueFriendBattleResult
	{
		public LeagueResultIssue resultIssue;
		//player1(myself) vs player2(opponent)
		public Transform friendListItemAnchor;
		public Transform myselfListItemAnchor;
		public GameObject ListItemPrefab;

		//control settings
		public GameObject opponentRematchParent;
		public GameObject opponentNotReadyRematch;
		public GameObject opponentReadyRematch;
		public GameObject remainCountParent;
		public UILabel remainCount;

		public UILabel waitingStart;

		public RematchButton rematchButton;
		public GameObject myselfRematchParent;
		public GameObject myselfNotReadyRematch;
		public GameObject myselfReadyRematch;
		public CommonButtonSetting finishButton;

		public UISprite maskBG;
	}

	/// <summary>
	/// Friend-battle result page. Initialize resets the flags and UI and starts updateCoroutine,
	/// which fills both player rows and, unless interrupt data exists, opens the rematch wait by
	/// setting isSelectingRematch. From then on UpdateRematch runs every frame. It starts the
	/// countdown once the player is in the lobby or a room, steps through the sync-key handshake
	/// with the opponent, starts matching, and then either loads the battle scene or ends the wait
	/// through EndRematch.
	/// </summary>
	[System.Serializable]
	public class PageLeagueFriendBattleResult : PageBase
	{
		///<summary>rematch selecting</summary>
		public bool isSelectingRematch { get; private set; }

		///<summary>対戦相手の項目</summary>
		FriendListItem opponentLeagueRecordItem;
		///<summary>実ユーザーの項目</summary>
		FriendListItem playerLeagueRecordItem;
		/// <summary>
		/// TickCount deadline of the rematch wait. Null means the countdown has not started; both
		/// the timeout check and the Frr step are gated on it.
		/// </summary>
		int? endTick;

		/// <summary>
		/// isDetectedOpponent turns true once the opponent is seen with the Rph key; from then on,
		/// the opponent's absence ends the wait. isAcceptedRematch gates every outgoing sync.
		/// isConnectFinish is set by the start-request callback. isActiveMatchingEffect suspends
		/// the timeout and the opponent-left checks once matching has begun. isExistInterruptData
		/// is read once in Initialize.
		/// </summary>
		bool isInitialized = false;
		bool isDetectedOpponent = false;
		bool isAcceptedRematch = false;
		bool isConnectFinish = false;
		bool isOnOpponentEffect = false;
		bool isActiveMatchingEffect = false;
		bool isExistInterruptData = false;


		DataLeagueFriendBattleResult dataFriendBattleLeagueResult
		{
			get
			{
				return lrpm.dataFriendBattleLeagueResult;
			}
		}

		MultiplayManager mm
		{
			get
			{
				return SingleObject<MultiplayManager>.instance;
			}
		}

		public PageLeagueFriendBattleResult(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			if (!isInitialized)
			{
				Initialize();
			}
		}


		public override void Update()
		{
			base.Update();
			UpdateRematch();
		}

		public override void End()
		{
			base.End();
			// Leaving the page another way than the finish button (the back key) ends the rematch wait too.
			if (isSelectingRematch)
			{
				EndRematch((CommonManager.ConfirmDialogType)(-1));
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_FriendBattle == transitMode;
		}

		void Initialize()
		{
			// Interrupt data is read before the flags are reset. When it exists, the countdown
			// label shows a fixed message, the finish button is enabled at once, and
			// updateCoroutine never opens the rematch wait. Without it, finish stays grey until
			// StartTimeCount enables it.
			isExistInterruptData = mpb.ed.isExistFriendBattleInterruptData;

			// Clears state left by the previous battle, including ed.isMatched, which the
			// handshake checks before it will send the start request.
			mm.isFailed = false;
			mpb.ed.isMatched = false;
			isSelectingRematch = false;

			isActiveMatchingEffect = false;

			//init
			dataFriendBattleLeagueResult.resultIssue.Initialize();
			if (isExistInterruptData)
			{
				dataFriendBattleLeagueResult.remainCount.text = mpb.ed.GetLanguageData("system_937");
				dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(false);
			}
			else
			{
				dataFriendBattleLeagueResult.remainCount.text = string.Empty;
				dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(true);
			}

			// All rematch indicators start hidden and the button starts untappable.
			// updateCoroutine and StartTimeCount switch them on in that order.
			dataFriendBattleLeagueResult.rematchButton.SetDisableCollider();

			dataFriendBattleLeagueResult.finishButton.gameObject.SetActive(true);
			dataFriendBattleLeagueResult.opponentRematchParent.SetActive(true);
			dataFriendBattleLeagueResult.remainCountParent.SetActive(true);
			dataFriendBattleLeagueResult.waitingStart.enabled = false;
			dataFriendBattleLeagueResult.myselfReadyRematch.SetActive(false);
			dataFriendBattleLeagueResult.myselfNotReadyRematch.SetActive(false);
			dataFriendBattleLeagueResult.opponentReadyRematch.SetActive(false);
			dataFriendBattleLeagueResult.opponentNotReadyRematch.SetActive(false);

			mpb.ed.friendListType = ExternalData.FriendListType.LeagueFriendBattleResult;

			//opponent leaguerecord instancing;
			if (opponentLeagueRecordItem == null && mpb.ed.isExistOtherLeagueTeam)
			{
				opponentLeagueRecordItem = ResourceManager.CreateObject<FriendListItem>(dataFriendBattleLeagueResult.ListItemPrefab, dataFriendBattleLeagueResult.friendListItemAnchor);
			}

			//player leaguerecord instancing;
			if (playerLeagueRecordItem == null)
			{
				playerLeagueRecordItem = ResourceManager.CreateObject<FriendListItem>(dataFriendBattleLeagueResult.ListItemPrefab, dataFriendBattleLeagueResult.myselfListItemAnchor);
			}

			mpb.StartCoroutine(updateCoroutine());

			// Set after the coroutine is started, so Start never runs Initialize twice for this
			// page instance.
			isInitialized = true;
		}

		void UpdateRematch()
		{
			// Runs only between updateCoroutine opening the wait and StartOtherMatching or
			// EndRematch closing it.
			if (!isInitialized) { return; }
			if (!isSelectingRematch) { return; }

			// The deadline is ignored once the matching effect is running. Remaining time is shown
			// in whole seconds by integer division: 12,500 ms left shows 12.
			if (endTick != null)
			{
				if (endTick < System.Environment.TickCount && !isActiveMatchingEffect)
				{
					EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOverReceptionTime);
					return;
				}
				dataFriendBattleLeagueResult.remainCount.text = string.Format(mpb.ed.GetLanguageData("system_913"), (endTick - System.Environment.TickCount) / 1000);
			}

			// Branches on the local player's connection state. Disconnected ends the wait with the
			// cannot-rematch dialog. InLobby starts the timer and, if the opponent had already
			// been seen, treats being back in the lobby as the opponent leaving.
			switch (mm.CurrentPlayerState)
			{
				case MultiplayPlayer.ActionStateCode.Diconnected:
					EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleCannotRematch);
					return;
				case MultiplayPlayer.ActionStateCode.InLobby:
					StartTimeCount();
					if (isDetectedOpponent) { EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom); return; }
					break;
				case MultiplayPlayer.ActionStateCode.Entered:
				case MultiplayPlayer.ActionStateCode.Prepare:
					// In a room, the opponent effect starts once cm.IsMatchingMyTeamFinished()
					// reports true and the start request has succeeded. Before that, a room down
					// to one player after the opponent was seen ends the wait; otherwise the
					// handshake is stepped.
					StartTimeCount();
					if (!isOnOpponentEffect && cm.IsMatchingMyTeamFinished() && isConnectFinish)
					{
						StartOtherMatching();
					}
					else
					{
						if (mm.CurrentRoom.Players.Count <= 1 && isDetectedOpponent && !isActiveMatchingEffect) { EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom); return; }

						// The handshake stops after the Frr step, because StartMyMatching sets
						// ed.isMatched and a successful start request sets isConnectFinish.
						if (!isConnectFinish && !mpb.ed.isMatched)
						{
							// Steps run only while the opponent's user id is among the room's
							// players, and the switch reads the local player's sync key. On Rph,
							// the opponent counts as detected, and after accepting the host
							// answers Rpr while the guest answers Rpg. On Rpg the host, and on Rpr
							// the guest, marks the opponent ready and, if it has accepted, sends
							// Frr with the Prepare state.
							foreach (MultiplayPlayer pl in mm.CurrentRoom.Players.Values)
							{
								if (pl.UserId != mpb.ed.otherLeagueTeam.playerID.ToString()) { continue; }
								switch (mm.LocalPlayer.SyncKey)
								{
									case "Rph":
										{
											isDetectedOpponent = true;

											if (mm.IsHost)
											{
												if (isAcceptedRematch)
													SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpr");
											}
											else
											{
												if (isAcceptedRematch)
													SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpg");
											}
										}
										break;
									case "Rpg":
										if (mm.IsHost)
										{
											SetOpponentRematchReadyState(true);
											if (isAcceptedRematch)
												SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Frr", MultiplayPlayer.ActionStateCode.Prepare);
										}
										break;
									case "Rpr":
										if (!mm.IsHost)
										{
											SetOpponentRematchReadyState(true);
											if (isAcceptedRematch)
												SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Frr", MultiplayPlayer.ActionStateCode.Prepare);
										}
										break;
									case "Frr":
										// Frr needs the countdown to be running. It greys finish,
										// starts local matching, and sends the start request: the
										// host passes the opponent's player id and the stored
										// hash, while the guest passes nothing. On an OK response
										// isConnectFinish is set and the battle's opponent data is
										// built from the friend team's first character.
										if (endTick == null) { break; }
										{
											//disable finishbutton
											dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(true);
											StartMyMatching();

											//connect to host
											if (mm.IsHost)
											{
												mpb.nm.RtPvPPracticeStartHost(
													mpb.ed.otherLeagueTeam.playerID,
													mpb.ed.userInfo.hash,
													(res) =>
													{
														if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
														{
															isConnectFinish = true;

															UserInfo.OpponentPlayerData opponentPlayerData_ = new UserInfo.OpponentPlayerData();
															opponentPlayerData_.seasonId = mpb.ed.getOpenLeagueSeasonId;
															opponentPlayerData_.opponentId = mpb.ed.otherLeagueTeam.playerID;
															opponentPlayerData_.SetCharaData(mpb.ed.otherLeagueTeam.teamCharacters[0]);
															mpb.ed.opponentPlayerData = opponentPlayerData_;
														}
													},
													() =>
													{
														// Second callback given to the host request: it
														// empties userInfo.hash and saves userInfo.
														mpb.ed.userInfo.hash = string.Empty;
														mpb.ed.userInfo.Save();
													}
												);
											}
											else
											{
												//connect to guest
												mpb.nm.RtPvPPracticeStartGuest(
													(res) =>
													{
														if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
														{
															isConnectFinish = true;

															UserInfo.OpponentPlayerData opponentPlayerData_ = new UserInfo.OpponentPlayerData();
															opponentPlayerData_.seasonId = mpb.ed.getOpenLeagueSeasonId;
															opponentPlayerData_.opponentId = mpb.ed.otherLeagueTeam.playerID;
															opponentPlayerData_.SetCharaData(mpb.ed.otherLeagueTeam.teamCharacters[0]);
															mpb.ed.opponentPlayerData = opponentPlayerData_;
														}
													}
												);
											}
											// Set right after the request is sent, so the timeout
											// and the opponent-left checks are suspended while the
											// response is pending.
											isActiveMatchingEffect = true;
										}
										break;
								}
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Ends the rematch wait. It hides the mask if matching had started, saves userInfo on the
		/// host, stops the connection, and clears the flag and the deadline. A non-negative dialog
		/// type shows that dialog and moves to the friend-request page when it is closed. The -1
		/// value used by the finish button and by End shows nothing and leaves navigation to the
		/// caller.
		/// </summary>
		public void EndRematch(CommonManager.ConfirmDialogType _dialogType)
		{
			if (isActiveMatchingEffect)
			{
				dataFriendBattleLeagueResult.maskBG.enabled = false;
			}

			if (mm.IsHost)
			{
				//AutoSave
				mpb.ed.userInfo.Save();
			}

			mm.ConnectStop();
			isSelectingRematch = false;
			endTick = null;
			if (_dialogType >= 0)
			{
				cm.OpenConfirmDialog(_dialogType, closeDialogOK =>
				{
					closeDialogOK.Invoke();
					mpb.sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
				});
			}
		}

		/// <summary>
		/// Local half of matching. Setting ed.isMatched here is what closes the handshake loop in
		/// UpdateRematch.
		/// </summary>
		void StartMyMatching()
		{
			//on match effect
			dataFriendBattleLeagueResult.maskBG.enabled = true;

			//on mymatch effect
			cm.OpenLeagueMatching();
			mpb.ed.isMatched = true;
		}

		/// <summary>
		/// Opponent half of matching. Clearing isSelectingRematch stops UpdateRematch, and the
		/// update callback is removed before mm.StandbyToBattle. When the matching effect ends, a
		/// room with two or more players loads the battle scene. With one player left, the wait
		/// ends with the opponent-left dialog, but only if the opponent had been seen and matching
		/// had started.
		/// </summary>
		void StartOtherMatching()
		{
			isSelectingRematch = false;
			isOnOpponentEffect = true;
			//on othermatch effect
			mm.SetUpdateCallback(null);
			mm.StandbyToBattle();
			cm.StartLeagueMatchingEffect(() =>
			{
				if (mm.CurrentRoom.Players.Count <= 1)
				{
					//room close
					if (isDetectedOpponent && isActiveMatchingEffect) { EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom); }
				}
				else
				{
					mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
				}
			});
		}


		public void AcceptRematch()
		{
			// The waiting label appears and the button goes grey and untappable; the answer is
			// sent later by UpdateRematch.
			dataFriendBattleLeagueResult.waitingStart.enabled = true;
			isAcceptedRematch = true;
			SetMyselfRematchReadyState(true);
			dataFriendBattleLeagueResult.rematchButton.SetReady(true);
		}

		/// <summary>
		/// Fills both rows once the friend list is available, the opponent first when an opponent
		/// team exists. With interrupt data, both sides' rematch marks stay hidden and no wait is
		/// opened. Otherwise both sides show not-ready, mpb.um.ConnectMultiLeague is called, and
		/// isSelectingRematch switches UpdateRematch on. The interrupt flag in ed is cleared at the
		/// end either way, so it affects a single visit.
		/// </summary>
		IEnumerator updateCoroutine()
		{
			while (mpb.nm.friendListData == null || mpb.nm.friendListData.friend_list == null)
			{
				yield return null;
			}

			if (mpb.ed.isExistOtherLeagueTeam)
			{
				//instancing prefabs
				while (opponentLeagueRecordItem == null)
				{
					yield return null;
				}

				//opponent listitem settings
				opponentLeagueRecordItem.gameObject.SetActive(true);
				SetTeamItem(opponentLeagueRecordItem, mpb.ed.otherLeagueTeam);

				if (isExistInterruptData)
				{
					dataFriendBattleLeagueResult.opponentReadyRematch.SetActive(false);
					dataFriendBattleLeagueResult.opponentNotReadyRematch.SetActive(false);
				}
				else
				{
					SetOpponentRematchReadyState(false);
				}
			}

			//player listitem settings
			while (playerLeagueRecordItem == null)
			{
				yield return null;
			}

			playerLeagueRecordItem.gameObject.SetActive(true);
			SetTeamItem(playerLeagueRecordItem, mpb.ed.myLeagueTeam);

			if (isExistInterruptData)
			{
				dataFriendBattleLeagueResult.myselfReadyRematch.SetActive(false);
				dataFriendBattleLeagueResult.myselfNotReadyRematch.SetActive(false);
			}
			else
			{
				SetMyselfRematchReadyState(false);
			}

			if (isExistInterruptData)
			{
				isSelectingRematch = false;
			}
			else
			{
				mpb.um.ConnectMultiLeague("_FR0000");
				isSelectingRematch = true;
				yield return null;
			}

			mpb.ed.isExistFriendBattleInterruptData = false;
		}

		void SetMyselfRematchReadyState(bool _ready)
		{
			dataFriendBattleLeagueResult.myselfReadyRematch.SetActive(_ready);
			dataFriendBattleLeagueResult.myselfNotReadyRematch.SetActive(!_ready);
		}

		void SetOpponentRematchReadyState(bool _ready)
		{
			dataFriendBattleLeagueResult.opponentReadyRematch.SetActive(_ready);
			dataFriendBattleLeagueResult.opponentNotReadyRematch.SetActive(!_ready);
		}

		void SetTeamItem(FriendListItem teamItem, ExternalData.LeagueTeam teamData)
		{
			// Builds the FriendData for a team row from the name and first character, rank, title
			// and frame ids. It fills a six-slot character array in which slots past the team's
			// length, or holding null, stay empty. teamCharacters must have at least one entry.
			Net.FriendData _data = new Net.FriendData(teamData.playerName, teamData.teamCharacters[0]);
			_data.player_rank = teamData.playerRank;
			_data.rtpvp_title_id = teamData.titleId;
			_data.rtpvp_frame_id = teamData.frameId;
			_data.charas = new Net.CharaData[6];
			for (int i = 0; i < 6; i++)
			{
				if (i < teamData.teamCharacters.Length && teamData.teamCharacters[i] != null)
				{
					_data.charas[i] = teamData.teamCharacters[i];
				}
			}
			teamItem.SetFriendState(_data, new Unit[] { });
		}

		void StartTimeCount()
		{
			// The countdown starts only once. The deadline is now plus
			// friendBattleRematchSelectSecond seconds, so 30 gives TickCount + 30000. Then the
			// label is shown, the rematch button made tappable and finish enabled. Later calls do
			// nothing until EndRematch clears endTick.
			if (endTick == null)
			{
				endTick = System.Environment.TickCount + mpb.ed.playerParamInfo.friendBattleRematchSelectSecond * 1000;
				dataFriendBattleLeagueResult.remainCount.enabled = true;
				dataFriendBattleLeagueResult.rematchButton.SetReady(false);
				dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(false);
			}
		}
	}

	/// <summary>
	/// Inspector references for the friend-battle friend-request page: the anchor and prefab for
	/// the opponent record, and the Next button.
	/// </summary>
	[System.Serializable]
	public class DataLeagueFriendBattleResultFriendRequest
	{
		public Transform friendListItemAnchor;
		public GameObject leagueRecordItemPrefab;
		public CommonButtonSetting nextButton;
	}

	/// <summary>
	/// Page shown after leaving a friend-battle result: a single opponent record from which a
	/// friend request can be made.
	/// </summary>
	[System.Serializable]
	public class PageLeagueFriendBattleResultFriendRequest : PageBase
	{
		///<summary>対戦相手のリーグ情報項目</summary>
		LeagueMatchingRecordItem opponentLeagueRecordItem;
		InfiniteScrollLeagueMatchingRecordListItem listItem;
		///<summary>実ユーザーのリーグ情報項目</summary>
		FriendListItem playerLeagueRecordItem;

		bool isInitialized = false;

		DataLeagueFriendBattleResultFriendRequest dataFriendBattleLeagueResultFriendRequest
		{
			get
			{
				return lrpm.dataFriendBattleLeagueResultFriendRequest;
			}
		}

		MultiplayManager mm
		{
			get
			{
				return SingleObject<MultiplayManager>.instance;
			}
		}

		public PageLeagueFriendBattleResultFriendRequest(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			if (!isInitialized)
			{
				Initialize();
			}
		}

		public override void Update()
		{
			base.Update();
		}

		public override void End()
		{
			base.End();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// In friend battles, only this page answers true for the friend-request confirm mode.
			// PageLeagueResultReward answers true for it in all other battles, so exactly one of
			// the two claims it.
			return transitMode == TransitMode.LeagueResult_FriendBattleFriendRequest
				|| (transitMode == TransitMode.LeagueResult_FriendRequestConfirm && mpb.ed.isFriendBattle);
		}

		void Initialize()
		{
			mpb.StartCoroutine(updateCoroutine());
		}

		IEnumerator updateCoroutine()
		{
			// Waits for the friend list before reading ed.GetFriendData for the favourite flag.
			// The record's collider stays off until SetMatchingRecordItem has filled it, so it
			// cannot be tapped half-filled. Without an opponent team, no record is built.
			while (mpb.nm.friendListData == null || mpb.nm.friendListData.friend_list == null)
			{
				yield return null;
			}

			Net.FriendData opponentData = new Net.FriendData();

			//opponent leaguerecord instancing;
			if (opponentLeagueRecordItem == null && mpb.ed.isExistOtherLeagueTeam)
			{
				opponentData.SetParam(mpb.ed.otherLeagueTeam.playerID, mpb.ed.otherLeagueTeam.playerRank, mpb.ed.otherLeagueTeam.playerName, mpb.ed.otherLeagueTeam.frameId, mpb.ed.otherLeagueTeam.teamCharacters, mpb.ed.GetFriendData(mpb.ed.otherLeagueTeam.playerID).favorite_flag);
				mpb.ed.friendListType = ExternalData.FriendListType.LeagueFriendBattleResultFriendRequest;
				listItem = ResourceManager.CreateObject<InfiniteScrollLeagueMatchingRecordListItem>(dataFriendBattleLeagueResultFriendRequest.leagueRecordItemPrefab, dataFriendBattleLeagueResultFriendRequest.friendListItemAnchor);
				listItem.record = new InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord(opponentData, (int)mpb.ed.leagueResultData.result);
				listItem.SetBoxCollider(false);
			}

			if (mpb.ed.isExistOtherLeagueTeam)
			{
				while (listItem == null) { yield return null; }
				opponentLeagueRecordItem = listItem.getLeagueMatchingRecordItem;
				opponentLeagueRecordItem.SetMatchingRecordItem(opponentData, mpb.ed.otherLeagueTeam.titlePoint);
				listItem.SetBoxCollider(true);
			}
			isInitialized = true;
		}
	}

	/// <summary>
	/// Inspector references for the reward page: the three blocks with their gain, campaign and
	/// total labels, the detail buttons, the plate and record anchors and prefabs, the effect
	/// object, and the skip collider.
	/// </summary>
	[System.Serializable]
	public class DataPageLeagueResultReward
	{
		[SerializeField] public LeagueResultIssue resultIssue;

		public GameObject rankObject;
		public GameObject coinObject;
		public GameObject titleObject;
		public GameObject nextButton;

		public UILabel getRankPointLabel;
		public UILabel rankPointCampaignLabel;
		public UILabel rankOrderLabel;
		public UILabel rankPointLabel;
		public UILabel getCoinLabel;
		public UILabel coinCampaignLabel;
		public UILabel coinLabel;
		public UILabel getTitlePointLabel;
		public UILabel titlePointCampaignLabel;
		public UILabel titlePointLabel;
		public UILabel nextTitlePointLabel;
		public UILabel noticeLabel;
		public GameObject rankUpArrow;
		public UISlider titlePointSlider;

		public GameObject rankDetailButton;
		public GameObject coinDetailButton;
		public GameObject titleDetailButton;

		public UIWidget maskBg;
		public Transform leaguePlateAnchor;
		public Transform friendListItemAnchor;
		public GameObject uxEffextObject;
		public BoxCollider skipColiider;

		public GameObject leaguePlatePrefab;
		public GameObject leagueRecordItemPrefab;
		public ParticleSystem particlePrefab;
	}


	/// <summary>
	/// Reward page. Start reads the result once. It picks the per-result point totals and campaign
	/// rates, decides promotion or relegation from the title ids, shows the labels at their
	/// pre-battle values, computes the title progress bar, builds the two league plates and the
	/// opponent row, and starts updateCoroutine. That coroutine animates each stage in order and
	/// shows the Next button at the end.
	/// </summary>
	[System.Serializable]
	public class PageLeagueResultReward : PageBase
	{
		/// <summary>
		/// Last entry of ed.u_rtpvp, taken in Start; it supplies the new title id, title points and
		/// ranking.
		/// </summary>
		Net.RtPvPData receiveResultData;
		bool isInitialized = false;
		/// <summary>
		/// isSkip makes the next countUpLabel call finish at once. skipEffects sets it, and on a
		/// reload it is set before every stage.
		/// </summary>
		bool isSkip = false;
		/// <summary>
		/// isReload is set when ed.resultOpponentFriendData is non-null at Start. Every stage is
		/// then shown completed, with no particles or effects.
		/// </summary>
		bool isReload = false;
		/// <summary>
		/// isRaising and isDemoted never both hold: raising needs a result other than a loss and a
		/// higher title id, while demotion needs a loss and a lower title id.
		/// </summary>
		bool isDemoted = false;
		bool isRaising = false;
		UIWidget[] plateWidget;
		LeagueMatchingRecordItem leagueRecordItem;

		uint getRankPoint;
		uint getCoinNumber;
		uint getTitlePoint;
		ushort rankCampaignRate;
		ushort coinCampaignRate;
		ushort titleCampaignRate;
		/// <summary>
		/// Fields for the title bar. baseTitlePoint and nextTitlePoint are the thresholds at each
		/// end of the bar, needTitlePoint is the number of points missing before the battle, and
		/// denominator and numerator are the bar's length and filled part.
		/// </summary>
		uint nextTitlePoint;
		uint baseTitlePoint;
		uint needTitlePoint;
		uint denominator;
		uint numerator;

		DataPageLeagueResultReward dataLeagueResultReward
		{
			get
			{
				return lrpm.dataPageLeagueResultReward;
			}
		}

		List<ParticleSystem> particles;
		InfiniteScrollLeagueMatchingRecordListItem listItem;

		public PageLeagueResultReward(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// Start runs its setup only once per page instance, so returning from the detail or
			// confirm pages does not replay it.
			if (isInitialized) { return; }
			isInitialized = true;

			if (mpb.ed.resultOpponentFriendData != null)
			{
				isReload = true;
			}
			// Keeps the last value enumerated; the checks below need at least one entry.
			foreach (Net.RtPvPData data in mpb.ed.u_rtpvp.Values)
			{
				receiveResultData = data;
			}
			if (mpb.ed.leagueResultData.result != GameConfig.LeagueResultType.Lose && receiveResultData.title_id > mpb.ed.leagueResultData.preTitleId)
			{
				isRaising = true;
			}
			if (mpb.ed.leagueResultData.result == GameConfig.LeagueResultType.Lose && receiveResultData.title_id < mpb.ed.leagueResultData.preTitleId)
			{
				isDemoted = true;
			}

			//init
			dataLeagueResultReward.resultIssue.Initialize();

			switch (mpb.ed.leagueResultData.result)
			{
				case GameConfig.LeagueResultType.Win:
					getRankPoint = mpb.ed.win_result_info.ranking_pt.total_pt;
					getCoinNumber = mpb.ed.win_result_info.jewel_special.total_pt;
					getTitlePoint = mpb.ed.win_result_info.title_pt.total_pt;
					rankCampaignRate = mpb.ed.win_result_info.ranking_pt.camp_b;
					coinCampaignRate = mpb.ed.win_result_info.jewel_special.camp_b;
					titleCampaignRate = mpb.ed.win_result_info.title_pt.camp_b;
					break;
				case GameConfig.LeagueResultType.Lose:
					getRankPoint = mpb.ed.lose_result_info.ranking_pt.total_pt;
					getCoinNumber = mpb.ed.lose_result_info.jewel_special.total_pt;
					getTitlePoint = mpb.ed.lose_result_info.title_pt.total_pt;
					rankCampaignRate = mpb.ed.lose_result_info.ranking_pt.camp_b;
					coinCampaignRate = mpb.ed.lose_result_info.jewel_special.camp_b;
					// A loss gets no title campaign rate, so its title campaign label is hidden.
					titleCampaignRate = 0;
					break;
				case GameConfig.LeagueResultType.Draw:
					getRankPoint = mpb.ed.draw_result_info.ranking_pt.total_pt;
					getCoinNumber = mpb.ed.draw_result_info.jewel_special.total_pt;
					getTitlePoint = mpb.ed.draw_result_info.title_pt.total_pt;
					rankCampaignRate = mpb.ed.draw_result_info.ranking_pt.camp_b;
					coinCampaignRate = mpb.ed.draw_result_info.jewel_special.camp_b;
					titleCampaignRate = mpb.ed.draw_result_info.title_pt.camp_b;
					break;
			}


			// Outside the ranking period, the rank block is hidden and the blocks below it are
			// shifted up by shiftObjectPosToOffSeason. The activeSelf check prevents the shift
			// from being applied twice.
			if (!mpb.ed.leagueResultData.isOpenRanking && dataLeagueResultReward.rankObject.activeSelf)
			{
				dataLeagueResultReward.rankObject.SetActive(false);
				shiftObjectPosToOffSeason(dataLeagueResultReward.coinObject.transform);
				shiftObjectPosToOffSeason(dataLeagueResultReward.titleObject.transform);
				shiftObjectPosToOffSeason(dataLeagueResultReward.friendListItemAnchor);
				shiftObjectPosToOffSeason(dataLeagueResultReward.noticeLabel.gameObject.transform);
			}

			// Gains start at zero and totals at their pre-battle values; the count-ups add to
			// these. Here rank points are capped for display at 99999999 and title points at
			// 9999999.
			dataLeagueResultReward.getRankPointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), 0);
			dataLeagueResultReward.getCoinLabel.text = "0";
			dataLeagueResultReward.getTitlePointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), 0);
			SetCampaignLable(dataLeagueResultReward.rankPointCampaignLabel, rankCampaignRate);
			SetCampaignLable(dataLeagueResultReward.coinCampaignLabel, coinCampaignRate);
			SetCampaignLable(dataLeagueResultReward.titlePointCampaignLabel, titleCampaignRate);
			ulong prevRank = mpb.ed.leagueResultData.preRanking;
			// A previous ranking of 0 means unranked and is shown as "-".
			dataLeagueResultReward.rankOrderLabel.text = string.Format(mpb.ed.GetLanguageData("common_name_423"), prevRank != 0 ? prevRank.ToString() : "-");
			dataLeagueResultReward.rankUpArrow.SetActive(false);
			UILabel userTotalLabel = dataLeagueResultReward.rankPointLabel;
			UILabel leagueTotalLabel = dataLeagueResultReward.coinLabel;
			UILabel titleTotalLabel = dataLeagueResultReward.titlePointLabel;
			string pointFormat = mpb.ed.GetLanguageData("system_664");
			userTotalLabel.text = string.Format(pointFormat, System.Math.Min(mpb.ed.leagueResultData.preRankPoint, 99999999u).ToString());
			leagueTotalLabel.text = mpb.ed.getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem_Special).ToString();
			titleTotalLabel.text = string.Format(pointFormat, System.Math.Min(mpb.ed.leagueResultData.preTitlePoint, 9999999u).ToString());


			// Normal case, with sample thresholds: if GetLeagueNecessaryTitlePoint returns 1000
			// for the current title and 1500 for the next, and the player had 1200, then
			// needTitlePoint is 300, denominator 500, numerator 200, and the bar starts at 0.4.
			// Raising measures to the threshold above the new title, and demotion spans from the
			// new title up to the old title's threshold. Points past the threshold give a need of
			// 0 instead of wrapping.
			if (isRaising)
			{
				baseTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(mpb.ed.leagueResultData.preTitleId);
				nextTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(receiveResultData.title_id + 1);
				needTitlePoint = nextTitlePoint >= mpb.ed.leagueResultData.preTitlePoint ? nextTitlePoint - mpb.ed.leagueResultData.preTitlePoint : 0;
			}
			else if (isDemoted)
			{
				baseTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(receiveResultData.title_id);
				nextTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(mpb.ed.leagueResultData.preTitleId);
				uint nextNowTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(mpb.ed.leagueResultData.preTitleId + 1);
				needTitlePoint = nextNowTitlePoint >= mpb.ed.leagueResultData.preTitlePoint ? nextNowTitlePoint - mpb.ed.leagueResultData.preTitlePoint : 0;
			}
			else
			{
				baseTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(mpb.ed.leagueResultData.preTitleId);
				nextTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(mpb.ed.leagueResultData.preTitleId + 1);
				needTitlePoint = nextTitlePoint >= mpb.ed.leagueResultData.preTitlePoint ? nextTitlePoint - mpb.ed.leagueResultData.preTitlePoint : 0;
			}

			dataLeagueResultReward.nextTitlePointLabel.text = string.Format(pointFormat, System.Math.Min(needTitlePoint, 99999999u).ToString());
			dataLeagueResultReward.noticeLabel.enabled = (mpb.ed.leagueResultData.result == GameConfig.LeagueResultType.Lose);
			denominator = nextTitlePoint - baseTitlePoint;
			// A need of 0 means the threshold was already reached, so the bar starts full.
			numerator = needTitlePoint != 0 ? (denominator - needTitlePoint) : denominator;
			//zero safety
			float sliderValue = (denominator == 0) ? 0 : numerator / (float)denominator;
			dataLeagueResultReward.titlePointSlider.value = Mathf.Clamp01(sliderValue);

			//plate
			if (plateWidget == null)
			{
				// The two plates are built once. Index 0 shows the old title and starts visible;
				// index 1 shows the new title and starts transparent. Their sprite and labels sit
				// just above maskBg's depth. The UIWidget added to each plate root provides the
				// alpha that swaps them after a promotion or relegation.
				plateWidget = new UIWidget[2];

				int plateDepth = dataLeagueResultReward.maskBg.depth + 1;
				for (int i = 0; i < plateWidget.Length; i++)
				{
					LeagueLeaguePlate _plate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataLeagueResultReward.leaguePlatePrefab, dataLeagueResultReward.leaguePlateAnchor);
					_plate.SetLeaguePlate(receiveResultData.rtpvp_id, i == 0 ? mpb.ed.leagueResultData.preTitleId : receiveResultData.title_id);
					_plate.leaguePlateSprite.depth = plateDepth;
					_plate.leagueLabel.depth = plateDepth + 1;
					_plate.titleLabel.depth = plateDepth + 2;

					plateWidget[i] = _plate.gameObject.AddComponent<UIWidget>();
					plateWidget[i].alpha = i != 0 ? 0f : 1f;
				}
			}

			//listItem
			//>OpponentInfo
			Net.FriendData _opponentData = new Net.FriendData();
			//opponent leaguerecord instancing;
			if (leagueRecordItem == null && mpb.ed.isExistOtherLeagueTeam)
			{
				// The opponent row is built once, when an opponent team exists. Otherwise
				// _opponentData stays empty and updateCoroutine skips the row.
				_opponentData.SetParam(mpb.ed.otherLeagueTeam.playerID, mpb.ed.otherLeagueTeam.playerRank, mpb.ed.otherLeagueTeam.playerName, mpb.ed.otherLeagueTeam.frameId, mpb.ed.otherLeagueTeam.teamCharacters, mpb.ed.GetFriendData(mpb.ed.otherLeagueTeam.playerID).favorite_flag);
				mpb.ed.friendListType = ExternalData.FriendListType.LeagueResultRequest;
				listItem = ResourceManager.CreateObject<InfiniteScrollLeagueMatchingRecordListItem>(dataLeagueResultReward.leagueRecordItemPrefab, dataLeagueResultReward.friendListItemAnchor);
				listItem.record = new InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord(_opponentData, (int)mpb.ed.leagueResultData.result);
			}

			//skip
			dataLeagueResultReward.nextButton.SetActive(false);
			dataLeagueResultReward.skipColiider.enabled = true;

			//particle
			particles = new List<ParticleSystem>();
			mpb.StartCoroutine(updateCoroutine(_opponentData));
		}

		public override void End()
		{
			// Destroys every particle spawned by the count-ups and the rank-up, then drops the
			// list before the base End.
			if (particles != null)
			{
				for (int i = 0; i < particles.Count; i++)
				{
					if (particles[i] != null)
					{
						GameObject.Destroy(particles[i].gameObject);
						particles[i] = null;
					}
				}
				particles = null;
			}
			base.End();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Answers true for the reward, detail, result-advice and tutorial-battle modes, and
			// for the friend-request confirm mode outside friend battles.
			return transitMode == TransitMode.LeagueResult_Reward ||
					transitMode == TransitMode.LeagueResult_RewardDetail ||
					transitMode == TransitMode.LeagueResult_ResultAdvice ||
					transitMode == TransitMode.LeagueResult_FriendRequestConfirm && !mpb.ed.isFriendBattle ||
					TransitMode.LeagueResult_TutorialBattle == transitMode;
		}

		/// <summary>
		/// Stage order: opponent row; wait for the page to finish coming in; rank points and rank
		/// order, only if the rank block is shown; coins; promotion or relegation effect; title
		/// points with the remaining-points label and the bar; promotion challenge effect; Next.
		/// Each count-up loop yields a frame per step until countUpLabel reports that it has
		/// finished.
		/// </summary>
		IEnumerator updateCoroutine(Net.FriendData opponentData)
		{
			if (mpb.ed.isExistOtherLeagueTeam)
			{
				while (listItem == null) { yield return null; }
				leagueRecordItem = listItem.getLeagueMatchingRecordItem;
				leagueRecordItem.SetMatchingRecordItem(opponentData, mpb.ed.otherLeagueTeam.titlePoint);
			}

			bool isWaiting = false;

			// Reuses the MixUXcontroller on the effect object, or adds one. It starts hidden and
			// is shown for each effect that plays.
			MixUXcontroller uxEffect = dataLeagueResultReward.uxEffextObject.GetComponent<MixUXcontroller>() ?? dataLeagueResultReward.uxEffextObject.AddComponent<MixUXcontroller>();
			uxEffect.cachedGameObject.SetActive(false);
			uxEffect.StartUp();

			// Polls every 0.2 s until the page is in and its tweens have finished, so counting
			// does not start during the transition.
			while (!isPageIn || isTweenActive())
			{
				yield return new WaitForSeconds(0.2f);
			}

			bool isEffectRun;
			string pointFormat;
			int nowValue;
			int totalValue;
			if (dataLeagueResultReward.rankObject.activeSelf)
			{
				// On a reload, isSkip is set again before each stage, because the callback that
				// countUpLabel passes clears it.
				if (isReload) { isSkip = true; }
				isEffectRun = true;
				pointFormat = mpb.ed.GetLanguageData("system_664");
				nowValue = 0;
				totalValue = (int)mpb.ed.leagueResultData.preRankPoint;
				while (isEffectRun)
				{
					isEffectRun = !countUpLabel(0, ref nowValue, (int)getRankPoint, ref totalValue, pointFormat, dataLeagueResultReward.getRankPointLabel, dataLeagueResultReward.rankPointLabel, !isReload);
					yield return null;
				}
				yield return new WaitForSeconds(0.1f);

				if (isReload) { isSkip = true; }
				isEffectRun = true;
				ulong preRank = mpb.ed.leagueResultData.preRanking;
				ulong nowRank = receiveResultData.ranking;
				// Rank-up examples: moving from 120 to 95 shows the arrow, and a first ranking
				// (previous 0, new 300) also counts. A new ranking of 0 never shows the arrow and
				// is shown as "-". A particle is spawned at the label only outside a reload.
				bool isRankup = nowRank != 0 && (nowRank < preRank || preRank == 0);
				dataLeagueResultReward.rankOrderLabel.text = string.Format(mpb.ed.GetLanguageData("common_name_423"), nowRank != 0 ? nowRank.ToString() : "-");
				dataLeagueResultReward.rankUpArrow.SetActive(isRankup);
				if (isRankup && !isReload)
				{
					particles.Add(GameObject.Instantiate(dataLeagueResultReward.particlePrefab));
					particles[particles.Count - 1].transform.position = dataLeagueResultReward.rankOrderLabel.transform.position;
					yield return new WaitForSeconds(0.2f);
				}
				else
				{
					yield return null;
				}
			}

			if (isReload) { isSkip = true; }
			isEffectRun = true;
			nowValue = 0;
			totalValue = (int)mpb.ed.leagueResultData.preLeagueCoin;
			while (isEffectRun)
			{
				isEffectRun = !countUpLabel(0, ref nowValue, (int)getCoinNumber, ref totalValue, string.Empty, dataLeagueResultReward.getCoinLabel, dataLeagueResultReward.coinLabel, !isReload);
				yield return null;
			}

			// Promotion effects play only in title or league promotion battles. For a league
			// promotion both plates go to the effect. For a title promotion only plate 0 is
			// passed, and the plates are swapped in the completion callback. isWaiting holds the
			// coroutine until that callback runs; on a reload the swap happens at once.
			if (mpb.ed.leagueResultData.battleKind == ExternalData.LeagueBattleKind.TitlePromotion || mpb.ed.leagueResultData.battleKind == ExternalData.LeagueBattleKind.LeaguePromotion)
			{
				if (isRaising)
				{
					if (mpb.ed.leagueResultData.battleKind == ExternalData.LeagueBattleKind.LeaguePromotion && !mpb.ed.leagueResultData.isOpenRanking)
					{
						// During an off-season league promotion, the effect object is shifted up
						// like the other blocks; its local position is reset to zero after the
						// wait.
						shiftObjectPosToOffSeason(dataLeagueResultReward.uxEffextObject.transform);
					}
					if (!isReload)
					{
						isWaiting = true;
						uxEffect.cachedGameObject.SetActive(true);
						uxEffect.PlayLeaguePromotionSuccessUX(plateWidget[0], mpb.ed.leagueResultData.battleKind != ExternalData.LeagueBattleKind.LeaguePromotion ? null : plateWidget[1], dataLeagueResultReward.maskBg, () =>
						{
							isWaiting = false;
							if (mpb.ed.leagueResultData.battleKind != ExternalData.LeagueBattleKind.LeaguePromotion)
							{
								//plate display
								plateWidget[0].alpha = 0;
								plateWidget[1].alpha = 1;
							}
						});
					}
					else
					{
						plateWidget[0].alpha = 0;
						plateWidget[1].alpha = 1;
					}
				}
			}

			if (isDemoted)
			{
				// Relegation swaps to the new plate after PlayRelegationUX calls back; on a reload
				// the swap happens immediately.
				if (!isReload)
				{
					isWaiting = true;
					uxEffect.cachedGameObject.SetActive(true);
					uxEffect.PlayRelegationUX(() =>
					{
						isWaiting = false;
						//plate display
						plateWidget[0].alpha = 0;
						plateWidget[1].alpha = 1;
					});
				}
				else
				{
					plateWidget[0].alpha = 0;
					plateWidget[1].alpha = 1;
				}
			}
			while (isWaiting)
			{
				yield return null;
			}
			dataLeagueResultReward.uxEffextObject.transform.localPosition = Vector3.zero;

			UILabel userTotalLabel = dataLeagueResultReward.titlePointLabel;
			isEffectRun = true;
			nowValue = 0;
			totalValue = (int)System.Math.Min(mpb.ed.leagueResultData.preTitlePoint, 99999999u);
			pointFormat = mpb.ed.GetLanguageData("system_664");
			// A loss counts title points downward. Negating the unsigned getTitlePoint yields a
			// long, so the int cast turns 30 points into -30.
			int toValue = (int)(mpb.ed.leagueResultData.result == GameConfig.LeagueResultType.Lose ? -getTitlePoint : getTitlePoint);
			// The remaining-points label counts from needTitlePoint toward nextTo: a need of 300
			// with a gain of 120 ends at 180. If the new total reaches the next threshold without
			// a demotion, it ends at 0. If the need was already 0, it starts again from 1 and
			// counts to the gap between nextTitlePoint and the new total; the 1 keeps the nextNow
			// > 0 guard open.
			int nextFrom = (int)needTitlePoint;
			int nextNow = nextFrom;
			int nextTo = receiveResultData.title_pt <= 0 ? (int)nextTitlePoint : nextFrom - toValue;
			if (receiveResultData.title_pt >= nextTitlePoint && !isDemoted) { nextTo = 0; }
			else if (nextFrom == 0)
			{
				nextTo = (int)(nextTitlePoint - receiveResultData.title_pt);
				nextFrom = 1;
				nextNow = 1;
			}
			// Threshold of the title held after the battle. Once the running total is at or below
			// it the remaining count is zeroed, and in a battle with no promotion or relegation
			// the loop stops there.
			uint needNowTile = mpb.ed.GetLeagueNecessaryTitlePoint(receiveResultData.title_id);
			while (isEffectRun)
			{
				if (isReload) { isSkip = true; }
				isEffectRun = !countUpLabel(0, ref nowValue, toValue, ref totalValue, pointFormat, dataLeagueResultReward.getTitlePointLabel, userTotalLabel, !isReload);
				if (nextNow > 0)
				{
					countUpLabel(nextFrom, ref nextNow, nextTo, ref totalValue, pointFormat, dataLeagueResultReward.nextTitlePointLabel, null, false);
				}

				// The total label is pinned at 99999999 or 0 when the running total passes those
				// bounds. Nulling the local stops any further writes to it, including the ones
				// countUpLabel would make.
				if (userTotalLabel != null)
				{
					if (totalValue > 99999999)
					{
						userTotalLabel.text = string.Format(pointFormat, 99999999);
						userTotalLabel = null;
					}

					if (totalValue < 0)
					{
						totalValue = 0;
						userTotalLabel.text = string.Format(pointFormat, 0);
						userTotalLabel = null;
					}
				}

				if (totalValue > needNowTile)
				{
					if (nextNow < 0)
					{
						dataLeagueResultReward.nextTitlePointLabel.text = string.Format(pointFormat, 0);
						nextNow = nextFrom - toValue;
					}
				}
				else
				{
					nextNow = 0;
					if (!isDemoted && !isRaising)
					{
						isEffectRun = false;
						nextTo = (int)(denominator - nextNow);
					}
				}

				// For a relegation, once the remaining count overshoots the bar length or the loop
				// ends, it restarts at 1 and counts toward denominator minus the new points above
				// baseTitlePoint.
				if (isDemoted)
				{
					if (nextNow > denominator || !isEffectRun)
					{
						nextFrom = 1;
						nextNow = 1;
						nextTo = (int)(denominator - (receiveResultData.title_pt - baseTitlePoint));
					}
				}

				// On the last pass, the gain, total and remaining labels are written with their
				// final values, so the last frame shows exact numbers however far the count got.
				if (!isEffectRun)
				{
					nextNow = nextTo;
					dataLeagueResultReward.getTitlePointLabel.text = string.Format(pointFormat, toValue);
					dataLeagueResultReward.titlePointLabel.text = string.Format(pointFormat, receiveResultData.title_pt);
					dataLeagueResultReward.nextTitlePointLabel.text = string.Format(pointFormat, nextNow);
				}
				// The bar shows the part of the span already covered: a span of 500 with 180
				// remaining gives 0.64. A running total and new title points that are both 0 force
				// it empty.
				float sliderValue = (denominator == 0) ? 0 : (denominator - (float)nextNow) / denominator;

				if (totalValue == 0 && receiveResultData.title_pt == 0) { sliderValue = 0; }
				dataLeagueResultReward.titlePointSlider.value = Mathf.Clamp01(sliderValue);
				yield return null;
			}
			// Outside a reload, the promotion challenge effect plays when the new points exceed
			// the next threshold and the new title is below the selected league's last title.
			if (!isReload && receiveResultData.title_pt > nextTitlePoint && receiveResultData.title_id < mpb.ed.selectedLeagueLastTitleId)
			{
				if (!mpb.ed.leagueResultData.isOpenRanking)
				{
					shiftObjectPosToOffSeason(dataLeagueResultReward.uxEffextObject.transform);
				}
				uxEffect.cachedGameObject.SetActive(true);
				uxEffect.PlayPromotionChallengeUX();
			}

			//skip
			dataLeagueResultReward.nextButton.SetActive(true);
			dataLeagueResultReward.skipColiider.enabled = false;
		}

		bool countUpLabel(int from, ref int now, int to, ref int total, string format, UILabel nowLabel, UILabel totalLabel, bool isParticle = true)
		{
			// Wraps BattleResultPageManager.countUpRewardLabel with this page's skip flag. The
			// total label is updated only when one is passed. The first callback spawns a particle
			// at the gain label when isParticle is set, and the second clears isSkip. The gauge
			// sound plays on every call that has not finished. Returns true when the count is
			// done; callers loop on the negation.
			bool isFinish = BattleResultPageManager.countUpRewardLabel
			(
				isSkip,
				from,
				ref now,
				to,
				ref total,
				format,
				nowLabel,
				totalLabel,
				totalLabel != null,
				() =>
				{
					if (isParticle)
					{
						particles.Add(GameObject.Instantiate(dataLeagueResultReward.particlePrefab));
						particles[particles.Count - 1].transform.position = nowLabel.transform.position;
					}
				},
				() =>
				{
					isSkip = false;
				}
			);
			//SE
			if (!isFinish)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
			}
			return isFinish;
		}

		public void skipEffects()
		{
			isSkip = true;
		}

		/// <summary>
		/// Moves a block up by 265 local units. It is applied to each block below the rank block
		/// when the ranking is closed.
		/// </summary>
		static void shiftObjectPosToOffSeason(Transform trans)
		{
			Vector3 _temp = trans.localPosition;
			_temp.y = _temp.y + 265f;
			trans.localPosition = _temp;
		}
	}

	/// <summary>
	/// Inspector references for the detail page: heading, total and notice labels, one anchor per
	/// DetailMode, and the large and small row prefabs.
	/// </summary>
	[System.Serializable]
	public class DataPageLeagueResultRewardDetail
	{
		public UILabel pageTitle;
		public UILabel totalTitle;
		public UILabel totalValue;
		public UILabel campaignLabel;
		public UILabel noticeLabel;

		public Transform rankAnchor;
		public Transform coinAnchor;
		public Transform titleAnchor;

		public GameObject itemPrefab;
		public GameObject itemSmallPrefab;
	}

	/// <summary>
	/// One row of a detail list; a null entry in the list stands for a gap. The int overload
	/// negates directly. The uint overload negates through a long and truncates back in the default
	/// unchecked context, so 5 with isNegate gives -5. A value of 0 is shown as empty text.
	/// </summary>
	private class DetailData
	{
		public string title;
		public int value;
		public string valueFormat;

		public DetailData(string _title, int _value, string _format = null, bool isNegate = false)
		{
			title = _title;
			value = isNegate ? -_value : _value;
			valueFormat = _format;
		}

		public DetailData(string _title, uint _value, string _format = null, bool isNegate = false)
		{
			title = _title;
			value = (int)(isNegate ? (uint)-_value : _value);
			valueFormat = _format;
		}
	}

	/// <summary>
	/// Breakdown page for the mode chosen on the reward page. Start sets the heading and total
	/// label from the lookup tables and fills one anchor. Each anchor keeps its rows after the
	/// first build, so reopening a mode reuses them, and switching modes only changes which anchor
	/// is active.
	/// </summary>
	[System.Serializable]
	public class PageLeagueResultRewardDetail : PageBase
	{
		public PageLeagueResultRewardDetail(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		DataPageLeagueResultRewardDetail dataLeagueResultRewardDetail
		{
			get
			{
				return lrpm.dataPageLeagueResultRewardDetail;
			}
		}

		public override void Start()
		{
			base.Start();
			// A system collider is enabled while this page is on; End disables it again.
			cm.pageManager.dataPageCommon.SystemColliderEnable(true);

			//title
			dataLeagueResultRewardDetail.pageTitle.text = mpb.ed.GetLanguageData(titleLngId[lrpm.detailMode]);
			dataLeagueResultRewardDetail.totalTitle.text = mpb.ed.GetLanguageData(totalLngId[lrpm.detailMode]);

			switch (lrpm.detailMode)
			{
				case DetailMode.Rank:
					SetRankPointInfo();
					break;
				case DetailMode.Coin:
					SetCoinInfo();
					break;
				case DetailMode.Title:
					SetTitlePointInfo();
					break;
			}
		}

		public override void End()
		{
			base.End();
			cm.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_RewardDetail == transitMode;
		}

		void SetRankPointInfo()
		{
			dataLeagueResultRewardDetail.rankAnchor.gameObject.SetActive(true);
			dataLeagueResultRewardDetail.coinAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.titleAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.noticeLabel.enabled = false;

			string headText = getIssueText(mpb.ed.leagueResultData.result);
			Net.RankPtWinData detailInfo = null;

			// A win uses the server's ranking object directly. A loss or draw copies only the
			// base, benefit, campaign and total into a new RankPtWinData, so the other bonus rows
			// show whatever a new instance starts with.
			switch (mpb.ed.leagueResultData.result)
			{
				case GameConfig.LeagueResultType.Win:
					detailInfo = mpb.ed.win_result_info.ranking_pt;
					break;
				case GameConfig.LeagueResultType.Lose:
					detailInfo = new Net.RankPtWinData();
					detailInfo.base_pt = mpb.ed.lose_result_info.ranking_pt.base_pt;
					detailInfo.benefit_b = mpb.ed.lose_result_info.ranking_pt.benefit_b;
					detailInfo.camp_b = mpb.ed.lose_result_info.ranking_pt.camp_b;
					detailInfo.total_pt = mpb.ed.lose_result_info.ranking_pt.total_pt;
					break;
				case GameConfig.LeagueResultType.Draw:
					detailInfo = new Net.RankPtWinData();
					detailInfo.base_pt = mpb.ed.draw_result_info.ranking_pt.base_pt;
					detailInfo.benefit_b = mpb.ed.draw_result_info.ranking_pt.benefit_b;
					detailInfo.camp_b = mpb.ed.draw_result_info.ranking_pt.camp_b;
					detailInfo.total_pt = mpb.ed.draw_result_info.ranking_pt.total_pt;
					break;
			}

			//total
			dataLeagueResultRewardDetail.totalValue.applyGradient = true;
			dataLeagueResultRewardDetail.totalValue.color = Color.white;
			string lngLabel = mpb.ed.GetLanguageData("system_664");
			dataLeagueResultRewardDetail.totalValue.text = string.Format(lngLabel, detailInfo.total_pt);
			SetCampaignLable(dataLeagueResultRewardDetail.campaignLabel, detailInfo.camp_b);

			//detail
			if (dataLeagueResultRewardDetail.rankAnchor.childCount == 0)
			{
				List<DetailData> detaiValueList = new List<DetailData>();
				uint sigma = 0;

				//battle point
				uint result;
				string campaignText;
				// Battle points are the base plus two campaign extras, both computed from the
				// base. With base 100, turn_b 1200 and cattack_b 0, the extras are 20 and 0, so
				// the highlighted row shows 120. It is followed by the base and the two extras
				// with their multipliers.
				int tmpTurn = LeagueResultPageManager.GetCampaignAffectedValue(detailInfo.base_pt, detailInfo.turn_b);
				int tmpTLim = LeagueResultPageManager.GetCampaignAffectedValue(detailInfo.base_pt, detailInfo.cattack_b);
				result = (uint)(detailInfo.base_pt + tmpTurn + tmpTLim);
				sigma += result;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_704"), result, "[ffff00]" + lngLabel));

				detaiValueList.Add(new DetailData(headText, detailInfo.base_pt, lngLabel, false));
				campaignText = string.Format(mpb.ed.GetLanguageData("common_name_705"), GetCampaignValueString((ushort)detailInfo.turn_b));
				detaiValueList.Add(new DetailData(campaignText, tmpTurn, lngLabel, false));
				campaignText = string.Format(mpb.ed.GetLanguageData("common_name_706"), GetCampaignValueString((ushort)detailInfo.cattack_b));
				detaiValueList.Add(new DetailData(campaignText, tmpTLim, lngLabel, false));
				detaiValueList.Add(null);

				//league bonus
				sigma += detailInfo.league_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_707"), detailInfo.league_b, lngLabel, false));
				detaiValueList.Add(null);

				//rank bonus
				sigma += detailInfo.promotion_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_708"), detailInfo.promotion_b, lngLabel, false));
				detaiValueList.Add(null);

				//victory bonus
				sigma += detailInfo.wins_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_709"), detailInfo.wins_b, lngLabel, false));
				detaiValueList.Add(null);

				//champion bonus
				sigma += detailInfo.luck_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_710"), detailInfo.luck_b, lngLabel, false));
				detaiValueList.Add(null);

				//total
				int tmpBenefit = LeagueResultPageManager.GetCampaignAffectedValue(sigma, detailInfo.benefit_b);
				result = sigma + (uint)tmpBenefit;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_698"), result, "[ffff00]" + lngLabel));

				//campaign
				if (detailInfo.benefit_b > 0)
				{
					detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_711"), sigma, lngLabel));
					campaignText = string.Format(mpb.ed.GetLanguageData("common_name_712"), GetCampaignValueString(detailInfo.benefit_b));
					detaiValueList.Add(new DetailData(campaignText, tmpBenefit, lngLabel));
				}
				setDetailItem(detaiValueList, dataLeagueResultRewardDetail.rankAnchor);
			}
		}

		void SetCoinInfo()
		{
			dataLeagueResultRewardDetail.rankAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.coinAnchor.gameObject.SetActive(true);
			dataLeagueResultRewardDetail.titleAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.noticeLabel.enabled = false;

			string headText = getIssueText(mpb.ed.leagueResultData.result);
			Net.JewelSpecialWinData detailInfo = null;

			// A win uses the server's coin object directly. A loss or draw copies only the base,
			// campaign and total, so the bonus rows show whatever a new instance starts with. Coin
			// values carry no point format.
			switch (mpb.ed.leagueResultData.result)
			{
				case GameConfig.LeagueResultType.Win:
					detailInfo = mpb.ed.win_result_info.jewel_special;
					break;
				case GameConfig.LeagueResultType.Lose:
					detailInfo = new Net.JewelSpecialWinData();
					detailInfo.base_pt = mpb.ed.lose_result_info.jewel_special.base_pt;
					detailInfo.camp_b = mpb.ed.lose_result_info.jewel_special.camp_b;
					detailInfo.total_pt = mpb.ed.lose_result_info.jewel_special.total_pt;
					break;
				case GameConfig.LeagueResultType.Draw:
					detailInfo = new Net.JewelSpecialWinData();
					detailInfo.base_pt = mpb.ed.draw_result_info.jewel_special.base_pt;
					detailInfo.camp_b = mpb.ed.draw_result_info.jewel_special.camp_b;
					detailInfo.total_pt = mpb.ed.draw_result_info.jewel_special.total_pt;
					break;
			}

			//total
			dataLeagueResultRewardDetail.totalValue.applyGradient = true;
			dataLeagueResultRewardDetail.totalValue.color = Color.white;
			dataLeagueResultRewardDetail.totalValue.text = detailInfo.total_pt.ToString();
			SetCampaignLable(dataLeagueResultRewardDetail.campaignLabel, detailInfo.camp_b);

			//detail
			if (dataLeagueResultRewardDetail.coinAnchor.childCount == 0)
			{
				List<DetailData> detaiValueList = new List<DetailData>();
				uint sigma = 0;

				//base coin
				sigma += detailInfo.base_pt;
				detaiValueList.Add(new DetailData(headText, detailInfo.base_pt));
				detaiValueList.Add(null);

				//victory bonus
				sigma += detailInfo.wins_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_709"), detailInfo.wins_b));
				detaiValueList.Add(null);

				//attemptrtpvp
				sigma += detailInfo.opponent_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_716"), detailInfo.opponent_b));
				detaiValueList.Add(null);

				//league bonus
				sigma += detailInfo.league_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_707"), detailInfo.league_b));
				detaiValueList.Add(null);

				//total
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_766"), sigma, "[ffff00]{0}"));
				setDetailItem(detaiValueList, dataLeagueResultRewardDetail.coinAnchor);
			}
		}

		void SetTitlePointInfo()
		{
			dataLeagueResultRewardDetail.rankAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.coinAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.titleAnchor.gameObject.SetActive(true);
			dataLeagueResultRewardDetail.noticeLabel.enabled = mpb.ed.leagueResultData.result == GameConfig.LeagueResultType.Lose;

			// Promotion battles use the second head text. Only a draw copies every bonus field; a
			// loss copies base, league, promotion and total.
			bool isPromotion = mpb.ed.leagueResultData.battleKind == ExternalData.LeagueBattleKind.TitlePromotion || mpb.ed.leagueResultData.battleKind == ExternalData.LeagueBattleKind.LeaguePromotion;
			string headText = getIssueText(mpb.ed.leagueResultData.result, isPromotion);
			Net.TitlePtWinData detailInfo = null;

			switch (mpb.ed.leagueResultData.result)
			{
				case GameConfig.LeagueResultType.Win:
					detailInfo = mpb.ed.win_result_info.title_pt;
					break;
				case GameConfig.LeagueResultType.Lose:
					detailInfo = new Net.TitlePtWinData();
					detailInfo.base_pt = mpb.ed.lose_result_info.title_pt.base_pt;
					detailInfo.league_b = mpb.ed.lose_result_info.title_pt.league_b;
					detailInfo.promotion_b = mpb.ed.lose_result_info.title_pt.promotion_b;
					detailInfo.total_pt = mpb.ed.lose_result_info.title_pt.total_pt;
					break;
				case GameConfig.LeagueResultType.Draw:
					detailInfo = new Net.TitlePtWinData();
					detailInfo.base_pt = mpb.ed.draw_result_info.title_pt.base_pt;
					detailInfo.league_b = mpb.ed.draw_result_info.title_pt.league_b;
					detailInfo.cattack_b = mpb.ed.draw_result_info.title_pt.cattack_b;
					detailInfo.opponent_b = mpb.ed.draw_result_info.title_pt.opponent_b;
					detailInfo.promotion_b = mpb.ed.draw_result_info.title_pt.promotion_b;
					detailInfo.camp_b = mpb.ed.draw_result_info.title_pt.camp_b;
					detailInfo.total_pt = mpb.ed.draw_result_info.title_pt.total_pt;
					break;
			}

			bool isNegate = false;
			// A loss negates every value and shows the total in a fixed tint without gradient,
			// with the loss notice visible.
			if (mpb.ed.leagueResultData.result == GameConfig.LeagueResultType.Lose)
			{
				isNegate = true;

				dataLeagueResultRewardDetail.totalValue.applyGradient = false;
				dataLeagueResultRewardDetail.totalValue.color = new Color(64.0f / 255.0f, 178.0f / 255.0f, 246.0f / 255.0f);
			}
			else
			{
				dataLeagueResultRewardDetail.totalValue.applyGradient = true;
				dataLeagueResultRewardDetail.totalValue.color = Color.white;
			}

			string lngLabel = mpb.ed.GetLanguageData("system_664");
			// The negation is taken before the int cast, so a loss of 30 shows -30.
			int totalValue = (int)(isNegate ? -detailInfo.total_pt : detailInfo.total_pt);
			dataLeagueResultRewardDetail.totalValue.text = string.Format(lngLabel, totalValue);
			SetCampaignLable(dataLeagueResultRewardDetail.campaignLabel, detailInfo.camp_b);

			//detail
			if (dataLeagueResultRewardDetail.titleAnchor.childCount == 0)
			{
				List<DetailData> detaiValueList = new List<DetailData>();
				uint sigma = 0;

				//battle point
				int result;
				string campaignText;
				// Battle points here are the base, plus the league bonus, plus the cattack
				// campaign extra on the base. sigma then adds the victory, tutorial, opponent and
				// promotion bonuses, and after a loss every sum is shown negated.
				int tmpTLim = LeagueResultPageManager.GetCampaignAffectedValue(detailInfo.base_pt, detailInfo.cattack_b);
				result = (int)(detailInfo.base_pt + detailInfo.league_b) + tmpTLim;
				sigma += (uint)result;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_704"), result, "[ffff00]" + lngLabel, isNegate));

				detaiValueList.Add(new DetailData(headText, detailInfo.base_pt, lngLabel, isNegate));
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_707"), detailInfo.league_b, lngLabel, isNegate));
				campaignText = string.Format(mpb.ed.GetLanguageData("common_name_706"), GetCampaignValueString((ushort)detailInfo.cattack_b));
				detaiValueList.Add(new DetailData(campaignText, tmpTLim, lngLabel, isNegate));
				detaiValueList.Add(null);

				//victory bonus
				sigma += detailInfo.wins_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_709"), detailInfo.wins_b, lngLabel, isNegate));
				detaiValueList.Add(null);

				//tutorial bonus
				sigma += detailInfo.turn_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_719"), detailInfo.turn_b, lngLabel, isNegate));
				detaiValueList.Add(null);

				//norma
				sigma += detailInfo.opponent_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_716"), detailInfo.opponent_b, lngLabel, isNegate));
				detaiValueList.Add(null);

				//promotion bonus
				string bonusText = isNegate ? "common_name_759" : "common_name_720";
				sigma += detailInfo.promotion_b;
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData(bonusText), detailInfo.promotion_b, lngLabel, isNegate));
				detaiValueList.Add(null);

				//total
				detaiValueList.Add(new DetailData(mpb.ed.GetLanguageData("common_name_701"), sigma, "[ffff00]" + lngLabel, isNegate));
				setDetailItem(detaiValueList, dataLeagueResultRewardDetail.titleAnchor);
			}
		}

		string getIssueText(GameConfig.LeagueResultType issueType, bool isPromotion = false)
		{
			// Index 0 for ordinary battles and 1 for promotion battles. A result type missing from
			// issueHeadTexts would throw.
			return mpb.ed.GetLanguageData(issueHeadTexts[issueType][!isPromotion ? 0 : 1]);
		}

		void setDetailItem(List<DetailData> detailData, Transform parent)
		{
			// Lays rows downward from y 0. The first row at the start, or after a gap, uses the
			// large prefab and steps 40; the others use the small prefab and step 30. A null entry
			// steps 20 and makes the next row large. For [A, B, null, C], A sits at 0, B at -40
			// and C at -90.
			bool isBegining = true;
			Vector3 itemPos = Vector3.zero;
			foreach (var item in detailData)
			{
				if (item != null)
				{
					GameObject _prefab = isBegining ? dataLeagueResultRewardDetail.itemPrefab : dataLeagueResultRewardDetail.itemSmallPrefab;
					LeagueResultDetailItem _item = ResourceManager.CreateObject<LeagueResultDetailItem>(_prefab, parent);
					// A value of 0 gives empty text. Otherwise the row's format is used, or the
					// plain number when it has none.
					string valueText = item.value != 0 ? (!string.IsNullOrEmpty(item.valueFormat) ? (string.Format(item.valueFormat, item.value)) : item.value.ToString()) : string.Empty;
					_item.SetState(item.title, valueText);
					_item.transform.localPosition = itemPos;
					itemPos.y -= (isBegining ? 40 : 30);
					isBegining = false;
				}
				else
				{
					itemPos.y -= 20;
					isBegining = true;
				}
			}
		}
	}

	/// <summary>
	/// Friend request and cancel confirm page. Open stores the item and the choice, then transits.
	/// Update acts once, on the frame the page turns on, by opening a dialog whose OK either sends
	/// a friend request (isOK true) or cancels a pending one (isOK false).
	/// </summary>
	[System.Serializable]
	public class PageLeagueResultFriendRequestConfirm : PageBase
	{
		public PageLeagueResultFriendRequestConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		bool isOK;
		FriendListItem friendListItem;

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			// Requiring both isOnChanged and isOn limits the dialog to the frame the page switches
			// on.
			if (isOnChanged && isOn)
			{
				Net.FriendData friendData = friendListItem.friendData;

				string message = string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name);

				FriendListItem.ResultFriendRequest resultFriendRequest = friendListItem.resultFriendRequest;

				// Each handled status closes through CloseConfirmDialog. OK, already-requested and
				// already-friend also grey the item's request button, while the full-list cases
				// leave it usable. Any other status opens the network-conflict dialog and reloads
				// the boot scene.
				if (isOK)
				{
					cm.OpenCommonFriendDialog(friendData, mpb.ed.GetLanguageData("system_134"), message, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), friendDialogClose =>
					{
						List<ulong> playerIds = new List<ulong>();
						playerIds.Add(friendData.player_id);

						if (friendDialogClose != null) { friendDialogClose(); }

						mpb.ed.nm.Request(
							friendData.player_id,
							(res) =>
							{
								switch ((StatusCode)res.status_code)
								{
									case StatusCode.OK:
										resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, (closeDialog) =>
										{
											CloseConfirmDialog(closeDialog);
										}, friendData.player_name);
										break;
									case StatusCode.AlreadyFriendRequest:
										resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest, (closeDialog) =>
										{
											CloseConfirmDialog(closeDialog);
										}, string.Empty);
										break;
									case StatusCode.AlreadyFriend:
										resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready, (closeDialog) =>
										{
											CloseConfirmDialog(closeDialog);
										}, string.Empty);
										break;
									case StatusCode.FullMyFriendList:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, (closeDialog) =>
										{
											CloseConfirmDialog(closeDialog);
										}, string.Empty);
										break;
									case StatusCode.FullMyFriendRequestList:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, (closeDialog) =>
										{
											CloseConfirmDialog(closeDialog);
										}, string.Empty);
										break;
									case StatusCode.FullPartnerFriendList:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, (closeDialog) =>
										{
											CloseConfirmDialog(closeDialog);
										}, string.Empty);
										break;
									case StatusCode.FullPartnerFriendAcceptList:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, (closeDialog) =>
										{
											CloseConfirmDialog(closeDialog);
										}, string.Empty);
										break;
									default:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes => { dialogYes.Invoke(); SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top); });
										break;
								}
							}
						);
					}, (friendDialogClose) =>
					{
						// Declining the dialog returns to the page that opened it without sending
						// anything.
						if (friendDialogClose != null) { friendDialogClose(); }
						if (!mpb.ed.isFriendBattle)
						{
							mpb.sm.TransitTo(TransitMode.LeagueResult_Reward);
						}
						else
						{
							mpb.sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
						}
					});
				}
				else
				{
					// Cancel path: it cancels the pending request for this player. Unlike the
					// request path, the follow-up dialogs only reset friendListType and do not
					// transit.
					cm.OpenCommonFriendDialog(friendData, mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), friendDialogClose =>
					{
						List<ulong> playerIds = new List<ulong>();
						playerIds.Add(friendData.player_id);

						if (friendDialogClose != null) { friendDialogClose(); }

						mpb.ed.nm.Cancel(1, playerIds.ToArray(), (res) =>
						{
							switch ((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel, closeDialog =>
									{
										closeDialog();
										mpb.ed.friendListType = ExternalData.FriendListType.Request;
									});
									break;
								case StatusCode.AlreadyFriend:
									cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible, closeDialog =>
									{
										closeDialog();
										mpb.ed.friendListType = ExternalData.FriendListType.Request;
									});
									break;
								default:
									cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes => { dialogYes.Invoke(); SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top); });
									break;
							}
						});
					}, (friendDialogClose) =>
					{
						if (friendDialogClose != null) { friendDialogClose(); }
					});
				}
			}
		}

		void CloseConfirmDialog(System.Action closeDialog)
		{
			// Shared closer for the request results: it resets friendListType and returns to the
			// reward page, or to the friend-request page in a friend battle.
			closeDialog();
			mpb.ed.friendListType = ExternalData.FriendListType.Request;

			if (!mpb.ed.isFriendBattle)
			{
				mpb.sm.TransitTo(TransitMode.LeagueResult_Reward);
			}
			else
			{
				mpb.sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_FriendRequestConfirm == transitMode;
		}

		public void Open(FriendListItem _friendListItem, bool _isOK)
		{
			isOK = _isOK;
			friendListItem = _friendListItem;
			mpb.sm.TransitTo(TransitMode.LeagueResult_FriendRequestConfirm);
		}
	}

	/// <summary>
	/// Inspector references for the rank-exp page: the gain, bonus and remaining labels, the bar,
	/// the before, after and added labels for rank, stamina and deck cost, and the panels shown
	/// during and after the animation.
	/// </summary>
	[System.Serializable]
	public class DataPageLeagueResultPlayerRankExp
	{
		[SerializeField] public LeagueResultIssue resultIssue;

		public GameObject nextButton;
		public BoxCollider skipColiider;

		public UILabel BonusExpLabel;
		public UILabel GetExpLabel;
		public UILabel NowLevelRedLabel;
		public UILabel NowLevelNeedExperience;
		public UISlider ExpSlider;
		public GameObject ResultRankUp;
		public UILabel BeforeRankLabel;
		public UILabel BeforeStaminaLabel;
		public UILabel BeforeDeckCost;
		public UILabel AfterRankLabel;
		public UILabel AfterStaminaLabel;
		public UILabel AfterDeckCost;
		public UILabel AddRankLabel;
		public UILabel AddStaminaLabel;
		public UILabel AddDeckCost;
		public UILabel StaminaMaxLabel;
		public GameObject ResultRankUpParent;
		public GameObject ResultReward;
	}

	/// <summary>
	/// Player rank experience page. Start resets the panels once and starts updateCoroutine. The
	/// coroutine fills the bar one rank at a time up to the new rank, with a rank-up effect after
	/// each, fills the remainder, shows the stamina dialog after a rank-up, and then shows Next.
	/// skip, set by PlayerRankUpSkip, makes the rest of the animation jump to its end.
	/// </summary>
	[System.Serializable]
	public class PageLeagueResultPlayerRankExp : PageBase
	{
		public PageLeagueResultPlayerRankExp(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		DataPageLeagueResultPlayerRankExp dataLeagueResultPlayerRankExp
		{
			get
			{
				return lrpm.dataPageLeagueResultPlayerRankExp;
			}
		}

		Net.RtPvPData receiveResultData;

		bool isInitialized = false;
		bool skip = false;

		public override void Start()
		{
			base.Start();
			if (isInitialized) { return; }
			isInitialized = true;

			//get playerWinData
			foreach (Net.RtPvPData data in mpb.ed.u_rtpvp.Values)
			{
				receiveResultData = data;
			}

			Net.FriendData _opponentData = new Net.FriendData();

			//skip
			dataLeagueResultPlayerRankExp.nextButton.SetActive(false);
			dataLeagueResultPlayerRankExp.skipColiider.enabled = true;
			dataLeagueResultPlayerRankExp.ResultRankUpParent.SetActive(false);
			dataLeagueResultPlayerRankExp.ResultReward.SetActive(false);
			dataLeagueResultPlayerRankExp.resultIssue.Initialize();
			mpb.StartCoroutine(updateCoroutine(_opponentData));
		}

		public override void End()
		{
			base.End();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_PlayerRankExp == transitMode;
		}

		IEnumerator updateCoroutine(Net.FriendData opponentData)
		{
			// Polls every 0.2 s until the page is in and its tweens have finished.
			while (!isPageIn || isTweenActive())
			{
				yield return new WaitForSeconds(0.2f);
			}

			MixUXcontroller ux = dataLeagueResultPlayerRankExp.ResultRankUp.GetComponent<MixUXcontroller>() ?? dataLeagueResultPlayerRankExp.ResultRankUp.AddComponent<MixUXcontroller>();
			ux.StartUp();
			dataLeagueResultPlayerRankExp.ResultRankUp.SetActive(true);
			dataLeagueResultPlayerRankExp.ResultReward.SetActive(true);

			ExternalData.LeagueResultData resultData = mpb.ed.leagueResultData;
			int oldRank = (int)resultData.preRank;
			int nowRank = (int)resultData.nowRank;
			int exp = (int)resultData.getExp;

			// Experience is tracked as a running total. rank.exp is the span of the current rank
			// and rank.totalExp its upper end, so expStartLen is the progress within the rank:
			// with exp 200, totalExp 1000 and oldExp 950 it is 150, the remaining label shows 50
			// and the bar 0.75. expInv is 0 for a rank with no span, which avoids dividing by
			// zero.
			float oldExp = (float)resultData.preTotalExp;
			float nowExp = oldExp + exp;
			RankTableData rank = mpb.ed.GetRankTable(oldRank);
			// Looking up the rank table's count gives the highest rank. At or above it, the bar is
			// shown full and the remaining label shows 0.
			RankTableData maxRank = mpb.ed.GetRankTable(mpb.ed.rankTable.Count);

			float expInv = 0 >= rank.exp ? 0 : 1f / rank.exp;
			int expStartLen = (int)oldExp - (int)(rank.totalExp - rank.exp);

			// init
			dataLeagueResultPlayerRankExp.AddRankLabel.text = dataLeagueResultPlayerRankExp.AddStaminaLabel.text = dataLeagueResultPlayerRankExp.AddDeckCost.text = string.Empty;
			dataLeagueResultPlayerRankExp.GetExpLabel.text = "0";
			dataLeagueResultPlayerRankExp.NowLevelRedLabel.text = rank.rank.ToString();
			dataLeagueResultPlayerRankExp.NowLevelNeedExperience.text = (rank.rank >= maxRank.rank ? 0 : rank.exp - expStartLen).ToString();
			dataLeagueResultPlayerRankExp.ExpSlider.value = rank.rank >= maxRank.rank ? 1 : expStartLen * expInv;
			dataLeagueResultPlayerRankExp.BeforeRankLabel.text = dataLeagueResultPlayerRankExp.AfterRankLabel.text = rank.rank.ToString();
			dataLeagueResultPlayerRankExp.BeforeStaminaLabel.text = dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = rank.stamina.ToString();
			dataLeagueResultPlayerRankExp.BeforeStaminaLabel.text = dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = rank.stamina.ToString();
			dataLeagueResultPlayerRankExp.BeforeDeckCost.text = dataLeagueResultPlayerRankExp.AfterDeckCost.text = rank.cost.ToString();
			dataLeagueResultPlayerRankExp.StaminaMaxLabel.enabled = false;

			bool isExpCampaign = false;
			GameConfig.RtPvPCampaignType campaignKey = (GameConfig.RtPvPCampaignType)(-1);
			float campaignValue = 0;
			// Uses the first player-exp campaign found; its value fills that campaign's text
			// template from GameConfig.rtpvpCampaignUIList.
			foreach (var campaign in mpb.ed.GetRtPvPCampaigns())
			{
				if (campaign.Key == GameConfig.RtPvPCampaignType.GetPlayerExpCampaign)
				{
					isExpCampaign = true;
					campaignKey = campaign.Key;
					campaignValue = campaign.Value;
					break;
				}
			}
			if (isExpCampaign)
			{
				dataLeagueResultPlayerRankExp.BonusExpLabel.transform.parent.gameObject.SetActive(true);
				dataLeagueResultPlayerRankExp.BonusExpLabel.text = string.Format(GameConfig.rtpvpCampaignUIList[campaignKey].text, campaignValue);
			}
			else
			{
				dataLeagueResultPlayerRankExp.BonusExpLabel.transform.parent.gameObject.SetActive(false);
			}


			int resultExp = 0;
			// One pass per rank gained, stopping at the highest rank. Each pass animates the rest
			// of the current rank over about one second: t runs from 0 to 1, tExp = floor(t *
			// upExp), and the gain label adds tExp to what earlier ranks gave. With upExp 50 at t
			// 0.5, the label has added 25.
			while (oldRank < nowRank && rank.rank < maxRank.rank)
			{
				int upExp = (int)rank.exp - expStartLen;
				float s = expStartLen * expInv;
				float len = upExp * expInv;

				float time = 1f;
				while (0f < time)
				{
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
					time = skip ? 0f : Mathf.Max(0f, time - Time.deltaTime);
					float t = 1f - time;
					int tExp = Mathf.FloorToInt(t * upExp);
					dataLeagueResultPlayerRankExp.NowLevelNeedExperience.text = ((int)rank.exp - tExp - expStartLen).ToString();
					dataLeagueResultPlayerRankExp.ExpSlider.value = s + t * len;
					dataLeagueResultPlayerRankExp.GetExpLabel.text = (resultExp + tExp).ToString();
					yield return null;
				}

				RankTableData preRank = rank;
				// With skip set, the loop jumps to the rank just below the new one, so this
				// becomes the last pass, and resultExp is recomputed from the total experience.
				if (skip)
				{
					oldRank = nowRank - 1;
					rank = mpb.ed.GetRankTable(oldRank);
					resultExp = exp - (int)(nowExp - (float)rank.totalExp);
				}
				// Shows the before and after values for rank, stamina and deck cost, then waits
				// for the rank-up effect's callback before going on.
				RankTableData next = mpb.ed.GetRankTable(++oldRank);
				dataLeagueResultPlayerRankExp.ResultRankUpParent.SetActive(true);
				dataLeagueResultPlayerRankExp.NowLevelRedLabel.text = dataLeagueResultPlayerRankExp.AfterRankLabel.text = next.rank.ToString();
				dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = next.stamina.ToString();
				dataLeagueResultPlayerRankExp.AfterDeckCost.text = next.cost.ToString();
				dataLeagueResultPlayerRankExp.AddRankLabel.text = "+" + (next.rank - preRank.rank);
				dataLeagueResultPlayerRankExp.AddStaminaLabel.text = "+" + (next.stamina - preRank.stamina);
				dataLeagueResultPlayerRankExp.AddDeckCost.text = "+" + (next.cost - preRank.cost);
				dataLeagueResultPlayerRankExp.BeforeRankLabel.text = preRank.rank.ToString();
				dataLeagueResultPlayerRankExp.BeforeStaminaLabel.text = preRank.stamina.ToString();
				dataLeagueResultPlayerRankExp.BeforeDeckCost.text = preRank.cost.ToString();
				dataLeagueResultPlayerRankExp.StaminaMaxLabel.enabled = true;

				//efect
				bool efWait = true;
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_RANK_UP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
				ux.cachedGameObject.SetActive(true);
				ux.PlayRankUpUX(() =>
				{
					efWait = false;
				});
				while (efWait)
				{
					yield return null;
				}
				ux.cachedGameObject.SetActive(false);

				//skip
				if (skip)
				{
					dataLeagueResultPlayerRankExp.NowLevelRedLabel.text = dataLeagueResultPlayerRankExp.AfterRankLabel.text = next.rank.ToString();
					dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = next.stamina.ToString();
					dataLeagueResultPlayerRankExp.AfterDeckCost.text = next.cost.ToString();
					dataLeagueResultPlayerRankExp.AddRankLabel.text = "+" + (next.rank - preRank.rank);
					dataLeagueResultPlayerRankExp.AddStaminaLabel.text = "+" + (next.stamina - preRank.stamina);
					dataLeagueResultPlayerRankExp.AddDeckCost.text = "+" + (next.cost - preRank.cost);
				}

				// next
				if (!skip)
				{
					resultExp += upExp;
				}
				// The next rank starts empty: expStartLen becomes 0, and oldExp becomes the upper
				// end of the rank just passed, from which the final partial fill is measured.
				oldExp = rank.totalExp;
				expInv = 0 >= next.exp ? 0 : 1f / next.exp;
				expStartLen = 0;
				rank = next;
			}

			yield return null;

			// Fills the part of the last rank that the experience reaches past oldExp; at the
			// highest rank the bar stays full.
			if (nowExp != oldExp)
			{
				int upExp = (int)(nowExp - oldExp);
				float s = expStartLen * expInv;
				float len = upExp * expInv;

				float time = 1f;
				while (0f < time)
				{
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
					time = skip ? 0f : Mathf.Max(0f, time - Time.deltaTime);
					float t = 1f - time;
					int tExp = Mathf.FloorToInt(t * upExp);
					dataLeagueResultPlayerRankExp.NowLevelNeedExperience.text = rank.rank < maxRank.rank ? ((int)rank.exp - tExp - expStartLen).ToString() : "0";
					dataLeagueResultPlayerRankExp.ExpSlider.value = rank.rank >= maxRank.rank ? 1 : s + t * len;
					dataLeagueResultPlayerRankExp.GetExpLabel.text = (resultExp + tExp).ToString();
					yield return null;
				}
			}
			yield return null;
			oldRank = nowRank - 1;
			rank = mpb.ed.GetRankTable(oldRank);
			resultExp = exp - (int)(nowExp - (float)rank.totalExp);

			// The gain label ends on the exact gain, however far the animation ran.
			dataLeagueResultPlayerRankExp.GetExpLabel.text = exp.ToString();

			// After a rank-up, a stamina dialog is shown and the coroutine waits for it to close.
			// It then also waits for any confirm dialog still open before showing Next.
			if (resultData.preRank < resultData.nowRank)
			{
				bool wait = true;
				CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStaminaPvP;
				if (mpb.ed.getOpenPvPId > 0)
				{
					dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStaminaPvP;
				}
				else
				{
					dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStamina;
				}
				cm.OpenConfirmDialog
				(
					dialogType,
					(closeDialogOK) =>
					{
						closeDialogOK();
						wait = false;
					}
				);
				while (wait)
				{
					yield return null;
				}
			}

			while (cm.pageManager.pageConfirmDialogWindow.isOn)
			{
				yield return null;
			}

			//skip
			dataLeagueResultPlayerRankExp.nextButton.SetActive(true);
			dataLeagueResultPlayerRankExp.skipColiider.enabled = false;
		}

		public void PlayerRankUpSkip()
		{
			skip = true;
		}
	}

	/// <summary>
	/// Page for the result-advice mode; the reward page also answers true for this mode, so both
	/// are on together.
	/// </summary>
	[System.Serializable]
	public class PageLeagueResultResultAdvice : PageBase
	{
		public PageLeagueResultResultAdvice(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// 負けた後のアドバイス(この画面の説明)を出す
			SingleObject<TutorialManager>.instance.PlayDescriptionDisplayEvent();
		}

		public override void End()
		{
			base.End();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_ResultAdvice == transitMode;
		}
	}
}
