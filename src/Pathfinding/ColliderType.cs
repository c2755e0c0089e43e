using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Sphere is 0 and the default; values follow declaration order.
	/// </summary>
	public enum ColliderType {
		/** Sphere up to bottom side */
		Sphere, 
		/** Capsule up to halfway on the bottom side */
		Capsule, 
		/** Ray from center with length up to bottom side */
		Ray}
}
