/// <summary>
/// A horizontally draggable row of card clips, keyed by the card id (m_cardBase.cardID).
/// </summary>
public class Clip_CardBasePlate : UIClip
{
	public SU_ScrollBar scrollBar;
	public int cardGap;
	/// <summary>
	/// Number of card clips on the plate.
	/// </summary>
	public int curAddedCardCnt;
	public bool dragable;
	/// <summary>
	/// Horizontal distance of the current drag.
	/// </summary>
	public float deltaPosX;

	public void CalculateScrollRange()
	{
		throw new System.NotImplementedException();
	}

	public Clip_Card GetClipCard(uint cardId)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows or hides the card clips.
	/// </summary>
	public void SetVisibleChilds(bool visible)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Removes the clip of that card and counts it off curAddedCardCnt.
	/// </summary>
	public void DeleteClipCard(uint cardId)
	{
		throw new System.NotImplementedException();
	}

	public void ResetCardPosition()
	{
		throw new System.NotImplementedException();
	}

	public void ClearClipCard()
	{
		throw new System.NotImplementedException();
	}
}
