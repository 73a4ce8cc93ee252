/*
 * Fades a black cover texture in and out over the screen. WipeIn and WipeOut set the direction and
 * speed and create the cover if it does not exist yet, sizing it to the virtual resolution when
 * vrRoot is set. Update then moves rate toward 1 or 0 at that speed and uses it as the cover's
 * alpha.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面を覆う／開くトランジション
/// WipeIn で画面を覆い、WipeOut で覆いを開く
/// </summary>
public class BattleWipe : MonoBehaviour
{
	[NonSerialized] public int startRenderQueue;
	[NonSerialized] public VirtualResolution vrRoot;
	public Action wipeInEndCallBack;
	public Action wipeOutEndCallBack;

	private UITexture cover;
	/// <summary>覆っている割合（0:開いている 1:覆っている）</summary>
	private float rate;
	private float speed;
	private bool closing;
	private bool running;

	private Transform _cacheTrans;
	public Transform cacheTrans { get { if(_cacheTrans == null) { _cacheTrans = transform; } return _cacheTrans; } }
	private GameObject _cacheObject;
	public GameObject cacheObject { get { if(_cacheObject == null) { _cacheObject = gameObject; } return _cacheObject; } }

	public bool isWipeInEnd { get { return closing && 1.0f <= rate; } }
	public bool isWipeOutEnd { get { return !closing && rate <= 0.0f; } }

	public void WipeIn(float time)
	{
		closing = true;
		Begin(time);
	}

	public void WipeOut(float time)
	{
		closing = false;
		Begin(time);
	}

	private void Begin(float time)
	{
		// Speed is the change in rate per second; e.g. a time of 0.5 gives 2, and a time of 0 or
		// less finishes on the next frame.
		speed = 0.0f < time ? 1.0f / time : float.MaxValue;
		running = true;
		if(!cover) {
			cover = cacheObject.AddComponent<UITexture>();
			cover.color = Color.black;
		}
		if(vrRoot) { cover.SetDimensions(vrRoot.VirtualWidthInt, vrRoot.VirtualHeightInt); }
		if(cover.material) { cover.material.renderQueue = startRenderQueue; }
		cover.enabled = true;
	}

	void Update()
	{
		if(!running) { return; }

		// Clamp01 stops rate at exactly 0 or 1, the values the end checks compare against.
		rate = Mathf.Clamp01(rate + (closing ? speed : -speed) * Time.deltaTime);
		if(cover) { cover.alpha = rate; }

		// The callbacks fire once, on the frame the wipe finishes.
		if(!isWipeInEnd && !isWipeOutEnd) { return; }
		running = false;
		if(isWipeInEnd && wipeInEndCallBack != null) { wipeInEndCallBack(); }
		if(isWipeOutEnd) {
			// After a wipe out the cover is disabled, so nothing covers the screen.
			if(cover) { cover.enabled = false; }
			if(wipeOutEndCallBack != null) { wipeOutEndCallBack(); }
		}
	}
}
