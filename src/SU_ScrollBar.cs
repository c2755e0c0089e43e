using Scaleform.GFx;

/// <summary>
/// The Flash scroll bar ("ScrollBar" clip) of a card screen, driven by the plate it is given to
/// (Clip_CardBasePlate.scrollBar).
/// </summary>
public class SU_ScrollBar
{
	private const string SCROLL_BAR = "ScrollBar";

	private Movie owner;

	public SU_ScrollBar(Movie owner)
	{
		this.owner = owner;
	}

	/// <summary>
	/// Shows the slider only while the plate has a row to scroll, with its knob at the plate's
	/// scroll position (0 at the left end, range at the right end).
	/// </summary>
	public void SetScroll(float scrollPos, float range)
	{
		Value slider = owner.valueDictionary[SCROLL_BAR];
		slider.visible = range > 0f;
		slider.SetMember("maximum", range);
		slider.SetMember("value", scrollPos);
	}
}
