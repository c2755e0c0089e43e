/*
 * Defines a callback signature that receives a Path and returns nothing.
 */
using UnityEngine;
using Pathfinding;

public delegate void OnPathDelegate ( Path p );
