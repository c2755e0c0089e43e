/*
 * Loads the crystal-shop goods from the first CSV in the ETC folder whose name matches
 * "ShopGoods", then spawns one CrystalShopGoodsCard for each entry along the plate's horizontal
 * strip. Init must run before GetPriceByID, because goodsList is only created inside
 * LoadGoodsInfo. The goods with id firstPurchaseCard are left out while GMS_CheckFirstPurchase
 * returns false. RemoveFirstPurchaseCard drops that card after a first purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalShopBasePlate : Clip_CardBasePlate
{
	/// <summary>
	/// CrystalShopGoodsCard stamps this same value 8 as the card id, so it is also what
	/// DeleteClipCard receives in RemoveFirstPurchaseCard.
	/// </summary>
	private const int firstPurchaseCard = 8;
	private Dictionary<int,CrystalGoods> goodsList;
	
	public void Init()
	{		
		LoadGoodsInfo();
		foreach (KeyValuePair<int, CrystalGoods> pair in goodsList)
		{
			// An entry with key 0 stays in goodsList for price lookups but gets no card.
			if(pair.Key == 0)
			{
				continue;
			}	
			if(pair.Value.id == firstPurchaseCard)
			{
				if(!GameContext.GetInstance.gameData.GMS_CheckFirstPurchase())
				{
					continue;
				}
			}
			AddCard(pair.Value);
		}
	}	
	
	//=========================================//
	//             private functions           
	//=========================================//
	private void LoadGoodsInfo()
	{
	
		goodsList = new Dictionary<int,CrystalGoods>();
		
		string[] filePath = null;
    	filePath = CFileManager.GetFileListInDirectory(FileConstants.ETC, "ShopGoods", FileConstants.CSVfileExt);
		// Only the first matching file is read, and the list must hold at least one entry or
		// indexing it throws.
		string targetPath = FileConstants.ETC + filePath[0] + FileConstants.CSVfileExt;
		CSVLoader _loader = new CSVLoader(targetPath, null);
		
		for (int iLine = 0; iLine < _loader.LineMaxNum; iLine++)
		{
			CrystalGoods elem;
			elem = new CrystalGoods();
			// Fields are read in the order id, price, name. NextLine is called on both the skip
			// path and the add path, so each loop pass consumes exactly one row.
			elem.id 		= _loader.GetInt();
			elem.price 		= _loader.GetFloat();
			elem.name      	= _loader.GetString();
			
			if(elem.id == firstPurchaseCard)
			{
				if(!GameContext.GetInstance.gameData.GMS_CheckFirstPurchase())
				{
					_loader.NextLine();		
					continue;
				}
			}
			
			// Dictionary.Add throws on a repeated key, so ids in the CSV must be unique.
			goodsList.Add(elem.id, elem);
			_loader.NextLine();		
		}


	}		
	
	private void AddCard(CrystalGoods cardInfo)
	{
		GameObject card;
        card = (GameObject)Object.Instantiate(Resources.Load("CrystalShopGoodsCard"));
		card.transform.parent = this.transform;
		
		// Cards sit side by side: with a cardGap of 200, the third card added (count 2) lands at x
		// = 400. CalculateScrollRange then refreshes the scroll limits for the new count.
		int cardPosX = cardGap * curAddedCardCnt;
		CrystalShopGoodsCard _comp = card.GetComponent<CrystalShopGoodsCard>();
		_comp.SetPosition(cardPosX, 0);		
		_comp.SetCardGoodsInfo(cardInfo);

		curAddedCardCnt++;	
		CalculateScrollRange();
	}
	
	public void RemoveFirstPurchaseCard()
	{
		DeleteClipCard(firstPurchaseCard);
		ResetCardPosition();
	}
	
	public float GetPriceByID(int id)
	{
		if(goodsList.ContainsKey(id))
		{
			return goodsList[id].price;
		}
		return 0.0f;
	}
}
