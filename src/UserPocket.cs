/*
 * Holds a user's card inventory, equipped card slot and crystal count, keeping the crystal only as
 * an encrypted string that is decrypted and parsed on every read and re-encrypted on every write.
 * Both constructors are private, so pockets come from CreateUserPocket or from Clone, which clones
 * the inventory and slot and re-encrypts the crystal. The inventory can be exported as text with
 * one delimited record per card.
 */
using System;

/// <summary>
/// 유져 포켓
/// </summary>
public class UserPocket : ICloneable
{
    //유져가 보유한 카드 처리
    CardInventory cardInventory;

    //유져가 보유한 카드 슬롯
    CardSlot userCardSlot;

    /// <summary>
    /// The crystal is never held as a plain int; each read goes through Decrypt and
    /// Convert.ToInt32.
    /// </summary>
    private string encryptedCrystal = Cryptography.Encrypt("0");

    private UserPocket()
    {
        userCardSlot = new CardSlot();
        cardInventory = new CardInventory();
        encryptedCrystal = Cryptography.Encrypt("0");

    }

    //깊은 복사를 위한 생성자
    private UserPocket(UserPocket pocket)
    {
        cardInventory = (CardInventory)pocket.cardInventory.Clone();
        encryptedCrystal = Cryptography.Encrypt(pocket.UserCrystal.ToString());
        userCardSlot = (CardSlot)pocket.userCardSlot.Clone();
    }

    /// <summary>
    /// Both inventory and slot must pass their truth test; otherwise nothing is assigned, false is
    /// returned and the constructor's values stay.
    /// </summary>
    private bool Init(int userCrystal, CardInventory inven, CardSlot cardSlot)
    {
        if (inven && cardSlot)
        {
            encryptedCrystal = Cryptography.Encrypt(userCrystal.ToString());
            cardInventory = inven;
            userCardSlot = cardSlot;
            return true;
        }
        return false;
    }

    public void SetCardSlot(CardSlot slot)
    {
        // A slot that fails the truth test is ignored and the current slot is kept.
        if (slot)
        {
            userCardSlot = slot;
        }
    }

    public CardInventory GetCardInventory
    {
        get
        {
            return cardInventory;
        }
    }

    public CardSlot GetCardSlot
    {
        get
        {
            return userCardSlot;
        }
    }

    public int UserCrystal
    {
        get
        {
            return Convert.ToInt32(Cryptography.Decrypt(encryptedCrystal));
        }
        set
        {
            int value_Old = Convert.ToInt32(Cryptography.Decrypt(encryptedCrystal));

            value_Old = value;
            // Negative values are stored as 0: setting -5 saves an encrypted "0", while 7 saves
            // "7".
            if (value < 0)
                value_Old = 0;

            encryptedCrystal = Cryptography.Encrypt(value_Old.ToString());
        }
    }

    public void SetUserCardInventory(CardInventory inven)
    {
        if (inven)
        {
            cardInventory = inven;
        }
    }

    /// <summary>
    /// Returns a pocket in both outcomes; when Init fails it holds the empty slot, empty inventory
    /// and zero crystal made by the private constructor.
    /// </summary>
    public static UserPocket CreateUserPocket(int userCrystal, CardInventory inven, CardSlot cardSlot)
    {
        UserPocket userPocket = new UserPocket();
        if (userPocket.Init(userCrystal, inven, cardSlot))
        {
            return userPocket;
        }

        return userPocket;
    }

    public void Print()
    {
        string print = StringHelper.ComposeStrings("Crystal : ", UserCrystal.ToString(), "\n", userCardSlot.GetInfoString());
    }

    public object Clone() //깊은 복사
    {
        return new UserPocket(this);
    }

    public string ExportToString_Inven()
    {
        System.Text.StringBuilder _stringBuilder = new System.Text.StringBuilder(1000);
        string DataParsingKey;
        // A null or empty inventory yields an empty string.
        if(cardInventory == null)
        {
            return string.Empty;
        }
        if (cardInventory.Count > 0)
        {
            // Each card is written as "level: type: equip: price| ", with tower id and effect
            // value after the type for NormalTower cards; level 2, tower 311, effect 1, equipped,
            // price 50 gives "2: T: 311: 1: 1: 50| " where T is the numeric card type. Null
            // entries are skipped.
            DataParsingKey = ": ";
            CardBase[] cardBases = cardInventory.GetCards();
            foreach (CardBase c in cardBases)
            {
                if (c != null)
                {
                    _stringBuilder.Append(c.CardLevel);
                    _stringBuilder.Append(DataParsingKey);
                    _stringBuilder.Append((int)c.GetCardType);
                    _stringBuilder.Append(DataParsingKey);
                    if (c.GetCardType == CardType.NormalTower)
                    {
                        TowerCard conv = c as TowerCard;
                        _stringBuilder.Append(conv.TowerID);
                        _stringBuilder.Append(DataParsingKey);
                        _stringBuilder.Append((int)conv.EffectType);
                        _stringBuilder.Append(DataParsingKey);
                    }

                    _stringBuilder.Append((c.IsCardEquip ? 1 : 0).ToString());
                    _stringBuilder.Append(DataParsingKey);
                    _stringBuilder.Append(c.sellPrice);
                    _stringBuilder.Append("| ");


                }
            }
        }

        return _stringBuilder.ToString();
    }

}
