/// <summary>
/// The player's input options.
/// </summary>
public class GameInput
{
	public bool vibEnable = true;
}
