// Stands in for Unity IAP: the name of Apple's store in a product's store ids.
namespace UnityEngine.Purchasing
{
    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }
}
