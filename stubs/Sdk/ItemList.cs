// Stand-in for the in-app billing SDK's product entry, handed to GET_ITEM_LIST.
public class ItemList
{
	public string productID;
	public string formattedString;
	public string localizedTitle;
	public string localizedDescription;
}
