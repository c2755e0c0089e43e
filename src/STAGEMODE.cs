/*
 * Modes are numbered 0 to 2, with OVERALL at 99; these values differ from STAGECLEARMODE's.
 */
using UnityEngine;

public enum STAGEMODE
{
	NORMAL= 0, HELL= 1, ENDLESS= 2, OVERALL = 99
}
