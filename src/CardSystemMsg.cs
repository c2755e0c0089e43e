/// <summary>
/// Result of a card package purchase in CardSystemManager.
/// </summary>
public enum CardSystemMsg
{
	Success, PriceIsNotEnough
}
