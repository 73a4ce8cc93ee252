// Stand-in for the NGUI widget kit: UIScrollView, UIDragScrollView, UICenterOnChild and SpringPanel.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);
	/// <summary>Which point of the content ResetPosition brings to the same point of the view.</summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	/// <summary>Set by a UICenterOnChild under the view: it centres a child when a drag ends.</summary>
	[System.NonSerialized] public UICenterOnChild centerOnChild;

	bool mPressed = false;
	bool mDragStarted = false;
	bool mCalculatedBounds = false;
	Vector3 mMin, mMax;

	public UIPanel panel { get { return NGUITools.Find<UIPanel>(gameObject); } }

	public bool isDragging { get { return mPressed && mDragStarted; } }

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>The content's widgets are measured again on next use.</summary>
	public void InvalidateBounds() { mCalculatedBounds = false; }

	void CalculateBounds()
	{
		if (mCalculatedBounds) return;
		mCalculatedBounds = true;
		NGUIMath.CalculateRelativeWidgetBounds(transform, transform, out mMin, out mMax);
	}

	/// <summary>Brings the content back to its start: its contentPivot point at the view's.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
	}

	/// <summary>Scrolls to a point of the content: 0..1 from left to right and from top to bottom.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		CalculateBounds();
		if (mMin.x == mMax.x || mMin.y == mMax.y) return;

		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(mMin.x + hx, mMax.x - hx, x);
		float oy = Mathf.Lerp(mMax.y - hy, mMin.y + hy, y);

		// The content moves by the opposite of the clip region, so the view stays where it is.
		Vector3 pos = transform.localPosition;
		if (canMoveHorizontally) { pos.x += clip.x - ox; clip.x = ox; }
		if (canMoveVertically) { pos.y += clip.y - oy; clip.y = oy; }
		transform.localPosition = pos;
		Vector4 cr = p.baseClipRegion;
		p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	/// <summary>Moves the content by relative (in the view's space); the clip region stays in place.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p == null) return;
		Vector2 co = p.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		p.clipOffset = co;
	}

	/// <summary>A touch went down (true) or up (false) on the view or on a child that drags it.</summary>
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			SpringPanel sp = NGUITools.Find<SpringPanel>(gameObject);
			if (sp != null) sp.enabled = false;
			return;
		}
		mPressed = false;
		if (!mDragStarted) return;
		mDragStarted = false;
		if (onDragFinished != null) onDragFinished();
		if (centerOnChild != null) centerOnChild.Recenter();
	}

	/// <summary>Follows the current touch's movement along the view's allowed axes.</summary>
	public void Drag()
	{
		if (!mPressed || UICamera.currentTouch == null) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		// Screen pixels to UI units: the view's height in units over the screen's in pixels.
		UIPanel p = panel;
		float scale = p != null && Screen.height > 0 ? p.GetViewSize().y / Screen.height : 1f;
		Vector2 d = UICamera.currentTouch.delta * scale;
		Vector3 offset = new Vector3(canMoveHorizontally ? d.x : 0f, canMoveVertically ? d.y : 0f, 0f);
		if (movement == Movement.Custom) { offset.x *= customMovement.x; offset.y *= customMovement.y; }
		MoveRelative(offset);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	/// <summary>The view this object drags: the nearest one above.</summary>
	[System.NonSerialized] UIScrollView mScrollView;

	UIScrollView view
	{
		get
		{
			if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(transform);
			return mScrollView;
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && view != null) view.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && view != null) view.Drag();
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	/// <summary>Called when the centring move ends.</summary>
	public SpringPanel.OnFinished onFinished;

	UIScrollView mScrollView;

	public GameObject centeredObject { get; private set; }

	void OnEnable()
	{
		mScrollView = NGUITools.FindInParents<UIScrollView>(transform);
		if (mScrollView != null) mScrollView.centerOnChild = this;
	}

	/// <summary>Centres the active child nearest to the view's centre.</summary>
	public void Recenter()
	{
		UIPanel p = mScrollView != null ? mScrollView.panel : null;
		if (p == null) return;
		Vector4 clip = p.finalClipRegion;
		Vector3 center = new Vector3(clip.x, clip.y, 0f);
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 cp = p.transform.InverseTransformPoint(t.position);
			cp.z = 0f;
			float d = (cp - center).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		if (closest != null) CenterOn(closest);
	}

	/// <summary>Springs the view so that target comes to its centre.</summary>
	public void CenterOn(Transform target)
	{
		if (mScrollView == null) OnEnable();
		UIPanel p = mScrollView != null ? mScrollView.panel : null;
		if (p == null || target == null) return;
		centeredObject = target.gameObject;
		Vector4 clip = p.finalClipRegion;
		Vector3 cp = p.transform.InverseTransformPoint(target.position);
		Vector3 offset = new Vector3(mScrollView.canMoveHorizontally ? cp.x - clip.x : 0f, mScrollView.canMoveVertically ? cp.y - clip.y : 0f, 0f);
		SpringPanel.Begin(p.gameObject, p.transform.localPosition - offset, springStrength).onFinished = onFinished;
	}

	/// <summary>Where the centring move takes the view (its position once the spring ends).</summary>
	public Vector3 GetTargetPos()
	{
		UIPanel p = mScrollView != null ? mScrollView.panel : null;
		if (p == null) return transform.localPosition;
		SpringPanel sp = NGUITools.Find<SpringPanel>(p.gameObject);
		return sp != null ? sp.target : p.transform.localPosition;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	/// <summary>Moves the panel towards target each frame, closing a share of the gap set by strength.</summary>
	protected virtual void Update()
	{
		UIPanel p = NGUITools.Find<UIPanel>(gameObject);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		transform.localPosition = after;
		if (p != null)
		{
			Vector3 moved = after - before;
			Vector2 co = p.clipOffset;
			co.x -= moved.x;
			co.y -= moved.y;
			p.clipOffset = co;
		}
		if (done && onFinished != null)
		{
			current = this;
			onFinished();
			current = null;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.Find<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
