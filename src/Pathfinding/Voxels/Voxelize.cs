using UnityEngine;
using Pathfinding.Util;

namespace Pathfinding.Voxels {
	/// <summary>Used as a temporary mesh during recast calculations</summary>
	public struct VoxelMesh {
		/// <summary>Vertices of the mesh</summary>
		public Int3[] verts;

		/// <summary>Triangles of the mesh. Every 3 triplets describes a single triangle. Indices to the vertices array</summary>
		public int[] tris;

		/// <summary>Area indices for the mesh</summary>
		public int[] areas;
	}

	/// <summary>A contour in a voxel field</summary>
	public struct VoxelContour {
		/// <summary>Number of vertices in this contour</summary>
		public int nverts;

		/// <summary>Vertices in this contour</summary>
		public int[] verts;

		/// <summary>Raw contour data</summary>
		public int[] rverts;

		/// <summary>A region sometimes used in the contour generation process.</summary>
		public int reg;

		/// <summary>The area this contour belongs to</summary>
		public int area;
	}
}
