/*
 * Opens or closes a page by moving phase between 0 and 1 over duration seconds. Registered widgets
 * take phase as their alpha, and the Scale type also scales the transform from the scale read in
 * Awake. The start methods jump phase to the opposite end and apply it at once. Update then steps
 * phase toward the target until it gets there.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ページの開閉演出
/// isOn が true の間 phase を 1 へ、false の間 0 へ進め、その値で拡大率や透明度を決める。
/// </summary>
public class Tween : MonoBehaviour
{
	public enum Type {
		Alpha,	//!< 透明度だけ
		Scale,	//!< 拡大率と透明度
	}

	public Type type = Type.Alpha;

	/// <summary>0 から 1 までの秒数</summary>
	public float duration = 0.2f;

	/// <summary>開く(true)か閉じる(false)か</summary>
	public bool isOn = false;

	float phase = 0f;
	Vector3 baseScale = Vector3.one;

	/// <summary>透明度を phase に合わせるウィジェット</summary>
	List<UIWidget> alphaList = new List<UIWidget>();

	/// <summary>0 (閉じている) から 1 (開いている)</summary>
	public float getPhase {
		get { return phase; }
	}

	/// <summary>目標まで進んでいる途中か</summary>
	public bool IsActive {
		// Active until phase reaches the end that isOn points to.
		get { return isOn ? phase < 1f : phase > 0f; }
	}

	/// <summary>閉じた所から開き始める</summary>
	public void SetStartIn(Type _type) {
		type = _type;
		phase = 0f;
		isOn = true;
		Apply();
	}

	/// <summary>開いた所から閉じ始める</summary>
	public void SetStartOut(Type _type) {
		type = _type;
		phase = 1f;
		isOn = false;
		Apply();
	}

	public void AddAlphaList(UIWidget _widget) {
		if (_widget != null && !alphaList.Contains(_widget)) {
			alphaList.Add(_widget);
		}
	}

	void Awake() {
		// Read once in Awake. Scale mode multiplies this value, so the object shrinks to zero size
		// at phase 0.
		baseScale = transform.localScale;
	}

	void Update() {
		if (!IsActive) {
			return;
		}
		// A zero duration finishes in one frame. At 0.2 s and 60 fps, phase moves about 0.083 per
		// frame, about 12 frames in all.
		float step = (duration > 0f) ? Time.deltaTime / duration : 1f;
		phase = isOn ? Mathf.Min(1f, phase + step) : Mathf.Max(0f, phase - step);
		Apply();
	}

	void Apply() {
		if (type == Type.Scale) {
			transform.localScale = baseScale * phase;
		}
		// Both types set the widget alphas. Destroyed widgets stay in the list but are skipped.
		foreach (UIWidget widget in alphaList) {
			if (widget != null) {
				widget.alpha = phase;
			}
		}
	}
}
