using System.Collections.Generic;
using Scaleform.GFx;

/// <summary>
/// The card package list of the card shop (prefab "CardClip_ShopBasePlate").
/// </summary>
public class Clip_ShopCardBasePlate : Clip_CardBasePlate
{
	private Dictionary<int, CardGoods> goodsList = new Dictionary<int, CardGoods>();

	/// <summary>
	/// Loads the card packages (etc/CardGoods: id, price, lowest and highest level) and shows them
	/// on the package clips "package1".. of the shop base, in the file's order: each is told its id,
	/// which a tap sends back to btn_PackageCard_clicked, and shows its price.
	/// </summary>
	public void Init()
	{
		CSVLoader loader = new CSVLoader(FileConstants.ETC + "CardGoods" + FileConstants.CSVfileExt);
		Value shopBase = SWF_UI_Broker.GetInstance.GetSWFMovie(flashFileName).valueDictionary[flashClipName];

		for (int iLine = 0; iLine < loader.LineMaxNum; iLine++)
		{
			CardGoods goods = new CardGoods();
			goods.id = loader.GetInt();
			goods.price = loader.GetInt();
			goods.minLV = loader.GetInt();
			goods.maxLV = loader.GetInt();
			goodsList.Add(goods.id, goods);
			loader.NextLine();

			Value package = shopBase.GetMember("package" + goodsList.Count);
			Value returnValue = new Value();
			package.Invoke("SetCardIndex", new Value[] { new Value((uint)goods.id, package.MovieId) }, ref returnValue);
			package.GetMember("price_t").SetText(goods.price.ToString());
		}
	}

	public CardGoods GetCardGoodsInfo(int goodsId)
	{
		return goodsList[goodsId];
	}
}
