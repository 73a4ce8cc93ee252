/*
 * Describes a skill or gimmick area as a circle that can be narrowed to a sector, with an angle
 * and a centre offset. Contains tests a point against it, Mirror flips it for the guest side, and
 * the other helpers produce map vectors for the offset and the knockback direction.
 */
using System;
using UnityEngine;

/// <summary>
/// 術・ギミックの効果範囲。中心（オフセット付き）から幅 width の円のうち、
/// circleAngle を向きにした角度 param（度、360で全周）の扇形が範囲になる。
/// </summary>
[Serializable]
public class CircleData
{
	public uint id = 0;

	/// <summary>範囲名翻訳文字列ID</summary>
	public string langId = string.Empty;

	/// <summary>円の幅（直径）</summary>
	public int width = 0;

	/// <summary>扇形の角度（度）。360で全周。</summary>
	public int param = 360;

	/// <summary>範囲の向き（度）</summary>
	public float circleAngle = 0f;

	/// <summary>使用位置からの中心のずれ</summary>
	public float circleOffsetX = 0f;
	public float circleOffsetY = 0f;

	/// <summary>ノックバックする確率（％）</summary>
	public int blowProbability = 0;

	public CircleData Clone()
	{
		// The fields are values or an immutable string, so the copy can be changed on its own.
		return (CircleData)MemberwiseClone();
	}

	/// <summary>
	/// 左右反転（リーグのゲスト側）：横のずれと向きを反転する
	/// </summary>
	public void Mirror()
	{
		circleOffsetX = -circleOffsetX;
		// Mirroring twice restores the original.
		circleAngle = -circleAngle;
	}

	/// <summary>
	/// マップ座標（yは下向き）でのオフセット
	/// </summary>
	public Vector2 OffsetToVector2()
	{
		return new Vector2(circleOffsetX, -circleOffsetY);
	}

	/// <summary>
	/// 検索位置から対象へ吹き飛ばす向き（長さ1）。同じ位置なら上向き。
	/// </summary>
	public Vector2 PointToBlowVector(Vector2 searchPos, Vector2 targetPos)
	{
		Vector2 v = targetPos - searchPos;
		if (v.sqrMagnitude <= 0f)
		{
			return Vector2.up;
		}
		return v.normalized;
	}

	/// <summary>
	/// 中心 center、向き rot（度）に置いた範囲に point が入るか
	/// </summary>
	public bool Contains(Vector2 center, float rot, Vector2 point)
	{
		Vector2 d = point - center;
		float r = width * 0.5f;
		// Points exactly on the edge count as inside.
		if (r * r < d.sqrMagnitude)
		{
			return false;
		}
		// A full circle, or a point at the centre, skips the angle test.
		if (360 <= param || d.sqrMagnitude <= 0f)
		{
			return true;
		}
		// 0度が下向き（マップのy+）
		float angle = Mathf.Atan2(-d.x, d.y) * Mathf.Rad2Deg;
		// With param 90 and rot 0, points within 45 degrees either side of straight down are
		// inside.
		return Mathf.Abs(Mathf.DeltaAngle(rot, angle)) <= param * 0.5f;
	}
}
