/*
 * Holds the weapon advance settings: two int arrays read from their KeyValueItems.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalWeapon
    {
        /// <summary>
        /// AdvanceWeapon_ResIdList and AdvanceWeapon_NumList come from separate keys.
        /// </summary>
        public int[] AdvanceWeapon_ResIdList { get { return resIdList1.GetIntArray(); } }
        public int[] AdvanceWeapon_NumList { get { return numList1.GetIntArray(); } }

        /// <summary>
        /// Both lists are built with five entries in code.
        /// </summary>
        private readonly KeyValueItem resIdList1 = new KeyValueItem("武器进阶一.资源id列表", new int[] { 112, 113, 114, 115, 1 });
        private readonly KeyValueItem numList1 = new KeyValueItem("武器进阶一.资源数量列表", new int[] { 6, 6, 6, 6, 90000000 });
    }
}
