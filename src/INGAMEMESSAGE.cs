/// <summary>
/// In-battle message states. States above OFFSET are string ids shown as text (407 with the warning
/// clip), lower ones are played as voice ids.
/// </summary>
public enum INGAMEMESSAGE
{
	OFFSET = 400, CORE_DAMAGED = 406, CORE_WARNING = 407
}
