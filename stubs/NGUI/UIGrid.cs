// Stand-in for the NGUI widget kit: UIGrid, which lays its children out in cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Which point of the laid-out block sits at the grid's origin.</summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells per line before the next line starts; 0 keeps one line.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Inactive children take no cell.</summary>
	public bool hideInactive = false;

	/// <summary>Setting it lays the grid out on its next update.</summary>
	public bool repositionNow { set { if (value) enabled = true; } }

	// The grid lays out once when it starts and each time it is enabled again, then rests.
	protected virtual void Start() { Reposition(); enabled = false; }
	protected virtual void Update() { Reposition(); enabled = false; }

	/// <summary>The children that take cells, in layout order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	/// <summary>Takes t out of the layout and closes the gap; the caller detaches it.</summary>
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		ResetPosition(list);
		return true;
	}

	public void Reposition()
	{
		ResetPosition(GetChildList());
	}

	void ResetPosition(List<Transform> list)
	{
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0f) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
			}
			else if (arrangement == Arrangement.Horizontal) { pos.x = cellWidth * x; pos.y = -cellHeight * y; }
			else { pos.x = cellWidth * y; pos.y = -cellHeight * x; }
			t.localPosition = pos;

			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}

		if (pivot == UIWidget.Pivot.TopLeft || arrangement == Arrangement.CellSnap) return;

		// The block spans from the first cell's centre to the last; the pivot picks the point of it at the origin.
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float spanX, spanY;
		if (arrangement == Arrangement.Horizontal) { spanX = maxX * cellWidth; spanY = maxY * cellHeight; }
		else { spanX = maxY * cellWidth; spanY = maxX * cellHeight; }
		float fx = Mathf.Lerp(0f, spanX, po.x);
		float fy = Mathf.Lerp(-spanY, 0f, po.y);
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			pos.x -= fx;
			pos.y -= fy;
			t.localPosition = pos;
		}
	}
}
