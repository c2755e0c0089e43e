/*
 * Defines a callback signature taking no arguments and returning nothing.
 */
using UnityEngine;

public delegate void OnGUIButtonAction();
