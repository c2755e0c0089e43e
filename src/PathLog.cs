using UnityEngine;

/// <summary>
/// Implicit values 0 to 4; inserting a member shifts every later number.
/// </summary>
public enum PathLog {
	/** No logging. */
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors
};
