using UnityEngine;

/// <summary>
/// Placeholder controller; every member is empty.
/// </summary>
public class CardPackageShopController : ICardShopController {

	public CardPackageShopController (){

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
