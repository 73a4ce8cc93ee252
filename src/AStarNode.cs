using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A* 探索用のマップチップ1マス分のノード
/// NavigationManager が隣接する歩けるマスを connections に繋ぐ。
/// </summary>
public class AStarNode
{
	/// <summary>マップ上の座標</summary>
	public int x;
	public int y;
	/// <summary>このマスのマップチップ</summary>
	public Map.Chip chip;
	/// <summary>移動できる隣のノード</summary>
	public List<AStarNode> connections = new List<AStarNode>();

	/// <summary>スタートからここまでの実コスト</summary>
	public float g;
	/// <summary>ここからゴールまでの推定コスト</summary>
	public float h;
	/// <summary>経路を辿る時の一つ前のノード</summary>
	public AStarNode parent;
	/// <summary>探索の状態</summary>
	public bool isOpen;
	public bool isClosed;

	/// <summary>スタートからここを通ってゴールまでの推定コスト</summary>
	public float f { get { return g + h; } }

	/// <summary>
	/// 探索の状態を初期化する
	/// </summary>
	public void Start()
	{
		g = 0f;
		h = 0f;
		parent = null;
		isOpen = false;
		isClosed = false;
	}

	/// <summary>
	/// ノード間の直線距離(斜めは √2)
	/// </summary>
	public float Distance(AStarNode _node)
	{
		float dx = _node.x - x;
		float dy = _node.y - y;
		return Mathf.Sqrt(dx * dx + dy * dy);
	}
}
