using UnityEngine;

/// <summary>
/// Draws HP bars over sub cores.
/// </summary>
public class CCoreHPBarEmitter : MonoBehaviour
{
	public static CCoreHPBarEmitter CoreHpBarEmitter
	{
		get { throw new System.NotImplementedException(); }
	}

	public void AddHPBar(CoreBase core, Vector3 offset, float scale)
	{
		throw new System.NotImplementedException();
	}
}
