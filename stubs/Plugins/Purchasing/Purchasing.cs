// Stand-in for Unity IAP (UnityEngine.Purchasing): the types Purchaser names; there is no store, nothing can be paid.
using System;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult { Complete, Pending }

    /// <summary>
    /// Unity IAP has more failure reasons than these two.
    /// </summary>
    public enum PurchaseFailureReason { PurchasingUnavailable, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
    }

    /// <summary>
    /// Nothing sets these, so they stay null and false; in Unity IAP the store fills them.
    /// </summary>
    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool hasReceipt { get; }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
}
