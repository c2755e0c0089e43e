/*
 * Implements ICardShopController with empty bodies, so each call does nothing.
 */
using UnityEngine;

public class CardFactoryController : ICardShopController {

	public CardFactoryController (){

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
