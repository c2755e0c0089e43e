using Scaleform.GFx;

/// <summary>
/// The Flash scroll bar ("ScrollBar" clip) of a card screen, driven by the plate it is given to
/// (Clip_CardBasePlate.scrollBar).
/// </summary>
public class SU_ScrollBar
{
	private Movie owner;

	public SU_ScrollBar(Movie owner)
	{
		this.owner = owner;
	}
}
