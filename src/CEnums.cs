/// <summary>
/// Unit attributes (the values of the unit table's columns).
/// </summary>
public class CEnums
{
	public enum SHELL_TYPE
	{
		SHELL_BIONIC, SHELL_MECHANIC
	}

	public enum SIZE_TYPE
	{
		SIZE_SMALL, SIZE_BIG
	}
}
