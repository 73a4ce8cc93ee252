/*
 * Drives Unity's Time.timeScale from a bitmask of time cases that callers switch on and off
 * independently. Each change picks the highest-priority case still set and applies its multiplier
 * to the scale captured by Initialize. Speed-ups and slow-down take effect only when no state case
 * (Story through Pause) is set, and those state cases apply the captured scale itself. Destroy
 * restores the captured scale.
 */
using System;
using UnityEngine;

public class BattleTimeManager : RoutineManagerBase
{
	/// <summary>
	/// Each case is its own bit so cases can combine; priority comes from the order of checks in
	/// SetTime, not from the bit values.
	/// </summary>
	private enum TimeCase
	{
		Default = 1 << 0,
		HalfUp = 1 << 1,
		Double = 1 << 2,
		Triple = 1 << 3,
		Slow = 1 << 4,
		Story = 1 << 5,
		Draw = 1 << 6,
		Failed = 1 << 7,
		Clear = 1 << 8,
		Finish = 1 << 9,
		Pause = 1 << 10,
	}

	/// <summary>
	/// SetTime ignores every call until Initialize has run.
	/// </summary>
	private bool init = false;
	private float defaultTimeScale = 1f;
	private TimeCase caseMask = TimeCase.Default;
	/// <summary>
	/// Remembers the applied case so timeScale is written only when the chosen case changes.
	/// </summary>
	private TimeCase lastCase = TimeCase.Default;

	/// <summary>
	/// 戦闘開始
	/// </summary>
	public void Initialize()
	{
		init = true;
		// Captures the scale as it is at battle start; every multiplier and Destroy are based on
		// this value.
		defaultTimeScale = Time.timeScale;
		lastCase = TimeCase.Default;
		caseMask = TimeCase.Default;
	}

	/// <summary>
	/// タイマーのSet
	/// </summary>
	public void SetTime_Finish(bool enable)		{ SetTime(TimeCase.Finish, enable); }
	public void SetTime_HalfUp(bool enable)		{ SetTime(TimeCase.HalfUp, enable); }
	public void SetTime_Double(bool enable)		{ SetTime(TimeCase.Double, enable); }
	public void SetTime_Triple(bool enable)		{ SetTime(TimeCase.Triple, enable); }
	public void SetTime_Slow(bool enable)		{ SetTime(TimeCase.Slow, enable); }
	public void SetTime_Story(bool enable)		{ SetTime(TimeCase.Story, enable); }
	public void SetTime_Draw(bool enable)		{ SetTime(TimeCase.Draw, enable); }
	public void SetTime_Failed(bool enable = true)		{ SetTime(TimeCase.Failed, enable); }
	public void SetTime_Clear(bool enable)		{ SetTime(TimeCase.Clear, enable); }
	public void SetTime_Pause(bool enable)		{ SetTime(TimeCase.Pause, enable); }

	// タイマーの取得
	public bool IsTime_Finish()					{ return IsTime(TimeCase.Finish); }
	public bool IsTime_HalfUp()					{ return IsTime(TimeCase.HalfUp); }
	public bool IsTime_Double()					{ return IsTime(TimeCase.Double); }
	public bool IsTime_Triple()					{ return IsTime(TimeCase.Triple); }
	public bool IsTime_Slow()					{ return IsTime(TimeCase.Slow); }
	public bool IsTime_Story()					{ return IsTime(TimeCase.Story); }
	public bool IsTime_Draw()					{ return IsTime(TimeCase.Draw); }
	public bool IsTime_Failed()					{ return IsTime(TimeCase.Failed); }
	public bool IsTime_Clear()					{ return IsTime(TimeCase.Clear); }
	public bool IsTime_Pause()					{ return IsTime(TimeCase.Pause); }

	/// <summary>
	/// HalfUp and Slow still count as normal here; only Double or Triple make this false.
	/// </summary>
	public bool IsTime_Normal()					{ return !IsTime(TimeCase.Double | TimeCase.Triple); }

	/// <summary>
	/// TimeScaleをマネージャーで操作するので、直でいじるのは駄目です
	/// </summary>
	private void SetTime(TimeCase timeCase, bool enable)
	{
		if (init == false)
			return;
		// Example: with Default|Double set, enabling Pause selects Pause and applies the base
		// scale; disabling Pause again selects Double and doubles it.
		var old = caseMask;
		caseMask = (!enable) ? caseMask & ~timeCase : caseMask | timeCase;
		//マスクが変わっていない場合同じ値になるので処理を飛ばす
		if (old == caseMask)
			return;
		//優先要素が先


		if ((caseMask &TimeCase.Pause) != 0) timeCase = TimeCase.Pause;
		else if ((caseMask & TimeCase.Finish) != 0) timeCase = TimeCase.Finish;
		else if ((caseMask & TimeCase.Clear) != 0) timeCase = TimeCase.Clear;
		else if ((caseMask & TimeCase.Failed) != 0) timeCase = TimeCase.Failed;
		else if ((caseMask & TimeCase.Draw) != 0) timeCase = TimeCase.Draw;
		else if ((caseMask & TimeCase.Story) != 0) timeCase = TimeCase.Story;
		else if ((caseMask & TimeCase.Slow) != 0) timeCase = TimeCase.Slow;
		else if ((caseMask & TimeCase.Triple) != 0) timeCase = TimeCase.Triple;
		else if ((caseMask & TimeCase.Double) != 0) timeCase = TimeCase.Double;
		else if ((caseMask & TimeCase.HalfUp) != 0) timeCase = TimeCase.HalfUp;
		else if ((caseMask & TimeCase.Default) != 0) timeCase = TimeCase.Default;

		//以前設定されていたのと変わらない場合
		if (timeCase == lastCase)
			return;

		switch (timeCase)
		{
			// Only HalfUp, Double, Triple and Slow change the multiplier.
			case TimeCase.Default:	Time.timeScale = defaultTimeScale; break;
			case TimeCase.HalfUp:	Time.timeScale = defaultTimeScale * 1.5f; break;
			case TimeCase.Double:	Time.timeScale = defaultTimeScale * 2f; break;
			case TimeCase.Triple:	Time.timeScale = defaultTimeScale * 3f; break;
			case TimeCase.Slow:		Time.timeScale = defaultTimeScale * 0.5f; break;
			case TimeCase.Story:	Time.timeScale = defaultTimeScale; break;
			case TimeCase.Draw:		Time.timeScale = defaultTimeScale; break;
			case TimeCase.Failed:	Time.timeScale = defaultTimeScale; break;
			case TimeCase.Clear:	Time.timeScale = defaultTimeScale; break;
			case TimeCase.Finish:	Time.timeScale = defaultTimeScale; break;
			case TimeCase.Pause:	Time.timeScale = defaultTimeScale; break;
		}

		lastCase = timeCase;
	}

	private bool IsTime(TimeCase timeCase)
	{
		return ((caseMask & timeCase) != 0);
	}

	/// <summary>
	/// バトル終了
	/// </summary>
	public void Destroy()
	{
		// init stays true, so SetTime keeps working after Destroy until Initialize captures a new
		// base scale.
		lastCase = TimeCase.Default;
		caseMask = TimeCase.Default;
		Time.timeScale = defaultTimeScale;
	}
}
