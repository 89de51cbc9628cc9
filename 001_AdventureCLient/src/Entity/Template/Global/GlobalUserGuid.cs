/*
 * Holds two user guide settings read through KeyValueItem.
 */
namespace Adventure.Client.Entity.Template.Global
{
    /// <summary>
    /// GuidTriggersCount returns the trigger array, which is built empty in code.
    /// EnableGuidSwitchTrigger is true only when the int read is exactly 1: a value of 0, 2 or -1
    /// all give false.
    /// </summary>
    public class GlobalUserGuid
    {
        /// <summary>
        /// 引导触发
        /// </summary>
        public int[] GuidTriggersCount { get { return guidTriggersCountItem.GetIntArray(); } }

        /// <summary>
        /// 控件开关
        /// </summary>
        public bool EnableGuidSwitchTrigger { get { return enableGuidSwitchTriggerItem.GetInt() == 1; } }

        /// <summary>
        /// 引导触发
        /// </summary>
        private readonly KeyValueItem guidTriggersCountItem = new KeyValueItem("新手引导.触发次数条件", new int[0]);

        /// <summary>
        /// 控件开关
        /// </summary>
        private readonly KeyValueItem enableGuidSwitchTriggerItem = new KeyValueItem("新手引导.显示触控控件名称或id的开关", 1);

    }
}
