/// <summary>
/// Kind of a card. CoreShield, Ether and NormalTower must stay 0, 1 and 2, because random cards are
/// drawn as (CardType)Random.Range(0, 3); MAX stays last as the range guard. The number is written
/// into the saved inventory.
/// </summary>
public enum CardType
{
	CoreShield, Ether, NormalTower, None, MAX
}
