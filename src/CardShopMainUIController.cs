/*
 * Draws the card shop's main menu through IMGUI: four buttons stacked on the left over a
 * full-screen mask texture, plus a draggable test button. Init lays everything out from the screen
 * size, so it must run before Display. Display belongs in an OnGUI pass. Update snaps the dragged
 * button into place after release and runs queued button callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardShopMainUIController : ICardShopController{
	
	private List<Button> buttons = new List<Button>();
	private Texture2D 					blockableTexture;
	
	/// <summary>
	/// Starts at 0.35 of the width, which is the first snap point pos1 in SetButtonPosClamp.
	/// </summary>
	private float  posX = Screen.width * 0.35f;
	private float preMousePos;

	private bool isTouchOut;
	
	/// <summary>
	/// iter starts at 1. On a 1000-pixel-high screen, with start 200, gap 20 and height 175,
	/// buttons 1 to 4 begin at y 220, 415, 610 and 805.
	/// </summary>
	private Rect GetButtonRect(int iter, float start, float buttongap, float width, float height)	
	{
		float y = start + buttongap * iter + height * (iter-1);
		return new Rect(0, y, width, height);
	}
	
	public void Init()
	{	
		float buttonTextureWidth	= Screen.width;
		float buttonTextureHeight	= Screen.height;
		
		float baseY 		= buttonTextureHeight * 0.2f;
		float buttonWidth 	= buttonTextureWidth * 0.3f;
		float buttonHeight 	= buttonTextureHeight * 0.175f;
		float buttongap 	= buttonTextureHeight * 0.02f;
		
		Button cardPackageShopButton = new Button();
		cardPackageShopButton.Init("카드\n상점", GetButtonRect(1, baseY, buttongap, buttonWidth, buttonHeight), OnButtonClickCardPackageShop);
		buttons.Add(cardPackageShopButton);
				
		Button cardEquipButton = new Button();
		cardEquipButton.Init("카드\n장착",	GetButtonRect(2, baseY, buttongap, buttonWidth, buttonHeight), OnButtonClickCardEquip);
		buttons.Add(cardEquipButton);
		
		Button cardFactoryButton = new Button();
		cardFactoryButton.Init("카드\n공장", GetButtonRect(3, baseY, buttongap, buttonWidth, buttonHeight), OnButtonClickCardFactory);
		buttons.Add(cardFactoryButton);
		
		Button cardSellButton = new Button();
		cardSellButton.Init("카드\n판매", GetButtonRect(4, baseY, buttongap, buttonWidth, buttonHeight), OnButtonClickCardSell);
		buttons.Add(cardSellButton);
		
		int intbuttonTextureWidth = (int)buttonTextureWidth;
		int intbuttonTextureHeight = (int)buttonTextureHeight;
		
		int blockTexturePosleftX 	= (int)(buttonTextureWidth * 0.3f);
		int blockTexturePosightY	= (int)(buttonTextureHeight * 0.8f);
		
		// Opaque black where x lies in the left 30% or y is above 80% of the height, transparent
		// elsewhere; Texture2D rows count from the bottom, so once drawn the opaque band is the
		// top fifth of the screen.
		Texture2D blockable = new Texture2D(intbuttonTextureWidth, intbuttonTextureHeight, TextureFormat.ARGB32, true);
		
		for(int x = 0; x < intbuttonTextureWidth; ++x)
		{
			for(int y = 0; y < intbuttonTextureHeight; ++y)
			{
				if(x < blockTexturePosleftX || y > blockTexturePosightY)
				{
					blockable.SetPixel(x, y, new Color(0f, 0f, 0f, 1.0f));		
				}
				else
				{
					blockable.SetPixel(x, y, new Color(0f, 0f, 0f, 0f));	
				}
			}
		}
		blockable.Apply();
		
		blockableTexture = blockable;
	}
	
	void OnButtonClickCardPackageShop()
	{
		Debug.Log("카드 패키지 샵");
	}
	void OnButtonClickCardFactory()
	{
		Debug.Log("카드 공장");
	}
	void OnButtonClickCardEquip()
	{
		Debug.Log("카드 장착");
	}
	void OnButtonClickCardSell()
	{
		Debug.Log("카드 판매");
	}
	
	public void Display()
	{
		TestDisplayByInput();
		
		// Drawn before the buttons so they appear on top of it.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blockableTexture);
		
		foreach(Button button in buttons)
		{
			button.Display();
		}
	}
	
	private void TestDisplayByInput()
	{		
		float moveinfo = 0f;
		// Tracks a horizontal drag: a press stores x, each held call adds the change since the
		// previous call, and a release marks the drag ended for SetButtonPosClamp.
		if(Input.GetMouseButtonDown(0))	{
			isTouchOut = false;
			preMousePos = Input.mousePosition.x;
		} else if(Input.GetMouseButton(0)) {
			moveinfo = Input.mousePosition.x - preMousePos;
			preMousePos = Input.mousePosition.x;
		} else if(Input.GetMouseButtonUp(0)) {
			preMousePos = 0;
			isTouchOut = true;
		}
		
		posX += moveinfo;
		
		GUI.Button(new Rect(posX, Screen.height * 0.3f, Screen.width * 0.25f, Screen.height * 0.5f), "Test");
		
	}
	
	/// <summary>
	/// After release, posX snaps to 0.05w plus a multiple of 0.3w. With a 1000-pixel width, pos1 is
	/// 350 and the step is 300, so 520 gives round(170/300) = 1 and lands on 650. Below 0.05w it is
	/// pinned there and the flag stays set, so the check repeats on the next frame.
	/// </summary>
	private void SetButtonPosClamp()
	{

		if(isTouchOut) {
			
			float beginPosX = Screen.width * 0.05f;
			float buttonWidth = Screen.width * 0.25f;
			
			float pos1 	= (beginPosX + beginPosX) + buttonWidth;
			
			if(posX < beginPosX) {
				posX = beginPosX;
				return;
			}
			
			int index	=	Mathf.RoundToInt((posX - pos1)/(beginPosX+buttonWidth));
			posX	=	pos1 + index*(beginPosX+buttonWidth);
			
			isTouchOut = false;		
		}
	}
	
	public void Update()
	{
		SetButtonPosClamp();
		
		foreach(Button button in buttons)
		{
			button.Update();
		}
	}
	
	public void Release()
	{
		
	}
}
