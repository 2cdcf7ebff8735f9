/*
 * Product data that differs from the base only by marking itself as a Subscription; the price
 * button's default case handles that type.
 */
using System;
using Zenject;

namespace Store
{
	public class SubscriptionProductData : AbstractProductData
    {
		public SubscriptionProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
            : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            ProductType = InAppProductType.Subscription;
        }
    }
}
