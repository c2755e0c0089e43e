/// <summary>
/// One card package of the card shop. Ids start at 1001; id - 1001 is the
/// CardSystemManager.CARD_CREATION_FLAG of the package.
/// </summary>
public class CardGoods
{
	public int id;
	public int price;
	public int minLV;
	public int maxLV;
}
