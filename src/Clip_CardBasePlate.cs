using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A horizontally draggable row of card clips, keyed by the card id (m_cardBase.cardID). The cards
/// are the Clip_Card children of this object; the plate's own clip is the point they hang from, and
/// dragging moves it within the scroll range.
/// </summary>
public class Clip_CardBasePlate : UIClip
{
	public SU_ScrollBar scrollBar;
	public int cardGap;
	/// <summary>
	/// Number of cards the view shows at once; a longer row scrolls.
	/// </summary>
	public int viewCardCnt;
	/// <summary>
	/// Number of card clips on the plate.
	/// </summary>
	public int curAddedCardCnt;
	public bool dragable;
	/// <summary>
	/// Horizontal distance of the current drag.
	/// </summary>
	public float deltaPosX;

	private float scrollRange;
	private float scrollPosX;
	private float basePosX;
	private float preMousePosX;

	/// <summary>
	/// Binds the Flash clip as UIClip does, then keeps its place as the scroll origin.
	/// </summary>
	protected new IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());

		basePosX = position.x;
		UpdateScrollBar();
	}

	void Update()
	{
		if (!dragable || flashclip == null)
			return;

		if (Input.GetMouseButtonDown(0))
		{
			preMousePosX = Input.mousePosition.x;
			deltaPosX = 0f;
		}
		else if (Input.GetMouseButton(0))
		{
			float move = Input.mousePosition.x - preMousePosX;
			preMousePosX = Input.mousePosition.x;
			deltaPosX += Mathf.Abs(move);
			ScrollTo(scrollPosX + move);
		}
	}

	/// <summary>
	/// The row scrolls by the width of the cards that the view does not show.
	/// </summary>
	public void CalculateScrollRange()
	{
		int hiddenCardCnt = curAddedCardCnt - viewCardCnt;
		scrollRange = hiddenCardCnt > 0 ? hiddenCardCnt * cardGap : 0f;
		ScrollTo(scrollPosX);
	}

	public Clip_Card GetClipCard(uint cardId)
	{
		foreach (Clip_Card card in GetClipCards())
		{
			if (card.m_cardBase != null && card.m_cardBase.cardID == cardId)
				return card;
		}
		return null;
	}

	/// <summary>
	/// Shows or hides the card clips.
	/// </summary>
	public void SetVisibleChilds(bool visible)
	{
		foreach (Clip_Card card in GetClipCards())
		{
			card.visible = visible;
		}
	}

	/// <summary>
	/// Removes the clip of that card and counts it off curAddedCardCnt.
	/// </summary>
	public void DeleteClipCard(uint cardId)
	{
		Clip_Card card = GetClipCard(cardId);
		if (card == null)
			return;

		RemoveCard(card);
		curAddedCardCnt--;
	}

	/// <summary>
	/// Lines the cards up again from the left, cardGap apart, in the order they were added.
	/// </summary>
	public void ResetCardPosition()
	{
		int index = 0;
		foreach (Clip_Card card in GetClipCards())
		{
			card.SetPosition(cardGap * index, 0);
			index++;
		}
		CalculateScrollRange();
	}

	public void ClearClipCard()
	{
		foreach (Clip_Card card in GetClipCards())
		{
			RemoveCard(card);
		}
		curAddedCardCnt = 0;
		CalculateScrollRange();
	}

	private List<Clip_Card> GetClipCards()
	{
		List<Clip_Card> cards = new List<Clip_Card>();
		foreach (Transform child in transform)
		{
			Clip_Card card = child.GetComponent<Clip_Card>();
			if (card != null)
				cards.Add(card);
		}
		return cards;
	}

	/// <summary>
	/// The card leaves the row at once; its object (and so its clip) goes at the end of the frame.
	/// </summary>
	private void RemoveCard(Clip_Card card)
	{
		card.transform.parent = null;
		Destroy(card.gameObject);
	}

	private void ScrollTo(float posX)
	{
		scrollPosX = Mathf.Clamp(posX, -scrollRange, 0f);
		if (flashclip != null)
		{
			flashclip.SetMember("x", basePosX + scrollPosX);
		}
		UpdateScrollBar();
	}

	private void UpdateScrollBar()
	{
		if (scrollBar != null && flashclip != null)
		{
			scrollBar.SetScroll(-scrollPosX, scrollRange);
		}
	}
}
