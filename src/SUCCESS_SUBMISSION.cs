/// <summary>
/// Bits of the cleared sub-missions of a stage (GameData.GetSubMissionValue): one bit per
/// sub-mission.
/// </summary>
public enum SUCCESS_SUBMISSION
{
	SUB01 = 1, SUB02 = 2, SUB03 = 4
}
