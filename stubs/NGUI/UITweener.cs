// Stand-in for the NGUI widget kit: UITweener and the tweens, run over the engine's frames.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished delegates are running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>Runs on real time (Time.unscaledDeltaTime) rather than game time.</summary>
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	/// <summary>Change of the factor per second, signed by the direction of play.</summary>
	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		// Unlike NGUI, which sets delta to 0 on the frame a tween starts, this stub keeps that
		// frame's delta. With no delay, the first Update after Play or enable already moves the
		// factor.
		mFactor += duration == 0f ? 1f : amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// NGUI does this only when current is not already this tween, and runs a swapped-out copy of
	/// the list, re-adding only the delegates that are not oneShot. It also sends callWhenFinished
	/// to eventReceiver. This stub runs onFinished in place with none of that.
	/// </summary>
	void Finish()
	{
		UITweener before = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = before;
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	protected virtual void OnDisable() { mStarted = false; }

	/// <summary>Applies the tween at factor 0..1, eased by its method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = 1f - Bounce(1f - val); break;
			case Method.BounceOut: val = Bounce(val); break;
		}
		// NGUI passes val through the tween's animationCurve before OnUpdate. This stub has no
		// curve, so Linear hands the factor on unchanged.
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 1f / 2.75f) return 7.5625f * val * val;
		if (val < 2f / 2.75f) { val -= 1.5f / 2.75f; return 7.5625f * val * val + 0.75f; }
		if (val < 2.5f / 2.75f) { val -= 2.25f / 2.75f; return 7.5625f * val * val + 0.9375f; }
		val -= 2.625f / 2.75f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Runs the tween towards 'to' (forward) or 'from' from where it stands.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	/// <summary>Puts the tween back at its start for the current direction.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets or adds a T on go and starts it over duration, forward, once.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = NGUITools.Find<T>(go);
		if (comp == null) comp = go.AddComponent<T>();
		// NGUI's Begin also clears onFinished. This stub keeps it, so delegates from an earlier
		// run fire again.
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	[System.NonSerialized] UIRect mRect;

	/// <summary>The alpha of the widget or panel on this object.</summary>
	public float value
	{
		get { Cache(); return mRect != null ? mRect.alpha : 1f; }
		set { Cache(); if (mRect != null) mRect.alpha = value; }
	}

	void Cache()
	{
		if (mRect == null) mRect = NGUITools.Find<UIRect>(gameObject);
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	[System.NonSerialized] UIWidget mWidget;

	/// <summary>The colour of the widget on this object.</summary>
	public Color value
	{
		get { Cache(); return mWidget != null ? mWidget.color : Color.white; }
		set { Cache(); if (mWidget != null) mWidget.color = value; }
	}

	void Cache()
	{
		if (mWidget == null) mWidget = NGUITools.Find<UIWidget>(gameObject);
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	/// <summary>Moves the world position rather than the local one.</summary>
	public bool worldSpace = false;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
