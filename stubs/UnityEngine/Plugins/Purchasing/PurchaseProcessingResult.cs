// Stands in for Unity IAP: whether the game has finished handling a purchase.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }
}
