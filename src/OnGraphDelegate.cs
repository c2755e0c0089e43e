/*
 * Defines a callback signature that receives a NavGraph and returns nothing.
 */
using UnityEngine;
using Pathfinding;

public delegate void OnGraphDelegate (NavGraph graph);
