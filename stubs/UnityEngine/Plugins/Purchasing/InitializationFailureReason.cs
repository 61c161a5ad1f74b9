// Stands in for Unity IAP: why the store could not be set up.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
    }
}
