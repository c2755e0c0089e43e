/*
 * Three-way choice of Up, Down or Both, with implicit values 0, 1 and 2.
 */
using UnityEngine;

namespace Pathfinding {
	public enum RayDirection {
		Up, 
		Down, 
		Both}
}
