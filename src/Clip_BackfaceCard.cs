/*
 * Passes the card's cardID to the Flash clip's SetCardIndex function when card info is sent.
 */
using Scaleform.GFx;

public class Clip_BackfaceCard : Clip_Card
{
	protected override void InvokeCardInfo()
	{
		Value returnValue = new Value();
		Value[] args = new Value[1];
		args[0] = new Value(m_cardBase.cardID, flashclip.MovieId);

		flashclip.Invoke("SetCardIndex", args, ref returnValue);
	}
}
