// Stand-in for the Soomla store plug-in and the phone's billing behind it. It answers unpaid: a
// purchase starts and is cancelled. Only a test's own call to StoreInventory.PayNextPurchase makes
// the next purchase paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla
{
    public class SoomlaEntity
    {
        public string ID;
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        /// <summary>
        /// The product id and price are dropped here, while Soomla's PurchaseWithMarket keeps them
        /// as its market item.
        /// </summary>
        public PurchaseWithMarket(string productId, double price)
        {
        }
    }

    public class VirtualItem : SoomlaEntity
    {
    }

    public class PurchasableVirtualItem : VirtualItem
    {
    }

    public class VirtualGood : PurchasableVirtualItem
    {
    }

    public class SingleUseVG : VirtualGood
    {
        /// <summary>
        /// Only the item id is kept; name, description and purchase type are dropped, while
        /// Soomla's SingleUseVG stores them all.
        /// </summary>
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
        {
            ID = itemId;
        }
    }

    public class EquippableVG : VirtualGood
    {
    }

    public class UpgradeVG : VirtualGood
    {
    }

    public class VirtualCurrency : VirtualItem
    {
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
    }

    public class VirtualCategory
    {
    }

    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event Action<EquippableVG> OnGoodEquipped;
        public static event Action<EquippableVG> OnGoodUnEquipped;
        public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static event Action<string> OnUnexpectedErrorInStore;
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
        public static event Action OnSoomlaStoreInitialized;
        public static event Action OnIabServiceStarted;
        public static event Action OnIabServiceStopped;

        internal static void Purchase(PurchasableVirtualItem item, bool paid)
        {
            Engine.Print("Purchase started: " + item.ID);
            if (OnMarketPurchaseStarted != null)
            {
                OnMarketPurchaseStarted(item);
            }
            Engine.Print(paid ? "Purchase paid: " + item.ID : "Purchase cancelled: " + item.ID);
            if (paid && OnMarketPurchase != null)
            {
                OnMarketPurchase(item, string.Empty, new Dictionary<string, string>());
            }
            if (!paid && OnMarketPurchaseCancelled != null)
            {
                OnMarketPurchaseCancelled(item);
            }
        }
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets Assets;

        /// <summary>
        /// Only stores the assets; Soomla's initialization also raises OnSoomlaStoreInitialized,
        /// which this stub never raises.
        /// </summary>
        public static void Initialize(IStoreAssets storeAssets)
        {
            Assets = storeAssets;
        }
    }

    public static class StoreInventory
    {
        private static bool payNext;

        /// <summary>
        /// For tests only: the next purchase is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        public static void BuyItem(string itemId)
        {
            // Only goods are searched, and an unknown id throws from First as an
            // InvalidOperationException.
            var item = SoomlaStore.Assets.GetGoods().First(g => g.ID == itemId);
            bool paid = payNext;
            payNext = false;
            StoreEvents.Purchase(item, paid);
        }
    }
}
