using UnityEngine;

/// <summary>
/// Placeholder controller; every member is empty.
/// </summary>
public class CardSellController : ICardShopController {
	
	public CardSellController()
	{
		
	}
	
	public void Init()
	{
		
	}
	
	public void Display()
	{
		
	}
	
	public void Update()
	{
		
	}
	
	public void Release()
	{
		
	}
		
}
