/*
 * Evaluates a uniform cubic B-spline through a list of 2D control points, sampled by step number.
 * The constructor pads short lists to three points. Interpolate maps a step to a curve parameter
 * with LinearInterpolate, then sums the points, with indexes clamped to the ends, each weighted by
 * the cubic basis.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSpline
{
	private int n;
	private List<Vector2> points;

	public BSpline(List<Vector2> controlls)
	{
		// Pads the caller's own list before copying it, so the caller sees the added points too.
		if (controlls.Count == 0)
		{
			controlls.Add(Vector2.zero);
			controlls.Add(Vector2.zero);
			controlls.Add(Vector2.zero);
		}
		else if (controlls.Count == 1)
		{
			controlls.Add(controlls[0]);
			controlls.Add(controlls[0]);
		}
		else if (controlls.Count == 2)
		{
			controlls.Add(controlls[0]);
		}

		points = new List<Vector2>();
		points.AddRange(controlls);
		n = points.Count;
	}

	public Vector2 Interpolate(int now, int max)
	{
		// Example with n = 3: now 0 of 10 gives u = -1, where offsets -2, -1 and 0 weigh 1/6, 4/6
		// and 1/6. All three clamp to point 0, so the curve starts exactly on the first point.
		float u = LinearInterpolate(-1, n, now, max);
		Vector2 cur = Vector2.zero;
		
		for (int i = -2; i < n + 2; i++)
		{
			// Indexes below 0, or at n and above, reuse the end points, which pins the curve to
			// them.
			int p = i < 0 ? 0 : (i >= n) ? n - 1 : i;
			float t = u - i;
			float v = 0;
			
			if (t >= -2 && t <= 2)
			{
				float tt = Mathf.Abs(t) - 2;
				v = -tt * tt * tt / 6f;
			}
			// Replaces the outer formula when |t| ≤ 1; at |t| = 1 both formulas give 1/6.
			if (t >= -1 && t <= 1)
			{
				float tt = Mathf.Abs(t);
				v = (3f * tt * tt * tt - 6f * tt * tt + 4) / 6f;
			}
			
			cur += points[p] * v;
		}
		
		return cur;
	}

	private float LinearInterpolate(float start, float end, int now, int max)
	{
		float rate = (float)now / (float)max;
		// This is a plain lerp. It gives start at rate 0 and end at rate 1.
		return start * (1 - rate) + end * rate;
	}
}
