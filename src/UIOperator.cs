/*
 * Moves a UI object between two local positions over time, in either direction, and calls a
 * separate callback for each direction when a move ends. Initialize stores the motion kind, the
 * two endpoints and the two callbacks. Open or Close resets the clock and snaps the object to the
 * start point, and Update advances the eased rate each frame until the duration has passed, then
 * snaps to the end and fires the callback. Initialize must run before Open or Close, because until
 * then both endpoints are the zero vector.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面の部品を動かして出し入れする。Open は from から to へ (equationsIn で animeTimeIn 秒)、
/// Close は to から from へ (equationsOut で animeTimeOut 秒) 動かし、動き終わりに出た時・隠れた時の処理を呼ぶ。
/// </summary>
public class UIOperator : MonoBehaviour
{
	/// <summary>動かし方</summary>
	public enum eAnime
	{
		/// <summary>位置を滑らせる</summary>
		Slide,
	}

	public float animeTimeIn = 0.3f;
	public float animeTimeOut = 0.3f;
	public Easing.Equations equationsIn = Easing.Equations.Linear;
	public Easing.Equations equationsOut = Easing.Equations.Linear;

	eAnime anime;
	Vector3 from;
	Vector3 to;
	Action enableCallBack;
	Action disableCallBack;

	bool isMoving;
	bool isOpening;
	float time;

	/// <summary>動かし方と位置、出た時・隠れた時の処理を決める</summary>
	public void Initialize(eAnime _anime, Vector3 _from, Vector3 _to, Action _enableCallBack = null, Action _disableCallBack = null)
	{
		anime = _anime;
		from = _from;
		to = _to;
		enableCallBack = _enableCallBack;
		disableCallBack = _disableCallBack;
	}

	/// <summary>出す</summary>
	public void Open()
	{
		Begin(true);
	}

	/// <summary>隠す</summary>
	public void Close()
	{
		Begin(false);
	}

	void Begin(bool _isOpening)
	{
		isOpening = _isOpening;
		isMoving = true;
		time = 0f;
		// This snaps to the start point at once, so a Close that interrupts an unfinished Open
		// first jumps to `to` before sliding back.
		SetPosition(0f);
	}

	void Update()
	{
		if (!isMoving)
		{
			return;
		}
		time += Time.deltaTime;
		float duration = isOpening ? animeTimeIn : animeTimeOut;
		// If the duration is zero or negative, the first Update skips easing and goes straight to
		// the end position and the callback.
		if (time < duration)
		{
			// SetPosition uses LerpUnclamped, so if the easing returns a rate outside 0 to 1, the
			// object overshoots the endpoints instead of stopping at them.
			SetPosition(Easing.Get(isOpening ? equationsIn : equationsOut, time, 0f, 1f, duration));
			return;
		}
		SetPosition(1f);
		isMoving = false;
		// The direction is read when the move finishes, so the callback matches whichever of Open
		// or Close was called last.
		Action callback = isOpening ? enableCallBack : disableCallBack;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>動きの割合 (0 から 1) の位置に置く</summary>
	void SetPosition(float _rate)
	{
		switch (anime)
		{
			case eAnime.Slide:
				// Closing swaps the endpoints, so rate 0 is `to` and rate 1 is `from`. For
				// example, rate 0.25 on Close places the object a quarter of the way from `to`
				// back toward `from`.
				transform.localPosition = isOpening ? Vector3.LerpUnclamped(from, to, _rate) : Vector3.LerpUnclamped(to, from, _rate);
				break;
		}
	}
}
