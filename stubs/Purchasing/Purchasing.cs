// Stand-in for the in-app store (UnityEngine.Purchasing): a billing stand-in that answers unpaid.
// Initialize hands the products back at once in the order added; InitiatePurchase always ends in
// OnPurchaseFailed and never in ProcessPurchase, and no product has a receipt.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The module is ignored; every builder feeds the same unpaid store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title, string description, string price)
        {
            localizedTitle = title;
            localizedDescription = description;
            localizedPriceString = price;
        }

        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        // Title: the id's last dot-separated part; description: the whole id; price: the title
        // with "price".
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Made from the id alone, where the real store fills in localised text from its own
            // catalogue.
            string name = definition.id.Substring(definition.id.LastIndexOf('.') + 1);
            metadata = new ProductMetadata(name, definition.id, name + " price");
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        // Nothing is ever bought here.
        public bool hasReceipt
        {
            get { return false; }
        }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }

        // Null for an id that was not added.
        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public static class UnityPurchasing
    {
        // Calls back at once: OnInitialized with the products in the order added.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitializeFailed is never called here, even when no product was added.
            Product[] products = builder.products.Select(d => new Product(d)).ToArray();
            listener.OnInitialized(new UnpaidStore(listener, new ProductCollection(products)), new NoExtensions());
        }

        class NoExtensions : IExtensionProvider
        {
        }

        class UnpaidStore : IStoreController
        {
            readonly IStoreListener listener;

            public UnpaidStore(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            // Answers unpaid: UserCancelled for a known product, ProductUnavailable (with a null
            // product) for an unknown id.
            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                PurchaseFailureReason reason = product == null
                    ? PurchaseFailureReason.ProductUnavailable
                    : PurchaseFailureReason.UserCancelled;
                Debug.Log("Store: purchase of " + productId + " not paid (" + reason + ").");
                listener.OnPurchaseFailed(product, reason);
            }
        }
    }
}
