/*
 * Implements ICardShopController with empty bodies, so each call does nothing.
 */
using UnityEngine;

public class CardEquipController : ICardShopController {

	public CardEquipController (){

	}
	
	public void Init(){
		
	}
	
	public void Display(){
		
	}
	
	public void Update(){
		
	}
	
	public void Release(){
		
	}
}
