/*
 * Fills one crystal-shop goods card in Flash from a CrystalGoods record. It picks the clip frame,
 * writes the id, name and dollar price, and looks up a localized package name. Both lookup tables
 * in InvokeCardInfo are keyed by goods id.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalShopGoodsCard : Clip_Card
{
	private CrystalGoods goodsInfo;
	
	public void SetCardGoodsInfo(CrystalGoods info)
	{
		goodsInfo = info;
		if(info.id == 8)    //first purchase card
		{
			// Gives the card the same id that CrystalShopBasePlate.RemoveFirstPurchaseCard passes
			// to DeleteClipCard.
			m_cardBase.cardID = 8;
		}
	}
	
	protected override void InvokeCardInfo()
	{
		Dictionary<int, int> goodsInfoTable = new Dictionary<int,int>(7);
		goodsInfoTable.Add(1,1);
		goodsInfoTable.Add(2,2);
		goodsInfoTable.Add(3,3);
		goodsInfoTable.Add(4,5);
		goodsInfoTable.Add(5,6);
		goodsInfoTable.Add(6,7);
		goodsInfoTable.Add(8,4);
		goodsInfoTable.Add(9876,1); //9876 is Tapjoy's id

		Dictionary<int,int> goodsPriceTable = new Dictionary<int,int>(7);
		goodsPriceTable.Add(1,3006);
		goodsPriceTable.Add(2,3007);
		goodsPriceTable.Add(3,3008);
		goodsPriceTable.Add(4,3009);
		goodsPriceTable.Add(5,3010);
		goodsPriceTable.Add(6,3011);
		goodsPriceTable.Add(8,3005);
		goodsPriceTable.Add(9876,3012);

		
		// A goods id missing from either table throws KeyNotFoundException here or at the string
		// lookup. The price text is "$ " followed by the float's ToString, so 4.99 shows as "$
		// 4.99".
		flashclip.GotoAndStop(goodsInfoTable[goodsInfo.id]);
		flashclip.SetMember("id", goodsInfo.id);
		flashclip.GetMember("GoodsName_txt").SetText(goodsInfo.name);
		flashclip.GetMember("GoodsPrice_txt").SetText("$ " + goodsInfo.price.ToString());
		
		LocalizedStringData _strData = GameContext.GetInstance.localizedStringData;
		
		string goodsPackageNameStr= _strData.GetString(goodsPriceTable[goodsInfo.id]);
		flashclip.GetMember("GoodsPackageName_txt").SetText(goodsPackageNameStr);
	}
}
