/*
 * An NGUI UISprite driven by keyed curves. Each DefaultParam names a property type, and Apply
 * evaluates only the first curve of each entry and writes position x or y, scale x or y, or alpha.
 * endFrame checks the last key of every curve, and StoryDataList uses it as the story length.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ストーリーに置くスプライト。種類("positionX" など)ごとの時間とパラメータの曲線で動く
/// </summary>
public class StoryDataSprite : UISprite
{
	public const string TypePositionX = "positionX";
	public const string TypePositionY = "positionY";
	public const string TypeScaleX = "scaleX";
	public const string TypeScaleY = "scaleY";
	public const string TypeAlpha = "alpha";

	/// <summary>種類ごとの曲線(時間はフレーム)</summary>
	public List<StoryDefaultDataList.DefaultParam> m_dataParam = new List<StoryDefaultDataList.DefaultParam>();

	/// <summary>最後のキーの時間(フレーム)</summary>
	public int endFrame
	{
		get
		{
			int end = 0;
			foreach (StoryDefaultDataList.DefaultParam data in m_dataParam)
			{
				foreach (StoryDefaultParam curve in data.param)
				{
					// Uses the last key's time, which is the latest key if the keys are sorted by
					// time.
					if (curve.Length > 0) { end = Mathf.Max(end, curve.time[curve.Length - 1]); }
				}
			}
			return end;
		}
	}

	/// <summary>_frame の時点の値を反映する</summary>
	public void Apply(float _frame)
	{
		foreach (StoryDefaultDataList.DefaultParam data in m_dataParam)
		{
			// Entries with no curve or an empty first curve are skipped. Further curves in param
			// are never evaluated here.
			if (data.param.Count < 1 || data.param[0].Length < 1) { continue; }
			float value = Evaluate(data.param[0], _frame);
			Vector3 pos = transform.localPosition;
			Vector3 scale = transform.localScale;
			switch (data.type)
			{
				case TypePositionX: pos.x = value; break;
				case TypePositionY: pos.y = value; break;
				case TypeScaleX: scale.x = value; break;
				case TypeScaleY: scale.y = value; break;
				case TypeAlpha: alpha = value; break;
			}
			// Position and scale are written back for every entry, alpha included, but unchanged
			// components keep their values.
			transform.localPosition = pos;
			transform.localScale = scale;
		}
	}

	/// <summary>
	/// キーの間をエルミート補間する(前後の傾きを使う)。最初のキーより前と最後のキーより後は端の値
	/// </summary>
	static float Evaluate(StoryDefaultParam _curve, float _frame)
	{
		// Before the first key, the curve holds the first value.
		if (_frame <= _curve.time[0]) { return _curve.param[0]; }
		for (int i = 0; i + 1 < _curve.Length; i++)
		{
			float t0 = _curve.time[i];
			float t1 = _curve.time[i + 1];
			// Advances to the segment whose end key is at or after the frame.
			if (_frame > t1) { continue; }
			float dt = t1 - t0;
			// Two keys at the same time make a zero-length segment, which jumps to the later
			// value.
			if (dt <= 0f) { return _curve.param[i + 1]; }
			float s = (_frame - t0) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			// Cubic Hermite interpolation, with the tangents scaled by the segment length because
			// they are per frame. For example, at s 0.5 with both tangents 0, the result is the
			// midpoint of the two values.
			return (2f * s3 - 3f * s2 + 1f) * _curve.param[i]
				+ (s3 - 2f * s2 + s) * dt * _curve.outTangent[i]
				+ (-2f * s3 + 3f * s2) * _curve.param[i + 1]
				+ (s3 - s2) * dt * _curve.inTangent[i + 1];
		}
		// Past the last key, the curve holds the last value.
		return _curve.param[_curve.Length - 1];
	}
}
