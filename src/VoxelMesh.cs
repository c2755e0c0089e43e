using Pathfinding;
using UnityEngine;

/** Stores verts and tris in an int array.
 * \ingroup utils
 */
public struct VoxelMesh {
	/** Vertices of the mesh */
	public Int3[] verts;
	
	/** Triangles of the mesh */
	public int[] tris;
}
