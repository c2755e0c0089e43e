// Stand-in for the A* Pathfinding Project's types that src names (nothing in src calls them; the declarations let src/Pathfinding and the delegates compile).
using UnityEngine;

namespace Pathfinding
{
	/// <summary>Integer 3D coordinate of a navmesh vertex.</summary>
	public struct Int3
	{
	}

	/// <summary>Bounding-box tree over navmesh nodes.</summary>
	public class BBTree
	{
	}

	/// <summary>A node of a graph.</summary>
	public class Node
	{
	}

	/// <summary>Where a linecast hit.</summary>
	public struct GraphHitInfo
	{
	}

	/// <summary>Serializer of graph settings.</summary>
	public class AstarSerializer
	{
	}

	/// <summary>Base class of all graphs.</summary>
	public abstract class NavGraph
	{
	}

	/// <summary>Describes an area of a graph to update.</summary>
	public class GraphUpdateObject
	{
	}

	/// <summary>A path request.</summary>
	public abstract class Path
	{
	}
}

/// <summary>The pathfinding component.</summary>
public class AstarPath : MonoBehaviour
{
}
