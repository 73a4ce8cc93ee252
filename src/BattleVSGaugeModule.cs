/*
 * Shows the opponent's life gauge at the top of the battle screen, adding effects and an entry
 * animation to what LifeGaugeAnimator does. Each SetLife first plays the out effect for the gauge
 * being replaced, if there is one. It then hands the new values to the base class, plays the in
 * effect and restarts an entry animation. In LateUpdate that animation grows the vertical scale
 * from 0 to 1 over entryTime seconds. SetSkip jumps straight to full size. The effects come from
 * the factory callbacks set through SetCreateMemoryEmitEffect.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面上部の相手側の体力ゲージ（ボス・PvPの相手）
/// ボスが複数いる時は残りの本数を出し、ゲージの入れ替わりに演出を出す
/// </summary>
public class BattleVSGaugeModule : LifeGaugeAnimator
{
	private static readonly string[] cAttributeNames = { "attr_01", "attr_02", "attr_03", "attr_04", "attr_05" };

	public UILabel nameLabel;
	public UISprite attribute;
	/// <summary>登場の演出にかける時間（秒）</summary>
	public float entryTime = 0.5f;

	private Func<SpriteEffectController> memoryInEffect;
	private Func<SpriteEffectController> memoryOutEffect;
	private float entry;

	public void SetCreateMemoryEmitEffect(Func<SpriteEffectController> inCall, Func<SpriteEffectController> outCall)
	{
		memoryInEffect = inCall;
		memoryOutEffect = outCall;
	}

	/// <summary>PvP では相手の名前を出し、属性を隠す</summary>
	public void SetPvPMode(bool isPvP, string playerName)
	{
		if(nameLabel) {
			nameLabel.cachedGameObject.SetActive(isPvP);
			nameLabel.text = playerName ?? string.Empty;
		}
		if(attribute) { attribute.cachedGameObject.SetActive(!isPvP); }
	}

	public void SetAttribute(int attr)
	{
		if(!attribute) { return; }
		// Only values from 1 to 5 are valid; e.g. 3 selects attr_03, while 0 or 6 hide the sprite.
		bool valid = attr == Mathf.Clamp(attr, 1, cAttributeNames.Length);
		attribute.cachedGameObject.SetActive(valid);
		if(valid) { attribute.spriteName = cAttributeNames[attr - 1]; }
	}

	/// <summary>新しいゲージを入れ替えの演出付きで出す</summary>
	public override void SetLife(EntangledInt life, EntangledInt maxLife, int restCount, int totalCount)
	{
		// The old gauge leaves with the out effect before the new one comes in.
		if(this.life != null) { Emit(memoryOutEffect); }
		base.SetLife(life, maxLife, restCount, totalCount);
		Emit(memoryInEffect);
		entry = entryTime;
		cachedGameObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
	}

	/// <summary>登場の演出を飛ばす</summary>
	public void SetSkip()
	{
		entry = 0.0f;
		cachedGameObject.transform.localScale = Vector3.one;
	}

	private void Emit(Func<SpriteEffectController> create)
	{
		SpriteEffectController ef = create != null ? create() : null;
		if(!ef) { return; }
		ef.cachedTransform.position = GetGlobalBarCenterPoint();
		ef.SetPlayEndDestroy(true);
		ef.PlayEffect();
	}

	void LateUpdate()
	{
		if(entry <= 0.0f) { return; }
		entry = Mathf.Max(0.0f, entry - Time.deltaTime);
		// A non-positive entryTime gives full scale at once instead of dividing by zero; e.g. with
		// entryTime 0.5 and 0.2 left, the scale is 0.6.
		float t = entryTime <= 0.0f ? 1.0f : 1.0f - entry / entryTime;
		cachedGameObject.transform.localScale = new Vector3(1.0f, t, 1.0f);
	}
}
