/*
 * Packs equally sized images into grids on one or more atlas textures and records, per image id,
 * the atlas and the cell used. Add gives out cells in the order ids first arrive and makes a new
 * atlas and material when the current one is full. GetMaterial and GetUV then give the drawing
 * material and the lower-left UV of that cell. Clear destroys every atlas and material and
 * restarts the numbering.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 同じ大きさの画像 (アイコン、バナー等) を大きなアトラス画像に詰めて並べ、画像IDからそのアトラスのマテリアルと UV を引く。
/// アトラスが一杯になったら次のアトラスを作る。
/// </summary>
public class TextureCombiner
{
	/// <summary>画像1枚の大きさ</summary>
	public int contentsWidth { get; private set; }
	public int contentsHeight { get; private set; }
	/// <summary>アトラスの大きさ</summary>
	public int atlasWidth { get; private set; }
	public int atlasHeight { get; private set; }
	/// <summary>ピクセルを UV に直す係数</summary>
	public float atlasInvWidth { get { return 1.0f / atlasWidth; } }
	public float atlasInvHeight { get { return 1.0f / atlasHeight; } }

	class Cell
	{
		public int atlasIndex;
		public Vector2 uv;
	}

	List<Texture2D> atlases = new List<Texture2D>();
	List<Material> materials = new List<Material>();
	Dictionary<uint, Cell> cells = new Dictionary<uint, Cell>();
	ResourceManager.ShaderFormat format;

	/// <summary>
	/// Counts whole cells only, and leftover pixels are never used. For example, a 1024-wide atlas
	/// with 200-wide images gives 5 columns.
	/// </summary>
	int columns { get { return atlasWidth / contentsWidth; } }
	int rows { get { return atlasHeight / contentsHeight; } }

	public TextureCombiner(int _contentsWidth, int _contentsHeight, int _atlasWidth, int _atlasHeight, ResourceManager.ShaderFormat _format = ResourceManager.ShaderFormat.RGBA)
	{
		contentsWidth = _contentsWidth;
		contentsHeight = _contentsHeight;
		atlasWidth = _atlasWidth;
		atlasHeight = _atlasHeight;
		format = _format;
	}

	public int count { get { return cells.Count; } }

	public bool Contains(uint _imageId)
	{
		return cells.ContainsKey(_imageId);
	}

	/// <summary>
	/// 画像を次の空きマスに写す。同じIDは写し直す。画像はマスの大きさに切り詰める。
	/// </summary>
	public void Add(uint _imageId, Texture2D _texture)
	{
		Cell cell;
		if (!cells.TryGetValue(_imageId, out cell))
		{
			// A new id takes the next index, so cell positions depend on the order of Add calls. A
			// repeated id keeps its cell and is simply redrawn.
			int index = cells.Count;
			int perAtlas = columns * rows;
			cell = new Cell();
			// Example: 128×128 images in a 512×512 atlas give 16 cells per atlas. Index 17 goes to
			// atlas 1, cell 1, at x 128 and y 512−128=384.
			cell.atlasIndex = index / perAtlas;
			int inAtlas = index % perAtlas;
			// 左上から右へ並べる (UV は左下が原点)
			int x = (inAtlas % columns) * contentsWidth;
			int y = atlasHeight - (inAtlas / columns + 1) * contentsHeight;
			cell.uv = new Vector2(x * atlasInvWidth, y * atlasInvHeight);
			if (cell.atlasIndex >= atlases.Count)
			{
				// An atlas is made only when an index first crosses into it. The atlases and
				// materials lists stay parallel, so atlasIndex picks from both.
				Texture2D atlas = new Texture2D(atlasWidth, atlasHeight);
				atlases.Add(atlas);
				materials.Add(ResourceManager.CreateMaterial(atlas, format));
			}
			cells.Add(_imageId, cell);
		}

		// A larger image is cropped to its lower-left part. A smaller one leaves the rest of the
		// cell as it was.
		int w = Mathf.Min(contentsWidth, _texture.width);
		int h = Mathf.Min(contentsHeight, _texture.height);
		Texture2D target = atlases[cell.atlasIndex];
		// The stored UV is turned back into pixel coordinates, and rounding removes float error
		// from the division.
		target.SetPixels(Mathf.RoundToInt(cell.uv.x * atlasWidth), Mathf.RoundToInt(cell.uv.y * atlasHeight), w, h, _texture.GetPixels(0, 0, w, h));
		// Every Add uploads the whole atlas texture again.
		target.Apply();
	}

	/// <summary>画像IDの入ったアトラスのマテリアル (未登録なら null)</summary>
	public Material GetMaterial(uint _imageId)
	{
		Cell cell;
		return cells.TryGetValue(_imageId, out cell) ? materials[cell.atlasIndex] : null;
	}

	/// <summary>画像IDのマスの左下の UV (未登録なら (0,0))</summary>
	public Vector2 GetUV(uint _imageId)
	{
		Cell cell;
		return cells.TryGetValue(_imageId, out cell) ? cell.uv : Vector2.zero;
	}

	/// <summary>アトラスを全て破棄する</summary>
	public void Clear()
	{
		foreach (Material material in materials)
		{
			Object.Destroy(material);
		}
		foreach (Texture2D atlas in atlases)
		{
			Object.Destroy(atlas);
		}
		materials.Clear();
		atlases.Clear();
		cells.Clear();
	}
}
