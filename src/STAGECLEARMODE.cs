/*
 * Each member has a distinct bit (4, 2, 1) and NONE is zero, so values can be OR-ed into one mask.
 */
using UnityEngine;

public enum STAGECLEARMODE
{
	NORMAL = 4, HELL =2, ENDLESS = 1 , NONE = 0
}
