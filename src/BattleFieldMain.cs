using UnityEngine;

/// <summary>
/// The battle scene's main object.
/// </summary>
public class BattleFieldMain : MonoBehaviour
{
	public bool designMode;
}
