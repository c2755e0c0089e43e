using UnityEngine;

/// <summary>
/// Marks its factory scene as loaded (FactoryLoader looks for it) and keeps it across scene loads.
/// </summary>
public class CEffectFactory : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
