/*
 * Runs battle actions frame by frame. SetInfo hands each ActionInfo this manager and its unit
 * through Setup, then queues it. ActionUpdate steps every queued action and destroys and drops
 * those that report done, and the battle waits until it returns true. Actions reach cut-ins,
 * movies, chain effects, labels, blind, gimmicks and the marker through factory callbacks
 * registered beforehand with the Set methods. The combo count is shared by all queued actions,
 * restarts when a new sequence begins on an empty queue, and sets each attacker's chain rate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Gimmick;

/// <summary>
/// 行動（攻撃・スキル・逃走など）の実行管理クラス
/// 受け取った行動を毎フレーム進め、全て終わるまでバトルの進行を待たせる
/// 行動が使う演出の生成はここに登録されたものを使う
/// </summary>
public class ActionManager
{
	/// <summary>一つの行動</summary>
	public abstract class ActionInfo
	{
		/// <summary>行動するユニット</summary>
		public CharacterUnit unit;
		/// <summary>
		/// Setup assigns this, so it stays null in an action until the manager accepts it.
		/// </summary>
		protected ActionManager actionMng;

		/// <summary>行動管理に受け取られた時に一度だけ呼ばれる</summary>
		public virtual void Setup(ActionManager actionMng, CharacterUnit unit)
		{
			this.actionMng = actionMng;
			this.unit = unit;
		}

		/// <summary>一フレーム進める。終わったら true を返す</summary>
		public abstract bool Update();

		/// <summary>ポーズ中も呼ばれる（演出の一時停止用）</summary>
		public virtual void PauseUpdate(bool pause) { }

		/// <summary>カットインなど、バトルを止める演出中か</summary>
		public virtual bool isEffectUpdate { get { return false; } }

		/// <summary>終了・中断時に呼ばれる</summary>
		public virtual void Destroy() { }
	}

	private List<ActionInfo> actions = new List<ActionInfo>();
	private int _combo;

	/// <summary>
	/// The Create methods below call these without a null check, so each must be registered before
	/// an action uses it; the blind, gimmick and combo callbacks are checked and may stay unset.
	/// </summary>
	private Func<SpriteEffectController> noIconCutInEffectCreate;
	private Func<SpriteEffectController> cutInEffectCreate;
	private Func<SpriteEffectController> rareCutInEffectCreate;
	private Func<SpriteEffectController> secretNormalCutInEffectCreate;
	private Func<SpriteEffectController> secretCutInEffectCreate;
	private Func<CriMovieViewer> criMovieCreate;
	private Func<SpriteEffectController> chainEffectCreate;
	private Func<SpriteEffectController> chainEnemyEffectCreate;
	private Func<SpriteEffectController> followEffectCreate;
	private Func<bool, SpriteEffectController> chainCutInEffectCreate;
	private Func<CutInLabel> cutInLabelCreate;
	private Action blindBegin;
	private Action blindEnd;
	private Func<CharacterUnit, int, bool, bool> comboCall;
	private Action<CharacterUnit.AttackParamInfo, Vector2> gimmickCreate;
	private MarkerManager.LineMarker _marker;
	private List<IGimmick> _gimmicks = new List<IGimmick>();

	public void Initialize() { Reset(); }

	public void SetNoIconCutInEffectCreate(Func<SpriteEffectController> callback) { noIconCutInEffectCreate = callback; }
	public void SetCutInEffectCreate(Func<SpriteEffectController> callback) { cutInEffectCreate = callback; }
	public void SetRareCutInEffectCreate(Func<SpriteEffectController> callback) { rareCutInEffectCreate = callback; }
	public void SetSecretNormalCutInEffectCreate(Func<SpriteEffectController> callback) { secretNormalCutInEffectCreate = callback; }
	public void SetSecretCutInEffectCreate(Func<SpriteEffectController> callback) { secretCutInEffectCreate = callback; }
	public void SetCRIMovieCreate(Func<CriMovieViewer> callback) { criMovieCreate = callback; }
	public void SetChainEffectCreate(Func<SpriteEffectController> callback) { chainEffectCreate = callback; }
	public void SetChainEnemyEffectCreate(Func<SpriteEffectController> callback) { chainEnemyEffectCreate = callback; }
	public void SetFollowEffectCreate(Func<SpriteEffectController> callback) { followEffectCreate = callback; }
	public void SetChainCutInEffectCreate(Func<bool, SpriteEffectController> callback) { chainCutInEffectCreate = callback; }
	public void SetCutInLabelCreate(Func<CutInLabel> callback) { cutInLabelCreate = callback; }
	public void SetBlindControl(Action begin, Action end) { blindBegin = begin; blindEnd = end; }
	public void SetComboCallback(Func<CharacterUnit, int, bool, bool> callback) { comboCall = callback; }
	public void SetMarker(MarkerManager.LineMarker marker) { _marker = marker; }
	/// <summary>
	/// Keeps the caller's list reference, so later changes to that list are visible to actions.
	/// </summary>
	public void SetGimmickList(List<IGimmick> gimmicks) { _gimmicks = gimmicks; }
	public void SetGimmickCreate(Action<CharacterUnit.AttackParamInfo, Vector2> callback) { gimmickCreate = callback; }

	//---------------------------------------//
	//          行動から使う演出・情報          //
	//---------------------------------------//
	public MarkerManager.LineMarker marker { get { return _marker; } }
	public List<IGimmick> gimmicks { get { return _gimmicks; } }
	public int combo { get { return _combo; } }

	public SpriteEffectController CreateNoIconCutInEffect() { return noIconCutInEffectCreate(); }
	public SpriteEffectController CreateCutInEffect() { return cutInEffectCreate(); }
	public SpriteEffectController CreateRareCutInEffect() { return rareCutInEffectCreate(); }
	public SpriteEffectController CreateSecretNormalCutInEffect() { return secretNormalCutInEffectCreate(); }
	public SpriteEffectController CreateSecretCutInEffect() { return secretCutInEffectCreate(); }
	public CriMovieViewer CreateCRIMovie() { return criMovieCreate(); }
	public SpriteEffectController CreateChainEffect() { return chainEffectCreate(); }
	public SpriteEffectController CreateChainEnemyEffect() { return chainEnemyEffectCreate(); }
	public SpriteEffectController CreateFollowEffect() { return followEffectCreate(); }
	public SpriteEffectController CreateChainCutInEffect(bool countFirst) { return chainCutInEffectCreate(countFirst); }
	public CutInLabel CreateCutInLabel() { return cutInLabelCreate(); }
	public void BlindBegin() { if(blindBegin != null) { blindBegin(); } }
	public void BlindEnd() { if(blindEnd != null) { blindEnd(); } }
	public void CreateGimmick(CharacterUnit.AttackParamInfo paramInfo, Vector2 position) { if(gimmickCreate != null) { gimmickCreate(paramInfo, position); } }

	/// <summary>連鎖を一つ数え、攻撃したユニットの連鎖倍率を更新する</summary>
	/// <returns>連鎖でチャクラを得たか</returns>
	public bool AddCombo(CharacterUnit unit, bool isChakra)
	{
		++_combo;
		// Example: after two earlier hits in this sequence, this call makes combo 3 and sets the
		// unit's rate from GetChainRate(3).
		unit.SetChainRate(GameBattle.GameUtility.GetChainRate(_combo));
		// Without a registered combo callback, no chakra is ever reported.
		return comboCall != null && comboCall(unit, _combo, isChakra);
	}

	//---------------------------------------//
	//                 進行                  //
	//---------------------------------------//
	/// <summary>行動を受け取る（null なら受け取らない）</summary>
	public bool SetInfo(CharacterUnit unit, ActionInfo info)
	{
		// A rejected action is never set up, and the combo is left as it is.
		if(info == null || unit == null) { return false; }
		// A new action sequence starts a new chain.
		if(actions.Count == 0) { _combo = 0; }
		// Setup runs before the action is queued, so its first Update already has the manager and
		// the unit.
		info.Setup(this, unit);
		actions.Add(info);
		return true;
	}

	/// <summary>行動を進める。全て終わっていれば true</summary>
	public bool ActionUpdate()
	{
		// Actions added during an Update land at the end and, since Count is reread, also run in
		// this same frame.
		for(int i = 0; i < actions.Count; ++i) {
			if(!actions[i].Update()) { continue; }
			actions[i].Destroy();
			// Stepping i back stops the element that slides into the removed slot from being
			// skipped.
			actions.RemoveAt(i--);
		}
		return actions.Count == 0;
	}

	public void ActionPauseUpdate(bool pause)
	{
		// The pause state reaches every action, last queued first.
		for(int i = actions.Count - 1; 0 <= i; --i) { actions[i].PauseUpdate(pause); }
	}

	/// <summary>バトルを止める演出を再生中か</summary>
	public bool IsEffectUpdate()
	{
		foreach(ActionInfo a in actions) { if(a.isEffectUpdate) { return true; } }
		return false;
	}

	/// <summary>実行中の行動を全て中断する</summary>
	public void Reset()
	{
		// Each action gets Destroy before the list is cleared, so an interrupted action cleans up
		// like a finished one.
		foreach(ActionInfo a in actions) { a.Destroy(); }
		actions.Clear();
		_combo = 0;
	}

	public void Destroy()
	{
		Reset();
		// Registered callbacks and the gimmick list are kept; only the actions, the combo and the
		// marker are dropped.
		_marker = null;
	}
}
