/*
 * Draws one ink brush stroke as a single stretched UITexture. The stroke is either a trail that
 * follows a moving point or a fixed damage splash, and finished strokes are kept in a shared
 * static pool for reuse. A caller first tries Get and only makes a new object when it returns
 * null. It then starts a trail with SetSumiBlur and extends it with AddSumiBlur, or draws a splash
 * with SumiWordDamage alone. Once drawing is false, Update fades the alpha. When the fade reaches
 * zero it deactivates the object and adds it back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 墨の筆跡（動きに残る墨のぶれ・ダメージの墨はね）
/// 使い終わった線は置き場に戻して使い回す
/// </summary>
public class SumiLine : MonoBehaviour
{
	/// <summary>墨のテクスチャの種類</summary>
	public enum SumiType
	{
		Normal,
		Thin,
		Splash,
	}

	/// <summary>描き終わってから消えるまでの時間（秒）</summary>
	private const float cFadeTime = 0.5f;

	/// <summary>
	/// Shared by every stroke. Update adds finished strokes at the end and Get takes from the end,
	/// so the most recently finished stroke is reused first.
	/// </summary>
	private static List<SumiLine> gPool = new List<SumiLine>();

	/// <summary>
	/// Indexed by the SumiType value. A type past the end of this array leaves the stroke's current
	/// texture unchanged.
	/// </summary>
	public Texture2D[] sumiTextures = new Texture2D[0];
	public UITexture stroke;

	[System.NonSerialized] public int renderQueue;

	private List<Vector2> points = new List<Vector2>();
	private int maxPoint;
	private float startWidth;
	private float endWidth;
	private float splashMin;
	private float splashMax;
	private float fade;
	private bool drawing;
	private Color color = Color.black;

	private Transform _cacheTransform;
	public Transform cacheTransform { get { if(_cacheTransform == null) { _cacheTransform = transform; } return _cacheTransform; } }

	/// <summary>置き場の線を取り出す（無ければ null）</summary>
	public static SumiLine Get()
	{
		// Destroyed pooled objects test false in Unity, so they are dropped and the loop keeps
		// looking until it finds a live one or the pool is empty.
		while(gPool.Count != 0) {
			SumiLine l = gPool[gPool.Count - 1];
			gPool.RemoveAt(gPool.Count - 1);
			if(l) { l.gameObject.SetActive(true); return l; }
		}
		return null;
	}

	/// <summary>置き場の線を全て破棄する</summary>
	public static void Free()
	{
		foreach(SumiLine l in gPool) { if(l) { Destroy(l.gameObject); } }
		gPool.Clear();
	}

	public void FreeTexture()
	{
		foreach(Texture2D t in sumiTextures) { if(t) { Resources.UnloadAsset(t); } }
	}

	/// <summary>動きに合わせて墨を引き始める</summary>
	public void SetSumiBlur(SumiType type, Color color, int maxPoint, Vector2 start, float startWidth, float endWidth, float splashMin, float splashMax)
	{
		SetStyle(type, color);
		// Clamped to at least 2 because UpdateStroke needs two points to get a direction and a
		// length.
		this.maxPoint = Mathf.Max(2, maxPoint);
		this.startWidth = startWidth;
		this.endWidth = endWidth;
		this.splashMin = splashMin;
		this.splashMax = splashMax;
		points.Clear();
		points.Add(start);
		drawing = true;
		fade = 1.0f;
	}

	/// <summary>墨の線を一点伸ばす（古い点から消える）</summary>
	public void AddSumiBlur(Vector2 point)
	{
		if(!drawing) { return; }
		// Each point is scattered a little so the stroke looks brushed.
		points.Add(point + Random.insideUnitCircle * Random.Range(splashMin, splashMax));
		// Keeps a sliding window of points. With maxPoint 5, adding a sixth point drops the
		// oldest, so the stroke spans only the last five points.
		while(maxPoint < points.Count) { points.RemoveAt(0); }
		UpdateStroke();
	}

	/// <summary>引くのをやめ、消えたら置き場に戻る</summary>
	public void StopSumiBlur()
	{
		drawing = false;
	}

	/// <summary>ダメージの墨はねを一筆出す</summary>
	public void SumiWordDamage(SumiType type, Color color, float startWidth, float endWidth, float length)
	{
		SetStyle(type, color);
		this.startWidth = startWidth;
		this.endWidth = endWidth;
		points.Clear();
		points.Add(Vector2.zero);
		points.Add(Vector2.right * length);
		UpdateStroke();
		// drawing is cleared right away, so the splash starts fading on the next Update and goes
		// back to the pool after cFadeTime.
		drawing = false;
		fade = 1.0f;
	}

	private void SetStyle(SumiType type, Color color)
	{
		this.color = color;
		int i = (int)type;
		if(stroke && i < sumiTextures.Length) { stroke.mainTexture = sumiTextures[i]; }
	}

	private void UpdateStroke()
	{
		// Only the first and last points matter. The texture is placed at the first point, turned
		// toward the last and stretched to their distance. For example, (0,0) to (30,40) gives a
		// length of 50 at about 53 degrees.
		if(!stroke || points.Count < 2) { return; }
		Vector2 from = points[0];
		Vector2 to = points[points.Count - 1];
		Vector2 d = to - from;
		stroke.cachedTransform.localPosition = from;
		stroke.cachedTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
		// The height is the larger of the start and end widths. Both sizes are raised to the
		// widget's minimum width and height.
		stroke.SetDimensions(Mathf.Max(stroke.minWidth, Mathf.RoundToInt(d.magnitude)), Mathf.Max(stroke.minHeight, Mathf.RoundToInt(Mathf.Max(startWidth, endWidth))));
	}

	void Update()
	{
		// The colour is refreshed every frame, while drawing too, so the alpha always matches
		// fade.
		if(stroke) {
			Color c = color;
			c.a *= fade;
			stroke.color = c;
		}
		if(drawing) { return; }

		// With cFadeTime 0.5, fade falls from 1 to 0 over half a second of frames, then the object
		// is pooled.
		fade -= Time.deltaTime / cFadeTime;
		if(0.0f < fade) { return; }

		points.Clear();
		gameObject.SetActive(false);
		gPool.Add(this);
	}
}
