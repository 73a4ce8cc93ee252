// Stand-in for the NGUI widget kit: UIPanel, UIRoot, NGUIMath and NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	public delegate void OnClippingMoved(UIPanel panel);

	/// <summary>Called whenever the clip region moves (the scroll view's position changes).</summary>
	public OnClippingMoved onClipMove;

	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public bool generateNormals = false;

	float mAlpha = 1f;
	int mDepth = 0;
	Vector4 mClipRange = Vector4.zero;
	Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>Whether the panel clips to its own region; else it spans the screen.</summary>
	public bool hasClipping { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	/// <summary>Clip region set on the panel: centre x, y, then width, height.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>The region that shows: the clip region moved by the clip offset, or the whole view.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (!hasClipping)
			{
				Vector2 size = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public float width { get { return finalClipRegion.z; } }

	/// <summary>The screen's size in the UI's units (the root's height scale).</summary>
	public Vector2 GetViewSize()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
		float h = Screen.height, w = Screen.width;
		if (root != null && h > 0f) { w = w * root.manualHeight / h; h = root.manualHeight; }
		return new Vector2(w, h);
	}

	/// <summary>Sets the clip region: centre x, y and its size, in whole even pixels of at least 2.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.Max(2, (Mathf.FloorToInt(width + 0.5f) >> 1) << 1);
		int h = Mathf.Max(2, (Mathf.FloorToInt(height + 0.5f) >> 1) << 1);
		baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
	}

	/// <summary>The panel that draws t: the nearest one at or above it.</summary>
	public static UIPanel Find(Transform t)
	{
		return t != null ? NGUITools.FindInParents<UIPanel>(t) : null;
	}
}

public class UIRoot : MonoBehaviour
{
	/// <summary>The screen height in UI units: the root scales its children so that this fills the screen.</summary>
	public int manualHeight = 720;

	protected virtual void Awake() { UpdateScale(); }
	protected virtual void Update() { UpdateScale(); }

	void UpdateScale()
	{
		if (manualHeight <= 0) return;
		float s = 2f / manualHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}

public static class NGUIMath
{
	/// <summary>Pivot as a fraction of the size: (0,0) bottom-left to (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>The rect of a widget, panel or camera view in its own space (a point for other objects).</summary>
	public static Rect GetLocalRect(Transform t)
	{
		Camera cam = NGUITools.Find<Camera>(t.gameObject);
		if (cam != null)
		{
			float h = cam.orthographicSize, w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
			return new Rect(-w, -h, 2f * w, 2f * h);
		}
		UIWidget widget = NGUITools.Find<UIWidget>(t.gameObject);
		if (widget != null) return widget.localRect;
		UIPanel p = NGUITools.Find<UIPanel>(t.gameObject);
		if (p != null)
		{
			Vector4 c = p.finalClipRegion;
			return new Rect(c.x - c.z * 0.5f, c.y - c.w * 0.5f, c.z, c.w);
		}
		return new Rect(0f, 0f, 0f, 0f);
	}

	/// <summary>Min and max corners, in relativeTo's space, of the active widgets under content.</summary>
	public static bool CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		max = new Vector3(float.MinValue, float.MinValue, 0f);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			Rect r = w.localRect;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 corner = new Vector3(i < 2 ? r.xMin : r.xMax, (i & 1) == 0 ? r.yMin : r.yMax, 0f);
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
				any = true;
			}
		}
		if (!any) { min = Vector3.zero; max = Vector3.zero; }
		min.z = max.z = 0f;
		return any;
	}
}

public static class NGUITools
{
	/// <summary>The first T on the object, without adding one (GetComponent may add to placeholders).</summary>
	public static T Find<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T[] comps = go.GetComponents<T>();
		return comps.Length > 0 ? comps[0] : null;
	}

	/// <summary>The nearest T on t or above it.</summary>
	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T comp = Find<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(parent, go);
		return go;
	}

	/// <summary>A copy of prefab under parent, with the parent's layer and an identity local transform.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null || go == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>Destroys every child of t (at the end of the frame, as Destroy does) and detaches them now.</summary>
	public static void DestroyChildren(Transform t)
	{
		if (t == null) return;
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < t.childCount; ++i) children.Add(t.GetChild(i).gameObject);
		foreach (GameObject child in children)
		{
			child.transform.parent = null;
			Object.Destroy(child);
		}
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
