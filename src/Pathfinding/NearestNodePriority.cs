/*
 * Lower numbers mean higher priority, so ReallyHigh is zero and ReallyLow twenty.
 */
using UnityEngine;

namespace Pathfinding {
	public enum NearestNodePriority {
		ReallyLow = 20, 
		Low = 8, 
		Normal = 5, 
		High = 1, 
		ReallyHigh = 0
	}
}
