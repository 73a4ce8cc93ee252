/*
 * Shows a character card texture clipped to a fixed rectangle. CreateTrimmingStructure adds a
 * clipping UIPanel child and moves the card under it. Initialize assigns the texture together with
 * a new material, and MakePixelPerfect sizes the card to match the texture.
 */
using UnityEngine;

/// <summary>
/// キャラ詳細のカード: カードのテクスチャを、枠の大きさに切り抜くパネルの中に出す。
/// </summary>
public class UnitCardBase : MonoBehaviour
{
	/// <summary>カードのテクスチャ</summary>
	public UITexture cardTexture;
	/// <summary>切り抜く範囲 (幅・高さ)</summary>
	public Vector2 clipSize = new Vector2(750f, 1134f);
	/// <summary>切り抜くパネルの描画順</summary>
	public int clipDepth = 1;

	/// <summary>
	/// 切り抜くパネルを作り、カードをその中へ移す。作ったパネルのオブジェクトを返す
	/// </summary>
	public GameObject CreateTrimmingStructure()
	{
		GameObject clip = NGUITools.AddChild(gameObject);
		clip.name = "Clip";
		UIPanel panel = clip.AddComponent<UIPanel>();
		panel.depth = clipDepth;
		// The clip region is centred on the new panel's origin and sized from clipSize, 750 by
		// 1134 by default.
		panel.baseClipRegion = new Vector4(0f, 0f, clipSize.x, clipSize.y);
		// Assigning transform.parent keeps the card's world position, so the card stays where it
		// was on screen but is now clipped. A second call makes another panel and moves the card
		// into it.
		cardTexture.transform.parent = clip.transform;
		return clip;
	}

	/// <summary>カードのテクスチャを貼る</summary>
	public void Initialize(Texture2D _texture)
	{
		cardTexture.mainTexture = _texture;
		cardTexture.material = ResourceManager.CreateMaterial(_texture);
	}

	/// <summary>カードをテクスチャの大きさにする</summary>
	public void MakePixelPerfect()
	{
		cardTexture.MakePixelPerfect();
	}
}
