// Stands in for Unity IAP: setting up the store. Set-up succeeds at once with the products asked
// for. Nothing is charged: a purchase fails through the listener's OnPurchaseFailed unless a test
// has marked that product paid with MarkPaid, which one purchase then uses up.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        static HashSet<string> sPaid = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store();
            store.listener = listener;
            store.products = new ProductCollection(builder.products.ConvertAll(d => new Product(d)).ToArray());
            listener.OnInitialized(store, store);
        }

        /// <summary>For tests only: the next purchase of this product id succeeds.</summary>
        public static void MarkPaid(string productId)
        {
            sPaid.Add(productId);
        }

        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;

            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                if (!sPaid.Remove(product.definition.id))
                {
                    Debug.Log("Purchase of " + product.definition.id + " failed: " + PurchaseFailureReason.PaymentDeclined);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = System.Guid.NewGuid().ToString("N");
                product.receipt = "{\"TransactionID\":\"" + product.transactionID + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
