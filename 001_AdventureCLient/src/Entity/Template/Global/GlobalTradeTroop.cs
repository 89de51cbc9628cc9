/*
 * Holds the trade troop unlock settings for the advanced and royal tiers, plus the refresh price
 * list. Each value is read from its KeyValueItem on access.
 */
namespace Adventure.Client.Entity.Template.Global
{
    /// <summary>
    /// Each tier has two separate keys, one for the VIP level and one for the price.
    /// </summary>
    public class GlobalTradeTroop
    {
        /// <summary>
        /// 高级货队解锁等级
        /// </summary>
        public int AdvancedUnlockVipLevel { get { return AdvancedUnlockVipLevelItem.GetInt(); } }

        /// <summary>
        /// 皇家货队解锁等级
        /// </summary>
        public int RoyalUnlockVipLevel { get { return RoyalUnlockVipLevelItem.GetInt(); } }

        /// <summary>
        /// 高级货队解锁价格
        /// </summary>
        public int AdvancedUnlockIngot { get { return AdvancedUnlockIngotItem.GetInt(); } }

        /// <summary>
        /// 皇家货队解锁价格
        /// </summary>
        public int RoyalUnlockIngot { get { return RoyalUnlockIngotItem.GetInt(); } }

        /// <summary>
        /// 刷新货队Ingot价格
        /// </summary>
        public int[] RefreshTradeTroopIngot { get { return RefreshTradeTroopIngotItem.GetIntArray(); } }

        /// <summary>
        /// The advanced tier unlocks at VIP 9 in code.
        /// </summary>
        private readonly KeyValueItem AdvancedUnlockVipLevelItem = new KeyValueItem("贸易队.高级货队解锁等级", 9);

        /// <summary>
        /// The royal tier unlocks at VIP 12 in code.
        /// </summary>
        private readonly KeyValueItem RoyalUnlockVipLevelItem = new KeyValueItem("贸易队.皇家货队解锁等级", 12);

        /// <summary>
        /// Built with 680 in code.
        /// </summary>
        private readonly KeyValueItem AdvancedUnlockIngotItem = new KeyValueItem("贸易队.高级货队解锁价格", 680);

        /// <summary>
        /// Built with 68000 in code, a hundred times the advanced price.
        /// </summary>
        private readonly KeyValueItem RoyalUnlockIngotItem = new KeyValueItem("贸易队.皇家货队解锁价格", 68000);

        /// <summary>
        /// 刷新货队Ingot价格
        /// </summary>
        private readonly KeyValueItem RefreshTradeTroopIngotItem = new KeyValueItem("贸易队.刷新元宝价格", new int[] { 50, 50, 100, 100, 100, 100, 200, 200, 200, 200 });
    }
}
