namespace Adventure.Client.Entity.Template.Global
{
    /// <summary>
    /// Temple refresh prices, unlock gold, hero icons and unlock text.
    /// </summary>
    public class GlobalTemple
    {
        /// <summary>
        /// 刷新神殿 Ingot价格
        /// </summary>
        public int[] RefreshTempleIngot { get { return RefreshTempleIngotItem.GetIntArray(); } }

        /// <summary>
        /// 解锁神殿消耗的gold
        /// </summary>
        public int UnlockCost { get { return UnlockCostItem.GetInt(); } }

        /// <summary>
        /// Icon集合
        /// </summary>
        public int[] HeroIcons { get { return HeroIconsItem.GetIntArray(); } }

        /// <summary>
        /// 解锁神殿的内容文本
        /// </summary>
        public string UnlockContext { get { return UnlockContextItem.GetString(); } }

        /// <summary>
        /// 刷新神殿 Ingot价格
        /// </summary>
        private readonly KeyValueItem RefreshTempleIngotItem = new KeyValueItem("神殿.刷新元宝价格", new int[] { 10, 50, 100, 200, 500, 500 });

        /// <summary>
        /// 解锁神殿消耗的gold
        /// </summary>
        private readonly KeyValueItem UnlockCostItem = new KeyValueItem("神殿.解锁消耗金币", 100);

        /// <summary>
        /// Icon集合
        /// </summary>
        private readonly KeyValueItem HeroIconsItem = new KeyValueItem("神殿.英雄icon列表", new int[] { 1001, 1002, 1003 });

        /// <summary>
        /// 解锁神殿的内容文本
        /// </summary>
        private readonly KeyValueItem UnlockContextItem = new KeyValueItem("神殿.解锁商会的文本描述", "");

    }
}
