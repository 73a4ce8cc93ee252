/*
 * Shows a value as the horizontal scale of a UISprite bar, relative to the scale captured on first
 * use.
 */
using UnityEngine;
using AssetBundleResource;

public class HBar : MonoBehaviour {
	public UISprite bar;
	private bool isStart;
	private Vector3 orgScale;
	private float _value = 1f;
	public float value {
		set {
			if(_value != value) {
				Start();
				this._value = value;
				float v = !float.IsNaN(_value) ? _value : 0;
				bar.alpha = (float)(orgScale.x * v) < 0.01f ? 0f : 1f;
				
				// With an original x of 2, a value of 0.5 gives 1. A value of 0 or NaN clamps to
				// 0.01, which the alpha line above hides.
				bar.transform.localScale = new Vector3(Mathf.Clamp(orgScale.x * v, 0.01f, orgScale.x), orgScale.y, orgScale.z);
			}
		}
		get { return _value; }
	}
	
	public void Start() {
		if(isStart) return;
		
		isStart = true;
		orgScale = bar.transform.localScale;
	}
		
	public void Update() {
	}
}
