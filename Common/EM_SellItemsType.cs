namespace Common
{
    /// <summary>
    /// What a shop row sells (ShopDef_MiteVia.ItemType): a skill adds ShopDef.DefId to the skill bag.
    /// </summary>
    public enum EM_SellItemsType
    {
        Skill = 2,
    }
}
