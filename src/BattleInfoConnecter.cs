/*
 * Relays battle actions between the players in a multiplayer room and hands each one to callbacks
 * the battle registers. Setup decides whether a room exists. If it does, every Send goes through
 * the room client, and OnEvent queues incoming events until BattleUpdate, while synced and active,
 * dispatches them in arrival order. Without a room, Send calls Dispatch directly with sender 0,
 * and events sent only to others are dropped. Advancing the turn is a barrier: each player sends
 * Next for the current round, and receiveNext fires once everyone still in the room has sent it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// バトル中の通信。行動・ターン送り・マーカー・スタンプ・降参・思考時間をルームの全員に送り、
/// 受け取ったものを登録されたコールバックに渡す。ルームに入っていなければ自分だけで折り返す
/// </summary>
public class BattleInfoConnecter : SingleObject<BattleInfoConnecter>
{
	/// <summary>
	/// 選択したプレイヤーの行動
	/// </summary>
	public struct ConnectInfo
	{
		/// <summary>
		/// Dispatch reads the fields back by slot in this order (px, py, action, change) and casts
		/// each one to the same type, so a change here must match SendInfo and the EventInfo case.
		/// </summary>
		public float px;		// 選択位置
		public float py;
		public byte action;		// 攻撃の種類
		public bool change;		// バディ交代
	}

	// イベントコード (MultiplayClient.EventSyncKey 未満)
	private const byte EventInfo = 1;
	private const byte EventNext = 2;
	private const byte EventContinue = 3;
	private const byte EventGameOver = 4;
	private const byte EventMarker = 5;
	private const byte EventStamp = 6;
	private const byte EventGiveUp = 7;
	/// <summary>
	/// OnEvent only accepts codes from EventInfo through EventThinkTime, so a new code placed after
	/// this one must also widen that range.
	/// </summary>
	private const byte EventThinkTime = 8;

	/// <summary>思考時間を送る間隔 (秒)</summary>
	private const float ThinkTimeSendInterval = 1f;

	/// <summary>バトルの同期が取れていれば true。開始時とダイアログ中は false</summary>
	public bool isSync;

	/// <summary>
	/// These stay null until the Set methods are called. Dispatch skips a null callback, so an
	/// event dispatched before registration is consumed and has no effect.
	/// </summary>
	private Action<ConnectInfo> receiveInfo;
	private Action receiveNext;
	private Action receiveContinue;
	private Action receiveGameOver;
	private Action<int, Vector2> receiveMarker;
	private Action<int, int> receiveStamp;
	private Action receiveGiveUp;
	private Action giveUpCall;
	private Func<float> getThinkTime;
	private Action<float> setThinkTime;

	private bool isMulti;
	private int selectorIndex;
	/// <summary>
	/// received and receivedCodes each get one entry per event and are drained together, so their
	/// heads always describe the same event.
	/// </summary>
	private readonly Queue<KeyValuePair<int, object[]>> received = new Queue<KeyValuePair<int, object[]>>();
	private readonly Queue<byte> receivedCodes = new Queue<byte>();
	/// <summary>
	/// Round number sent with this player's Next and the key CheckNext waits on. It advances only
	/// when a round completes.
	/// </summary>
	private int nextRound;
	private bool isNextSent;
	/// <summary>
	/// Maps a round number to the actor numbers that have reported ready for it. A round can
	/// collect entries from faster players before the local player reaches it.
	/// </summary>
	private readonly Dictionary<int, HashSet<int>> nextReady = new Dictionary<int, HashSet<int>>();
	private float thinkTimeSendTime;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }

	private MultiplayManager mm { get { return SingleObject<MultiplayManager>.instance; } }

	/// <summary>バトルでの並び順 (MultiplayManager.PlayersOrder、マルチでなければ空)</summary>
	private List<MultiplayPlayer> order { get { return isMulti ? mm.PlayersOrder : new List<MultiplayPlayer>(); } }

	/// <summary>並び順の中の自分の番号</summary>
	public int currentIndex { get { return isMulti ? Mathf.Max(0, order.IndexOf(mm.LocalPlayer)) : 0; } }

	public void SetReceiveCallBack(Action<ConnectInfo> info, Action next, Action continueCall, Action gameOver, Action<int, Vector2> marker, Action<int, int> stamp)
	{
		receiveInfo = info;
		receiveNext = next;
		receiveContinue = continueCall;
		receiveGameOver = gameOver;
		receiveMarker = marker;
		receiveStamp = stamp;
	}

	/// <summary>相手の降参を受けた時と、自分の降参を送った後に呼ぶもの</summary>
	public void SetGiveUpReceiveCallBack(Action receive, Action call)
	{
		receiveGiveUp = receive;
		giveUpCall = call;
	}

	/// <summary>思考時間の読み書き (選択中のプレイヤーの残り時間を他に合わせる)</summary>
	public void ThinkCall(Func<float> getter, Action<float> setter)
	{
		getThinkTime = getter;
		setThinkTime = setter;
	}

	/// <summary>
	/// バトル開始時に呼ぶ。ルームにいればマルチとして並び順を決め、準備ができたことを送る
	/// </summary>
	public void Setup()
	{
		received.Clear();
		receivedCodes.Clear();
		nextReady.Clear();
		nextRound = 0;
		isNextSent = false;
		// A room must exist when Setup runs for the battle to be multiplay. Otherwise every later
		// call runs locally.
		isMulti = SingleObject<MultiplayManager>.isInstance && mm.CurrentRoom != null;
		// In multiplay isSync starts false, so BattleUpdate holds received events until
		// SyncRestart sets it.
		isSync = !isMulti;
		if (isMulti)
		{
			// Removing before adding keeps exactly one subscription when Setup runs again on the
			// same object.
			mm.Client.onEvent -= OnEvent;
			mm.Client.onEvent += OnEvent;
			mm.SendBattleReady();
		}
	}

	/// <summary>マルチをやめて自分だけで続ける</summary>
	public void ExitMulti()
	{
		if (isMulti && SingleObject<MultiplayManager>.isInstance) mm.Client.onEvent -= OnEvent;
		isMulti = false;
		isSync = true;
		received.Clear();
		receivedCodes.Clear();
		nextReady.Clear();
		isNextSent = false;
	}

	public void SyncPause()
	{
		isSync = false;
	}

	public void SyncRestart()
	{
		isSync = true;
	}

	/// <summary>退出したプレイヤーを除いて、ターン送りの待ちを数え直す</summary>
	public void DisconnectNextCheck()
	{
		CheckNext();
	}

	/// <summary>
	/// index 番目 (人数で折り返す) のプレイヤーを選択者にする。自分なら true
	/// </summary>
	public bool SetSelectorIndex(int index)
	{
		int count = order.Count;
		// Wraps the index into the player count: with 3 players, index 4 selects 1. In solo the
		// order is empty, so this is always 0, equals currentIndex, and the method returns true.
		selectorIndex = count > 0 ? index % count : 0;
		// Restarting the timer delays the first think-time send by a full interval after the
		// selector changes.
		thinkTimeSendTime = Time.time;
		return selectorIndex == currentIndex;
	}

	/// <summary>
	/// 毎フレーム呼ぶ。同期中なら受け取ったものをコールバックに渡し、選択中なら思考時間を送る
	/// </summary>
	public void BattleUpdate(bool active)
	{
		if (!isMulti || !active || !isSync) return;
		while (receivedCodes.Count > 0)
		{
			// Each event is dispatched in the same order in which it was received.
			byte code = receivedCodes.Dequeue();
			KeyValuePair<int, object[]> data = received.Dequeue();
			Dispatch(code, data.Key, data.Value);
		}
		// Runs every frame so that a round blocked only by a player who has since left the room
		// completes without a new Next arriving.
		CheckNext();
		// Only the selecting player broadcasts its remaining think time, about once per interval.
		// The others overwrite theirs through setThinkTime. It is sent without toSelf, so the
		// sender never receives its own value.
		if (selectorIndex == currentIndex && getThinkTime != null && Time.time - thinkTimeSendTime >= ThinkTimeSendInterval)
		{
			thinkTimeSendTime = Time.time;
			Send(EventThinkTime, false, getThinkTime());
		}
	}

	#region 送信

	public void SendInfo(ConnectInfo info)
	{
		Send(EventInfo, true, info.px, info.py, info.action, info.change);
	}

	/// <summary>ターンを進める準備ができたことを送る。全員揃うと Next が届く (揃うまでは何度呼んでも一度)</summary>
	public void SendNext()
	{
		if (isNextSent) return;
		isNextSent = true;
		// Sent to self as well, so the local Next is counted in nextReady like everyone else's. In
		// solo it dispatches at once and calls receiveNext.
		Send(EventNext, true, nextRound);
	}

	public void SendPoint(Vector2 point)
	{
		// Markers and stamps carry the sender's index in the battle order rather than its actor
		// number.
		Send(EventMarker, true, currentIndex, point.x, point.y);
	}

	public void SendStamp(int stampId)
	{
		Send(EventStamp, true, currentIndex, stampId);
	}

	/// <summary>コンティニューを決めたことを送る (自分にも届き、全員を立て直して続ける)</summary>
	public void SendContinue()
	{
		Send(EventContinue, true);
	}

	/// <summary>コンティニューしないことを送る (自分にも届き、バトルを終える)</summary>
	public void SendGameOver()
	{
		Send(EventGameOver, true);
	}

	/// <summary>降参を他のプレイヤーに知らせてから、自分のバトルを降参で終える</summary>
	public void SendGiveUp()
	{
		// In solo no event is raised and receiveGiveUp never fires; only giveUpCall ends the local
		// battle.
		if (isMulti) Send(EventGiveUp, false);
		if (giveUpCall != null) giveUpCall();
	}

	private void Send(byte code, bool toSelf, params object[] data)
	{
		if (isMulti)
		{
			mm.Client.RaiseEvent(code, data, toSelf);
		}
		else if (toSelf)
		{
			Dispatch(code, 0, data);
		}
	}

	#endregion

	#region 受信

	private void OnEvent(byte code, int senderActorNumber, object content)
	{
		// バトルが終わって破棄された後は受け取らない
		if (!this)
		{
			// Unity's overloaded bool makes a destroyed component test false, so the handler
			// unsubscribes itself the first time an event arrives after destruction.
			mm.Client.onEvent -= OnEvent;
			return;
		}
		// Codes outside this class's range, and any at or above MultiplayClient.EventSyncKey, are
		// left to other listeners on the same client.
		if (code >= MultiplayClient.EventSyncKey || code < EventInfo || code > EventThinkTime) return;
		receivedCodes.Enqueue(code);
		// The cast relies on the payload being the object[] that Send passes to RaiseEvent.
		received.Enqueue(new KeyValuePair<int, object[]>(senderActorNumber, (object[])content));
	}

	private void Dispatch(byte code, int sender, object[] data)
	{
		switch (code)
		{
		case EventInfo:
			if (receiveInfo != null) receiveInfo(new ConnectInfo() { px = (float)data[0], py = (float)data[1], action = (byte)data[2], change = (bool)data[3] });
			break;
		case EventNext:
			// Solo has no barrier: the local Next completes the turn at once.
			if (!isMulti)
			{
				isNextSent = false;
				if (receiveNext != null) receiveNext();
				break;
			}
			int round = (int)data[0];
			if (!nextReady.ContainsKey(round)) nextReady[round] = new HashSet<int>();
			// A HashSet counts a repeated Next from the same actor only once.
			nextReady[round].Add(sender);
			CheckNext();
			break;
		case EventContinue:
			if (receiveContinue != null) receiveContinue();
			break;
		case EventGameOver:
			if (receiveGameOver != null) receiveGameOver();
			break;
		case EventMarker:
			if (receiveMarker != null) receiveMarker((int)data[0], new Vector2((float)data[1], (float)data[2]));
			break;
		case EventStamp:
			if (receiveStamp != null) receiveStamp((int)data[0], (int)data[1]);
			break;
		case EventGiveUp:
			if (receiveGiveUp != null) receiveGiveUp();
			break;
		case EventThinkTime:
			if (setThinkTime != null) setThinkTime((float)data[0]);
			break;
		}
	}

	/// <summary>並び順の全員 (ルームに残っている者) がターン送りを送っていれば Next を呼ぶ</summary>
	private void CheckNext()
	{
		HashSet<int> ready;
		if (!isMulti || !nextReady.TryGetValue(nextRound, out ready)) return;
		foreach (MultiplayPlayer player in order)
		{
			// Players no longer in the room are not waited for. Example: order holds actors 1, 2
			// and 3, actor 2 has left, and round 0 has {1, 3}. The loop passes, round 0's set is
			// removed, nextRound becomes 1 and receiveNext fires. If CurrentRoom is null, nobody
			// is waited for.
			if (mm.CurrentRoom != null && mm.CurrentRoom.Players.ContainsKey(player.ActorNumber) && !ready.Contains(player.ActorNumber)) return;
		}
		// Dropping the set and clearing isNextSent lets SendNext send for the new round.
		nextReady.Remove(nextRound);
		nextRound++;
		isNextSent = false;
		if (receiveNext != null) receiveNext();
	}

	#endregion
}
