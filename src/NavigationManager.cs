/*
 * Builds an A* graph over the map's chip grid and answers two questions: does a straight line
 * between two cells cross only walkable chips, and what A* route links two cells. Init creates one
 * node per cell and links each walkable cell to its walkable neighbours, refusing diagonals that
 * cut a blocked corner. FindNavigationRoute then searches that graph and leaves the route in path.
 * The world-position overloads convert through Map.ToIntPosition and then call the integer
 * versions. The Draw methods render chips, lines and routes as gizmos.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// マップチップの移動可否判定
/// </summary>
internal static class ChipExt
{
	/// <summary>
	/// Road and Item chips count as walkable; every other chip type is blocked.
	/// </summary>
	public static bool IsMovableChip( this Map.Chip chip )
	{
		if( chip == Map.Chip.Road || chip == Map.Chip.Item ) {
			return true;
		}
		return false;
	}

	public static bool IsDismovableChip( this Map.Chip chip )
	{
		return !chip.IsMovableChip();
	}
}

public class NavigationManager
{
	private AStar astarAlgorithm;
	private AStarNode[,] astarNodes;
	private Map mapManager;
	/// <summary>
	/// Decides whether the outermost ring of cells is part of the graph; both Init and Connect read
	/// it.
	/// </summary>
	private bool isMarutai;


	//ルート情報外部アクセス用
	public List<AStarNode> path {
		// This is null after a failed FindNavigationRoute. DrawNavigationRoute also runs a search,
		// so calling it replaces this value.
		get { return (astarAlgorithm.path); }
	}

	/// <summary>
	/// イニシャライズ
	/// </summary>
	public void Init( Map m, bool isMarutai )
	{
		mapManager = m;
		astarAlgorithm = new AStar();
		astarNodes = new AStarNode[mapManager.map.GetLength(1), mapManager.map.GetLength(0)];

		for (int i = 0; i < mapManager.map.GetLength(1); i++) {
			for (int j = 0; j < mapManager.map.GetLength(0); j++) {
				astarNodes[i, j] = new AStarNode();
				astarNodes[i, j].Start();
				astarNodes[i, j].x = i;
				astarNodes[i, j].y = j;
				// Each node keeps its own grid position and chip, so the search and the drawing
				// code can map nodes back to cells.
				astarNodes[i, j].chip = (Map.Chip)mapManager.GetMap( i, j);
			}
		}

		this.isMarutai = isMarutai;
		// Both branches call Connect for the eight neighbours and for the cell itself. Each
		// Connect call adds a link in one direction only, but every cell is visited, so the
		// reverse link is added when the neighbour's turn comes. Without isMarutai the outermost
		// ring is skipped, so edge cells get no links.
		if( isMarutai ) {
			for (int i = 0; i < mapManager.map.GetLength(1); i++) {
				for (int j = 0; j < mapManager.map.GetLength(0); j++) {
					Connect(i, j, i - 1, j - 1);
					Connect(i, j, i, j - 1);
					Connect(i, j, i + 1, j - 1);
					Connect(i, j, i - 1, j);
					Connect(i, j, i, j);
					Connect(i, j, i + 1, j);
					Connect(i, j, i - 1, j + 1);
					Connect(i, j, i, j + 1);
					Connect(i, j, i + 1, j + 1);
				}
			}
		} else {
			for (int i = 1; i < mapManager.map.GetLength(1) - 1; i++) {
				for (int j = 1; j < mapManager.map.GetLength(0) - 1; j++) {
					Connect(i, j, i - 1, j - 1);
					Connect(i, j, i, j - 1);
					Connect(i, j, i + 1, j - 1);
					Connect(i, j, i - 1, j);
					Connect(i, j, i, j);
					Connect(i, j, i + 1, j);
					Connect(i, j, i - 1, j + 1);
					Connect(i, j, i, j + 1);
					Connect(i, j, i + 1, j + 1);
				}
			}
		}
	}

	private Map.Chip GetMapchip( int x, int y){
		return (Map.Chip)mapManager.GetMap( x, y );
	}

	/// <summary>
	/// Returns whether a link was added; Init ignores the result.
	/// </summary>
	private bool Connect(int x, int y, int tx, int ty)
	{
		// 範囲外チェック
		if( isMarutai ) {
			if (x < 0) return false;
			// Bounds here use GetLength(0) for x and GetLength(1) for y, matching how Init
			// sized the array.
			if (x >= astarNodes.GetLength(0)) return false;
			if (y < 0) return false;
			if (y >= astarNodes.GetLength(1)) return false;
			if (tx < 0) return false;
			if (tx >= astarNodes.GetLength(0)) return false;
			if (ty < 0) return false;
			if (ty >= astarNodes.GetLength(1)) return false;
		}
		else {
			// Without isMarutai, any endpoint on the outer ring is refused, which matches the loop
			// range in Init.
			if (x < 1) return false;
			if (x >= astarNodes.GetLength(0) - 1) return false;
			if (y < 1) return false;
			if (y >= astarNodes.GetLength(1) - 1) return false;
			if (tx < 1) return false;
			if (tx >= astarNodes.GetLength(0) - 1) return false;
			if (ty < 1) return false;
			if (ty >= astarNodes.GetLength(1) - 1) return false;
		}

		// 歩けないチップはNG
		if( GetMapchip(x, y).IsDismovableChip() )return false;
		if( GetMapchip(tx, ty).IsDismovableChip() )return false;

		// 斜めの場合は、水平方向/垂直方向に壁が無いかチェック
		if (x != tx && y != ty) {
			// Corner rule: a diagonal step from (2,2) to (3,3) also needs (2,3) and (3,2) to be
			// walkable, so a route cannot squeeze between two walls that touch at a corner.
			if( GetMapchip(x, ty).IsDismovableChip() )
				return false;
			if( GetMapchip(tx, y).IsDismovableChip() )
				return false;
		}

		// Nodeに接続
		astarNodes[x, y].connections.Add(astarNodes[tx, ty]);

		return true;
	}

									
	/// <summary>
	/// 2点間が直接移動可能かを取得
	/// </summary>
	public bool IsMovableNavigationDirect( Vector2 start, Vector2 end){

		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		// The hit position goes to a local and is dropped, so callers of these overloads get only
		// the yes or no answer.
		IVector2 result = new IVector2(-1,-1);
		return IsMovableNavigationDirect( starPosition.x, starPosition.y, endPosition.x, endPosition.y, ref result );
	}

	/// <summary>
	/// 2点間が直接移動可能かを取得
	/// </summary>
	public bool IsMovableNavigationDirect( Vector3 start, Vector3 end){

		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		IVector2 result = new IVector2(-1,-1);		
		return IsMovableNavigationDirect( starPosition.x, starPosition.y, endPosition.x, endPosition.y, ref result );
	}

	// ブレゼンハムの走査線アルゴリズム

	/// <summary>
	/// 2点間が直接移動可能かを取得
	/// </summary>
	/// <returns><c>true</c>, if movable navigation direct was ised, <c>false</c> otherwise.</returns>
	/// <param name="x0">starting X</param>
	/// <param name="y0">starting Y</param>
	/// <param name="x1">end X</param>
	/// <param name="y1">end Y</param>
	/// <param name="result">走査線で最初にヒットした座標</param>
	public bool IsMovableNavigationDirect(int x0, int y0, int x1, int y1, ref IVector2 result) {
		// Walks every cell from start to end inclusive, using a float error term instead of
		// Bresenham's integer one. It stops at the first blocked chip and writes that cell to
		// result; when the line is clear, result is left as it was passed in.
		int dx = x1 - x0;
		int dy = y1 - y0;

		// Xの進む方向
		int dxDir = (int) Mathf.Sign( dx );
		// Yの進む方向
		int dyDir = (int) Mathf.Sign( dy );

		// 垂線の場合
		if( dx == 0 ) {
			// Mathf.Sign returns 1 for 0, so when start equals end this loop runs once and checks
			// only that cell.
			for( int y = y0; y != y1+dyDir; y+=dyDir ) {
				if( GetMapchip( x0, y ).IsDismovableChip() ) {
					result.x = x0;
					result.y = y;
					return false;
				}
			}
		} 
		// 水平線の場合
		else if( dy == 0 ) {
			for( int x = x0; x != x1 + dxDir; x += dxDir ) {
				if( GetMapchip( x, y0 ).IsDismovableChip() ) {
					result.x = x;
					result.y = y0;
					return false;
				}
			}
		}
		// Xの変化量が大きい(Yの変化を可能性を持つ)場合
		else if( Mathf.Abs( dx ) > Mathf.Abs( dy ) ) {
			// Worked case (0,0) to (3,1): delta is 1/3. At x=0 it checks (0,0). At x=1 it checks
			// (1,0); c reaches 2/3, so y steps to 1, (1,1) is checked, and c becomes -1/3. At x=2
			// it checks (2,1), and at x=3 it checks (3,1).
			float c = 0;
			float delta = Mathf.Abs( (float) dy / (float) dx );
			int y = y0;
			for( int x = x0; x != x1 + dxDir; x += dxDir ) {
				// 移動不可のチップまで平行移動
				if( GetMapchip( x, y ).IsDismovableChip() ) {
					result.x = x;
					result.y = y;
					return false;
				}
				c+=delta;
				// The cell reached by the minor-axis step is checked before moving on. This makes
				// the trace four-connected, so it cannot slip diagonally between two blocked
				// cells.
				if( c >= 0.5f ) {
					y += dyDir;
					// 移動不可のチップまで垂直移動
					if( GetMapchip( x, y ).IsDismovableChip() ) {
						result.x = x;
						result.y = y;
						return false;
					}
					c-=1.0f;
				}
			}
		}
		// Yの変化量が大きい(Xの変化を可能性を持つ)場合
		else {
			float c = 0;
			// Mirror of the branch above with the axes swapped; a line with |dx| equal to |dy|
			// lands here.
			float delta = Mathf.Abs( (float) dx / (float) dy);
			int x = x0;
			for( int y = y0; y != y1 + dyDir; y += dyDir) {
				// 移動不可のチップまで垂直移動
				if( GetMapchip( x, y ).IsDismovableChip() ) {
					result.x = x;
					result.y = y;
					return false;
				}
				c+=delta;
				if( c >= 0.5f ) {
					x += dxDir;
					// 移動不可のチップまで水平移動
					if( GetMapchip( x, y ).IsDismovableChip() ) {
						result.x = x;
						result.y = y;
						return false;
					}
					c-=1.0f;
				}
			}
		}

		// 結果
		return true;
	}


	/// <summary>
	/// 2地点間経路作成
	/// Vector3版スタート地点/終了地点オーバーロード
	/// </summary>
	public bool FindNavigationRoute( Vector3 start, Vector3 end){

		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		
		return ( FindNavigationRoute( starPosition.x, starPosition.y, endPosition.x, endPosition.y ) );
	}

	/// <summary>
	/// 2地点間経路作成
	/// </summary>
	public bool FindNavigationRoute( Vector2 start, Vector2 end)
	{
		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		return FindNavigationRoute(starPosition.x, starPosition.y, endPosition.x, endPosition.y);
	}	
	/// <summary>
	/// 2地点間経路作成
	/// </summary>
	/// <returns><c>true</c>, if current route was founded, <c>false</c> otherwise.</returns>
	/// <param name="x0">起点 x</param>
	/// <param name="y0">起点 y</param>
	/// <param name="x1">終点 x</param>
	/// <param name="y1">終点 y</param>
	private bool FindNavigationRoute( int x0, int y0, int x1, int y1 )
	{
		// スタート終了情報を確認
		astarAlgorithm.path = null;
		// path was cleared just before, so every early return below leaves path null and no stale
		// route can be read.
		if (astarNodes == null)
			return false;

		// 入力された情報をチェック
		if (x0 < 0) return false;
		if (x0 >= astarNodes.GetLength(0)) return false;
		if (y0 < 0) return false;
		if (y0 >= astarNodes.GetLength(1)) return false;
		if (x1 < 0) return false;
		if (x1 >= astarNodes.GetLength(0)) return false;
		if (y1 < 0) return false;
		if (y1 >= astarNodes.GetLength(1)) return false;

		// サーチ
		AStarNode start = astarNodes[x0, y0];
		AStarNode goal = astarNodes[x1, y1];
		
		// A goal that mapManager.isHit reports as a hit is refused before any search; the start
		// cell is not tested this way.
		if( mapManager.isHit( new IVector2( goal.x, goal.y)) ) return false;

		// The outcome of FindPath is read back only through astarAlgorithm.path.
		astarAlgorithm.FindPath( start, goal );

		// ルート情報があれば正常終了
		if (astarAlgorithm.path == null) {
			return false;
		}else{
			return true;
		}
	}	






	void Update()
	{
	}
	

	// マップ情報の描画
	private void DrawMapTip2D(Vector3 pos, float size, Color color)
	{
		// 描画するのは4角をまず定義
		size = size * 0.5f;
		// size was halved, so each corner lies half the given size from pos on both axes; a size
		// of 0.5 gives a square 0.5 wide.
		Vector3 lu = pos + Vector3.left * size + Vector3.up * size;
		Vector3 ru = pos + Vector3.right * size + Vector3.up * size;
		Vector3 ld = pos + Vector3.left * size + Vector3.down * size;
		Vector3 rd = pos + Vector3.right * size + Vector3.down * size;

		// ライン描画
		Gizmos.DrawLine( lu, ru );
		Gizmos.DrawLine( lu, ld );
		Gizmos.DrawLine( ru, rd );
		Gizmos.DrawLine( ld, rd );
	}

	private void DrawTip( int x, int y, Color c ){
		// Map.Chip.Count acts as the no-filter value, so this overload draws whatever chip is at
		// the cell.
		DrawTip( x, y, c, Map.Chip.Count );
	}
	private void DrawTip( int x, int y, Color c, Map.Chip checkType ){
		// チップインデックスを取得
		Map.Chip mapChip = GetMapchip( x, y );

		// チェックが有効で、かつ引数と一致しないなら無視
		if( checkType != Map.Chip.Count && mapChip != checkType ) return;

		// 表示するチップを作成
		float size = 0.5f;
		// Maps the grid to gizmo space at half a unit per cell, with y flipped and a shift of 5 on
		// x and y. z depends on the chip value, so chip types stack. For example, cell (2,4) with
		// chip value 1 lands at (6, 3, -4.9).
		Vector3 p = new Vector3( x * size, -y * size, -5.0f + (int)mapChip * 0.1f);
		p += Vector3.right * 5.0f;
		p += Vector3.up * 5.0f;
		// 色をセットし表示( 点 )
		Gizmos.color = c;
		DrawMapTip2D( p, 0.5f, Color.green );
	}


	public void DrawChara( Vector3 p, Color c)
	{
		float size = 0.5f;
		// Divides each coordinate by 64 and floors it, then applies the same half-unit, y-flipped,
		// shifted-by-5 mapping. For p = (130, 70) the cell is (2, 1) and the sphere centre is (6,
		// 4.5, 0).
		Vector3 p0 = new Vector3( Mathf.FloorToInt( p.x/64.0f ) * size, Mathf.FloorToInt( p.y/64.0f ) * -size, 0 );
		p0 += Vector3.right * 5.0f;
		p0 += Vector3.up * 5.0f;
		
		float radius = size * 0.5f;
		Gizmos.color = c;
		Gizmos.DrawSphere( p0, radius );
	}


	public void DrawNavigationLine( Vector2 start, Vector2 end){

		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		
		DrawNavigationLine( starPosition.x, starPosition.y, endPosition.x, endPosition.y );
		
	}
	public void DrawNavigationLine( Vector3 start, Vector3 end){

		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		
		DrawNavigationLine( starPosition.x, starPosition.y, endPosition.x, endPosition.y );
		
	}

	/// <summary>
	/// 2点間を引いたラインを表示する
	/// Bresenham アルゴリズム
	/// </summary>
	/// <param name="x0"></param>
	/// <param name="y0"></param>
	/// <param name="x1"></param>
	/// <param name="y1"></param>
	private void DrawNavigationLine(int x0, int y0, int x1, int y1) {
		// Xの変化量
		int dx = x1 - x0;
		// Yの変化量
		int dy = y1 - y0;

		// Xの進む方向
		int dxDir = (int) Mathf.Sign( dx );
		// Yの進む方向
		int dyDir = (int) Mathf.Sign( dy );

		// 垂線の場合
		if( dx == 0 ) {
			for( int y = y0; y != y1+dyDir; y+=dyDir ) {
				DrawTip( x0, y, Color.blue );
			}
		} 
		// 水平線の場合
		else if( dy == 0 ) {
			for( int x = x0; x != x1 + dxDir; x += dxDir ) {
				DrawTip( x, y0, Color.blue );
			}
		}
		// Xの変化量が大きい(Yの変化を可能性を持つ)場合
		else if( Mathf.Abs( dx ) > Mathf.Abs( dy ) ) {
			// Uses the same stepping as IsMovableNavigationDirect but draws one cell per
			// major-axis step, without the extra minor-axis cell. The drawn line can therefore
			// differ from the set of cells that method tests.
			float c = 0;
			float delta = Mathf.Abs( (float) dy / (float) dx );
			int y = y0;
			for( int x = x0; x != x1 + dxDir; x += dxDir ) {
				DrawTip( x, y, Color.blue );
				c+=delta;
				if( c >= 0.5f ) {
					y += dyDir;
					c-=1.0f;
				}
			}
		}
		// Yの変化量が大きい(Xの変化を可能性を持つ)場合
		else {
			float c = 0;
			float delta = Mathf.Abs( (float) dx / (float) dy);
			int x = x0;
			for( int y = y0; y != y1 + dyDir; y += dyDir) {
				DrawTip( x, y, Color.blue );
				c+=delta;
				if( c >= 0.5f ) {
					x += dxDir;
					c-=1.0f;
				}
			}
		}
	}

	/// <summary>
	/// ２点間をナビゲーションで引いたラインを表示
	/// </summary>
	public void DrawNavigationRoute(Vector2 start, Vector2 end){

		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		
		DrawNavigationRoute( starPosition.x, starPosition.y, endPosition.x, endPosition.y );
	}
	
	/// <summary>
	/// ２点間をナビゲーションで引いたラインを表示
	/// </summary>
	public void DrawNavigationRoute(Vector3 start, Vector3 end){

		IVector2 starPosition = Map.ToIntPosition(start);
		IVector2 endPosition = Map.ToIntPosition(end);
		
		DrawNavigationRoute( starPosition.x, starPosition.y, endPosition.x, endPosition.y );
	}
	
	/// <summary>
	/// ２点間をナビゲーションで引いたラインを表示
	/// </summary>
	/// <param name="x0"></param>
	/// <param name="y0"></param>
	/// <param name="x1"></param>
	/// <param name="y1"></param>
	public void DrawNavigationRoute(int x0, int y0, int x1, int y1) {
		if (astarNodes == null)
			return;

		// サーチ
		AStarNode start = astarNodes[x0, y0];
		AStarNode goal = astarNodes[x1, y1];
		astarAlgorithm.FindPath(start, goal);

		// 見つからなかったら終わり
		if (astarAlgorithm.path == null) {
			return;
		}
		
		foreach (AStarNode node in astarAlgorithm.path) {
			DrawTip( node.x, node.y, Color.cyan );
		}

	}

	/// <summary>
	/// Counter and endpoints for the alternating line and route display in OnDrawGizmos.
	/// </summary>
	private int _counter = 0;
	private int _x0 = 0;
	private int _x1 = 0;
	private int _y0 = 0;
	private int _y1 = 0;
	public void OnDrawGizmos() {
		// マネージャーがセットされていないので表示しません
		if( mapManager == null ) return;
		if( GameManager.instance == null ) return;
		
		// マップの内容
		{
			// One pass per chip type, each drawing only the cells that hold that type: Road in
			// green, Item in white, every other type in red.
			for( int j = 0; j < (int)Map.Chip.Count; ++j ) {
				Color c = Color.red;
				if( j == (int)Map.Chip.Road) {
					c = Color.green;
				} else if( j == (int)Map.Chip.Item ) {
					c = Color.white;
				}
				// 全てのチップを描画
				for( int y = 0; y < mapManager.map.GetLength(1); ++y ) {
					for( int x = 0; x < mapManager.map.GetLength(0); ++x ) {
						DrawTip( y, x, c, (Map.Chip)j );
					}
				}
			}
		}	
		// ナビゲーション
		
		_counter --;
		// 直線で歩けるかを表示するか
		if( ( _counter & 0x40 ) == 0 ) {
			// Bit 0x40 of the decrementing counter flips every 64 calls, so the display alternates
			// between the straight line and the A* route in blocks of 64 calls.
			DrawNavigationLine( _x0, _y0, _x1, _y1 );
		} else {
			// ナビゲーションを描画
			if( astarNodes != null ) {
				DrawNavigationRoute( _x0, _y0, _x1, _y1 );
			}
		}	
	}


}
