// Stand-in for the NGUI widget kit: UIButton, a button whose onClick list runs when it is tapped.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Whether the button takes taps: its collider (if it has one) and the button are on.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider[] cols = GetComponents<Collider>();
			return cols.Length == 0 || cols[0].enabled;
		}
		set
		{
			Collider[] cols = GetComponents<Collider>();
			if (cols.Length > 0) cols[0].enabled = value;
			else enabled = value;
		}
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
