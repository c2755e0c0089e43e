/*
 * Sets the previous-scene marker on the crystal shop screen even when the shop movie is created
 * later, by polling for the movie from a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrystalShop_Helper
{
	public static void SetPreviousShopForCrystalShop(PREVIOUS_SCENE_BEFORE_CRYSTALSHOP eShop)
	{
		CoroutineHandler.Start_Coroutine(FindCrystalShopToSetPreviousShop( eShop ));
	}
	
	private static IEnumerator FindCrystalShopToSetPreviousShop(PREVIOUS_SCENE_BEFORE_CRYSTALSHOP shop)
	{
		UI_Scene_CrystalShop crystalShop = null;
		// Polls once per fixed update, with no limit, until the broker returns the shop movie.
		while(crystalShop == null)
		{
			crystalShop = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CRYSTAL_SHOP) as UI_Scene_CrystalShop;
			yield return new WaitForFixedUpdate();
		}
		crystalShop.PreviousSceneBeforeCrystalShop = shop;
		yield return null;
	}
}
