// Stand-in for the A* Pathfinding Project (AstarPath, Pathfinding.Seeker, Path, GridGraph, GraphNode, NNInfo,
// GraphUpdateObject, GraphUpdateUtilities): a small working grid graph, scanned from the colliders on its
// obstacle layers, searched with A* over four neighbours.
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public AstarData data = new AstarData();

	void Awake()
	{
		active = this;
		data.gridGraph.UpdateSizeFromWidthDepth();
	}

	public NNInfo GetNearest(Vector3 position) { return new NNInfo { node = data.gridGraph.Nearest(position, false) }; }

	public void UpdateGraphs(Bounds bounds) { data.gridGraph.Rescan(bounds); }
}

namespace Pathfinding
{
	public class AstarData
	{
		public GridGraph gridGraph = new GridGraph();
	}

	public class GraphNode
	{
		public Vector3 position;
		public bool walkable;
		internal int x, z;
	}

	public struct NNInfo
	{
		public GraphNode node;
	}

	public class GridGraph
	{
		public Vector3 center;
		public int width, depth;
		public float nodeSize = 1;
		public int mask; // the obstacle layers, a bit for each
		GraphNode[] nodes = new GraphNode[0];

		// Lays the nodes out round center, at its height, and scans them.
		public void UpdateSizeFromWidthDepth()
		{
			nodes = new GraphNode[width * depth];
			for (int z = 0; z < depth; z++)
				for (int x = 0; x < width; x++)
				{
					Vector3 offset = new Vector3(x - (width - 1) / 2f, 0, z - (depth - 1) / 2f) * nodeSize;
					nodes[z * width + x] = new GraphNode { x = x, z = z, position = center + offset };
					Scan(nodes[z * width + x]);
				}
		}

		internal void Scan(GraphNode node)
		{
			node.walkable = true;
			foreach (Collider c in Physics.OverlapSphere(node.position, 0.4f * nodeSize))
				if ((mask >> c.gameObject.layer & 1) != 0) node.walkable = false;
		}

		internal List<GraphNode> InBounds(Bounds bounds)
		{
			List<GraphNode> found = new List<GraphNode>();
			foreach (GraphNode n in nodes)
				if (n.position.x >= bounds.min.x && n.position.x <= bounds.max.x && n.position.z >= bounds.min.z && n.position.z <= bounds.max.z)
					found.Add(n);
			return found;
		}

		internal void Rescan(Bounds bounds)
		{
			foreach (GraphNode n in InBounds(bounds)) Scan(n);
		}

		internal GraphNode Nearest(Vector3 position, bool walkable)
		{
			GraphNode best = null;
			foreach (GraphNode n in nodes)
				if ((n.walkable || !walkable) && (best == null || Vector3.Distance(n.position, position) < Vector3.Distance(best.position, position)))
					best = n;
			return best;
		}

		// A* from a to b over walkable nodes: the nodes on the way, or null when no route exists.
		internal List<GraphNode> Search(GraphNode a, GraphNode b)
		{
			if (a == null || b == null || !a.walkable || !b.walkable) return null;
			Dictionary<GraphNode, GraphNode> from = new Dictionary<GraphNode, GraphNode> { { a, null } };
			Dictionary<GraphNode, int> cost = new Dictionary<GraphNode, int> { { a, 0 } };
			List<GraphNode> open = new List<GraphNode> { a };
			while (open.Count > 0)
			{
				GraphNode current = open[0];
				foreach (GraphNode n in open)
					if (cost[n] + Distance(n, b) < cost[current] + Distance(current, b)) current = n;
				open.Remove(current);
				if (current == b)
				{
					List<GraphNode> route = new List<GraphNode>();
					for (GraphNode n = b; n != null; n = from[n]) route.Insert(0, n);
					return route;
				}
				foreach (GraphNode next in Neighbours(current))
					if (next.walkable && (!cost.ContainsKey(next) || cost[current] + 1 < cost[next]))
					{
						cost[next] = cost[current] + 1;
						from[next] = current;
						if (!open.Contains(next)) open.Add(next);
					}
			}
			return null;
		}

		static int Distance(GraphNode a, GraphNode b) { return System.Math.Abs(a.x - b.x) + System.Math.Abs(a.z - b.z); }

		IEnumerable<GraphNode> Neighbours(GraphNode n)
		{
			if (n.x > 0) yield return nodes[n.z * width + n.x - 1];
			if (n.x < width - 1) yield return nodes[n.z * width + n.x + 1];
			if (n.z > 0) yield return nodes[(n.z - 1) * width + n.x];
			if (n.z < depth - 1) yield return nodes[(n.z + 1) * width + n.x];
		}
	}

	public class Path
	{
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;
		internal Vector3 start, end;
		internal OnPathDelegate callback;
	}

	public delegate void OnPathDelegate(Path p);

	public class Seeker : MonoBehaviour
	{
		static List<Seeker> waiting = new List<Seeker>();
		Path pending;

		// The search runs, and the callback is called, at the start of the next frame; a newer request replaces it.
		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			pending = new Path { start = start, end = end, callback = callback };
			if (!waiting.Contains(this)) waiting.Add(this);
			return pending;
		}

		internal static void AnswerPaths()
		{
			Seeker[] seekers = waiting.ToArray();
			waiting.Clear();
			foreach (Seeker s in seekers)
			{
				Path p = s.pending;
				s.pending = null;
				if (s == null || AstarPath.active == null) continue;
				GridGraph graph = AstarPath.active.data.gridGraph;
				List<GraphNode> route = graph.Search(graph.Nearest(p.start, true), graph.Nearest(p.end, true));
				p.error = route == null;
				if (route != null) foreach (GraphNode n in route) p.vectorPath.Add(n.position);
				p.callback(p);
			}
		}
	}

	public class GraphUpdateObject
	{
		internal Bounds bounds;
		public GraphUpdateObject(Bounds b) { bounds = b; }
	}

	public static class GraphUpdateUtilities
	{
		// Rescans the nodes in the update's bounds; reverts them when a and b are then cut apart, or always if asked.
		public static bool UpdateGraphsNoBlock(GraphUpdateObject guo, GraphNode node1, GraphNode node2, bool alwaysRevert)
		{
			GridGraph graph = AstarPath.active.data.gridGraph;
			List<GraphNode> changed = graph.InBounds(guo.bounds);
			List<bool> before = changed.ConvertAll(n => n.walkable);
			foreach (GraphNode n in changed) graph.Scan(n);
			bool connected = graph.Search(node1, node2) != null;
			if (!connected || alwaysRevert)
				for (int i = 0; i < changed.Count; i++) changed[i].walkable = before[i];
			return connected;
		}
	}
}
