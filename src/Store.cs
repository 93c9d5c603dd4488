using Soomla.Store;

/// <summary>
/// Front for the Soomla store. An item is owned while its balance is above zero.
/// </summary>
public class Store
{
    public static bool IsPurchased(string itemId)
    {
        return StoreInventory.GetItemBalance(itemId) > 0;
    }

    public static int GetBalance(string itemId)
    {
        return StoreInventory.GetItemBalance(itemId);
    }

    public static void Give(string itemId, int amount)
    {
        StoreInventory.GiveItem(itemId, amount);
    }

    public static void Take(string itemId, int amount)
    {
        StoreInventory.TakeItem(itemId, amount);
    }

    public static void Buy(string itemId)
    {
        StoreInventory.BuyItem(itemId);
    }

    public static void Restore()
    {
        SoomlaStore.RestoreTransactions();
    }
}
