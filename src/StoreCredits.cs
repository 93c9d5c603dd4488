using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// The store's catalogue: the ruby currency "vc", ad removal and a ruby pack bought on the market, and one
/// character per store item, "char0" to "charN", bought with rubies.
/// </summary>
public class StoreCredits : IStoreAssets
{
    private const int CHARACTER_PRICE = 100;

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { new VirtualCurrency("Ruby", "The game's currency", "vc") };
    }

    public VirtualGood[] GetGoods()
    {
        List<VirtualGood> goods = new List<VirtualGood>();
        goods.Add(new LifetimeVG("Remove Ads", "No more ads", ".removead", new PurchaseWithMarket(".removead", 1.99)));
        for (int i = 0; i < PurchaseManager.Instance.items.Length; i++)
        {
            goods.Add(new LifetimeVG("Character " + i, "A character to play with", "char" + i, new PurchaseWithVirtualItem("vc", CHARACTER_PRICE)));
        }
        return goods.ToArray();
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] { new VirtualCurrencyPack("1000 Rubies", "A pack of 1000 rubies", ".1000rubies", 1000, "vc", new PurchaseWithMarket(".1000rubies", 0.99)) };
    }
}
