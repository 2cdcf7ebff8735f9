/*
 * Store backend with no real store behind it. A purchase completes immediately by the product's id
 * and then clears the connection state. Restore does nothing.
 */
using UnityEngine;
using Zenject;

namespace Store
{
    public class EditorInAppManager : AbstractInAppManager
    {
        protected override void StartPurchase(InAppProduct productType)
        {
            ComplitePurchase(_inAppDictionary.GetObject(productType).InAppId);
            ConnectionStateChange(false);
        }

        protected override void StartRestorePurchases()
        {
        }
    }
}
