/*
 * Unity IAP backend that adds a Google Play configuration step to the base product setup.
 * Restoring purchases is left empty.
 */
using UnityEngine.Purchasing;

namespace Store
{
    public class GooglePlayInAppManager : UnityIAPManager
    {
        protected override ConfigurationBuilder GetConfigurationBuilder()
        {
            var builder = base.GetConfigurationBuilder();
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(string.Empty);
            return builder;
        }

        protected override void StartRestorePurchases()
        {
        }
    }
}
