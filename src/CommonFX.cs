using UnityEngine;

/// <summary>
/// A looping effect.
/// </summary>
public class CommonFX : MonoBehaviour
{
	/// <summary>
	/// Ends the effect: its object goes.
	/// </summary>
	public void PutOutEffect()
	{
		Destroy(gameObject);
	}
}
