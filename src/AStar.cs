/*
 * Finds a shortest route over AStarNode links with A*. FindPath first calls Start on every node
 * the last search touched, then seeds the open list with start. It repeatedly closes the open node
 * with the lowest f and adds or relaxes each neighbour's g, h and parent. Reaching goal rebuilds
 * path from the parent links, while an emptied open list leaves path null. touched carries the
 * nodes whose search state changed from one call to the next.
 */
using System.Collections.Generic;

/// <summary>
/// AStarNode の繋がりを辿ってスタートからゴールまでの最短経路を探す
/// </summary>
public class AStar
{
	/// <summary>見つかった経路(スタートからゴールの順)。見つからなければ null</summary>
	public List<AStarNode> path;

	/// <summary>前回の探索で触ったノード(次の探索の前に状態を戻す)</summary>
	List<AStarNode> touched = new List<AStarNode>();

	/// <summary>
	/// start から goal への経路を探して path に入れる
	/// </summary>
	public void FindPath(AStarNode start, AStarNode goal)
	{
		path = null;
		foreach (AStarNode node in touched) {
			node.Start();
		}
		touched.Clear();
		// A null start or goal returns with path null, after the previous search's nodes have
		// already been reset.
		if (start == null || goal == null) {
			return;
		}

		List<AStarNode> open = new List<AStarNode>();
		start.Start();
		start.h = start.Distance(goal);
		start.isOpen = true;
		open.Add(start);
		touched.Add(start);

		while (open.Count > 0) {
			// 推定コストが最小のノードを取り出す(同点なら推定残りが小さい方)
			int best = 0;
			// The whole open list is scanned every round, so each pick costs time in proportion to
			// the open count.
			for (int i = 1; i < open.Count; i++) {
				if (open[i].f < open[best].f || (open[i].f == open[best].f && open[i].h < open[best].h)) {
					best = i;
				}
			}
			AStarNode current = open[best];
			open.RemoveAt(best);
			current.isOpen = false;
			current.isClosed = true;

			// When start is goal, the first pick matches and path holds just that node, provided
			// its parent is null.
			if (current == goal) {
				path = new List<AStarNode>();
				for (AStarNode node = goal; node != null; node = node.parent) {
					path.Add(node);
				}
				path.Reverse();
				return;
			}

			foreach (AStarNode next in current.connections) {
				// A closed node is never reopened, and a link from a node to itself is skipped.
				if (next == current || next.isClosed) {
					continue;
				}
				float g = current.g + current.Distance(next);
				if (!next.isOpen) {
					next.Start();
					next.g = g;
					next.h = next.Distance(goal);
					next.parent = current;
					next.isOpen = true;
					open.Add(next);
					touched.Add(next);
				} else if (g < next.g) {
					next.g = g;
					next.parent = current;
				}
			}
		}
	}
}
