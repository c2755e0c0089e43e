/// <summary>
/// The card package list of the card shop (prefab "CardClip_ShopBasePlate").
/// </summary>
public class Clip_ShopCardBasePlate : Clip_CardBasePlate
{
	public void Init()
	{
		throw new System.NotImplementedException();
	}

	public CardGoods GetCardGoodsInfo(int goodsId)
	{
		throw new System.NotImplementedException();
	}
}
