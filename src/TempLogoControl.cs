using UnityEngine;

/// <summary>
/// Holds the logo screen until the developer panel (IPSetGUI) is closed.
/// </summary>
public class TempLogoControl : MonoBehaviour
{
	public bool ProceedGamePlay { get; set; }
}
