// Stands in for Unity IAP: a product's title and price as the store shows them (blank here).
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; } = "";
    }
}
