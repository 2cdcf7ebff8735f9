/*
 * Product data for one-time purchases, which adds a persisted purchased flag alongside the base
 * price entries.
 */
using System;
using Zenject;

namespace Store
{
    /// <summary>
    /// Продукт только, который можно поддерживать
    /// </summary>
    public sealed class NonConcumableProductData : AbstractProductData
    {
        private const string IsPurcasedPrefsFormat = "{0}_ADD";

        public SerializedPrefsBool IsPurchased;

        public NonConcumableProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
            : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            ProductType = InAppProductType.NonConsumable;
            // The flag's key is PrefsName with the _ADD suffix, so it is per product and distinct
            // from the price keys.
            IsPurchased = new SerializedPrefsBool(string.Format(IsPurcasedPrefsFormat, PrefsName));
        }
    }
}
