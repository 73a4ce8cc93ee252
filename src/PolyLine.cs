/*
 * Places and colors one oriented band with an arrowhead at its end. A static pool shared by every
 * PolyLine holds released lines for Get to hand out again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 二点を結ぶ矢印付きの帯（フィールドスキルの影響線など）
/// </summary>
public class PolyLine : MonoBehaviour
{
	public enum ArrowType
	{
		Red,	//!< 敵への影響
		Blue,	//!< 味方への影響
	}

	// 使い終わった線を使い回すための置き場
	private static List<PolyLine> gPool = new List<PolyLine>();

	public Texture2D lineTexture;
	public UITexture line;
	public UISprite arrow;

	[System.NonSerialized] public int renderQueue;

	private ArrowType type;
	private Vector2 from;
	private Vector2 to;

	private Transform _cacheTransform;
	public Transform cacheTransform { get { if(_cacheTransform == null) { _cacheTransform = transform; } return _cacheTransform; } }

	public ArrowType arrowType { get { return type; } }
	public float length { get { return (to - from).magnitude; } }

	/// <summary>使わない線を置き場に戻す</summary>
	public void Release()
	{
		gameObject.SetActive(false);
		gPool.Add(this);
	}

	/// <summary>置き場の線を取り出す（無ければ null）</summary>
	public static PolyLine Get()
	{
		// Pops from the end, so the line released last comes back first. Entries whose object was
		// destroyed fail the Unity null check and are discarded, and an empty pool returns null.
		while(gPool.Count != 0) {
			PolyLine l = gPool[gPool.Count - 1];
			gPool.RemoveAt(gPool.Count - 1);
			if(l) { l.gameObject.SetActive(true); return l; }
		}
		return null;
	}

	/// <summary>置き場の線を全て破棄する</summary>
	public static void Free()
	{
		foreach(PolyLine l in gPool) { if(l) { Destroy(l.gameObject); } }
		gPool.Clear();
	}

	public void FreeTexture()
	{
		if(lineTexture) { Resources.UnloadAsset(lineTexture); }
	}

	/// <summary>from から to へ幅 width の線を引く（start だけ始点をずらす）</summary>
	public void SetArrow(ArrowType type, Vector2 from, Vector2 to, float width, float start)
	{
		this.type = type;
		Vector2 d = to - from;
		float len = d.magnitude;
		Vector2 dir = 0.0f < len ? d / len : Vector2.right;
		// start is capped at the full length, so the start point never passes `to`. Example: from
		// (0,0), to (100,0) and start 20 give from (20,0), length 80, line width 80 and the arrow
		// at local x 80. A zero-length segment points right.
		this.from = from + dir * Mathf.Min(start, len);
		this.to = to;

		cacheTransform.localPosition = this.from;
		cacheTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		Color c = type == ArrowType.Blue ? new Color(0.3f, 0.6f, 1.0f, 1.0f) : new Color(1.0f, 0.3f, 0.3f, 1.0f);
		if(line) {
			line.width = Mathf.Max(line.minWidth, Mathf.RoundToInt(length));
			line.height = Mathf.Max(line.minHeight, Mathf.RoundToInt(width));
			line.color = c;
		}
		if(arrow) {
			arrow.cachedTransform.localPosition = Vector3.right * length;
			arrow.color = c;
			// A zero width hides the arrowhead, while the band still keeps at least minHeight.
			arrow.enabled = 0.0f < width;
		}
	}
}
