/// <summary>
/// String ids of the crystal shop texts.
/// </summary>
public enum STR_TABLE
{
	CRYSTAL_SHOP = 2952,
	CRYSTAL_SHOP_IAP_SUCCESS = 2953,
	CRYSTAL_SHOP_IAP_FAIL = 2954,
}
