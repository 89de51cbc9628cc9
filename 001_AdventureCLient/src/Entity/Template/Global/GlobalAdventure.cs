/*
 * Exposes adventure settings as read-only properties. Each property calls into a KeyValueItem
 * built with a dotted key and a value given in code, and this class caches nothing.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalAdventure
    {
        public int MaxBox { get { return maxBox.GetInt(); } }

        public int[] SpeedAdventureCost { get { return SpeedAdventureCostItem.GetIntArray(); } }

        private readonly KeyValueItem maxBox = new KeyValueItem("冒险.领取宝箱上限", 3);

        /// <summary>
        /// Built in code with eighteen entries, each of them 30.
        /// </summary>
        private readonly KeyValueItem SpeedAdventureCostItem = new KeyValueItem("冒险.快速冒险消耗血钻", new int[] { 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 });
    }
}
