using UnityEngine;
using System.Linq;
using UnityEngine.Purchasing;

//货币充值
public class MyStoreClass : MonoBehaviour, IStoreListener
{
    private IStoreController m_StoreController;

    void Start()
    {
        // Four consumables, each mapped to the same ID on the Apple App Store only.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //库乐点
        builder.AddProduct("1", ProductType.Consumable, new IDs
		{
			{ "1", AppleAppStore.Name }
		}
        );
        //蛋币
        builder.AddProduct("2", ProductType.Consumable, new IDs
		{
			{ "2", AppleAppStore.Name }
		}
        );
        //乐币
        builder.AddProduct("3", ProductType.Consumable, new IDs
		{
			{"3", AppleAppStore.Name}
		});
        //破产补助
        builder.AddProduct("4", ProductType.Consumable, new IDs
		{
			{"4", AppleAppStore.Name }
		});

        // Setup runs asynchronously. m_StoreController stays null until OnInitialized, and it
        // stays null for good if setup fails.
        UnityPurchasing.Initialize(this, builder);
    }

    //购买货币
    public void PurchaseCurrency()
    {
        // Does nothing before setup finishes, after a failed setup, or when the product is
        // unavailable.
        if (m_StoreController != null)
        {
            // Always buys product "3", whichever button calls this.
            Product item = m_StoreController.products.WithID("3"); // get a reference to a Product using PurchasingI
            if (item != null && item.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(item); // Buy the item
            }
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        Debug.Log("Available items:");
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ", new[]
				{
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice.ToString(),
					item.metadata.localizedPriceString,
					item.transactionID,
					item.receipt
				}));
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // A product has been purchased by this user! Give the user their digital goods.
        Debug.Log("Purchased " + e.purchasedProduct.definition.id + " coins");
        // Returning Complete marks the transaction finished, so Unity IAP will not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
    }
}
