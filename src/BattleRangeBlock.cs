/*
 * Shows one block of an attack range as a sprite, sized, rotated and colored for the given circle.
 * Blocks are reused through a static pool: Release deactivates and stores a block, Get hands one
 * back or returns null when none remain, and Free destroys the pooled ones. A static blink time,
 * advanced by GlobalUpdate, keeps the alpha pulse of every block in step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 攻撃範囲の表示ブロック
/// </summary>
public class BattleRangeBlock : MonoBehaviour
{
	public enum TextureType
	{
		Normal,		//!< 通常攻撃・スキル
		Enemy,		//!< 敵・奥義
		Sub,		//!< 味方の範囲
	}

	/// <summary>点滅の周期（秒）</summary>
	private const float cBlinkCycle = 1.0f;
	/// <summary>
	/// Indexed by TextureType, so the order must match the enum.
	/// </summary>
	private static readonly string[] cSpriteNames = { "range_normal", "range_enemy", "range_sub" };

	// 全てのブロックで共有する点滅の時間
	private static float gBlinkTime;
	private static List<BattleRangeBlock> gPool = new List<BattleRangeBlock>();

	public Texture2D blockTexture;
	public UISprite block;

	[System.NonSerialized] public int renderQueue;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if(_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	/// <summary>
	/// Wraps within one cycle so the cosine phase stays continuous.
	/// </summary>
	public static void GlobalUpdate() { gBlinkTime = Mathf.Repeat(gBlinkTime + Time.deltaTime, cBlinkCycle); }

	/// <summary>使わないブロックを置き場に戻す</summary>
	public void Release()
	{
		cachedGameObject.SetActive(false);
		gPool.Add(this);
	}

	public static BattleRangeBlock Get()
	{
		// Pooled blocks destroyed elsewhere test false and are dropped.
		while(gPool.Count != 0) {
			BattleRangeBlock b = gPool[gPool.Count - 1];
			gPool.RemoveAt(gPool.Count - 1);
			if(b) { return b; }
		}
		// A null result means the caller has to create a new block.
		return null;
	}

	public static void Free()
	{
		foreach(BattleRangeBlock b in gPool) { if(b) { Destroy(b.cachedGameObject); } }
		gPool.Clear();
	}

	public void FreeTexture()
	{
		if(blockTexture) { Resources.UnloadAsset(blockTexture); }
	}

	/// <summary>範囲を表示する</summary>
	/// <param name="center">中心</param>
	/// <param name="rot">回転（度）</param>
	/// <param name="circle">範囲</param>
	/// <param name="scale">拡大率</param>
	public void SetBlock(TextureType type, Vector2 center, float rot, CircleData circle, float scale, Color color)
	{
		cachedGameObject.SetActive(true);
		cachedTransform.localPosition = center;
		// rot is negated on the z axis.
		cachedTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, -rot);
		cachedTransform.localScale = Vector3.one * scale;
		// The transform is placed and shown even when there is no sprite to size.
		if(!block) { return; }
		block.spriteName = cSpriteNames[(int)type];
		// The circle width is doubled and rounded: width 37.4 gives 75. The sprite's minimum
		// dimensions set the lower bound.
		int size = Mathf.RoundToInt(circle.width * 2.0f);
		block.SetDimensions(Mathf.Max(block.minWidth, size), Mathf.Max(block.minHeight, size));
		// The range pulses softly between full and 70% strength.
		color.a *= 0.85f + 0.15f * Mathf.Cos(gBlinkTime / cBlinkCycle * Mathf.PI * 2.0f);
		block.color = color;
	}
}
