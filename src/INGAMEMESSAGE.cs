using UnityEngine;

/// <summary>
/// In-battle message states. States above OFFSET are shown as text, the others are played as voice ids, so
/// OFFSET comes first here: both core states are shown as text.
/// </summary>
public enum INGAMEMESSAGE
{
	OFFSET, CORE_DAMAGED, CORE_WARNING
}
