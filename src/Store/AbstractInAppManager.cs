/*
 * Base for store backends that drives the purchase flow and turns backend results into events.
 * PurchaseProduct and RestorePurchases first raise a connection-state change to true, which shows
 * progress activity. They then hand off to the subclass's StartPurchase or StartRestorePurchases.
 * Subclasses later call ComplitePurchase and ConnectionStateChange(false). ComplitePurchase
 * applies the product's effects, using the injected InAppDictionary, before announcing success.
 */
using System;
using Zenject;

namespace Store
{
    public abstract class AbstractInAppManager : IInAppManager
    {
        /// <summary>
        /// Filled by Zenject. Every product lookup below depends on it.
        /// </summary>
        [Inject]
        protected readonly InAppDictionary _inAppDictionary;

        public event Action OnProductListReceived;
        public event Action<InAppProduct> OnPurchaseSuccesses;
        public event Action OnPurchaseCancel;
        public event Action<bool> OnConnectionStateChange;

        public virtual void Connection()
        {

        }

        public void PurchaseProduct(InAppProduct productType)
        {
            ConnectionStateChange(true);
            // The connection state is raised first, then StartPurchase is queued on
            // UnityThreadHelper.Dispatcher rather than called inline.
            UnityThreadHelper.Dispatcher.Dispatch(() =>
            {
                StartPurchase(productType);
            });
        }

        public void ComplitePurchase(string productId)
        {
            // productId is the store id and must be registered in the dictionary, since the result
            // is dereferenced directly.
            var productData = _inAppDictionary.GetDataByInAppId(productId);
            if (productData.OnPurchaseAction != null)
            {
                productData.OnPurchaseAction();
            }
            // Non-consumables have their persisted purchased flag set before success is announced,
            // so OnPurchaseSuccesses listeners already see IsPurchased as true.
            if (productData.ProductType == InAppProductType.NonConsumable)
            {
                var nonConsumableProductData = productData as NonConcumableProductData;
                nonConsumableProductData.IsPurchased.Value = true;
            }
            PurchaseSuccesses(productData.InApp);
        }

        protected abstract void StartPurchase(InAppProduct productType);

        public void RestorePurchases()
        {
            ConnectionStateChange(true);
            StartRestorePurchases();
        }

        protected abstract void StartRestorePurchases();

        public virtual void ShowProgressActivity()
        {
        }

        public virtual  void HideProgressActivity()
        {
        }

        protected void ProductListReceived()
        {
            if (OnProductListReceived != null)
                OnProductListReceived();
        }

        protected void PurchaseSuccesses(InAppProduct productType)
        {
            if (OnPurchaseSuccesses != null)
                OnPurchaseSuccesses(productType);
        }

        protected void PurchaseCancel()
        {
            if (OnPurchaseCancel != null)
                OnPurchaseCancel();
        }

        protected void ConnectionStateChange(bool state)
        {
            // Subscribers are told first, then the overridable progress hooks run; in this base
            // class those hooks do nothing.
            if (OnConnectionStateChange != null)
                OnConnectionStateChange(state);

            if (state)
            {
                ShowProgressActivity();
            }
            else
            {
                HideProgressActivity();
            }
        }
    }
}
