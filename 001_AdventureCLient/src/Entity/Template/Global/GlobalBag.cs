/*
 * Reads bag settings through KeyValueItem on each access: the default number of open slots and an
 * item id. Both are built with 16 in code but sit under separate keys.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalBag
    {
        public int MaxCount { get { return MaxCountItem.GetInt(); } }

        public int CompensationItemId { get { return CompensationItemIdItem.GetInt(); } }

        private readonly KeyValueItem MaxCountItem = new KeyValueItem("背包.默认开启的格子数", 16);
        private readonly KeyValueItem CompensationItemIdItem = new KeyValueItem("背包.优化补偿物品id", 16);
    }
}
