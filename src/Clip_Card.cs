using UnityEngine;
using System.Collections;

/// <summary>
/// One card clip in a Flash card plate; m_cardBase is the card it shows. Once the Flash clip is
/// bound, InvokeCardInfo pushes the card data to Flash.
/// </summary>
public class Clip_Card : UIClip
{
	public CardBase m_cardBase;

	private int posX;
	private int posY;

	/// <summary>
	/// Binds the Flash clip as UIClip does, then places it and pushes the card data to it.
	/// </summary>
	protected new IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());

		if (flashclip != null)
		{
			position = new Vector3(posX, posY, 0f);
			InvokeCardInfo();
		}
	}

	/// <summary>
	/// Stores the card in m_cardBase and links it back through card.m_clipCard.
	/// </summary>
	public void SetCardBase(CardBase card)
	{
		m_cardBase = card;
		card.m_clipCard = this;
	}

	/// <summary>
	/// Places the clip inside its parent clip; before the clip is bound the place is kept for it.
	/// </summary>
	public void SetPosition(int x, int y)
	{
		posX = x;
		posY = y;
		position = new Vector3(x, y, 0f);
	}

	/// <summary>
	/// Pushes the card data to the bound Flash clip; each kind of card clip says what it shows.
	/// </summary>
	protected virtual void InvokeCardInfo()
	{
	}
}
