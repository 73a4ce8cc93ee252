/*
 * The action-order gauge for league battles. It parents icons under iconRoot and keeps a list of
 * them, and it opens or closes by easing the vertical scale of its own transform. Open and Close
 * only set the target, and BattleUpdate must run every frame to move openT toward it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// リーグ戦の行動順ゲージ
/// 開閉の演出と、ゲージ上のアイコンの管理を行う
/// </summary>
public class BattleSpeedViewer : MonoBehaviour
{
	/// <summary>開閉にかける時間（秒）</summary>
	private const float cOpenTime = 0.25f;

	public UIWidget gauge;
	public Transform iconRoot;
	/// <summary>ゲージ中央の位置</summary>
	public float offset = 0.0f;

	private List<BattleSpeedIcon> icons = new List<BattleSpeedIcon>();
	private bool open;
	private float openT;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }

	public float getIconWidth { get { return gauge ? gauge.width : 0.0f; } }
	public float getOffset { get { return offset; } }
	/// <summary>開き切っているか</summary>
	public bool isOpen { get { return open && 1.0f <= openT; } }

	public void Initialize()
	{
		// With no iconRoot assigned, icons are placed under this object.
		if(iconRoot == null) { iconRoot = cachedTransform; }
		open = false;
		openT = 0.0f;
		UpdateScale();
	}

	public void AddSpeedIcon(BattleSpeedIcon icon)
	{
		GameBattle.GameUtility.SetTransIdentity(icon.cachedTransform, iconRoot);
		icons.Add(icon);
	}

	public void RemoveSpeedIcon(BattleSpeedIcon icon)
	{
		icons.Remove(icon);
		// The icon leaves the list and its object is destroyed.
		if(icon) { Destroy(icon.cachedGameObject); }
	}

	public void Open() { open = true; }
	public void Close() { open = false; }

	public void BattleUpdate()
	{
		float target = open ? 1.0f : 0.0f;
		// openT moves 4 per second, so a full open or close takes 0.25 s, about 0.067 per frame at
		// 60 fps.
		openT = Mathf.MoveTowards(openT, target, Time.deltaTime / cOpenTime);
		UpdateScale();
	}

	private void UpdateScale()
	{
		// The gauge opens vertically, so icons stay on their line while it grows.
		Vector3 s = cachedTransform.localScale;
		// Only y is scaled, so the gauge and its child icons grow vertically while x stays the
		// same.
		s.y = openT;
		cachedTransform.localScale = s;
	}
}
