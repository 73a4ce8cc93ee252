/*
 * Queues the player's buddies and the wave's enemies and releases them one at a time,
 * cEmitInterval seconds apart, each with its appearance effect. The player queue is always emptied
 * before any enemy is released, and emptying either queue adds one to the wave count. IsWave stays
 * true while units are queued or effects still play, and the caller keeps calling WaveUpdate while
 * it does. When a resumed battle sets a skip count above the current wave count, WaveUpdate
 * releases everything in one call and mounts buddies directly, without the mount-in callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ウェーブ（ユニットの登場）の管理クラス
/// 積んだユニットを一体ずつ場に出し、全て出し終わるまでをウェーブ中とする
/// 中断からの再開では、記録したウェーブ数まで演出を飛ばす
/// </summary>
public class BattleWaveManager
{
	/// <summary>ユニットを出す間隔（秒）</summary>
	private const float cEmitInterval = 0.15f;

	private Queue<GameManager.BuddyUnit> myDeck = new Queue<GameManager.BuddyUnit>();
	private Queue<CharacterUnit> emDeck = new Queue<CharacterUnit>();
	/// <summary>
	/// Holds only the current wave's enemies; WaveCountIncrement clears it, and
	/// GetTargetEmUnitCount counts the ones still alive.
	/// </summary>
	private List<CharacterUnit> emitted = new List<CharacterUnit>();
	private List<SpriteEffectController> effects = new List<SpriteEffectController>();

	private Func<CharacterUnit, SpriteEffectController> mountUnitCall;
	private Func<CharacterUnit, SpriteEffectController> mountWaveUnitCall;
	private Action<CharacterUnit> mountInCall;

	private int _waveCount;
	private int skipCount;
	private float wait;

	/// <summary>出したウェーブの数</summary>
	public int waveCount { get { return _waveCount; } }
	/// <summary>再開したウェーブを飛ばしている最中か</summary>
	public bool waveSkip { get { return _waveCount < skipCount; } }

	public void Initialize()
	{
		Destroy();
		_waveCount = 0;
		skipCount = 0;
	}

	public void SetMountUnitCall(Func<CharacterUnit, SpriteEffectController> callback) { mountUnitCall = callback; }
	public void SetMountWaveUnitCall(Func<CharacterUnit, SpriteEffectController> callback) { mountWaveUnitCall = callback; }
	public void SetMountInCall(Action<CharacterUnit> callback) { mountInCall = callback; }

	/// <summary>中断した時のウェーブ数（そこまでは演出を飛ばす）</summary>
	public void SetCount(int count) { skipCount = count; }
	public void ResetSkip() { skipCount = 0; }
	public void ResetWaveCount() { _waveCount = 0; }

	public void WaveCountIncrement()
	{
		++_waveCount;
		emitted.Clear();
	}

	/// <summary>このウェーブで出す敵はもう無い</summary>
	public void SetEmpty() { emDeck.Clear(); }

	public void MyDeckEmit(GameManager.BuddyUnit buddy) { myDeck.Enqueue(buddy); }
	public void EmDeckEmit(CharacterUnit enemy) { emDeck.Enqueue(enemy); }

	/// <summary>このウェーブで出して生きている敵の数</summary>
	public int GetTargetEmUnitCount()
	{
		int count = 0;
		foreach(CharacterUnit u in emitted) { if(u && u.isAlive) { ++count; } }
		return count;
	}

	/// <summary>出すユニットか、登場の演出が残っているか</summary>
	public bool IsWave()
	{
		return myDeck.Count != 0 || emDeck.Count != 0 || effects.Count != 0;
	}

	/// <summary>次のユニットを出す（飛ばしている時は全て一度に出す）</summary>
	public void WaveUpdate()
	{
		// 消えた演出はここで外す（呼び出し元はこの後の IsWave でウェーブの終わりを知る）
		effects.RemoveAll(e => !e);
		// During a skip the interval is ignored.
		if(!waveSkip && 0.0f < wait) {
			wait -= Time.deltaTime;
			return;
		}

		// In skip mode the loop keeps releasing until both queues are empty or the wave count
		// reaches skipCount; e.g. with skipCount 2, emptying the buddies raises the count to 1,
		// emptying the enemies raises it to 2, and the loop stops.
		do {
			if(myDeck.Count != 0) {
				GameManager.BuddyUnit buddy = myDeck.Dequeue();
				AddEffect(mountUnitCall != null ? mountUnitCall(buddy.front) : null);
				if(waveSkip) { buddy.front.MountController(); } else if(mountInCall != null) { mountInCall(buddy.front); }
				if(myDeck.Count == 0) { ++_waveCount; }
			}
			else if(emDeck.Count != 0) {
				CharacterUnit enemy = emDeck.Dequeue();
				emitted.Add(enemy);
				AddEffect(mountWaveUnitCall != null ? mountWaveUnitCall(enemy) : null);
				if(emDeck.Count == 0) { ++_waveCount; }
			}
			else {
				break;
			}
		} while(waveSkip);

		// Set even after a skip, so the next normal release waits a full cEmitInterval.
		wait = cEmitInterval;
	}

	private void AddEffect(SpriteEffectController effect)
	{
		if(!effect) { return; }
		// 出現の演出は再生し終わると消え、全部消えるまでウェーブが続く
		effect.SetPlayEndDestroy(true);
		effect.PlayEffect();
		effects.Add(effect);
	}

	public void Destroy()
	{
		myDeck.Clear();
		emDeck.Clear();
		emitted.Clear();
		effects.Clear();
		wait = 0.0f;
	}
}
