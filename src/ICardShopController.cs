/// <summary>
/// One OnGUI page of the test card shop.
/// </summary>
public interface ICardShopController
{
	void Init();
	void Display();
	void Update();
	void Release();
}
