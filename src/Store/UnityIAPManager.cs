/*
 * Store backend built on Unity IAP. Connection registers every dictionary product whose type maps
 * to a Unity product type, creates a receipt validator, then starts Unity IAP with this object as
 * the listener. OnInitialized keeps the controller and extensions and copies store prices into the
 * product data. StartPurchase hands a purchase to the controller, and ProcessPurchase validates
 * the receipt before granting the product. Subclasses can extend the configuration and must supply
 * restore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using Zenject;

namespace Store
{
    public abstract class UnityIAPManager : AbstractInAppManager, IStoreListener
    {
        /// <summary>
        /// Both stay null until OnInitialized succeeds, and StartPurchase does nothing while either
        /// is null.
        /// </summary>
        protected IStoreController _controller;

        protected IExtensionProvider _extensions;

        private CrossPlatformValidator _validator;

        /// <summary>
        /// Products whose type has no entry here are left out of the configuration.
        /// </summary>
        private Dictionary<InAppProductType, ProductType> _productTypes = new Dictionary<InAppProductType, ProductType>
        {
            { InAppProductType.Consumable, ProductType.Consumable },
            { InAppProductType.NonConsumable, ProductType.NonConsumable },
            { InAppProductType.Subscription, ProductType.Subscription }
        };

        public override void Connection()
        {
            var builder = GetConfigurationBuilder();            
            // The validator is created before Initialize because ProcessPurchase can run once the
            // store starts, and it uses the validator without a null check.
            InitValidator();            
            UnityPurchasing.Initialize(this, builder);
        }

        protected virtual ConfigurationBuilder GetConfigurationBuilder()
        {
            var configurationBuilder = ConfigurationBuilder.Instance(
                StandardPurchasingModule.Instance());
            foreach (AbstractProductData productData in _inAppDictionary.GetInAppsList())
            {
                ProductType productType;
                if (_productTypes.TryGetValue(productData.ProductType, out productType))
                {
                    configurationBuilder.AddProduct(productData.InAppId, productType);
                }
            }
            
            return configurationBuilder;
        }

        private void InitValidator()
        {
            string appBundleId = Application.identifier;

            _validator = new CrossPlatformValidator(
                GooglePlayTangle.Data(), AppleTangle.Data(), appBundleId);
        }

        public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // A null controller or null extensions leave the manager uninitialized, and no event
            // is raised.
            if (controller == null || extensions == null)
            {
                return;
            }

            _controller = controller;
            _extensions = extensions;

            if (!controller.products.all.IsNullOrEmpty())
            {
                InAppController.DebugMessage("Available items:");
                foreach (Product item in controller.products.all)
                {
                    // Entries lacking metadata, a definition or a localized price are skipped, so
                    // their product data keeps its stored or default price.
                    if (item == null || item.metadata == null || item.definition == null || string.IsNullOrEmpty(item.metadata.localizedPriceString))
                    {
                        continue;
                    }
                    InAppController.DebugMessage(string.Format("{0} / {1}", item.definition.id, item.metadata.localizedPriceString));

                    var productData = _inAppDictionary.GetDataByInAppId(item.definition.id);
                    if (productData != null)
                    {
                        // Removes every ",00" from the store's string, so "199,00" is stored as
                        // "199".
                        productData.SetPrice(item.metadata.localizedPriceString.Replace(",00", string.Empty));
                        productData.CurrencyCode = item.metadata.isoCurrencyCode;
                    }
                    else
                    {
                        InAppController.DebugMessage("Not found product data for SKU: " + item.definition.id);
                    }
                }

                // Raised once after the loop whenever the product collection was not judged null
                // or empty, even if every entry was skipped.
                ProductListReceived();
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            InAppController.DebugMessage(
                string.Format(
                    "Initialize failed: {0}",
                    error.ToString()
                )
            );
        }

        protected override void StartPurchase(InAppProduct productType)
        {
            if (_controller == null || _extensions == null)
            {
                return;
            }
            InAppController.DebugMessage(string.Format("Start purchase with id {0}", productType));

            // Purchases are started by store id, looked up from the enum value in the dictionary.
            var productData = _inAppDictionary.GetObject(productType);
            _controller.InitiatePurchase(productData.InAppId);
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
        {
            InAppController.DebugMessage(
                string.Format(
                    "Purchase failed with id {0}, reason: {1}",
                    product.definition.id, 
                    purchaseFailureReason.ToString()
                )
            );
            // Only the connection state is reset; no cancel event is raised for a failed purchase.
            ConnectionStateChange(false);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            try
            {
                // A receipt that fails validation throws IAPSecurityException. Any other exception
                // is not caught here.
                var result = _validator.Validate(e.purchasedProduct.receipt);
                OnValidateSuccess(result);

            }
            catch (IAPSecurityException)
            {
                OnValidateFailed();
                ConnectionStateChange(false);
                // Complete is returned in both branches, so Unity IAP treats the transaction as
                // finished. On this failure branch the product's effects are never applied.
                return PurchaseProcessingResult.Complete;
            }

            // The connection state is cleared before ComplitePurchase, so progress is hidden
            // before the product's effects and the success event run.
            ConnectionStateChange(false);
            ComplitePurchase(e.purchasedProduct.definition.id);
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Virtual hook called from ProcessPurchase; it and OnValidateFailed both log and then
        /// raise OnPurchaseCancel.
        /// </summary>
        public virtual void OnValidateSuccess(IPurchaseReceipt[] result)
        {
            InAppController.DebugMessage("Receipt is valid.");
            PurchaseCancel();
        }

        public virtual void OnValidateFailed()
        {
            InAppController.DebugMessage("Unity IAP: Invalid receipt, not unlocking content");
            PurchaseCancel();
        }
    }
}
