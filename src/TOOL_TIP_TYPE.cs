/*
 * Two-member enum with explicit values: ENEMY is 0 and TOWER is 1.
 */
using UnityEngine;

public enum TOOL_TIP_TYPE
{
	ENEMY= 0 , TOWER = 1
}
