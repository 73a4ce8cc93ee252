/*
 * Shows the player's own league team while an opponent is being searched for, then plays a VS
 * effect and hands control back. Open stores an optional cancel handler, clears leftover objects,
 * builds the team display and asks the manager to transit to Common_LeagueMatching; Start and End
 * turn the shared system collider on and off around that mode. Once a match is found, StartEffect
 * hides cancel, builds the VS display and runs PlayEffect as a coroutine on mpb, which calls the
 * callback only after the VS object reports ready and then finished. Close drops the handler and
 * both objects, and leaves the mode only if this page is showing.
 */
using UnityEngine;
using System.Collections;

public partial class CommonPageManager
{
	/// <summary>
	/// リーグの対戦相手を探している間の表示
	/// 自分のチームを出し、相手が決まったら VS の演出をしてから呼び出し元に返す。
	/// </summary>
	public class PageCommonLeagueMatching : PageBase
	{
		public PageCommonLeagueMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		/// <summary>
		/// Read from cpm on every access rather than cached, so it always reflects the manager's
		/// current settings block.
		/// </summary>
		DataPageCommonLeagueMatching data { get { return cpm.dataPageCommonLeagueMatching; } }

		LeagueMatchingPlayer myPlayer;
		LeagueMatchingVS matchingVS;
		/// <summary>
		/// Set by Open and cleared by Close, so a cancel click that arrives after Close does
		/// nothing.
		/// </summary>
		System.Action cancelHandler;

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_LeagueMatching == transitMode;
		}

		public void Open(System.Action _cancelHandler)
		{
			cancelHandler = _cancelHandler;
			// Removes the team and VS objects from any earlier Open so repeated opens never stack
			// displays.
			DestroyObjects();
			if (data.cancelButton != null)
			{
				EventDelegate.Set(data.cancelButton.onClick, OnClickCancel);
				// The cancel button is shown only when a handler was passed; with a null handler
				// matching cannot be cancelled from this page.
				data.cancelButton.gameObject.SetActive(_cancelHandler != null);
			}
			myPlayer = ResourceManager.CreateObject<LeagueMatchingPlayer>(data.matchingPlayerPrefab, data.matchingPlayerAnchor);
			myPlayer.Initialize(mpb.ed.myLeagueTeam);
			mpb.TransitPage(TransitMode.Common_LeagueMatching);
		}

		public void Close()
		{
			cancelHandler = null;
			DestroyObjects();
			// 開いていなければ、その後に開いたダイアログなどを閉じない
			if (isOn) { mpb.TransitPage(TransitMode.Common_In); }
		}

		/// <summary>
		/// 相手が決まった: VS を出し、演出が終わったら _callback
		/// </summary>
		public void StartEffect(System.Action _callback)
		{
			if (data.cancelButton != null)
			{
				data.cancelButton.gameObject.SetActive(false);
			}
			if (matchingVS != null)
			{
				// Replaces an earlier VS display, so calling StartEffect twice leaves only one on
				// screen.
				Object.Destroy(matchingVS.gameObject);
			}
			matchingVS = ResourceManager.CreateObject<LeagueMatchingVS>(data.matchingVSPrefab, data.matchingVSAnchor);
			matchingVS.Initialize(mpb.ed.myLeagueTeam);
			matchingVS.SetOtherPlayer(mpb.ed.otherLeagueTeam);
			mpb.StartCoroutine(PlayEffect(matchingVS, _callback));
		}

		IEnumerator PlayEffect(LeagueMatchingVS _vs, System.Action _callback)
		{
			// Unity's null check turns true once the object is destroyed, so a Close or
			// DestroyObjects during this wait ends the coroutine below without calling the
			// callback.
			while (_vs != null && !_vs.IsReady())
			{
				yield return null;
			}
			if (_vs == null)
			{
				yield break;
			}
			_vs.PlayVs();
			while (_vs != null && !_vs.IsFinished())
			{
				yield return null;
			}
			// The same check after playing: a VS object destroyed mid-effect skips the callback.
			if (_vs != null && _callback != null)
			{
				_callback();
			}
		}

		/// <summary>自分のチームの表示が終わったか</summary>
		public bool isMyTeamFinished()
		{
			// False when no team display exists, for example before Open or after Close.
			return myPlayer != null && myPlayer.IsFinished();
		}

		/// <summary>自分のチームを用意している途中か</summary>
		public bool isTeamInitializing()
		{
			return myPlayer != null && myPlayer.IsInitializing();
		}

		void OnClickCancel()
		{
			if (cancelHandler != null)
			{
				cancelHandler();
			}
		}

		void DestroyObjects()
		{
			if (myPlayer != null)
			{
				Object.Destroy(myPlayer.gameObject);
				myPlayer = null;
			}
			if (matchingVS != null)
			{
				Object.Destroy(matchingVS.gameObject);
				matchingVS = null;
			}
		}
	}

	/// <summary>
	/// Serialized settings: the team and VS prefabs with the anchors they are created under, and an
	/// optional cancel button whose absence skips all cancel-button handling.
	/// </summary>
	[System.Serializable]
	public class DataPageCommonLeagueMatching
	{
		public GameObject matchingPlayerPrefab;		// 自分のチームの表示
		public Transform matchingPlayerAnchor;
		public GameObject matchingVSPrefab;			// VS の演出
		public Transform matchingVSAnchor;
		public UIButton cancelButton;				// マッチングをやめる
	}
}
