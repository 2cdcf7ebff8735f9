using System;

namespace Store
{
    public enum InAppProduct
    {
        FullVersion
    }

    /// <summary>
    /// Mapped one to one onto the store's product types.
    /// </summary>
    public enum InAppProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Platform store as the scene-side InAppController uses it.
    /// </summary>
    public interface IInAppManager
    {
        event Action OnProductListReceived;
        event Action<InAppProduct> OnPurchaseSuccesses;
        event Action OnPurchaseCancel;
        event Action<bool> OnConnectionStateChange;

        void Connection();
        void PurchaseProduct(InAppProduct productType);
        void RestorePurchases();
    }
}
