/*
 * Describes the store catalogue for Soomla: one lifetime virtual good, the short film, bought
 * through the platform market under SHORTFILM_PRODUCT_ID for 0.99. The catalogue has no
 * currencies, currency packs or categories, and its version is 0.
 */
using UnityEngine;
using Soomla.Store;

namespace Soomla.Store.Example {
    public class ExampleAssets : IStoreAssets {

        public const string SHORTFILM_PRODUCT_ID = "com.cyladex.daisychain.storekit.shortfilm";

        /// <summary>
        /// A LifetimeVG is owned for good once bought; GetGoods returns it as the only good.
        /// </summary>
        public static VirtualGood SHORT_FILM = new
            LifetimeVG(
            "short_film", 													// name
            "This will unlock the video to play.",						// description
            "short_film_item_id", 										// item id
            new PurchaseWithMarket(SHORTFILM_PRODUCT_ID, 0.99));		// purchase type

        public int GetVersion() {
            return 0;
        }

        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[]{};
        }

        public VirtualGood[] GetGoods() {
            return new VirtualGood[] {SHORT_FILM};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks() {
            return new VirtualCurrencyPack[]{};
        }

        public VirtualCategory[] GetCategories() {
            return new VirtualCategory[]{};
        }
    }
}
