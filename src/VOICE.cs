/*
 * Declares an enum that names three voice clips.
 */
using UnityEngine;

public enum VOICE
{
	/// <summary>
	/// Values follow declaration order (0, 1, 2), so reordering renumbers them.
	/// </summary>
	cannon_warning_01_B, CANNON_07_B, CANNON_05_D
}
