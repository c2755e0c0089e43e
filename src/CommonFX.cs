using UnityEngine;

/// <summary>
/// A looping effect.
/// </summary>
public class CommonFX : MonoBehaviour
{
	public void PutOutEffect()
	{
		throw new System.NotImplementedException();
	}
}
