/// <summary>
/// Debug switches of the stage select screen. IsAllStageUnlocked is ComponentSwitch.All_Stage_Unlock
/// (every stage and mode usable); the debug panel for users is open from Init to Release, and only
/// when ComponentSwitch.openDebugModeForUsers is on.
/// </summary>
public static class DebugModeControl
{
	public static bool IsPanelOpen { get; private set; }

	public static void Init()
	{
		IsPanelOpen = ComponentSwitch.openDebugModeForUsers;
	}

	public static bool IsAllStageUnlocked
	{
		get { return ComponentSwitch.All_Stage_Unlock; }
	}

	public static void Release()
	{
		IsPanelOpen = false;
	}
}
