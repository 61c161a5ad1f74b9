// Stands in for the StoreKitTransaction class of the iOS in-app purchase plugin: the purchase
// data a buy request carries (PK_Buy_MiteVia_SYN.StoreInfo). The code reads none of its members.
public class StoreKitTransaction
{
}
