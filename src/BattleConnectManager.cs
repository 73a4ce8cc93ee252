/*
 * Shows link skill activations. Add records each unit once, binds its connect buffs to its current
 * deck, and queues the buffs that are awake. Update plays at most one queued activation per frame.
 * Each activation gets unit or plate effects, lines, a cut-in, and a shared name label that hides
 * itself after cLabelTime. Reset clears both the units and the queue, so a unit is checked again
 * only after a Reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleScript;

/// <summary>
/// 連携（共鳴）スキルの発動演出の管理クラス
/// 場に出ているユニットを集め、新たに発動した連携スキルの演出を出す
/// </summary>
public class BattleConnectManager
{
	/// <summary>連携スキル名のラベル</summary>
	public interface IConnectLabelAccessor
	{
		string getLabel { get; }
	}

	private class ConnectLabel : IConnectLabelAccessor
	{
		private string label;
		/// <summary>
		/// The label text is copied once, so later changes to the buff don't alter it.
		/// </summary>
		public ConnectLabel(ConnectBuff buff) { label = buff.getLabel; }
		public string getLabel { get { return label; } }
	}

	private Func<SpriteEffectController> createConnectEffect;
	private Func<SpriteEffectController> createConnectCutIn;
	private Func<UILabel> createLabel;
	private Func<Vector2, ConnectLine> createConnectLine;
	private Func<Vector2, ConnectLine> createConnectPlateLine;
	private Func<SpriteEffectController> callConnectUIEffect;
	private Func<CharacterUnit, SpriteEffectController> callConnectAHeadEffect;

	/// <summary>連携スキル名を出しておく時間（秒）</summary>
	private const float cLabelTime = 1.5f;

	private UILabel nameLabel;
	private float labelTime;
	private List<CharacterUnit> units = new List<CharacterUnit>();
	/// <summary>
	/// Pairs of unit and buff waiting to be shown, oldest first.
	/// </summary>
	private Queue<KeyValuePair<CharacterUnit, ConnectBuff>> wakeUps = new Queue<KeyValuePair<CharacterUnit, ConnectBuff>>();

	public void Initialize() { Reset(); }

	public void SetCreateConnectEffect(Func<SpriteEffectController> callback) { createConnectEffect = callback; }
	public void SetCreateConnectCutIn(Func<SpriteEffectController> callback) { createConnectCutIn = callback; }
	public void SetCreateLabel(Func<UILabel> callback) { createLabel = callback; }
	public void SetCreateConnectLine(Func<Vector2, ConnectLine> callback) { createConnectLine = callback; }
	public void SetCreateConnectPlateLine(Func<Vector2, ConnectLine> callback) { createConnectPlateLine = callback; }
	public void SetCallConnectUIEffect(Func<SpriteEffectController> callback) { callConnectUIEffect = callback; }
	public void SetCallConnectAHeadEffect(Func<CharacterUnit, SpriteEffectController> callback) { callConnectAHeadEffect = callback; }

	/// <summary>連携を調べるユニットを加える（新たに発動したものを演出に積む）</summary>
	public void Add(CharacterUnit unit)
	{
		// Null or destroyed units, and units already added since the last Reset, are ignored.
		if(!unit || units.Contains(unit)) { return; }
		units.Add(unit);
		foreach(ConnectBuff buff in unit.connectBuff) {
			// Each buff gets the deck before IsWakeUp is read.
			buff.SetUnit(unit.currentDeck);
			if(buff.IsWakeUp) { wakeUps.Enqueue(new KeyValuePair<CharacterUnit, ConnectBuff>(unit, buff)); }
		}
	}

	public void Reset()
	{
		units.Clear();
		wakeUps.Clear();
	}

	/// <summary>積んだ演出を出す（一度に一つの連携スキル）</summary>
	public void Update()
	{
		// The label timer runs every frame, even when nothing is queued.
		UpdateLabel();
		if(wakeUps.Count == 0) { return; }

		// Only one activation is shown per frame, so several queued at once appear on successive
		// frames.
		var w = wakeUps.Dequeue();
		CharacterUnit unit = w.Key;
		// An entry whose unit has died or been destroyed is dropped without any effect.
		if(!unit || !unit.isAlive) { return; }

		// Units on the field get the effect, the line and the plate effect at their view position.
		if(unit.isFieldMount) {
			SpriteEffectController ef = createConnectEffect != null ? createConnectEffect() : null;
			if(ef) {
				unit.ParentLinkController(ef);
				ef.cachedTransform.localPosition = unit.viewPosition.FlipY();
				ef.SetPlayEndDestroy(true);
				ef.PlayEffect();
			}
			if(createConnectLine != null) { createConnectLine(unit.viewPosition.FlipY()); }
			unit.OpenConnectEffectPlate();
		}
		else if(callConnectAHeadEffect != null) {
			// A unit waiting at the plate shows the effect on its plate instead.
			unit.SetAHeadConnectEffect(callConnectAHeadEffect(unit));
		}

		// The plate line and the label are set for every activation shown, whether the unit is on
		// the field or not.
		if(createConnectPlateLine != null) { createConnectPlateLine(unit.cacheTrans.localPosition); }
		unit.SetConnectLabel(new ConnectLabel(w.Value));

		if(callConnectUIEffect != null) { callConnectUIEffect(); }
		SpriteEffectController cutIn = createConnectCutIn != null ? createConnectCutIn() : null;
		if(cutIn) {
			cutIn.SetPlayEndDestroy(true);
			cutIn.PlayEffect();
		}

		// The label is created once and reused for later activations.
		if(!nameLabel && createLabel != null) { nameLabel = createLabel(); }
		if(nameLabel) {
			nameLabel.text = w.Value.getLabel;
			nameLabel.cachedGameObject.SetActive(true);
			// Example: a second activation 1 s after the first resets the time to 1.5 s, so the
			// new name stays up for its full time.
			labelTime = cLabelTime;
		}
	}

	private void UpdateLabel()
	{
		if(!nameLabel || labelTime <= 0.0f) { return; }
		labelTime -= Time.deltaTime;
		// Hidden, not destroyed; Destroy removes it.
		if(labelTime <= 0.0f) { nameLabel.cachedGameObject.SetActive(false); }
	}

	public void Destroy()
	{
		Reset();
		// Reset leaves the label alone, so it is destroyed here.
		if(nameLabel) { UnityEngine.Object.Destroy(nameLabel.cachedGameObject); }
		nameLabel = null;
	}
}
