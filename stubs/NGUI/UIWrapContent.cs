// Stand-in for the NGUI widget kit: UIWrapContent, which keeps a scroll view's items in a loop within an index range.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	/// <summary>Distance between two items.</summary>
	public int itemSize = 100;
	/// <summary>Lowest and highest item index the loop runs over (both 0: no limit).</summary>
	public int minIndex = 0;
	public int maxIndex = 0;
}
