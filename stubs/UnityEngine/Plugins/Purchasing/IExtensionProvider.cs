// Stands in for Unity IAP: the store-specific extensions handed over with the controller.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
