// Stand-in for the NGUI widget kit: UICamera's touch state, the tap entry for hosts and tests, and the event receivers.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One touch (or the mouse): where it is, how far it moved, what it is on.</summary>
	public class MouseOrTouch
	{
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	/// <summary>The touch whose event is being sent; null between events.</summary>
	public static MouseOrTouch currentTouch;
	/// <summary>-1 for the left mouse button, 0 and up for touches.</summary>
	public static int currentTouchID = -100;
	/// <summary>The camera sending the current event.</summary>
	public static UICamera current;

	static readonly List<UICamera> sAll = new List<UICamera>();

	/// <summary>An enabled camera that takes touches, or null when every UI camera is off.</summary>
	public static UICamera FirstEnabled()
	{
		foreach (UICamera cam in sAll) if (cam != null && cam.isActiveAndEnabled) return cam;
		return null;
	}

	/// <summary>True when some UI camera exists; if none does, touches reach objects directly.</summary>
	public static bool anyCamera
	{
		get { sAll.RemoveAll(c => c == null); return sAll.Count > 0; }
	}

	protected virtual void Awake() { sAll.Add(this); }
	protected virtual void OnDestroy() { sAll.Remove(this); }

	/// <summary>Sends funcName to go's components, as NGUI sends its events.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Entry for the host and tests: input that a player's finger would give NGUI.</summary>
public static class NGUIHost
{
	/// <summary>
	/// Taps target as a finger would: OnPress(true), OnPress(false), then OnClick go to its components,
	/// with UICamera.currentTouch and UICamera.current set meanwhile. Like NGUI, nothing happens when the
	/// object is inactive, its collider is off, or UI cameras exist but all are off. Returns whether the tap landed.
	/// </summary>
	public static bool Tap(GameObject target)
	{
		if (!NGUITools.GetActive(target)) return false;
		BoxCollider[] colliders = target.GetComponents<BoxCollider>();
		if (colliders.Length > 0 && !colliders[0].enabled) return false;
		UICamera cam = UICamera.FirstEnabled();
		if (cam == null && UICamera.anyCamera) return false;

		UICamera.current = cam;
		UICamera.currentTouchID = -1;
		UICamera.currentTouch = new UICamera.MouseOrTouch { current = target, pressed = target };
		try
		{
			UICamera.Notify(target, "OnPress", true);
			UICamera.Notify(target, "OnPress", false);
			UICamera.Notify(target, "OnClick", null);
		}
		finally
		{
			UICamera.currentTouch = null;
			UICamera.currentTouchID = -100;
			UICamera.current = null;
		}
		return true;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	/// <summary>The trigger whose delegates are running.</summary>
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();

	void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	void OnClick() { Run(onClick); }
	void OnDragOver(GameObject go) { Run(onDragOver); }

	void Run(List<EventDelegate> list)
	{
		if (current != null || !enabled) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	GameObject mTarget;

	/// <summary>Gets the message; left empty, this object does.</summary>
	public GameObject target { get { return mTarget; } set { mTarget = value; } }
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	/// <summary>The message goes to target's children too.</summary>
	public bool includeChildren = false;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	/// <summary>Sends functionName, with this object as its argument.</summary>
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		if (!includeChildren)
		{
			t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			return;
		}
		foreach (Transform child in t.GetComponentsInChildren<Transform>())
			child.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonScale : MonoBehaviour
{
	Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted = false;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnDisable()
	{
		if (!mStarted || tweenTarget == null) return;
		TweenScale tc = NGUITools.Find<TweenScale>(tweenTarget.gameObject);
		if (tc != null) { tc.value = mScale; tc.enabled = false; }
	}

	/// <summary>Grows the target while pressed and brings it back on release.</summary>
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		Vector3 to = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
		TweenScale.Begin(tweenTarget.gameObject, duration, to).method = UITweener.Method.EaseInOut;
	}
}
