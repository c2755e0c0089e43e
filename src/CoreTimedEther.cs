using UnityEngine;

/// <summary>
/// A timed ether effect (time stop, tower boost).
/// </summary>
public class CoreTimedEther
{
	public static CoreTimedEther CreateTimedEther(ETHER_TYPE etherType)
	{
		throw new System.NotImplementedException();
	}
}
