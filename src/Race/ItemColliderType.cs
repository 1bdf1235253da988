namespace Race
{
    /// <summary>
    /// Item ids by the role the item plays, as the item buttons name them.
    /// </summary>
    public static class ItemColliderType
    {
        /// <summary>
        /// The items whose button is highlighted while the rage special item (103) is active:
        /// the missile and the landmine, which rage upgrades (ItemMissile, ItemLandmine), and the
        /// two defensive items, the shield and the shelter.
        /// </summary>
        public enum ListItem
        {
            MISSILE = ItemBase.ITEM_MISSILE,
            ARMOUR = ItemBase.ITEM_PROTECT,
            THUNDER = ItemBase.ITEM_LANDMINE,
            ANTI_MISSILE = ItemBase.ITEM_SHELTER
        }
    }
}
