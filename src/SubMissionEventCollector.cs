using UnityEngine;

/// <summary>
/// Checks the stage's sub-missions.
/// </summary>
public class SubMissionEventCollector
{
	public void Update()
	{
		throw new System.NotImplementedException();
	}

	public void Validate_Submissions()
	{
		throw new System.NotImplementedException();
	}

	public bool SubmissionCleared(int index)
	{
		throw new System.NotImplementedException();
	}

	public bool IsClearedBefore(int index)
	{
		throw new System.NotImplementedException();
	}

	public bool CanCardRewardBeGiven()
	{
		throw new System.NotImplementedException();
	}
}
