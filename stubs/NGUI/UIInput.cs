// Stand-in for the NGUI widget kit: UIInput and the slider (UIProgressBar, UISlider), which keep a value and report changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange delegates are running.</summary>
	public static UIInput current;

	/// <summary>Shows the value.</summary>
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	/// <summary>The text typed; setting it shows it in the label and runs onChange when it differs.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = mValue;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange delegates are running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	/// <summary>0..1; a change runs onChange.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UISlider : UIProgressBar { }
