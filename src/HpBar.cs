/*
 * Draws a unit's health bar: callers set the target ratio, hp and alert threshold, and each frame
 * Update moves the shown ratio toward the target at 1.5 per second while enabled, then resizes and
 * recolors the sprite. A static timer shared by all bars and advanced by gUpdate keeps alert
 * blinking in step; gInit and gDestroy reset it. Init must run after the bar sprite is assigned,
 * since it records the sprite's full width.
 */
using UnityEngine;

/// <summary>
/// ユニットの頭上に出す体力バー
/// 表示中の割合は目標の割合へ時間をかけて追いつく
/// </summary>
public class HpBar : MonoBehaviour
{
	/// <summary>1秒で動く割合</summary>
	private const float cProgressSpeed = 1.5f;
	/// <summary>警告点滅の周期（秒）</summary>
	private const float cAlertCycle = 0.5f;
	private static readonly string[] cAttributeNames = { "attr_01", "attr_02", "attr_03", "attr_04", "attr_05" };
	private static readonly Color cAlertColor = new Color(1.0f, 0.3f, 0.3f, 1.0f);

	// 全体で共有する点滅の時間
	private static float gAlertTime;

	public UISprite bar;
	public UISprite barBack;
	public UISprite attribute;
	public UILabel hpLabel;
	public UILabel maxHpLabel;
	/// <summary>リーグ戦で操作側のバーを置く位置のずれ</summary>
	public Vector3 leagueControlOffset = new Vector3(0.0f, -20.0f, 0.0f);

	private int barWidth;
	private float progress = 1.0f;
	private float viewProgress = 1.0f;
	private int hp;
	/// <summary>
	/// -1 turns alert blinking off until SetAlertHP sets a non-negative value.
	/// </summary>
	private int alertHp = -1;
	private bool _barEnable = true;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if(_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	public static void gInit() { gAlertTime = 0.0f; }
	/// <summary>
	/// Repeat wraps the time into the range 0 to 0.5, so all bars see the same phase each frame.
	/// </summary>
	public static void gUpdate() { gAlertTime = Mathf.Repeat(gAlertTime + Time.deltaTime, cAlertCycle); }
	public static void gDestroy() { gAlertTime = 0.0f; }

	/// <summary>バーを操作できるか（無効の間は目標を更新しても表示が止まる）</summary>
	public bool barEnable
	{
		get { return _barEnable; }
		set { _barEnable = value; }
	}

	public void Init()
	{
		barWidth = bar ? bar.width : 0;
		progress = viewProgress = 1.0f;
		UpdateBar();
	}

	public void ChangeLayout_League(bool isControl)
	{
		if(isControl) { cachedTransform.localPosition += leagueControlOffset; }
	}

	public void SetProgress(float value) { progress = Mathf.Clamp01(value); }
	/// <summary>
	/// True while the shown ratio still trails the target.
	/// </summary>
	public bool isUpdateProgress() { return viewProgress != progress; }

	public void SetHp(int value)
	{
		hp = value;
		if(hpLabel) { hpLabel.text = value.ToString(); }
	}

	public void SetMaxHp(int value)
	{
		if(maxHpLabel) { maxHpLabel.text = value.ToString(); }
	}

	/// <summary>この体力以下で点滅する（負の値で点滅しない）</summary>
	public void SetAlertHP(int value) { alertHp = value; }

	public void SetAttributeName(int attr)
	{
		if(!attribute) { return; }
		// The clamp test accepts only 1 to 5: attr 0 or 6 clamps to a different value, so the icon
		// is hidden; attr 1 uses index 0.
		bool valid = attr == Mathf.Clamp(attr, 1, cAttributeNames.Length);
		attribute.cachedGameObject.SetActive(valid);
		if(valid) { attribute.spriteName = cAttributeNames[attr - 1]; }
	}

	void Update()
	{
		if(_barEnable && viewProgress != progress) {
			// MoveTowards caps each step: at 60 fps a step is 0.025, so falling from 1.0 to 0.4
			// takes 24 frames, about 0.4 seconds.
			viewProgress = Mathf.MoveTowards(viewProgress, progress, cProgressSpeed * Time.deltaTime);
		}
		UpdateBar();
	}

	private void UpdateBar()
	{
		if(!bar) { return; }
		// Width never drops below minWidth; barWidth 200 at ratio 0.3 gives 60.
		bar.width = Mathf.Max(bar.minWidth, Mathf.RoundToInt(barWidth * viewProgress));
		// At a zero ratio the sprite is disabled outright, because the width alone stops at
		// minWidth.
		bar.enabled = 0.0f < viewProgress;
		// The bar blinks in the alert colour for the first half of each cycle while hp is at or
		// under the alert line.
		bool alert = 0 <= alertHp && hp <= alertHp && gAlertTime < cAlertCycle * 0.5f;
		bar.color = alert ? cAlertColor : Color.white;
	}
}
