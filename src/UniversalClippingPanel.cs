/*
 * Keeps the clip region of the UIPanel on this object matched to the screen, starting from the
 * region it had in Awake. Update applies it again whenever the mode or the screen size changes.
 */
using UnityEngine;

/// <summary>
/// 同じオブジェクトの UIPanel の切り抜きを画面の縦横比に合わせる。
/// Base は作った時の切り抜きのまま、Expand は実画面が仮想画面より縦長 (横長) ならその分だけ縦 (横) に広げる。
/// </summary>
public class UniversalClippingPanel : MonoBehaviour
{
	public enum Mode
	{
		Expand,
		Base,
	}

	/// <summary>切り抜き方</summary>
	public Mode mode = Mode.Expand;

	UIPanel panel;
	/// <summary>作った時の切り抜き</summary>
	Vector4 baseClipRegion;
	Mode appliedMode;
	int appliedWidth;
	int appliedHeight;

	void Awake()
	{
		panel = GetComponent<UIPanel>();
		baseClipRegion = panel.baseClipRegion;
		appliedMode = mode;
		Apply();
	}

	void Update()
	{
		if (appliedMode != mode || appliedWidth != Screen.width || appliedHeight != Screen.height)
		{
			Apply();
		}
	}

	void Apply()
	{
		appliedMode = mode;
		appliedWidth = Screen.width;
		appliedHeight = Screen.height;

		Vector4 clip = baseClipRegion;
		VirtualResolution resolution = FindObjectOfType<VirtualResolution>();
		if (mode == Mode.Expand && resolution != null)
		{
			float scale = resolution.screenToVirtualScale;
			// Example: a 1000x1700 virtual screen on a 1080x2400 display gives scale max(0.926,
			// 0.708) = 0.926. The width gains 0, and the height gains about 2222 - 1700 = 522.
			clip.z += Mathf.Max(0f, Screen.width * scale - resolution.virtualWidth);
			clip.w += Mathf.Max(0f, Screen.height * scale - resolution.virtualHeight);
		}
		panel.baseClipRegion = clip;
	}
}
