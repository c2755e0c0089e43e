using UnityEngine;

/// <summary>
/// Unit attributes.
/// </summary>
public class CEnums
{
	public enum SHELL_TYPE
	{
		SHELL_BIONIC
	}

	public enum SIZE_TYPE
	{
		SIZE_SMALL, SIZE_BIG
	}
}
