/// <summary>
/// Order for CardInventory.Sort.
/// </summary>
public enum CardSortOption
{
	SORT_LEVEL_DESCEND
}
