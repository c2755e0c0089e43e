/*
 * Casting gives 0 for Four and 1 for Eight, not the neighbour count.
 */
using UnityEngine;

namespace Pathfinding{
	public enum NumNeighbours {
		Four, 
		Eight
	}
}
