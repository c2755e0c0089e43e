/// <summary>
/// One card clip in a Flash card plate; m_cardBase is the card it shows. Once the Flash clip is
/// bound, InvokeCardInfo pushes the card data to Flash.
/// </summary>
public class Clip_Card : UIClip
{
	public CardBase m_cardBase;

	/// <summary>
	/// Stores the card in m_cardBase and links it back through card.m_clipCard.
	/// </summary>
	public void SetCardBase(CardBase card)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Places the clip inside its parent clip.
	/// </summary>
	public void SetPosition(int x, int y)
	{
		throw new System.NotImplementedException();
	}

	protected virtual void InvokeCardInfo()
	{
		throw new System.NotImplementedException();
	}
}
