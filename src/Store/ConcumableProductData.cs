using System;
using Zenject;

namespace Store
{
    /// <summary>
    /// Продукт только для расходников, то есть которые нельзя поддерживать! 
    /// </summary>
    public sealed class ConcumableProductData : AbstractProductData
    {
        public ConcumableProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
            : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            // The type is set after the base constructor, so the base never sees it during
            // construction.
            ProductType = InAppProductType.Consumable;
        }
    }
}
