/*
 * Defines a callback signature with no parameters and no return value.
 */
using UnityEngine;

public delegate void OnVoidDelegate ();
