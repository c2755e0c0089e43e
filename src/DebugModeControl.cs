/// <summary>
/// Debug switches of the stage select screen. IsAllStageUnlocked is ComponentSwitch.All_Stage_Unlock
/// (every stage and mode usable); the debug mode for users (ComponentSwitch.openDebugModeForUsers)
/// is not written yet.
/// </summary>
public static class DebugModeControl
{
	public static void Init()
	{
		if (ComponentSwitch.openDebugModeForUsers)
		{
			throw new System.NotImplementedException();
		}
	}

	public static bool IsAllStageUnlocked
	{
		get { return ComponentSwitch.All_Stage_Unlock; }
	}

	public static void Release()
	{
		if (ComponentSwitch.openDebugModeForUsers)
		{
			throw new System.NotImplementedException();
		}
	}
}
