/// <summary>
/// Names for string ids that several screens share.
/// </summary>
public static class LocalizedTextKit
{
	public enum ETextNameIndex
	{
		Card_Shop_error_02 = 1026,
		Card_GotoShop = 1029,
		Common_Login_Check = 2902,
	}
}
