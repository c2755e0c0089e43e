/// <summary>
/// Battle UI selection state.
/// </summary>
public class UIController
{
	public int SellTowerId;
}
