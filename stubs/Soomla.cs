// Stand-in for the Soomla store SDK (billing): the catalogue, balances kept in PlayerPrefs, purchases with
// virtual currency, and a market that answers unpaid (purchase started, then cancelled) unless a test's own
// call sets Market.answersPaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();

        VirtualGood[] GetGoods();

        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public abstract class VirtualItem
    {
        public string ID;

        /// <summary>
        /// The name is dropped, as are descriptions in subclasses, unlike Soomla, whose items keep
        /// Name and Description.
        /// </summary>
        protected VirtualItem(string name, string itemId) { ID = itemId; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, itemId) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;

        /// <summary>
        /// The price is ignored; Soomla keeps it in the item's MarketItem.
        /// </summary>
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string itemId, PurchaseType purchaseType) : base(name, itemId)
        {
            PurchaseType = purchaseType;
        }

        internal abstract void Give();
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
    }

    /// <summary>An item bought once and kept: its balance is 0 or 1.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }

        internal override void Give() { StoreInventory.GiveItem(ID, 1); }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }

        internal override void Give() { StoreInventory.GiveItem(CurrencyItemId, CurrencyAmount); }
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<int> OnUnexpectedStoreError = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
    }

    /// <summary>The platform's billing service; it knows what was paid for.</summary>
    public static class Market
    {
        /// <summary>Only a test sets this; the market otherwise answers that the purchase was not paid.</summary>
        public static bool answersPaid;

        internal static List<string> paidProducts = new List<string>();
    }

    public static class SoomlaStore
    {
        internal static List<VirtualItem> items = new List<VirtualItem>();

        public static bool Initialized { get; private set; }

        public static void Initialize(IStoreAssets storeAssets)
        {
            items = storeAssets.GetCurrencies().Cast<VirtualItem>().Concat(storeAssets.GetGoods()).Concat(storeAssets.GetCurrencyPacks()).ToList();
            Initialized = true;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        /// <summary>Gives back the lifetime items the market recorded as paid.</summary>
        public static void RestoreTransactions()
        {
            StoreEvents.OnRestoreTransactionsStarted();
            foreach (LifetimeVG good in items.OfType<LifetimeVG>().Where(g => g.PurchaseType is PurchaseWithMarket market && Market.paidProducts.Contains(market.ProductId)))
                if (StoreInventory.GetItemBalance(good.ID) == 0) good.Give();
            Debug.Log("[billing] restored " + string.Join(", ", Market.paidProducts));
            StoreEvents.OnRestoreTransactionsFinished(true);
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt("soomla.balance." + itemId); }

        public static void GiveItem(string itemId, int amount) { SetBalance(itemId, GetItemBalance(itemId) + amount, amount); }

        public static void TakeItem(string itemId, int amount) { SetBalance(itemId, Math.Max(0, GetItemBalance(itemId) - amount), -amount); }

        static void SetBalance(string itemId, int balance, int added)
        {
            PlayerPrefs.SetInt("soomla.balance." + itemId, balance);
            if (SoomlaStore.items.FirstOrDefault(i => i.ID == itemId) is VirtualCurrency currency)
                StoreEvents.OnCurrencyBalanceChanged(currency, balance, added);
        }

        public static void BuyItem(string itemId)
        {
            // An unknown id throws InvalidOperationException from First, where Soomla throws
            // VirtualItemNotFoundException.
            var item = (PurchasableVirtualItem)SoomlaStore.items.First(i => i.ID == itemId);
            StoreEvents.OnItemPurchaseStarted(item);
            if (item.PurchaseType is PurchaseWithVirtualItem price)
            {
                if (GetItemBalance(price.TargetItemId) < price.Amount)
                    throw new InvalidOperationException("Not enough " + price.TargetItemId + " to buy " + itemId);
                TakeItem(price.TargetItemId, price.Amount);
            }
            else
            {
                string productId = ((PurchaseWithMarket)item.PurchaseType).ProductId;
                Debug.Log("[billing] purchase " + productId + (Market.answersPaid ? ": paid" : ": not paid"));
                if (!Market.answersPaid)
                {
                    StoreEvents.OnMarketPurchaseCancelled(item);
                    return;
                }
                Market.paidProducts.Add(productId);
            }
            item.Give();
            StoreEvents.OnItemPurchased(item, "");
        }
    }
}
