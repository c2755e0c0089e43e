using Pathfinding;
using UnityEngine;

/** Represents a voxel contour.
 * \ingroup recast
 */
public struct VoxelContour {
	
	/** Number of verts in this contour */
	public int nverts;
	
	/** Vertices (4 ints each)
	 * An array of vertices in this contour.
	 * A vertex is 4 ints, the first 3 are X,Y,Z coordinates,
	 * the last one is a special value used for optimizing.
	 */
	public int[] verts;
	
	/** Unoptimized vertices of this contour. */
	public int[] rverts;
	
	/** Region which this contour is part of */
	public int reg;
	
	/** Area type of this contour (area type relates to e.g. muddy vs stone ground) */
	public int area;
}
