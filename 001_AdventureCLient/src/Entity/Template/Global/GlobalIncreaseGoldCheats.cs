/*
 * Holds the gold boost settings: an int array of costs, two int values and one double. Each is
 * read from its KeyValueItem on access.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalIncreaseGoldCheats
    {
        /// <summary>
        /// 消耗血钻数量列表
        /// </summary>
        public int[] ignotNeedNumList { get { return ignotNeedNumListItem.GetIntArray(); } }

        /// <summary>
        /// 基础金币
        /// </summary>
        public int BaseGold { get { return BaseGoldItem.GetInt(); } }

        /// <summary>
        /// 关卡提升量
        /// </summary>
        public int GameLevelUpgrade { get { return GameLevelUpgradeItem.GetInt(); } }

        /// <summary>
        /// 使用次数提升比例
        /// </summary>
        public double UsesNumUpgrade { get { return UsesNumUpgradeItem.GetDouble(); } }

        /// <summary>
        /// Built with three entries in code: 0, 1 and 2.
        /// </summary>
        private readonly KeyValueItem ignotNeedNumListItem = new KeyValueItem("加钱秘籍.消耗血钻列表", new int[] { 0, 1, 2 });

        /// <summary>
        /// BaseGold and GameLevelUpgrade are both built with 1 but use separate keys.
        /// </summary>
        private readonly KeyValueItem BaseGoldItem = new KeyValueItem("加钱秘籍.基础金币", 1);

        private readonly KeyValueItem GameLevelUpgradeItem = new KeyValueItem("加钱秘籍.关卡提升量", 1);

        /// <summary>
        /// This is the only double here, read with GetDouble. It is built with 0.02 in code.
        /// </summary>
        private readonly KeyValueItem UsesNumUpgradeItem = new KeyValueItem("加钱秘籍.使用次数提升比例", 0.02);
    }
}
