namespace Common
{
    /// <summary>
    /// What a shop row sells (ShopDef_MiteVia.ItemType): an item (道具), sold for a time.
    /// </summary>
    public enum EnumItemType
    {
        ProduceItem = 1,
    }
}
