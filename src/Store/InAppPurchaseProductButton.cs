/*
 * Purchase button for one configured product: pressing it asks InAppController to buy that
 * product. Its price labels follow the product data and refresh when the store's product list
 * arrives or when this product is bought. A bought non-consumable shows the localized bought text
 * and has its collider disabled.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zenject;

namespace Store
{
    public class InAppPurchaseProductButton : AbstractButton
    {
        [Inject]
        protected readonly InAppController _inAppController;
        [Inject]
        protected readonly InAppDictionary _inAppDictionary;

        [SerializeField]
        protected InAppProduct _productType;
        protected AbstractProductData _productData;

        [SerializeField]
        private List<TextMeshPro> _priceTextMeshes = new List<TextMeshPro>();

        protected override void OnEnable()
        {
            base.OnEnable();
            _inAppController.OnProductListReceived += PriceRefresh;
            _inAppController.OnPurchaseSuccesses += PurchaseComplete;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _inAppController.OnProductListReceived -= PriceRefresh;
            _inAppController.OnPurchaseSuccesses -= PurchaseComplete;
        }

        private void Start()
        {
            // The product data is resolved once here, from the serialized product type, and reused
            // by every refresh.
            _productData = _inAppDictionary.GetObject(_productType);
            PriceRefresh();
        }

        private void PurchaseComplete(InAppProduct productType)
        {
            // Success events for other products are ignored.
            if (productType == _productType)
            {
                PriceRefresh();
            }
        }

        protected virtual void PriceRefresh()
        {
            // With no price labels configured, nothing is updated, including the collider of a
            // bought non-consumable.
            if (_priceTextMeshes.IsNullOrEmpty())
            {
                return;
            }
            switch (_productData.ProductType)
            {
                case InAppProductType.Consumable:                    
                    SetPriceText(_productData.FormattedPrice);
                    break;
                case InAppProductType.NonConsumable:                    
                    var nonConsumableProductData = _productData as NonConcumableProductData;
                    if (nonConsumableProductData.IsPurchased.Value)
                    {
                        // The collider is disabled once the product is bought, and nothing here
                        // re-enables it.
                        Collider.enabled = false;
                        SetPriceText(SmartLocalization.LanguageManager.Instance.GetTextValue("Common.Bought"));
                    }
                    else
                    {
                        SetPriceText(_productData.FormattedPrice);
                    }
                    break;
                // Subscriptions and any other unlisted type show the formatted price, as
                // consumables do.
                default:
                    SetPriceText(_productData.FormattedPrice);
                    break;
            }
        }

        private void SetPriceText(string formattedPrice)
        {
            _priceTextMeshes.ForEach(a => a.text = formattedPrice);
        }

        protected override void ButtonAction()
        {
            _inAppController.PurchaseProduct(_productType);
        }
    }
}
