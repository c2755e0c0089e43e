/// <summary>
/// A ground unit: besides the main core, it also stops at the sub cores that its range meets
/// (CoreBase.OnTriggerEnter); a flying unit (a plain UnitBase) passes over them.
/// </summary>
public class UnitWalking : UnitBase
{
}
