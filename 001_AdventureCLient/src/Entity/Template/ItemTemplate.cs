namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Row of Item.csv; ShopPrice is replaced by the price of the item's shop row when
    /// InitTemplate reads the shop table.
    /// </summary>
    public class ItemTemplate
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int IconId { get; set; }

        public string Description { get; set; }

        public int ShopId { get; set; }

        public int ShopPrice { get; set; }

        public ItemTypeEx ExType { get; set; }

        public ItemType2 ItemType2 { get; set; }

        /// <summary>
        /// Coins (Param1) and exp (Param2) one unit of a debris item is worth in the bag. For a
        /// consumable: the resource (Param1) and amount (Param2) one unit gives when used.
        /// </summary>
        public int Param1 { get; set; }

        public int Param2 { get; set; }
    }
}
