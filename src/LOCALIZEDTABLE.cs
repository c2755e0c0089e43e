/// <summary>
/// String ids of the shared popup texts.
/// </summary>
public enum LOCALIZEDTABLE
{
	CRYSTAL_LACK = 1026,
	CRYSTAL_SHOP_GO = 1029,
	POPUP_CHECKBUTTON_TITLE = 2502,
	BASE_YES = 2503,
	BASE_NO = 2504,
	GIFT_CNT = 2609,
	BASE_OK = 2608,
}
