// Stand-in for Unity IAP (UnityEngine.Purchasing, .Extension, .Security): a store that knows the added products, answers init, refuses payments and receipts. Not Unity's code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
}

namespace UnityEngine.Purchasing
{
    using UnityEngine.Purchasing.Extension;

    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
    public enum InitializationFailureReason { Unknown }

    // The store's answers. Every product costs the same here.
    public static class StandInStore
    {
        internal const string Price = "2.99 USD", Currency = "USD";

        private static int _generation;

        static StandInStore()
        {
            Engine.Resetting += () => _generation++;
        }

        // Runs a store answer in the next frame (dropped if the engine is reset before then).
        internal static void NextFrame(Action answer)
        {
            int generation = _generation;
            Action handler = null;
            handler = () =>
            {
                Engine.Updating -= handler;
                if (generation == _generation) Engine.Safe(answer);
            };
            Engine.Updating += handler;
        }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product reports this fixed price and currency in this stub; in Unity IAP they come
        /// from the store's listing of that product.
        /// </summary>
        public string localizedPriceString => StandInStore.Price;
        public string isoCurrencyCode => StandInStore.Currency;
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always null in this stub; in Unity IAP a product the player owns carries its store
        /// receipt here.
        /// </summary>
        public string receipt => null;   // never bought here
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public class PurchaseEventArgs
    {
        /// <summary>
        /// Never set in this stub, so it is always null.
        /// </summary>
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => _instance;
    }

    public class ConfigurationBuilder
    {
        private sealed class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public string PublicKey;   // recorded only
            public void SetPublicKey(string key) => PublicKey = key;
        }

        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
        private readonly GooglePlayConfiguration _googlePlay = new GooglePlayConfiguration();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) =>
            new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.RemoveAll(p => p.id == id);
            Products.Add(new ProductDefinition(id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (_googlePlay is T config) return config;
            throw new ArgumentException("No store configuration " + typeof(T).Name + " in the stand-in store");
        }
    }

    public static class UnityPurchasing
    {
        // Prints `[store] init <ids>`; the listener gets OnInitialized in the next frame.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization never fails in this stub and asks no store: every added product is
            // offered in the next frame, and OnInitializeFailed is never called.
            var products = builder.Products.Select(d => new Product(d)).ToArray();
            Engine.Print("[store] init " + string.Join(" ", products.Select(p => p.definition.id)));
            StandInStore.NextFrame(() => listener.OnInitialized(new Controller(listener, products), new Extensions()));
        }

        private sealed class Extensions : IExtensionProvider { }

        private sealed class Controller : IStoreController
        {
            private readonly IStoreListener _listener;

            public Controller(IStoreListener listener, Product[] all)
            {
                _listener = listener;
                products = new ProductCollection(all);
            }

            public ProductCollection products { get; }

            // Prints `[store] purchase <id>`; next frame: declined (nothing is paid here).
            public void InitiatePurchase(string productId)
            {
                // No purchase succeeds in this stub: a known product is declined and an unknown
                // one is unavailable, where Unity IAP would run the store's payment flow.
                Engine.Print("[store] purchase " + productId);
                var product = products.all.FirstOrDefault(p => p.definition.id == productId);
                if (product == null)
                {
                    var unknown = new Product(new ProductDefinition(productId, ProductType.Consumable));
                    StandInStore.NextFrame(() => _listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable));
                }
                else
                    StandInStore.NextFrame(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt { }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    // Refuses every receipt.
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>
        /// Every receipt is refused in this stub and the constructor's keys are ignored; Unity's
        /// validator returns the parsed receipts of valid ones.
        /// </summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) =>
            throw new IAPSecurityException("The stand-in validator refuses every receipt");
    }

    // The generated obfuscated store keys: empty here.
    public static class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
    public static class AppleTangle { public static byte[] Data() => new byte[0]; }
}
