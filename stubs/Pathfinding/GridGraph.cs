// Replacement for the A* pathfinding library (Pathfinding): GridGraph, a graph of square cells.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// width x depth square cells of nodeSize centred on center. The replacement lays the grid in
	/// the XY plane as the game's 2D setup does: grid x runs along world x, grid z along world y.
	/// </summary>
	public class GridGraph : NavGraph {
		/// <summary>Number of cells along x</summary>
		public int width;

		/// <summary>Number of cells along world y</summary>
		public int depth;

		/// <summary>Size of a cell in world units</summary>
		public float nodeSize = 1;

		/// <summary>World position of the middle of the grid</summary>
		public Vector3 center;

		/// <summary>Settings of the obstacle check that Scan runs for every cell</summary>
		public GraphCollision collision = new GraphCollision();

		/// <summary>All nodes, row by row: nodes[z * width + x]</summary>
		public GridNode[] nodes;

		public void SetDimensions (int width, int depth, float nodeSize) {
			this.width = width;
			this.depth = depth;
			this.nodeSize = nodeSize;
		}

		public override void GetNodes (Action<GraphNode> action) {
			if (nodes == null) return;
			for (int i = 0; i < nodes.Length; i++) action(nodes[i]);
		}

		internal bool IsWalkable (int x, int z) {
			return x >= 0 && z >= 0 && x < width && z < depth && nodes[z * width + x].Walkable;
		}

		Vector3 CellCenter (int x, int z) {
			return new Vector3(center.x + (x + 0.5F - width * 0.5F) * nodeSize, center.y + (z + 0.5F - depth * 0.5F) * nodeSize, center.z);
		}

		/// <summary>Cell index along x (or along y for the z index) of a world coordinate, not clamped</summary>
		int CellX (float worldX) {
			return Mathf.FloorToInt((worldX - center.x) / nodeSize + width * 0.5F);
		}

		int CellZ (float worldY) {
			return Mathf.FloorToInt((worldY - center.y) / nodeSize + depth * 0.5F);
		}

		protected internal override void ScanInternal () {
			collision.Initialize(nodeSize);
			nodes = new GridNode[width * depth];
			for (int z = 0; z < depth; z++) {
				for (int x = 0; x < width; x++) {
					int i = z * width + x;
					var pos = CellCenter(x, z);
					nodes[i] = new GridNode {
						graph = this,
						NodeInGridIndex = i,
						position = (Int3)pos,
						Walkable = collision.Check(pos),
					};
				}
			}
			FloodFill();
		}

		/// <summary>
		/// Updates the cells that overlap o.bounds: with updatePhysics (and no walkability change)
		/// the collision check runs again, widened by the check's radius; then o.Apply runs on
		/// each cell and the areas are recomputed.
		/// </summary>
		protected internal override void UpdateArea (GraphUpdateObject o) {
			if (nodes == null) return;
			int x0 = CellX(o.bounds.min.x), x1 = CellX(o.bounds.max.x);
			int z0 = CellZ(o.bounds.min.y), z1 = CellZ(o.bounds.max.y);
			if (o.updatePhysics && !o.modifyWalkability) {
				collision.Initialize(nodeSize);
				int margin = Mathf.CeilToInt(collision.diameter * 0.5F);
				ForCells(x0 - margin, z0 - margin, x1 + margin, z1 + margin, node => node.Walkable = collision.Check((Vector3)node.position));
			}
			ForCells(x0, z0, x1, z1, o.Apply);
			FloodFill();
		}

		void ForCells (int x0, int z0, int x1, int z1, Action<GridNode> action) {
			x0 = Math.Max(x0, 0);
			z0 = Math.Max(z0, 0);
			x1 = Math.Min(x1, width - 1);
			z1 = Math.Min(z1, depth - 1);
			for (int z = z0; z <= z1; z++) {
				for (int x = x0; x <= x1; x++) {
					action(nodes[z * width + x]);
				}
			}
		}

		/// <summary>The cell under position (clamped into the grid) when it is suitable, else the closest suitable node</summary>
		public override NNInfoInternal GetNearest (Vector3 position, NNConstraint constraint = null) {
			if (nodes == null || nodes.Length == 0) return new NNInfoInternal(null);
			int x = Math.Clamp(CellX(position.x), 0, width - 1);
			int z = Math.Clamp(CellZ(position.y), 0, depth - 1);
			var node = nodes[z * width + x];
			if (constraint == null || constraint.Suitable(node)) return new NNInfoInternal(node);
			return base.GetNearest(position, constraint);
		}

		/// <summary>Numbers the groups of connected walkable nodes 1, 2, ...; unwalkable nodes get 0</summary>
		void FloodFill () {
			foreach (var node in nodes) node.Area = 0;
			uint area = 0;
			var queue = new Queue<GraphNode>();
			foreach (var start in nodes) {
				if (!start.Walkable || start.Area != 0) continue;
				area++;
				start.Area = area;
				queue.Enqueue(start);
				while (queue.Count > 0) {
					queue.Dequeue().GetConnections(other => {
						if (other.Area == 0) {
							other.Area = area;
							queue.Enqueue(other);
						}
					});
				}
			}
		}
	}
}
