/*
 * Draws a test screen with Unity's immediate-mode GUI for buying card packages, equipping
 * inventory cards into six slots and editing a crystal count. DisplayGUI runs CardSlotEquip on
 * each GUI pass, which draws the inventory scroll buttons, the package picker and purchase button,
 * then the slot, equip and unequip buttons, and last the crystal field. Init empties the slot and
 * fills the inventory before use. The chosen package, the selected slot index and the crystal
 * value persist across frames in fields, and every equip or unequip click writes the slot to the
 * shared game data.
 */
using UnityEngine;

public class CardTest_GUIVer
{
    public enum Package_PopUp
    {
        Level1_Pack, Level1To2_Pack, Level1To3_Pack, Level4_Pack, Level5_Pack
    }

    /// <summary>
    /// Package the purchase button buys; it starts as the first enum value, Level1_Pack, until a
    /// picker button is clicked.
    /// </summary>
    Package_PopUp packageOption;
    int crystal;
    /// <summary>
    /// The setter ignores zero and negative values, so this property can only set a positive count;
    /// the text field below writes the field directly and can set it to 0.
    /// </summary>
    public int Crystal
    {
        get
        {
            return crystal;
        }

        set
        {
            if (value > 0)
                crystal = value;
        }
    }

    string crystalText;

    CardSlot slot = new CardSlot();
    CardInventory inventory = new CardInventory();
    /// <summary>
    /// Slot picked by clicking a slot button, or -1 for none; it stays set across frames until an
    /// equip, an unequip or a second click on the same slot clears it.
    /// </summary>
    int selectedIndex = -1;

    public CardTest_GUIVer()
    {
        
    }

    public void Init()
    {
        slot.ClearSlot();//슬롯 초기화
        GenerateInventoryRandom();
    }

    void GenerateInventoryRandom()
    {
        // Adds one card at a time with a random level from 1 to 5 (Random.Range's int maximum is
        // exclusive) until the inventory reports it is full.
        while (inventory.IsAddAble)
        {
            inventory.AddCard(CardGenerator.CreateLevelFixedCardRandomly(Random.Range(1, 6)));
        }
    }

