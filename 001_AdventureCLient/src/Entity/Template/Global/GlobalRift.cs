/*
 * Holds rift reset settings: the reset grant time, the daily grant count and the reset cost list.
 * Each is read from its KeyValueItem on every access.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalRift
    {
        /// <summary>
        /// 进入秘境后，重置时间未到自动赠送
        /// </summary>
        public int RiftResetTime { get { return riftResetTime.GetInt(); } }

        /// <summary>
        /// 每天赠送到的重置次数
        /// </summary>
        public int CanResetTimeEveryDay { get { return canResetTimeEveryDay.GetInt(); } }

        /// <summary>
        /// 手动重置秘境需要血钻
        /// </summary>
        public int[] ResetRiftCostIngot { get { return resetRiftCostIngot.GetIntArray(); } }

        /// <summary>
        /// Built with 10 in code and returned as an int with no unit conversion.
        /// </summary>
        private readonly KeyValueItem riftResetTime = new KeyValueItem("秘境.重置赠送时间", 10);

        /// <summary>
        /// Built with 1 in code.
        /// </summary>
        private readonly KeyValueItem canResetTimeEveryDay = new KeyValueItem("秘境.每天赠送重置到N次", 1);

        /// <summary>
        /// Built with six entries in code, running from 1 to 6.
        /// </summary>
        private readonly KeyValueItem resetRiftCostIngot = new KeyValueItem("秘境.重置所需血钻", new int[] { 1, 2, 3, 4, 5, 6 });
    }
}
