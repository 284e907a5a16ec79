/*
 * Supplies the Soomla store catalog that Manager.Start passes to SoomlaStore.Initialize. It offers
 * four single-use goods, each bought through the market with a product id equal to its item id. No
 * currencies, currency packs or categories are defined.
 */
using UnityEngine;
using Soomla.Store;

namespace Soomla.Store
{
    public class MyAssets : IStoreAssets
    {
        /// <summary>
        ///  see parent.
        /// </summary>
        public int GetVersion()
        {
            // Catalog version reported to Soomla is fixed at 0.
            return 0;
        }

        /// <summary>
        ///  see parent.
        /// </summary>
        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[] {
				};
        }

        /// <summary>
        ///  see parent.
        /// </summary>
        public VirtualGood[] GetGoods()
        {
            // The only items offered; all four static goods defined below.
            return new[]{Abnabat_Pack1, Abnabat_Pack2, Abnabat_Pack3, Abnabat_Pack4};
        }

        /// <summary>
        ///  see parent.
        /// </summary>
        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[] { 
				};
        }


        /// <summary>
        ///  No categories are defined.
        /// </summary>
        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] {
				};
        }

        /// <summary>
        /// Static goods are built once when the class is first used; arguments are name, empty
        /// description, item id and market purchase with price 0.
        /// </summary>
        public static VirtualGood Abnabat_Pack1 = new SingleUseVG(
		"Abnabat_Pack1", // name
        string.Empty,
		"Abnabat_Pack1",
		new PurchaseWithMarket("Abnabat_Pack1", 0));

        public static VirtualGood Abnabat_Pack2 = new SingleUseVG(
		"Abnabat_Pack2", // name
        string.Empty,
		"Abnabat_Pack2",
		new PurchaseWithMarket("Abnabat_Pack2", 0));

        public static VirtualGood Abnabat_Pack3 = new SingleUseVG(
		"Abnabat_Pack3", // name
        string.Empty,
		"Abnabat_Pack3",
		new PurchaseWithMarket("Abnabat_Pack3", 0));

        public static VirtualGood Abnabat_Pack4 = new SingleUseVG(
		"Abnabat_Pack4", // name
        string.Empty,
		"Abnabat_Pack4",
		new PurchaseWithMarket("Abnabat_Pack4", 0));

    }
}
