/*
 * Drives the decorative back of a unit plate. It picks sprites for the front unit's attribute, the
 * multiplayer player number and the ranking, spins the cloud while enabled, and eases the frame's
 * scale back to 1 after it has been pushed or multiplied. PushFrame and MultiScaleFrame only
 * change the stored scale, and Update applies it and relaxes it each frame. The anchor getters
 * fall back to the plate's own transform when an anchor is unassigned.
 */
using UnityEngine;

/// <summary>
/// ユニットプレートの背面（枠・雲・属性・プレイヤー番号）
/// </summary>
public class UnitBattleGuageFrame : MonoBehaviour
{
	private static readonly string[] cAttrFrameNames = { "frame_attr_01", "frame_attr_02", "frame_attr_03", "frame_attr_04", "frame_attr_05" };
	private static readonly string[] cPlayerNumberNames = { "06_1P", "06_2P", "06_3P" };
	private static readonly string[] cRankingNames = { "06_1st", "06_2nd", "06_3rd" };
	/// <summary>雲の回転の速さ（度/秒）</summary>
	private const float cCloudSpeed = 90.0f;
	/// <summary>押した・拡大した枠が戻る速さ</summary>
	private const float cScaleReturn = 4.0f;
	private const float cPushScale = 0.9f;

	public UISprite frame;
	public Transform cloud;
	public UISprite playerNumber;
	public UISprite ranking;
	public Transform underFrame;
	public Transform hpBarRoot;
	public Transform hpBarRootEnemy;
	public Transform atkIconRoot;
	public Transform spdIconRoot;

	private bool cloudRotate;
	private float scale = 1.0f;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }

	/// <summary>前衛ユニットの属性に合わせた枠にする</summary>
	public void AttrInit(GameManager.BuddyUnit buddy)
	{
		if(!frame || buddy == null || !buddy.front) { return; }
		int attr = buddy.front.attribute;
		// The value equals its own clamp only when it lies from 1 to 5. For example, attribute 3
		// picks index 2, while any out-of-range value leaves the frame sprite unchanged.
		if(attr == Mathf.Clamp(attr, 1, cAttrFrameNames.Length)) { frame.spriteName = cAttrFrameNames[attr - 1]; }
	}

	public void SetCloudParent(Transform parent)
	{
		if(cloud) { GameBattle.GameUtility.SetTransFakeIdentity(cloud, parent); }
	}

	/// <summary>前衛に出ている間、雲を回す</summary>
	public void CloudRotate(bool rotate)
	{
		cloudRotate = rotate;
		// Stopping resets the cloud to no rotation, so the next spin always starts from upright.
		if(!rotate && cloud) { cloud.localRotation = Quaternion.identity; }
	}

	public void PushFrame() { scale = cPushScale; }
	/// <summary>
	/// This multiplies the current scale, so calls compound. For example, a push to 0.9 followed by
	/// a factor of 1.2 gives 1.08 before Update eases it back.
	/// </summary>
	public void MultiScaleFrame(float rate) { scale *= rate; }

	/// <summary>マルチのプレイヤー番号（0で出さない）</summary>
	public void SetPlayerNumber(int number)
	{
		if(!playerNumber) { return; }
		// The same clamp test as AttrInit: 0, negatives and numbers beyond the sprite list hide
		// the sprite instead of indexing.
		bool view = number == Mathf.Clamp(number, 1, cPlayerNumberNames.Length);
		playerNumber.cachedGameObject.SetActive(view);
		if(view) { playerNumber.spriteName = cPlayerNumberNames[number - 1]; }
	}

	/// <summary>リーグ・塔の順位（1～3）</summary>
	public void SetPlayerRanking(int rank)
	{
		if(!ranking) { return; }
		bool view = rank == Mathf.Clamp(rank, 1, cRankingNames.Length);
		ranking.cachedGameObject.SetActive(view);
		if(view) { ranking.spriteName = cRankingNames[rank - 1]; }
	}

	public Transform GetHpBarTransform(bool isPlayer = true) { return Root(isPlayer ? hpBarRoot : hpBarRootEnemy); }
	public Transform GetAtkIconTransform() { return Root(atkIconRoot); }
	public Transform GetSpdIconTransform() { return Root(spdIconRoot); }

	private Transform Root(Transform t) { return t ? t : cachedTransform; }

	void Update()
	{
		// Scaling by deltaTime makes the cloud turn 90 degrees per second regardless of frame
		// rate.
		if(cloudRotate && cloud) { cloud.localRotation *= Quaternion.Euler(0.0f, 0.0f, -cCloudSpeed * Time.deltaTime); }
		if(scale != 1.0f) {
			// The step is proportional to the remaining distance plus 0.001, so the scale closes
			// in quickly at first, and the fixed term makes it land exactly on 1 and stop. For
			// example, from 0.9 at 60 fps the first step is about 0.0077. MoveTowards never
			// overshoots.
			scale = Mathf.MoveTowards(scale, 1.0f, cScaleReturn * Time.deltaTime * Mathf.Abs(1.0f - scale) + 0.001f);
			// The frame is only written while the scale is returning to 1, so the last value
			// written is always 1.
			if(frame) { frame.cachedTransform.localScale = Vector3.one * scale; }
		}
	}
}
