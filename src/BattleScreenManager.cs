/*
 * Holds the battle camera's current zoom and follow position together with their targets, eases
 * them toward the targets in Update, and writes the result plus a shake offset to the root
 * transform. Targets come from SetFollowTo or SetZoom, from the bone transforms given to
 * SetTargetFollowRoot, or from the base values chosen by NormalZoomSetting or BossZoomSetting
 * through ZoomReset. The coordinate conversions use the current eased values, so they match what
 * Apply last wrote. SetRoot must be called first for anything to appear, and Destroy resets
 * everything and lets go of the root.
 */
using UnityEngine;

/// <summary>
/// バトル画面のカメラ（ズームと追従と揺れ）の管理クラス
/// ズームのルートを動かし、画面の座標とマップの座標の変換を受け持つ
/// </summary>
public class BattleScreenManager
{
	/// <summary>目標へ寄る速さ（1秒あたりの割合）</summary>
	private const float cFollowSpeed = 6.0f;
	/// <summary>大型ボス戦のズーム</summary>
	private const float cBossZoom = 0.8f;
	/// <summary>大型ボス戦でボスの方へ寄せる割合</summary>
	private const float cBossFollowRate = 0.3f;

	private Transform root;

	/// <summary>
	/// These base values are where ZoomReset sends the targets back to.
	/// </summary>
	private float baseZoom = 1.0f;
	private Vector2 baseFollow = Vector2.zero;

	private float zoom = 1.0f;
	private Vector2 follow = Vector2.zero;
	private float targetZoom = 1.0f;
	private Vector2 targetFollow = Vector2.zero;
	private Transform followRoot;
	private Transform zoomRoot;

	private Vector2 shakeStrength;
	private Vector2 shakeCycle;
	private float shakeTime;
	private float shakeLength;

	public void SetRoot(Transform root) { this.root = root; }

	public void Initialize()
	{
		// Current values are snapped to the targets with no easing and written at once without
		// shake.
		baseZoom = zoom = targetZoom = 1.0f;
		baseFollow = follow = targetFollow = Vector2.zero;
		followRoot = zoomRoot = null;
		shakeTime = 0.0f;
		Apply(Vector2.zero);
	}

	/// <summary>マップ上の位置を画面に写した位置にする</summary>
	public void FollowConvertToPoint(ref Vector2 point) { point = (point - follow) * zoom; }
	/// <summary>
	/// The Vector3 overload converts x and y and leaves z unchanged.
	/// </summary>
	public void FollowConvertToPoint(ref Vector3 point)
	{
		Vector2 p = point;
		FollowConvertToPoint(ref p);
		point.x = p.x;
		point.y = p.y;
	}

	/// <summary>画面上の位置をマップ上の位置に戻す</summary>
	public void PointConvertToFollow(ref Vector2 point) { point = point / zoom + follow; }
	public void PointConvertToFollow(ref Vector3 point)
	{
		Vector2 p = point;
		PointConvertToFollow(ref p);
		point.x = p.x;
		point.y = p.y;
	}

	public void SetFollowTo(Vector2 followTo)
	{
		// Clearing followRoot stops Update from overwriting the target that is set here.
		followRoot = null;
		targetFollow = followTo;
	}

	/// <summary>演出の中の位置（カメラのボーン）に合わせて追従・ズームする</summary>
	public void SetTargetFollowRoot(Transform followRoot, Transform zoomRoot)
	{
		// While these are set, Update replaces the targets every frame with
		// followRoot.localPosition and zoomRoot.localScale.x, holding the zoom at 0.1 or more.
		this.followRoot = followRoot;
		this.zoomRoot = zoomRoot;
	}

	public void SetZoom(float zoomScale) { targetZoom = zoomScale; }

	/// <summary>通常の画面に戻す</summary>
	public void ZoomReset()
	{
		followRoot = zoomRoot = null;
		targetZoom = baseZoom;
		targetFollow = baseFollow;
	}

	public void NormalZoomSetting()
	{
		baseZoom = 1.0f;
		baseFollow = Vector2.zero;
		ZoomReset();
	}

	/// <summary>大型ボスが画面に収まるよう引いて、ボスの方に寄せる</summary>
	public void BossZoomSetting(float bossX)
	{
		baseZoom = cBossZoom;
		// Example: bossX 500 gives a base follow of (150,0) at zoom 0.8.
		baseFollow = new Vector2(bossX * cBossFollowRate, 0.0f);
		ZoomReset();
	}

	/// <summary>画面を揺らす（強さ・周期は軸毎）</summary>
	public void SetScreenShake(Vector2 strength, Vector2 cycle, float time)
	{
		shakeStrength = strength;
		shakeCycle = cycle;
		// A negative time becomes 0, which means no shake.
		shakeTime = shakeLength = Mathf.Max(0.0f, time);
	}

	public void Update()
	{
		if(followRoot) { targetFollow = followRoot.localPosition; }
		if(zoomRoot) { targetZoom = Mathf.Max(0.1f, zoomRoot.localScale.x); }

		// t is 6 × deltaTime, so at 60 fps each frame covers about a tenth of the remaining gap. A
		// very long frame clamps t to 1 and snaps to the target.
		float t = Mathf.Clamp01(cFollowSpeed * Time.deltaTime);
		zoom = Mathf.Lerp(zoom, targetZoom, t);
		follow = Vector2.Lerp(follow, targetFollow, t);

		Vector2 shake = Vector2.zero;
		if(0.0f < shakeTime) {
			shakeTime = Mathf.Max(0.0f, shakeTime - Time.deltaTime);
			// The shake fades out linearly over its time.
			float rate = shakeLength <= 0.0f ? 0.0f : shakeTime / shakeLength;
			// The elapsed shake time drives the sine while the remaining fraction scales the
			// amplitude. Example: strength 10 at half its length swings by up to 5.
			float time = shakeLength - shakeTime;
			shake.x = Mathf.Sin(time * shakeCycle.x * Mathf.PI * 2.0f) * shakeStrength.x * rate;
			shake.y = Mathf.Sin(time * shakeCycle.y * Mathf.PI * 2.0f) * shakeStrength.y * rate;
		}
		Apply(shake);
	}

	private void Apply(Vector2 shake)
	{
		// Without a root nothing is written, but Update still advances the state.
		if(!root) { return; }
		root.localScale = new Vector3(zoom, zoom, 1.0f);
		// The root is moved by -follow × zoom so the followed map point lands at the parent's
		// origin. The shake is added after scaling, so zoom does not change its size.
		root.localPosition = (Vector3)(-follow * zoom + shake);
	}

	/// <summary>画面を元に戻して、ルートを手放す</summary>
	public void Destroy()
	{
		Initialize();
		root = null;
	}
}
