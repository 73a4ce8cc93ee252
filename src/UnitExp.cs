/*
 * Animates an experience bar and its remaining-exp label. Initialize sets the bar at once, while
 * ExpStart runs ExpStartSync as a coroutine that fills the bar over about 60 frames, playing a
 * gauge sound each frame until Skip is called, then invokes the end callback. If the component is
 * inactive when ExpStart is called, the coroutine is held and started by the next Update.
 * UpdateProgressBar keeps the bar at least minWidth wide and shrinks it with a scale instead.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 経験値ゲージ
/// </summary>
public class UnitExp : MonoBehaviour
{
	public	UISprite				bg;
	public	UISprite				bar;
	public	UILabel					next;
	
	private	int						width;
	private	int						minWidth;
	private	float					minInv;
	private	Coroutine				coroutine;
	private	IEnumerator				stackCoroutine;
	private	bool					skip;
	
	
	public void Start()
	{
		// The bar's full width is 6 less than the background's.
		width							= bg.width - 6;
		minWidth						= bar.minWidth;
		// A zero minWidth leaves minInv at 0, avoiding a division by zero.
		minInv							= minWidth > 0 ? 1.0f / minWidth : 0;
	}
	
	public void Skip()
	{
		skip							= true;
	}


	/// <summary>
	/// ユニット図鑑用初期化(skipは入れない)
	/// </summary>
	public void Initialize(int _now, int _max)
	{
		// Repeats Start's measuring so the gauge can be filled before Start has run.
		width							= bg.width - 6;
		minWidth						= bar.minWidth;
		minInv							= minWidth > 0 ? 1.0f / minWidth : 0;
		
		// Exp above the maximum shows as a full bar with 0 remaining.
		_now							= Mathf.Min(_now, _max);
		UpdateProgressBar((float)_now / _max);
		next.text						= Mathf.CeilToInt(_max - _now).ToString();
	}
	
	private void Update()
	{
		//Startで回すと処理が重なる可能性がある為別処理で管理
		if (stackCoroutine != null)
		{
			coroutine					= StartCoroutine(stackCoroutine);
			stackCoroutine				= null;
		}
	}
	
	public void End()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
	}
	
	/// <summary>
	/// 個体強化(入力演出)用
	/// </summary>
	public void ExpStart(int _from, int _to, int _max, System.Action _endCallback)
	{
		stackCoroutine					= ExpStartSync(_from, _to, _max, _endCallback);
		
		// While the component is inactive, Update starts the stored coroutine once it runs again.
		if (isActiveAndEnabled)
		{
			coroutine					= StartCoroutine(stackCoroutine);
			stackCoroutine				= null;
		}
	}
	
	public IEnumerator ExpStartSync(int _from, int _to, int _max, System.Action _endCallback)
	{
		bar.gameObject.SetActive(true);
		
		skip							= false;
		
		// A _from above _to is lowered to _to, so the bar never runs backward.
		_from							= Mathf.Min(_from, _to);
		float now						= _from;
		int value						= _to - _from;
		// Example: 100 to 220 gives a step of 2 per frame, reaching 220 on the 60th frame.
		float vary						= value / 60f;
		bool loopFlag					= true;

		while (loopFlag)
		{
			now							+= vary;
			
			// For a gap of 0 or 1 the second test already holds on the first frame, so the bar
			// jumps straight to _to.
			if ((value > 1 ? now >= _to : now <= _to) || skip)
			{
				now						= _to;
				loopFlag				= false;
			}
			
			UpdateProgressBar(now / _max);
			next.text					= Mathf.CeilToInt(_max - now).ToString();
			
			if (!skip)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
			}
			
			yield return null;
		}
		
		if (_endCallback != null)
		{
			_endCallback();
		}
	}

	private void UpdateProgressBar(float progress)
	{
		// Example: width 200, minWidth 10 and progress 0.02 give w 4, so the bar stays 10 wide at
		// an x-scale of 0.4.
		int w							= (int)(Mathf.Clamp01(progress) * width);
		if (w < minWidth)
		{
			bar.width					= minWidth;
			bar.cachedTransform.localScale	= new Vector3(w * minInv, 1f, 1f);
		}
		else
		{
			bar.width					= w;
			bar.cachedTransform.localScale	= Vector3.one;
		}
	}
}
