/*
 * An icon that moves along the league-battle action-order gauge. It copies its texture from a
 * source widget, shows an optional player number, and takes draw depths from a shared counter so
 * icons created later draw above earlier ones. Initialize hides it and WakeUp shows it. SetEffect
 * tints it while bound and, on Finish, starts an arrival effect built by the callback. SetSide
 * places it on the gauge, and PlayGoalSE plays the stored sound.
 */
using UnityEngine;
using System;

/// <summary>
/// リーグ戦の行動順ゲージ上を進むアイコン
/// ユニットやアイテムのアイコンを写して表示する
/// </summary>
public class BattleSpeedIcon : MonoBehaviour
{
	/// <summary>アイコンの元になるもの（ユニット・フィールドアイテム）</summary>
	public interface IconAccessor
	{
		UIWidget getIcon { get; }
	}

	public enum EffectType
	{
		None,		//!< 演出無し
		Bind,		//!< 行動不能
		Finish,		//!< ゲージ到達
	}

	/// <summary>
	/// Sprite names indexed by player number 0 to 2.
	/// </summary>
	private static readonly string[] cPlayerNumberNames = { "06_1P_s", "06_2P_s", "06_3P_s" };
	private static readonly Color cBindColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);

	// 生成順に描画を重ねるための通し番号
	private static int gDepth;

	public UITexture icon;
	public UISprite frame;
	public UISprite number;

	[NonSerialized] public int startingRenderQueue;

	private string goalSE = string.Empty;
	private Func<BattleSpeedIcon, SpriteEffectController> arrivalCall;
	private SpriteEffectController effect;
	private EffectType effectType = EffectType.None;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if(_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	/// <summary>バトル開始時に通し番号を戻す</summary>
	public static void Reset() { gDepth = 0; }

	public void Initialize()
	{
		// Each icon takes three depths (icon, frame +1, number +2). Example: the third icon
		// created after Reset gets 6, 7 and 8.
		int depth = gDepth;
		gDepth += 3;
		if(icon) { icon.depth = depth; }
		if(frame) { frame.depth = depth + 1; }
		if(number) { number.depth = depth + 2; number.cachedGameObject.SetActive(false); }
		// The icon stays hidden until WakeUp.
		cachedGameObject.SetActive(false);
	}

	public void SetSE(string se) { goalSE = se ?? string.Empty; }
	public void SetArrivalCallBack(Func<BattleSpeedIcon, SpriteEffectController> callback) { arrivalCall = callback; }

	/// <summary>元のアイコンの絵を写す</summary>
	public void SetIcon(IconAccessor accessor, int playerNumber)
	{
		UIWidget source = accessor != null ? accessor.getIcon : null;
		// Only the texture is taken from the source, and nothing changes when either widget is
		// missing.
		if(icon && source) { icon.mainTexture = source.mainTexture; }
		if(number) {
			// A number outside 0 to 2 leaves the sprite as it was.
			bool valid = playerNumber == Mathf.Clamp(playerNumber, 0, cPlayerNumberNames.Length - 1);
			if(valid) { number.spriteName = cPlayerNumberNames[playerNumber]; }
		}
	}

	public void WakeUp()
	{
		cachedGameObject.SetActive(true);
		ResetLocalScale();
		SetEffect(EffectType.None);
	}

	/// <summary>ゲージ上の位置を設定する</summary>
	/// <param name="side">ゲージ中央を0とした位置（-0.5～0.5）</param>
	/// <param name="width">ゲージの幅</param>
	/// <param name="offset">ゲージ中央の位置</param>
	public void SetSide(float side, float width, float offset)
	{
		Vector3 p = cachedTransform.localPosition;
		// Example: side -0.5, width 400 and offset 10 give x = -190.
		p.x = offset + side * width;
		cachedTransform.localPosition = p;
	}

	public void SetEffect(EffectType type)
	{
		// Repeating the same type returns early, so Finish does not spawn a second effect.
		if(effectType == type) { return; }
		effectType = type;

		if(icon) { icon.color = type == EffectType.Bind ? cBindColor : Color.white; }
		// Any earlier effect is destroyed on every change of type.
		if(effect) { Destroy(effect.cachedGameObject); }
		effect = null;
		if(type == EffectType.Finish && arrivalCall != null) {
			// The callback may return null, and then no effect plays.
			effect = arrivalCall(this);
			if(effect) {
				effect.SetPlayEndDestroy(true);
				effect.PlayEffect();
			}
		}
	}

	public void PlayGoalSE()
	{
		// With no sound set the call does nothing.
		if(string.IsNullOrEmpty(goalSE)) { return; }
		SingleObject<AudioManager>.instance.SEPlay(goalSE, SingleObject<ExternalData>.instance.getSEVolume);
	}

	public void SetLocalScale(float scale) { cachedTransform.localScale = Vector3.one * scale; }
	public void ResetLocalScale() { cachedTransform.localScale = Vector3.one; }
}
