using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character store. It lives in the scene, not on the purchase page, because the menu's offers call
/// it too. Store item i is the character "char" + i; the equipped one is kept in PlayerPrefs.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    public static PurchaseManager Instance;

    private const string SELECTED_CHARACTER_KEY = "SELECTED_CHARACTER";
    private const int CHARACTER_PRICE = 100;

    public ItemInfo[] items;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        Equip(items[PlayerPrefs.GetInt(SELECTED_CHARACTER_KEY)]);
    }

    /// <summary>
    /// Equips an owned character, buys a locked one when the rubies allow, or says there are not enough.
    /// </summary>
    public void Select(ItemInfo item)
    {
        string itemId = GetItemId(item);
        if (Store.IsPurchased(itemId))
        {
            Equip(item);
        }
        else if (Store.GetBalance("vc") >= CHARACTER_PRICE)
        {
            Store.Buy(itemId);
            Equip(item);
        }
        else
        {
            UIPurchasePageCurrency.NotEnoughCurrency();
        }
    }

    /// <summary>
    /// Buys one of the locked characters at random and returns it.
    /// </summary>
    public ItemInfo UnlockRandomCharacter()
    {
        List<ItemInfo> locked = new List<ItemInfo>();
        foreach (ItemInfo item in items)
        {
            if (!Store.IsPurchased(GetItemId(item)))
            {
                locked.Add(item);
            }
        }

        ItemInfo unlocked = locked[Random.Range(0, locked.Count)];
        Store.Buy(GetItemId(unlocked));
        UpdateLockers();
        IncentiveService.Instance.CheckToShowOffer();
        return unlocked;
    }

    public bool IsCharactersAvailable()
    {
        foreach (ItemInfo item in items)
        {
            if (!Store.IsPurchased(GetItemId(item)))
            {
                return true;
            }
        }
        return false;
    }

    private void Equip(ItemInfo item)
    {
        PlayerPrefs.SetInt(SELECTED_CHARACTER_KEY, System.Array.IndexOf(items, item));
        PlayerView.Instance.isCharacter = item.isCharacter;
        CharacterRotation.Instance.characterTransform = item.characterRotationT;
        UpdateLockers();
    }

    private void UpdateLockers()
    {
        foreach (ItemInfo item in items)
        {
            item.locker.SetActive(!Store.IsPurchased(GetItemId(item)));
        }
    }

    private string GetItemId(ItemInfo item)
    {
        return "char" + System.Array.IndexOf(items, item);
    }
}
