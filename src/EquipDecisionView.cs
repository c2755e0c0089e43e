/// <summary>
/// The equip/unequip info popup of the card equip tab.
/// </summary>
public class EquipDecisionView
{
	public enum DecisionShow
	{
		INFO_EQUIP
	}

	private UI_Scene_SpecialUpgrade scene;

	public EquipDecisionView(UI_Scene_SpecialUpgrade scene)
	{
		this.scene = scene;
	}

	/// <summary>
	/// What the popup offers: INFO_EQUIP for a card from the inventory.
	/// </summary>
	public DecisionShow ds { get; private set; }

	public bool visible
	{
		set { throw new System.NotImplementedException(); }
	}

	public void SetEquipCardFrontInfo(CardBase card, bool fromInventory)
	{
		throw new System.NotImplementedException();
	}

	public void SetEquipCardEffectInfo(CardBase card)
	{
		throw new System.NotImplementedException();
	}

	public void Unload()
	{
		throw new System.NotImplementedException();
	}
}