    void DisplayInventoryFortifyProcess()
    {
        // Five picker buttons, each a tenth of the screen wide, sit side by side at 80% height, so
        // button 3 starts at 30% of the width; the current one gets "Current" on its first line.
        float width = Screen.width * 0.1f;
        //패키지 별 선택 버튼
        for (int i = 0; i < 5; i++)
        {
            if (GUI.Button(new Rect(width * i, Screen.height * 0.8f, width, Screen.height * 0.08f),
                (int)packageOption == i ? "Current\n" + System.Enum.GetName(typeof(Package_PopUp), i) : System.Enum.GetName(typeof(Package_PopUp), i)))
            {
                packageOption = (Package_PopUp)i;
            }
        }

        inventory.DrawCardInventory_Temp();

        if (GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "Purchase Card\nPackage"))
        {
            CardBase[] CardArray = CreateCardPackages();
            // The package is added only if all its cards fit; otherwise the generated cards are
            // dropped and the inventory is unchanged.
            if (inventory.IsAddAbleRange(CardArray.Length))
            {
                inventory.AddCards(CardArray);
            }
        }
    }

    CardBase[] CreateCardPackages()
    {
        Debug.Log(packageOption);
        // Level 1, 4 and 5 packs call CreateCardPackage with that level, while the two mixed packs
        // call CreateForifiedPackage with top level 2 or 3; each pack asks for 5 cards.
        switch (packageOption)
        {
            case Package_PopUp.Level1_Pack: return CardGenerator.CreateCardPackage(1, 5);
            case Package_PopUp.Level1To2_Pack: return CardGenerator.CreateForifiedPackage(2, 5);
            case Package_PopUp.Level1To3_Pack: return CardGenerator.CreateForifiedPackage(3, 5);
            case Package_PopUp.Level4_Pack: return CardGenerator.CreateCardPackage(4, 5);
            case Package_PopUp.Level5_Pack: return CardGenerator.CreateCardPackage(5, 5);
        }
        return null;
    }

    void CardSlotEquip()
    {
        DisplayLeftRightButton();

        DisplayInventoryFortifyProcess();
        // While the inventory is fortifying, the slot, equip and unequip buttons are hidden, but
        // the crystal field is still drawn.
        if (inventory.IsFortyfying == false)
        {

            float start = Screen.width * 0.3f;
            float buttonLength = Screen.width * 0.1f;
            float space = Screen.width * 0.02f;
            for (int SlotIndex = 0; SlotIndex < 6; SlotIndex++)
            {
                // Buttons start at 30% of the width, each 10% wide with a 2% gap: slot index 2
                // starts at 0.3 + 0.2 + 0.04 = 54%, and index 5 starts at 90% and ends at the
                // right edge.
                float buttonX = start + (buttonLength * SlotIndex) + (space * SlotIndex);
                if (GUI.Button(new Rect(buttonX, 0, buttonLength, Screen.height * 0.15f),
                    ButtonString(SlotIndex)
                    ))
                {
                    // A click selects a slot only when none is selected and clears it when the
                    // same slot is clicked again; clicking another slot while one is selected does
                    // nothing.
                    if (selectedIndex < 0)
                    {
                        selectedIndex = SlotIndex;
                    }
                    else if(selectedIndex == SlotIndex)
                    {
                        selectedIndex = -1;
                    }
                }
            }

            //장착 버튼
            if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "Equip"))
            {
                CardBase selectedCard = inventory.GetSelected();
                // For an empty slot, the card goes in only if IsCardEquppable allows it; on
                // success the selection is cleared and the inventory runs its equip step for the
                // selected card.
                if (selectedCard != null && selectedIndex > -1 && slot.IsSlotEmpty(selectedIndex) == true)
                {
                    if (slot.IsCardEquppable(selectedCard))
                    {
                        slot.EquipCardOnSlot(selectedIndex, selectedCard);
                        selectedIndex = -1;

                        inventory.EquipSelectedProcess();
                    }
                    else
                    {
                        Debug.Log("장착 불가능");
                    }
                }
                else if (selectedCard != null && selectedIndex > -1 && slot.IsSlotEmpty(selectedIndex) == false)
                {
                    //selectedCard가 계열 교체인 경우에만 수행
                    if (selectedCard.IsCardSameType(slot.GetCardFromSlot(selectedIndex)) == false)
                    {
                        // The old card is taken off first, then the selected card takes the same
                        // slot.
                        slot.UpequipCardOnSlot(selectedIndex);
                        slot.EquipCardOnSlot(selectedIndex, selectedCard);

                        inventory.EquipSelectedProcess();

                        selectedIndex = -1;
                    }
                    else
                    {
                        Debug.Log("장착 불가능");
                    }
                }
                    // Runs on every Equip click, even when nothing was equipped, storing this
                    // screen's slot object in the shared game data.
                    GameContext.GetInstance.gameData.SetCardSlot(slot);
            }

            //장착 해제 버튼
            if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "UnEquip"))
            {
                // Unequip acts only on a selected slot that holds a card and then clears the
                // selection; the slot is saved to game data either way.
                if (selectedIndex > -1 && slot.IsSlotEmpty(selectedIndex) == false)
                {
                    slot.UpequipCardOnSlot(selectedIndex);
                    selectedIndex = -1;
                }
                    GameContext.GetInstance.gameData.SetCardSlot(slot);
            }


        }
        GUI.TextArea(new Rect(Screen.width * 0.2f, 0, Screen.width * 0.1f, Screen.height * 0.025f), "Crystal");

        // Accepts at most 9 characters; because the field is refilled from crystal each frame, any
        // non-digit typed disappears once the text is parsed back into crystal.
        crystalText = GUI.TextField(new Rect(Screen.width * 0.2f, Screen.height * 0.025f, Screen.width * 0.1f, Screen.height * 0.025f), crystal.ToString(), 9);


        // Empty text leaves crystal unchanged, so clearing the field shows the previous value
        // again on the next frame.
        if (crystalText.Length > 0)
        {
            int result = 0;
            // Reads digits right to left, so power is the decimal place. "305" gives 5 + 0*10 +
            // 3*100 = 305. Non-digit characters add nothing but still take up a place, so "3a5"
            // gives 305. The field takes at most 9 characters, so the value fits an int.
            for (int i = crystalText.Length - 1; i >= 0 ; i--)
            {
                int power = crystalText.Length - 1 - i;
                switch (crystalText[i])
                {
                    case '0': break;
                    case '1': result += (int)Mathf.Pow(10, power) * 1; break;
                    case '2': result += (int)Mathf.Pow(10, power) * 2; break;
                    case '3': result += (int)Mathf.Pow(10, power) * 3; break;
                    case '4': result += (int)Mathf.Pow(10, power) * 4; break;
                    case '5': result += (int)Mathf.Pow(10, power) * 5; break;
                    case '6': result += (int)Mathf.Pow(10, power) * 6; break;
                    case '7': result += (int)Mathf.Pow(10, power) * 7; break;
                    case '8': result += (int)Mathf.Pow(10, power) * 8; break;
                    case '9': result += (int)Mathf.Pow(10, power) * 9; break;
                    default: break;

                }
            }
            if (crystal != result)
            {
                // Assigns the field directly, skipping Crystal's positive-only rule, so typing "0"
                // sets the count to zero.
                crystal = result;
            }
        }
    }

    void DisplayLeftRightButton()
    {
        // "<<" moves the inventory's center index one step back and ">>" one step forward.
        if (GUI.Button(new Rect(Screen.width * 0.45f, Screen.height * 0.9f, Screen.width * 0.05f, Screen.height * 0.1f), "<<"))
        {
            inventory.MoveCenterIndex(-1);
        }

        if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.9f, Screen.width * 0.05f, Screen.height * 0.1f), ">>"))
        {
            inventory.MoveCenterIndex(1);
        }
    }

    string ButtonString(int index)
    {
        // Labels are 1-based: index 0 shows "Slot[1]", or "Selected Slot[1]" when selected, and a
        // filled slot adds the card's text on a second line.
        string indexString = (index + 1).ToString();
        if (slot.IsSlotEmpty(index) == true)
        {
            if(selectedIndex == index)
            {
                return "Selected Slot[" + indexString + "]";

            }
            return "Slot[" + indexString + "]";
        }
        else
        {
            CardBase showCard = slot.GetCardFromSlot(index);
            if (selectedIndex == index)
            {
                return "Selected Slot[" + indexString + "]" + "\n" + showCard.ToString();
            }

            return "Slot[" + indexString + "]" + "\n" + showCard.ToString();


        }
    }

    public void DisplayGUI()
    {
        CardSlotEquip();

    }
}
