/*
 * Defines a callback signature receiving the AstarPath component and returning nothing.
 */
using UnityEngine;

public delegate void OnScanDelegate (AstarPath script);
