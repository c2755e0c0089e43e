using UnityEngine;

/// <summary>
/// NONE comes first, so a new core starts with no ether in use.
/// </summary>
public enum ETHER_TYPE
{
	NONE, HEAL, CORE_BEAM, BOOST_TOWER, TIME_STOP, TIMED_BOTH
}
